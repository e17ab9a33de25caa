/*
 * Iterates and reads one column of a RowList between firstRow and lastRow, reporting rows as
 * offsets from firstRow and the column as 0. Stored rows in range are found by position as in
 * RectangleView. Each step looks the column up with FindElement in the next stored row and skips
 * rows where it finds nothing. When one row alone holds the column, the view works in a
 * single-cell mode: current holds that cell and MoveNext yields it once, with rowPosition as the
 * flag.
 */
using App.Formatting.Tokens;
using App.Calculation;

namespace Formulas
{
	internal class SingleColumnView : MatrixIteratorBase
	{
		private readonly RowList rows;

		private readonly int firstRow;

		private readonly int lastRow;

		private readonly short column;

		private int rowPosition;

		private int currentRow = -1;

		private bool boundsComputed;

		private int firstRowPosition;

		private int lastRowPosition;

		private int minRow;

		private int maxRow;

		public override int RowCount => lastRow - firstRow + 1;

		public override int ColumnCount => 1;

		public SingleColumnView(CalcContext2 context, RowList rowList, int columnIndex, int startRow, int endRow)
			: base(context)
		{
			rows = rowList;
			firstRow = startRow;
			lastRow = endRow;
			column = (short)columnIndex;
			// As in RectangleView, a negative search result gives the first stored row at or after
			// startRow and the last at or before endRow.
			rowPosition = rowList.LowerBoundIndex(startRow);
			if (rowPosition < 0)
			{
				rowPosition = -rowPosition - 1;
			}
			firstRowPosition = rowPosition;
			rowPosition = rowList.LowerBoundIndex(endRow);
			if (rowPosition < 0)
			{
				rowPosition = -rowPosition - 2;
			}
			lastRowPosition = rowPosition;
			if (lastRowPosition < firstRowPosition)
			{
				boundsComputed = true;
				firstRowPosition = -1;
				lastRowPosition = -1;
				minRow = -1;
				maxRow = -1;
			}
			else if (lastRowPosition == firstRowPosition)
			{
				// One stored row: the cell is looked up now, giving either the single-cell mode or
				// an empty view.
				boundsComputed = true;
				ElementStore store = rowList.RowAt(firstRowPosition);
				current = FindElement(store, columnIndex);
				if (current != null)
				{
					minRow = store.Index - firstRow;
					maxRow = minRow;
					currentRow = minRow;
				}
				else
				{
					firstRowPosition = -1;
					lastRowPosition = -1;
					minRow = -1;
					maxRow = -1;
				}
			}
			else
			{
				// Several rows: these bounds are approximate until ComputeBounds, and rowPosition
				// sits one before the first so MoveNext starts there.
				minRow = rowList.RowAt(firstRowPosition).Index - firstRow;
				maxRow = rowList.RowAt(lastRowPosition).Index - firstRow;
				rowPosition = firstRowPosition - 1;
			}
		}

		public override int CellCount()
		{
			return RowCount;
		}

		public override bool IsDegenerate()
		{
			return false;
		}

		public override bool IsHorizontal()
		{
			return false;
		}

		public override bool IsVertical()
		{
			return true;
		}

		public override IExpression GetCell(int row, int columnOffset)
		{
			if (row >= minRow && row <= maxRow)
			{
				// In single-cell mode any row in range returns the cached cell.
				if (minRow == maxRow)
				{
					return current;
				}
				int num = rows.LowerBoundIndex(row + firstRow);
				if (num < 0)
				{
					return null;
				}
				return FindElement(rows.RowAt(num), column);
			}
			return null;
		}

		/// <summary>
		/// Single-cell and empty views set rowPosition to 0, the flag MoveNext reads.
		/// </summary>
		public override void Reset()
		{
			if (firstRowPosition > -1 && minRow != maxRow)
			{
				rowPosition = firstRowPosition - 1;
			}
			else
			{
				rowPosition = 0;
			}
		}

		public override bool MoveTo(int row, int columnOffset)
		{
			return MoveTo(row);
		}

		/// <summary>
		/// Going forward continues after rowPosition and going back restarts at the first position.
		/// Rows without the column are skipped, so the view can land below the requested row.
		/// </summary>
		public override bool MoveTo(int row)
		{
			if (row > maxRow)
			{
				return false;
			}
			if (minRow == maxRow)
			{
				rowPosition = 0;
				return true;
			}
			if (currentRow == row)
			{
				return true;
			}
			if (currentRow > row)
			{
				rowPosition = firstRowPosition;
			}
			else
			{
				rowPosition++;
			}
			row += firstRow;
			while (rowPosition <= lastRowPosition)
			{
				ElementStore store = rows.RowAt(rowPosition);
				if (store.Index >= row)
				{
					current = FindElement(store, column);
					if (current != null)
					{
						currentRow = store.Index - firstRow;
						return true;
					}
				}
				rowPosition++;
			}
			return false;
		}

		public override bool MoveNext()
		{
			if (minRow < 0)
			{
				return false;
			}
			// In single-cell mode rowPosition 0 or above means not yet yielded; it becomes -1
			// after the one yield.
			if (minRow == maxRow)
			{
				if (rowPosition < 0)
				{
					return false;
				}
				rowPosition = -1;
				return true;
			}
			if (rowPosition >= lastRowPosition)
			{
				return false;
			}
			rowPosition++;
			ElementStore store = rows.RowAt(rowPosition);
			current = FindElement(store, column);
			if (current != null)
			{
				currentRow = store.Index - firstRow;
				return true;
			}
			rowPosition++;
			while (rowPosition <= lastRowPosition)
			{
				store = rows.RowAt(rowPosition);
				current = FindElement(store, column);
				if (current != null)
				{
					currentRow = store.Index - firstRow;
					return true;
				}
				rowPosition++;
			}
			return false;
		}

		public override int CurrentRow()
		{
			return currentRow;
		}

		public override int CurrentColumn()
		{
			return 0;
		}

		public override int CurrentIndex()
		{
			return currentRow;
		}

		public override ICellIterator GetRow(int rowOffset)
		{
			// A row that is not stored gives a null single value.
			int num = rows.LowerBoundIndex(rowOffset + firstRow);
			if (num < 0)
			{
				return new SingleValueReference((IExpression)null);
			}
			return new SingleValueReference(FindElement(rows.RowAt(num), column));
		}

		public override ICellIterator GetColumn(int columnOffset)
		{
			// There is only one column, so any offset returns this view.
			return this;
		}

		public override int MinRow()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			return minRow;
		}

		public override int MaxRow()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			return maxRow;
		}

		public override int MinColumn()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			// 0 when the column holds any cell in range, -1 otherwise.
			if (minRow >= 0)
			{
				return 0;
			}
			return -1;
		}

		public override int MaxColumn()
		{
			if (!boundsComputed)
			{
				ComputeBounds();
			}
			if (minRow >= 0)
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Narrows the positions to the first and last rows holding the column, scanning forward
		/// from the first and backward from the last. rowPosition is the scan cursor, so it no
		/// longer marks an earlier iteration.
		/// </summary>
		private void ComputeBounds()
		{
			boundsComputed = true;
			rowPosition = firstRowPosition;
			while (rowPosition <= lastRowPosition)
			{
				ElementStore store = rows.RowAt(rowPosition);
				current = FindElement(store, column);
				if (current != null)
				{
					firstRowPosition = rowPosition;
					minRow = store.Index - firstRow;
					if (rowPosition < lastRowPosition)
					{
						rowPosition = lastRowPosition;
						while (rowPosition > firstRowPosition)
						{
							store = rows.RowAt(rowPosition);
							current = FindElement(store, column);
							if (current != null)
							{
								lastRowPosition = rowPosition;
								maxRow = store.Index - firstRow;
								return;
							}
							rowPosition--;
						}
					}
					// The backward scan replaced current, so the single cell is looked up again
					// before entering the single-cell mode.
					current = FindElement(rows.RowAt(firstRowPosition), column);
					lastRowPosition = firstRowPosition;
					maxRow = minRow;
					currentRow = minRow;
					return;
				}
				rowPosition++;
			}
			// No row holds the column.
			firstRowPosition = -1;
			lastRowPosition = -1;
			minRow = -1;
			maxRow = -1;
		}
	}
}
