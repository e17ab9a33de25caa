/*
 * Iterates over the non-empty cells of a rectangular worksheet block, reporting row and column
 * indexes relative to the block's top-left corner. A row enumerator walks the stored rows in the
 * span, and for each row a cell view restricted to the column span yields slots; slots whose cell
 * type is 0 are skipped. Any Min/Max query runs ComputeBounds once, which finds the occupied
 * sub-rectangle and sets isLoaded; from then on Reset, MoveTo, GetRange and GetCell only look
 * inside that sub-rectangle. MoveNext uses the enumerators directly, so Reset or MoveTo has to
 * position the iterator first.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Layout;

namespace Formulas
{
	internal class CellRangeIterator : RangeIteratorBase
	{
		private readonly int firstRow;

		private readonly int lastRow;

		private readonly int firstColumn;

		private readonly int lastColumn;

		private readonly IRowAccessor rowAccessor;

		/// <summary>
		/// Null until Reset or MoveTo creates it. Reset sets it back to null once every row is
		/// exhausted.
		/// </summary>
		private IRowEnumerator rowEnumerator;

		/// <summary>
		/// True once the occupied bounds are known, or once no stored row exists in the span. After
		/// that, the four min/max fields are block-relative and narrow every scan.
		/// </summary>
		private bool isLoaded;

		private ICellEnumerator cellEnumerator;

		private RowData currentRowData;

		/// <summary>
		/// One scratch object shared by every lookup and cell read, so each call overwrites the
		/// column set by the previous one.
		/// </summary>
		private readonly CellValue columnReference = new CellValue();

		/// <summary>
		/// All four bounds stay -1 when the block holds no non-empty cell.
		/// </summary>
		private int minRow = -1;

		private int maxRow = -1;

		private int minColumn = -1;

		private int maxColumn = -1;

		/// <summary>
		/// All four coordinates are absolute, inclusive sheet indexes.
		/// </summary>
		public CellRangeIterator(CalcContext2 context, Cells cells, int firstRow, int firstColumn, int lastRow, int lastColumn) : base(context, cells.GetWorksheet())
		{
			rowAccessor = cells.Rows.Accessor;
			this.firstRow = firstRow;
			this.firstColumn = firstColumn;
			this.lastRow = lastRow;
			this.lastColumn = lastColumn;
		}

		public override RangeIteratorBase Clone()
		{
			// Only the computed bounds carry over. The clone has no enumerators, so it must be
			// Reset or moved before MoveNext.
			CellRangeIterator clone = new CellRangeIterator(context, worksheet.Cells, firstRow, firstColumn, lastRow, lastColumn);
			clone.Copy(this);
			if (isLoaded)
			{
				clone.isLoaded = true;
				clone.minRow = minRow;
				clone.minColumn = minColumn;
				clone.maxRow = maxRow;
				clone.maxColumn = maxColumn;
			}
			return clone;
		}

		public override int RowCount
		{
			get
			{
				// For example, rows 3 to 7 give 5.
				return lastRow - firstRow + 1;
			}
		}

		public override int ColumnCount
		{
			get
			{
				return lastColumn - firstColumn + 1;
			}
		}

		[SpecialName]
		public override int CellCount()
		{
			return RowCount * ColumnCount;
		}

		[SpecialName]
		public override bool IsDegenerate()
		{
			// Returns false for any shape, even a single row or column.
			return false;
		}

		[SpecialName]
		public override bool IsHorizontal()
		{
			return false;
		}

		[SpecialName]
		public override bool IsVertical()
		{
			return false;
		}

		public override CellValue GetRange(int row, int column)
		{
			// Coordinates are block-relative. Once bounds are known, a cell outside them is known
			// to be empty, so null is returned without a lookup.
			if (isLoaded && (row < minRow || row > maxRow || column < minColumn || column > maxColumn))
			{
				return null;
			}
			columnReference.Column = (short)(firstColumn + column);
			return rowAccessor.GetCellAt(firstRow + row, columnReference, 4);
		}

		public override IExpression GetCell(int row, int column)
		{
			if (isLoaded && (row < minRow || row > maxRow || column < minColumn || column > maxColumn))
			{
				return null;
			}
			columnReference.Column = (short)(firstColumn + column);
			CellValue cellValue = rowAccessor.GetCellAt(firstRow + row, columnReference, 4);
			if (cellValue == null)
			{
				return null;
			}
			// Only found cells are wrapped into an expression; an absent cell gives null.
			return CreateCurrentFor(cellValue);
		}

		public override void Reset()
		{
			if (rowEnumerator != null)
			{
				rowEnumerator.Reset();
			}
			else if (isLoaded)
			{
				// A negative maxRow after loading means the block is empty, so there is nothing to
				// enumerate.
				if (maxRow < 0)
				{
					return;
				}
				rowEnumerator = rowAccessor.GetRowEnumerator(firstRow + minRow, firstRow + maxRow, false);
			}
			else
			{
				// On the first pass without bounds, the whole span is enumerated. A null
				// enumerator means no stored rows, so the block is marked loaded with all bounds
				// at -1.
				rowEnumerator = rowAccessor.GetRowEnumerator(firstRow, lastRow, false);
				if (rowEnumerator == null)
				{
					isLoaded = true;
					return;
				}
			}
			// Rows whose view is null have no slots in the column span and are passed over until
			// one yields a view.
			while (rowEnumerator.MoveNext())
			{
				LoadCurrentRow();
				if (cellEnumerator != null)
				{
					return;
				}
			}
			rowEnumerator = null;
			isLoaded = true;
		}

		public override bool MoveTo(int row, int column)
		{
			// Finds the first non-empty cell at or after (row, column) in row-major order. With
			// minRow 2, a request for row 0 jumps to (2, minColumn); a column past maxColumn wraps
			// to the next row.
			if (isLoaded)
			{
				if (row > maxRow)
				{
					return false;
				}
				if (row < minRow)
				{
					row = minRow;
					column = minColumn;
				}
				else if (column > maxColumn)
				{
					row++;
					if (row > maxRow)
					{
						return false;
					}
					column = minColumn;
				}
				if (rowEnumerator == null)
				{
					rowEnumerator = rowAccessor.GetRowEnumerator(firstRow + minRow, firstRow + maxRow, false);
				}
			}
			else if (rowEnumerator == null)
			{
				rowEnumerator = rowAccessor.GetRowEnumerator(firstRow, lastRow, false);
				if (rowEnumerator == null)
				{
					isLoaded = true;
					return false;
				}
			}
			// Capacity() is compared with the absolute row index, so the current row is reused
			// when the iterator is already on it; otherwise the enumerator seeks to that row.
			if (currentRowData == null || currentRowData.Capacity() != row + firstRow)
			{
				rowEnumerator.MoveTo(row + firstRow);
				if (!rowEnumerator.MoveNext())
				{
					return false;
				}
				currentRowData = rowEnumerator.CurrentRecord();
				// The view starts at the requested column, so earlier cells in the row are not
				// returned.
				cellEnumerator = currentRowData.CreateRangeView(column + firstColumn, isLoaded ? (maxColumn + firstColumn) : lastColumn, false);
			}
			if (cellEnumerator != null && MoveToNextCell())
			{
				return true;
			}
			// When the requested row has no accepted cell, the search continues into later rows,
			// each starting from the left edge.
			while (rowEnumerator.MoveNext())
			{
				LoadCurrentRow();
				if (cellEnumerator != null && MoveToNextCell())
				{
					return true;
				}
			}
			return false;
		}

		public override bool MoveTo(int index)
		{
			// Row-major split: with 4 columns, index 9 gives row 2, column 1.
			int num = ColumnCount;
			int column = index % num;
			int row = index / num;
			return MoveTo(row, column);
		}

		public override bool MoveNext()
		{
			// Bounds are known and minRow is still -1, so there are no cells to visit.
			if (isLoaded && minRow < 0)
			{
				return false;
			}
			if (MoveToNextCell())
			{
				return true;
			}
			while (rowEnumerator.MoveNext())
			{
				LoadCurrentRow();
				if (cellEnumerator != null && MoveToNextCell())
				{
					return true;
				}
			}
			return false;
		}

		private void LoadCurrentRow()
		{
			currentRowData = rowEnumerator.CurrentRecord();
			// Once bounds are known, the view covers only the occupied columns.
			if (isLoaded)
			{
				cellEnumerator = currentRowData.CreateRangeView(minColumn + firstColumn, maxColumn + firstColumn, false);
			}
			else
			{
				cellEnumerator = currentRowData.CreateRangeView(firstColumn, lastColumn, false);
			}
		}

		private bool MoveToNextCell()
		{
			// The cell enumerator returns a slot index, or a negative value when the row is
			// exhausted.
			int num = cellEnumerator.MoveNext();
			if (num < 0)
			{
				return false;
			}
			if (AcceptCell(num))
			{
				return true;
			}
			while ((num = cellEnumerator.MoveNext()) >= 0)
			{
				if (AcceptCell(num))
				{
					return true;
				}
			}
			return false;
		}

		private bool AcceptCell(int index)
		{
			// Slots of type 0 are treated as empty and skipped.
			if (currentRowData.GetCellType(index) == 0)
			{
				return false;
			}
			cellData = currentRowData.ReadCell(index, columnReference, pageSize);
			// Cleared so that the expression built for the previous cell is not reused.
			current = null;
			return true;
		}

		[SpecialName]
		public override int CurrentRow()
		{
			return currentRowData.Capacity() - firstRow;
		}

		[SpecialName]
		public override int CurrentColumn()
		{
			return cellData.Column - firstColumn;
		}

		[SpecialName]
		public override int CurrentIndex()
		{
			// Inverse of MoveTo(int): row 2, column 1 in a block 4 columns wide gives 9.
			return (currentRowData.Capacity() - firstRow) * (lastColumn - firstColumn + 1) + (cellData.Column - firstColumn);
		}

		public override ICellIterator GetRow(int row)
		{
			row += firstRow;
			RowData rowData = rowAccessor.GetRecord(row);
			// A row with no stored record still yields a view ColumnCount wide.
			if (rowData == null)
			{
				return new FlatArrayView(null, false, 0, ColumnCount, 0, 1, CalcResultType.Standard);
			}
			return new RowCellsView(context, worksheet, rowData, firstColumn, lastColumn);
		}

		public override ICellIterator GetColumn(int column)
		{
			return new WorksheetRowView(context, worksheet, column + firstColumn, firstRow, lastRow);
		}

		public override ICellIterator EnableCache()
		{
			return this;
		}

		[SpecialName]
		public override int MinRow()
		{
			// Bounds are computed lazily on the first query and cached through isLoaded.
			if (!isLoaded)
			{
				ComputeBounds();
			}
			return minRow;
		}

		[SpecialName]
		public override int MaxRow()
		{
			if (!isLoaded)
			{
				ComputeBounds();
			}
			return maxRow;
		}

		[SpecialName]
		public override int MinColumn()
		{
			if (!isLoaded)
			{
				ComputeBounds();
			}
			return minColumn;
		}

		[SpecialName]
		public override int MaxColumn()
		{
			if (!isLoaded)
			{
				ComputeBounds();
			}
			return maxColumn;
		}

		private void ComputeBounds()
		{
			// Set first so callers see loaded bounds even when the scan finds nothing. The scan
			// first narrows minColumn until it reaches firstColumn, then only widens maxColumn,
			// and once maxColumn reaches lastColumn it looks only for the last non-empty row.
			isLoaded = true;
			int[] array = new int[]
			{
				-1,
				-1
			};
			IRowEnumerator rows = rowAccessor.GetRowEnumerator(firstRow, lastRow, false);
			ICellEnumerator cells = null;
			// Starts past the span, so an unchanged value at the end signals that no cell was
			// found.
			minColumn = lastColumn + 1;
			RowData rowData = null;
			int index;
			bool columnsComplete = false;
			while (rows.MoveNext())
			{
				rowData = rows.CurrentRecord();
				// FindIndexRange fills array with the slot range covering the column span. Rows
				// without such slots are skipped.
				if (rowData.Count > 0 && rowData.FindIndexRange(firstColumn, lastColumn, array))
				{
					if (minColumn > firstColumn)
					{
						cells = rowData.CreateRangeViewFromBounds(firstColumn, array[0], lastColumn, array[1], false);
						while ((index = cells.MoveNext()) >= 0)
						{
							if (rowData.GetCellType(index) != 0)
							{
								break;
							}
						}
						if (index < 0)
						{
							continue;
						}
						maxRow = rowData.Capacity();
						if (minRow < 0)
						{
							minRow = maxRow;
						}
						// FindIndex maps a slot index back to its sheet column.
						int column = rowData.FindIndex(index);
						if (column < minColumn)
						{
							minColumn = column;
						}
						if (maxColumn < lastColumn)
						{
							if (index < array[1])
							{
								// Walks the row's slots with the last flag true, stopping when
								// columns drop below maxColumn or a non-empty slot widens
								// maxColumn.
								cells = rowData.CreateRangeViewFromBounds(column, index, lastColumn, array[1], true);
								while (true)
								{
									index = cells.MoveNext();
									column = rowData.FindIndex(index);
									if (column < maxColumn)
									{
										break;
									}
									if (rowData.GetCellType(index) != 0)
									{
										maxColumn = column;
										break;
									}
								}
							}
							else if (maxColumn < column)
							{
								maxColumn = column;
							}
						}
					}
					else
					{
						// Both column edges are reached, so the row loop stops and only the last
						// occupied row remains to be found.
						if (maxColumn >= lastColumn)
						{
							columnsComplete = true;
							break;
						}
						cells = rowData.CreateRangeViewFromBounds(firstColumn, array[0], lastColumn, array[1], true);
						while ((index = cells.MoveNext()) >= 0)
						{
							if (rowData.GetCellType(index) != 0)
							{
								break;
							}
						}
						if (index < 0)
						{
							continue;
						}
						maxRow = rowData.Capacity();
						int column = rowData.FindIndex(index);
						if (maxColumn < column)
						{
							maxColumn = column;
						}
					}
				}
			}
			if (columnsComplete)
			{
				// The row where the loop stopped is checked first.
				cells = rowData.CreateRangeViewFromBounds(firstColumn, array[0], lastColumn, array[1], false);
				while ((index = cells.MoveNext()) >= 0)
				{
					if (rowData.GetCellType(index) != 0)
					{
						maxRow = rowData.Capacity();
						break;
					}
				}
				if (rows.MoveNext())
				{
					// Rows after maxRow are scanned with the last flag true, and the first
					// non-empty row found becomes maxRow.
					rows = rowAccessor.GetRowEnumerator(maxRow + 1, lastRow, true);
					bool flag = false;
					while (rows.MoveNext())
					{
						rowData = rows.CurrentRecord();
						cells = rowData.CreateRangeView(firstColumn, lastColumn, false);
						if (cells != null)
						{
							while ((index = cells.MoveNext()) >= 0)
							{
								if (rowData.GetCellType(index) != 0)
								{
									maxRow = rowData.Capacity();
									flag = true;
									break;
								}
							}
						}
						if (flag)
						{
							break;
						}
					}
				}
			}
			// No non-empty cell was found: minColumn returns to -1, and the other bounds keep -1
			// without the relative shift.
			if (minColumn > lastColumn)
			{
				minColumn = -1;
				return;
			}
			// Converted to block-relative offsets, matching the coordinates used by MoveTo and
			// GetRange.
			minColumn -= firstColumn;
			maxColumn -= firstColumn;
			minRow -= firstRow;
			maxRow -= firstRow;
		}
	}
}
