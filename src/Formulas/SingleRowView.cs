/*
 * Iterates and reads one stored row between firstColumn and lastColumn, reporting columns as
 * offsets from firstColumn and the row as 0. A CellEnumerator created in the constructor walks the
 * row and skips entries whose Type is 0. Once ComputeBounds has run, the occupied column range
 * filters lookups. When one cell alone is occupied, MoveNext yields the cached cell once, using
 * buffer.Column as the not-yet-yielded flag.
 */
using App.Formatting.Tokens;
using App.Calculation;

namespace Formulas
{
	internal class SingleRowView : MatrixIteratorBase
	{
		private readonly ElementStore store;

		private readonly CellEnumerator cellEnumerator;

		private readonly short firstColumn;

		private readonly short lastColumn;

		private int currentColumn = -1;

		/// <summary>
		/// -1 until ComputeBounds stores the occupied range as offsets.
		/// </summary>
		private int minColumn = -1;

		private int maxColumn = -1;

		private bool boundsComputed;

		public override int RowCount => 1;

		public override int ColumnCount => lastColumn - firstColumn + 1;

		public SingleRowView(CalcContext2 context, ElementStore row, int startColumn, int endColumn)
			: base(context)
		{
			store = row;
			firstColumn = (short)startColumn;
			lastColumn = (short)endColumn;
			cellEnumerator = row.GetEnumerator(startColumn, endColumn);
		}

		public override int CellCount()
		{
			return ColumnCount;
		}

		public override bool IsDegenerate()
		{
			return false;
		}

		public override bool IsHorizontal()
		{
			return true;
		}

		public override bool IsVertical()
		{
			return false;
		}

		/// <summary>
		/// The row argument is ignored; column is an offset.
		/// </summary>
		public override IExpression GetCell(int row, int column)
		{
			if (boundsComputed)
			{
				if (column >= minColumn && column <= maxColumn)
				{
					if (minColumn == maxColumn)
					{
						return current;
					}
				}
				else
				{
					return null;
				}
			}
			return FindElement(store, column + firstColumn);
		}

		/// <summary>
		/// In single-cell mode, buffer.Column 0 arms the next MoveNext; an empty computed view does
		/// nothing.
		/// </summary>
		public override void Reset()
		{
			if (boundsComputed)
			{
				if (minColumn < maxColumn)
				{
					cellEnumerator.Reset();
				}
				else if (minColumn > -1)
				{
					buffer.Column = 0;
				}
			}
			else
			{
				cellEnumerator.Reset();
			}
		}

		public override bool MoveTo(int row, int column)
		{
			return MoveTo(column);
		}

		/// <summary>
		/// Moves to the first occupied column at or after the offset. A target at or before the
		/// first occupied column restarts the enumeration, or in single-cell mode returns true at
		/// once.
		/// </summary>
		public override bool MoveTo(int column)
		{
			if (boundsComputed)
			{
				if (minColumn < 0)
				{
					return false;
				}
				if (column <= minColumn)
				{
					if (minColumn < maxColumn)
					{
						cellEnumerator.Reset();
						return MoveNext();
					}
					buffer.Column = 0;
					return true;
				}
				if (column > maxColumn)
				{
					return false;
				}
				column += firstColumn;
			}
			else
			{
				// Without bounds, only the declared column range is checked.
				if (column <= 0)
				{
					cellEnumerator.Reset();
					return MoveNext();
				}
				column += firstColumn;
				if (column > lastColumn)
				{
					return false;
				}
			}
			// Here column is absolute, while currentColumn holds an offset, so the offset of the
			// target is compared.
			if (currentColumn == column - firstColumn)
			{
				return true;
			}
			// If the enumerator cannot move to the column, the move fails.
			if (!cellEnumerator.MoveTo(column))
			{
				return false;
			}
			if (cellEnumerator.GetCurrent().Type != 0)
			{
				currentColumn = cellEnumerator.GetCurrent().Column - firstColumn;
				current = FormulaOperations.ToValueNode(cellEnumerator.GetCurrent(), context);
				return true;
			}
			while (cellEnumerator.MoveNext())
			{
				if (cellEnumerator.GetCurrent().Type != 0)
				{
					currentColumn = cellEnumerator.GetCurrent().Column - firstColumn;
					current = FormulaOperations.ToValueNode(cellEnumerator.GetCurrent(), context);
					return true;
				}
			}
			return false;
		}

		public override bool MoveNext()
		{
			if (boundsComputed)
			{
				if (minColumn < 0)
				{
					return false;
				}
				if (minColumn == maxColumn)
				{
					// Below 0 the single cell was already yielded; otherwise it is yielded now and
					// the flag set, so later calls return false until Reset or MoveTo.
					if (buffer.Column < 0)
					{
						return false;
					}
					buffer.Column = -1;
					return true;
				}
			}
			if (cellEnumerator.MoveNext())
			{
				if (cellEnumerator.GetCurrent().Type != 0)
				{
					currentColumn = cellEnumerator.GetCurrent().Column - firstColumn;
					current = FormulaOperations.ToValueNode(cellEnumerator.GetCurrent(), context);
					return true;
				}
				while (cellEnumerator.MoveNext())
				{
					if (cellEnumerator.GetCurrent().Type != 0)
					{
						currentColumn = cellEnumerator.GetCurrent().Column - firstColumn;
						current = FormulaOperations.ToValueNode(cellEnumerator.GetCurrent(), context);
						return true;
					}
				}
			}
			return false;
		}

		public override int CurrentRow()
		{
			return 0;
		}

		public override int CurrentColumn()
		{
			return currentColumn;
		}

		public override int CurrentIndex()
		{
			return currentColumn;
		}

		public override ICellIterator GetRow(int rowOffset)
		{
			return this;
		}

		public override ICellIterator GetColumn(int columnOffset)
		{
			// The single value at that column offset.
			return new SingleValueReference(FindElement(store, columnOffset + firstColumn));
		}

		public override int MinColumn()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			return minColumn;
		}

		public override int MaxColumn()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			return maxColumn;
		}

		public override int MinRow()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			// 0 when the row has any cell found in range, -1 otherwise.
			if (minColumn >= 0)
			{
				return 0;
			}
			return -1;
		}

		public override int MaxRow()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			if (minColumn >= 0)
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Takes the column FindCellEntry leaves in buffer when searching from firstColumn, then
		/// from lastColumn starting at the entry found, and stores both as offsets. E.g.
		/// firstColumn 3 with buffer columns 5 and 8 gives 2 and 5. A negative first result makes
		/// the view empty.
		/// </summary>
		private void ComputeBounds()
		{
			boundsComputed = true;
			buffer.Column = firstColumn;
			int num = store.FindCellEntry(buffer, -1, -1, true, false);
			if (num < 0)
			{
				minColumn = -1;
				maxColumn = -1;
				return;
			}
			minColumn = buffer.Column;
			buffer.Column = lastColumn;
			num = store.FindCellEntry(buffer, num, (short)minColumn, true, true);
			maxColumn = buffer.Column - firstColumn;
			minColumn -= firstColumn;
			// Only one cell is occupied, which puts the view in the single-cell mode: the other
			// methods answer from the cached node, so it is read here.
			if (minColumn == maxColumn)
			{
				current = FindElement(store, minColumn + firstColumn);
				currentColumn = minColumn;
			}
		}
	}
}
