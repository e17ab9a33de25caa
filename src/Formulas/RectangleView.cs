/*
 * Iterates and reads a rectangle of a RowList, with rows and columns in and out given as offsets
 * from its top-left corner. The constructor maps the row range onto positions in the sorted list;
 * MoveNext and MoveTo walk those positions with a per-row CellEnumerator, skip entries whose Type
 * is 0, and set current, currentRow and currentColumn. Bounds start as the first and last stored
 * rows in range and the full column range. ComputeBounds narrows them once, after which column
 * lookups are filtered by them.
 */
using System;
using App.Formatting.Tokens;
using App.Calculation;

namespace Formulas
{
	internal class RectangleView : MatrixIteratorBase
	{
		private readonly RowList rows;

		private readonly int firstRow;

		private readonly int lastRow;

		private readonly short firstColumn;

		private readonly short lastColumn;

		/// <summary>
		/// In the multi-row case this is first created by Reset or MoveTo.
		/// </summary>
		private CellEnumerator cellEnumerator;

		/// <summary>
		/// A position in the row list, not a row index.
		/// </summary>
		private int rowPosition;

		private int currentRow = -1;

		private int currentColumn = -1;

		private bool boundsComputed;

		private int firstRowPosition;

		private int lastRowPosition;

		private int minRow;

		private int maxRow;

		/// <summary>
		/// Until ComputeBounds runs, these hold absolute columns while minRow and maxRow are
		/// already offsets.
		/// </summary>
		private int minColumn;

		private int maxColumn;

		public override int RowCount => lastRow - firstRow + 1;

		public override int ColumnCount => lastColumn - firstColumn + 1;

		public RectangleView(CalcContext2 context, RowList rowList, int startRow, int startColumn, int endRow, int endColumn)
			: base(context)
		{
			rows = rowList;
			firstRow = startRow;
			firstColumn = (short)startColumn;
			lastRow = endRow;
			lastColumn = (short)endColumn;
			minColumn = firstColumn;
			maxColumn = lastColumn;
			// A negative result becomes the insertion point, the first stored row after startRow.
			rowPosition = rowList.LowerBoundIndex(startRow);
			if (rowPosition < 0)
			{
				rowPosition = -rowPosition - 1;
			}
			firstRowPosition = rowPosition;
			rowPosition = rowList.LowerBoundIndex(endRow);
			if (rowPosition < 0)
			{
				// For endRow the fallback is one lower, the last stored row before endRow; e.g.
				// indexes 2, 5, 9 with rows 3..8 give positions 1..1, row 5.
				rowPosition = -rowPosition - 2;
			}
			lastRowPosition = rowPosition;
			// No stored row in range: every bound becomes -1 and counts as computed.
			if (lastRowPosition < firstRowPosition)
			{
				boundsComputed = true;
				firstRowPosition = -1;
				lastRowPosition = -1;
				minRow = -1;
				maxRow = -1;
				minColumn = -1;
				maxColumn = -1;
				return;
			}
			ElementStore store = rowList.RowAt(firstRowPosition);
			minRow = store.Index - firstRow;
			if (lastRowPosition > firstRowPosition)
			{
				maxRow = rowList.RowAt(lastRowPosition).Index - firstRow;
			}
			else
			{
				// One stored row: its enumerator is prepared now so iteration can start on it.
				maxRow = minRow;
				currentRow = minRow;
				cellEnumerator = store.GetEnumerator(startColumn, endColumn);
				rowPosition = firstRowPosition;
				return;
			}
			rowPosition = firstRowPosition - 1;
		}

		/// <summary>
		/// Counts every cell of the rectangle, occupied or not.
		/// </summary>
		public override int CellCount()
		{
			return RowCount * ColumnCount;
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
			return false;
		}

		public override IExpression GetCell(int row, int column)
		{
			if (row >= minRow && row <= maxRow)
			{
				column += firstColumn;
				// Once bounds are known, columns outside them return null without touching the
				// rows.
				if (boundsComputed && (column - firstColumn < minColumn || column - firstColumn > maxColumn))
				{
					return null;
				}
				// Only an exact match is used; a negative result means the row is not stored.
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
		/// A single-row view reuses its enumerator; otherwise the first stored row in range is
		/// reloaded.
		/// </summary>
		public override void Reset()
		{
			if (minRow < 0)
			{
				return;
			}
			if (minRow == maxRow)
			{
				if (boundsComputed && minColumn == maxColumn)
				{
					rowPosition = 0;
				}
				else
				{
					cellEnumerator.Reset();
				}
				return;
			}
			rowPosition = firstRowPosition;
			ElementStore store = rows.RowAt(rowPosition);
			currentRow = store.Index - firstRow;
			cellEnumerator = GetRowEnumerator(store);
		}

		private CellEnumerator GetRowEnumerator(ElementStore store)
		{
			// Computed bounds are offsets, so the row is searched with absolute columns.
			int offset = boundsComputed && minColumn >= 0 ? firstColumn : 0;
			return store.GetEnumerator(minColumn + offset, maxColumn + offset);
		}

		/// <summary>
		/// Lands on the first occupied cell at or after the target in row-major order. A row beyond
		/// maxRow parks rowPosition past the end so MoveNext also stops.
		/// </summary>
		public override bool MoveTo(int row, int column)
		{
			if (row > maxRow)
			{
				rowPosition = lastRowPosition + 1;
				return false;
			}
			if (row < minRow)
			{
				Reset();
				return MoveNext();
			}
			if (row == currentRow)
			{
				if (column == currentColumn)
				{
					return true;
				}
				column += firstColumn;
				cellEnumerator.MoveTo(column);
				// Type 0 entries count as empty, so the search goes on along the row and then into
				// later rows.
				if (cellEnumerator.GetCurrent().Type != 0)
				{
					currentColumn = cellEnumerator.GetCurrent().Column - firstColumn;
					current = FormulaOperations.ToValueNode(cellEnumerator.GetCurrent(), context);
					return true;
				}
				if (AdvanceInRow())
				{
					return true;
				}
				rowPosition++;
				if (row == maxRow)
				{
					return false;
				}
				row += firstRow;
			}
			else
			{
				row += firstRow;
				rowPosition = rows.LowerBoundIndex(row);
				if (rowPosition < 0)
				{
					// The target row is not stored, so the next stored row is used unless it lies
					// past the range.
					rowPosition = -rowPosition - 1;
					if (rowPosition > lastRowPosition)
					{
						return false;
					}
				}
			}
			return AdvanceToCurrentRow();
		}

		/// <summary>
		/// Row-major: with 4 columns, index 9 is row 2, column 1, which CurrentIndex maps back.
		/// </summary>
		public override bool MoveTo(int index)
		{
			int columnCount = ColumnCount;
			int column = index % columnCount;
			int row = index / columnCount;
			return MoveTo(row, column);
		}

		private bool AdvanceInRow()
		{
			if (cellEnumerator.MoveNext() && cellEnumerator.GetCurrent().Type != 0)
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

		/// <summary>
		/// Starts at rowPosition and moves through later stored rows until one yields a cell,
		/// leaving rowPosition on that row.
		/// </summary>
		private bool AdvanceToCurrentRow()
		{
			ElementStore store = rows.RowAt(rowPosition);
			cellEnumerator = GetRowEnumerator(store);
			if (AdvanceInRow())
			{
				currentRow = store.Index - firstRow;
				return true;
			}
			rowPosition++;
			while (rowPosition <= lastRowPosition)
			{
				store = rows.RowAt(rowPosition);
				cellEnumerator = GetRowEnumerator(store);
				if (AdvanceInRow())
				{
					currentRow = store.Index - firstRow;
					return true;
				}
				rowPosition++;
			}
			return false;
		}

		public override bool MoveNext()
		{
			if (rowPosition > lastRowPosition)
			{
				return false;
			}
			if (AdvanceInRow())
			{
				return true;
			}
			rowPosition++;
			if (rowPosition > lastRowPosition)
			{
				return false;
			}
			return AdvanceToCurrentRow();
		}

		public override int CurrentRow()
		{
			return currentRow;
		}

		public override int CurrentColumn()
		{
			return currentColumn;
		}

		public override int CurrentIndex()
		{
			return currentRow * (lastColumn - firstColumn + 1) + currentColumn;
		}

		public override ICellIterator GetRow(int rowOffset)
		{
			int num = rows.LowerBoundIndex(rowOffset + firstRow);
			if (num < 0)
			{
				// A row with no stored entry gives an empty FlatArrayView instead of a row view.
				return new FlatArrayView(null, false, 0, ColumnCount, 0, 1, CalcResultType.Standard);
			}
			return new SingleRowView(context, rows.RowAt(num), firstColumn, lastColumn);
		}

		public override ICellIterator GetColumn(int columnOffset)
		{
			return new SingleColumnView(context, rows, columnOffset + firstColumn, firstRow, lastRow);
		}

		public override ICellIterator EnableCache()
		{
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

		/// <summary>
		/// Scans the candidate rows once, narrowing firstRowPosition and lastRowPosition to rows
		/// with a cell in range. It also collects the lowest and highest columns, then turns every
		/// bound into an offset. minColumn and maxColumn start one outside the range so the first
		/// hit replaces them.
		/// </summary>
		private void ComputeBounds()
		{
			boundsComputed = true;
			minColumn = lastColumn + 1;
			maxColumn = firstColumn - 1;
			minRow = -1;
			int endPosition = lastRowPosition;
			for (int i = firstRowPosition; i <= endPosition; i++)
			{
				ElementStore store = rows.RowAt(i);
				int num;
				// While minColumn can still drop, the row is searched from firstColumn, then from
				// lastColumn starting at the entry found.
				if (minColumn > firstColumn)
				{
					buffer.Column = firstColumn;
					num = store.FindCellEntry(buffer, -1, -1, true, false);
					// A negative result means the row has nothing in range and is skipped.
					if (num <= -1)
					{
						continue;
					}
					if (minColumn > buffer.Column)
					{
						minColumn = buffer.Column;
					}
					if (minRow < 0)
					{
						minRow = store.Index;
						firstRowPosition = i;
					}
					maxRow = store.Index;
					lastRowPosition = i;
					if (maxColumn < lastColumn)
					{
						short foundColumn = buffer.Column;
						buffer.Column = lastColumn;
						num = store.FindCellEntry(buffer, num, foundColumn, true, true);
						if (maxColumn < buffer.Column)
						{
							maxColumn = buffer.Column;
						}
					}
				}
				else
				{
					// minColumn has reached firstColumn, so only the high side is searched.
					buffer.Column = lastColumn;
					num = store.FindCellEntry(buffer, -1, -1, true, true);
					if (num <= -1)
					{
						continue;
					}
					if (maxColumn < buffer.Column)
					{
						maxColumn = buffer.Column;
					}
					if (minRow < 0)
					{
						minRow = store.Index;
						firstRowPosition = i;
					}
					maxRow = store.Index;
					lastRowPosition = i;
				}
			}
			// Nothing occupied: every bound becomes -1.
			if (minRow < 0)
			{
				maxRow = -1;
				minColumn = -1;
				maxColumn = -1;
				return;
			}
			minRow -= firstRow;
			maxRow -= firstRow;
			minColumn -= firstColumn;
			maxColumn -= firstColumn;
		}
	}
}
