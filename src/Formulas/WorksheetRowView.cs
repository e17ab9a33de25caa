/*
 * Walks one column of a worksheet between firstRow and lastRow through the row accessor, reporting
 * every row relative to firstRow. Iteration uses a row enumerator from the accessor and stops only
 * on rows whose cell at the column's LowerBound index has a cell type other than 0. The span of
 * such rows is found lazily by ComputeBounds on first need of a Min/Max bound or EnableCache; when
 * just one row is filled the enumerator is dropped and that cell, kept in cellData, is served
 * directly. EnableCache reads the filled rows once into a FlatArrayView, or an all-empty
 * ArrayRangeView when none is filled.
 */
using Aspose.Cells;
using App.Layout;

namespace Formulas
{
	internal class WorksheetRowView : RangeIteratorBase
	{
		public WorksheetRowView(CalcContext2 context, Worksheet worksheet, int column, int firstRow, int lastRow) : base(context, worksheet)
		{
			this.rows = worksheet.Cells.Rows.Accessor;
			// cellKey carries the column number for every LowerBound lookup and cell read; the
			// column must fit in a short.
			this.cellKey.Column = (short)column;
			this.firstRow = firstRow;
			this.lastRow = lastRow;
		}

		public override RangeIteratorBase Clone()
		{
			WorksheetRowView view = new WorksheetRowView(this.context, this.worksheet, (int)this.cellKey.Column, this.firstRow, this.lastRow);
			view.Copy(this);
			view.currentRow = this.currentRow;
			// Bounds are copied only when already computed; otherwise the clone computes its own
			// on first need.
			if (this.boundsComputed)
			{
				view.firstUsed = this.firstUsed;
				view.lastUsed = this.lastUsed;
				if (this.lastUsed > -1)
				{
					// This line gives the clone its own enumerator over the filled rows.
					view.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow + this.firstUsed, this.firstRow + this.lastUsed, false);
				}
			}
			return view;
		}

		public override int RowCount
		{
			get
			{
				return this.lastRow - this.firstRow + 1;
			}
		}

		public override int ColumnCount
		{
			get
			{
				return 1;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CellCount()
		{
			return this.RowCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsDegenerate()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsHorizontal()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool IsVertical()
		{
			return true;
		}

		public override CellValue GetRange(int row, int column)
		{
			// Once bounds are known, rows outside the filled span are empty, and with one filled
			// row its cell is already held in cellData.
			if (this.boundsComputed)
			{
				if (row < this.firstUsed || row > this.lastUsed)
				{
					return null;
				}
				if (this.firstUsed == this.lastUsed)
				{
					return this.cellData;
				}
			}
			return this.rows.GetCellAt(this.firstRow + row, this.cellKey, this.pageSize);
		}

		public override IExpression GetCell(int row, int column)
		{
			if (this.boundsComputed)
			{
				if (row < this.firstUsed || row > this.lastUsed)
				{
					return null;
				}
				if (this.firstUsed == this.lastUsed)
				{
					// The single filled cell's expression is built once and kept in current.
					if (this.current == null)
					{
						this.current = this.CreateCurrent();
					}
					return this.current;
				}
			}
			CellValue cell = this.rows.GetCellAt(this.firstRow + row, this.cellKey, 4);
			if (cell == null)
			{
				return null;
			}
			return this.CreateCurrentFor(cell);
		}

		public override void Reset()
		{
			// An existing enumerator is rewound in place.
			if (this.rowEnumerator != null)
			{
				this.rowEnumerator.Reset();
				return;
			}
			if (this.boundsComputed)
			{
				// In single-cell mode currentRow -1 lets MoveNext yield the one cell again; an
				// empty column, with both bounds -1, also lands here, and MoveNext then yields
				// nothing because -1 is not below firstUsed.
				if (this.lastUsed == this.firstUsed)
				{
					this.currentRow = -1;
					return;
				}
				if (this.lastUsed <= -1)
				{
					return;
				}
				this.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow + this.firstUsed, this.firstRow + this.lastUsed, false);
				return;
			}
			else
			{
				// Before bounds are known the enumerator covers the whole range; if the accessor
				// returns null, the column is marked computed with both bounds -1, that is empty.
				this.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow, this.lastRow, false);
				if (this.rowEnumerator == null)
				{
					this.boundsComputed = true;
					return;
				}
				return;
			}
		}

		public override bool MoveTo(int row, int column)
		{
			return this.MoveTo(row);
		}

		public override bool MoveTo(int row)
		{
			if (this.boundsComputed)
			{
				if (row > this.lastUsed)
				{
					return false;
				}
				// With one filled row, MoveTo reports success and clears currentRow, leaving
				// MoveNext to yield that cell.
				if (this.firstUsed == this.lastUsed)
				{
					this.currentRow = -1;
					return true;
				}
				if (row < this.firstUsed)
				{
					row = this.firstUsed;
				}
				if (this.rowEnumerator == null)
				{
					this.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow + this.firstUsed, this.firstRow + this.lastUsed, false);
				}
			}
			else if (this.rowEnumerator == null)
			{
				this.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow, this.lastRow, false);
				if (this.rowEnumerator == null)
				{
					this.boundsComputed = true;
					return false;
				}
			}
			// The enumerator is placed at the absolute row, and MoveNext then finds the first
			// filled row from there.
			this.rowEnumerator.MoveTo(row + this.firstRow);
			return this.MoveNext();
		}

		public override bool MoveNext()
		{
			// Without an enumerator this is single-cell mode: the cell is yielded once, while
			// currentRow is still below firstUsed. Before any Reset or MoveTo with bounds unknown
			// both bounds are -1, so this returns false.
			if (this.rowEnumerator == null)
			{
				if (this.firstUsed != this.lastUsed || this.currentRow >= this.firstUsed)
				{
					return false;
				}
				this.currentRow = this.firstUsed;
				return true;
			}
			else
			{
				while (this.rowEnumerator.MoveNext())
				{
					RowData rowData = this.rowEnumerator.CurrentRecord();
					int index = rowData.LowerBound(this.cellKey.Column);
					if (index > -1 && (int)rowData.GetCellType(index) != 0)
					{
						// Capacity() of the record is taken as its absolute row number and made
						// relative by subtracting firstRow.
						this.currentRow = rowData.Capacity() - this.firstRow;
						this.cellData = rowData.ReadCell(index, this.cellKey, this.pageSize);
						// current is cleared so it no longer holds the previous cell's expression.
						this.current = null;
						return true;
					}
				}
				this.cellData = null;
				return false;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentRow()
		{
			return this.currentRow;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentColumn()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int CurrentIndex()
		{
			return this.currentRow;
		}

		public override ICellIterator GetRow(int row)
		{
			return new SingleCellIterator(this.context, this.worksheet, this.GetRange(row, 0));
		}

		public override ICellIterator GetColumn(int column)
		{
			return this;
		}

		public override ICellIterator EnableCache()
		{
			if (!this.boundsComputed)
			{
				this.ComputeBounds();
			}
			if (this.lastUsed < 0)
			{
				// No filled row gives an all-empty single-column view with the same row count.
				return new ArrayRangeView(null, 0, 0, this.RowCount, CalcResultType.Standard);
			}
			IExpression[] array;
			if (this.firstUsed == this.lastUsed)
			{
				if (this.current == null)
				{
					this.current = this.CreateCurrent();
				}
				array = new IExpression[1];
				array[0] = this.current;
			}
			else
			{
				// The array covers only the filled span, and a record at absolute row R goes to
				// slot R - firstRow - firstUsed: firstRow 10 with filled rows 12 and 15 gives
				// firstUsed 2, lastUsed 5, four slots, and row 15 in slot 3, which the returned
				// view's offset firstUsed maps back to relative row 5.
				array = new IExpression[this.lastUsed - this.firstUsed + 1];
				if (this.rowEnumerator == null)
				{
					this.rowEnumerator = this.rows.GetRowEnumerator(this.firstRow + this.firstUsed, this.firstRow + this.lastUsed, false);
				}
				else
				{
					this.rowEnumerator.Reset();
				}
				while (this.rowEnumerator.MoveNext())
				{
					RowData rowData = this.rowEnumerator.CurrentRecord();
					if (rowData.Count >= 1)
					{
						int index = rowData.LowerBound(this.cellKey.Column);
						if (index >= 0 && (int)rowData.GetCellType(index) != 0)
						{
							CellValue cell = rowData.ReadCell(index, this.cellKey, 4);
							array[rowData.Capacity() - this.firstRow - this.firstUsed] = this.CreateCurrentFor(cell);
						}
					}
				}
				// Reading the column moved the shared enumerator, so it is put back just after
				// currentRow, or rewound when nothing has been visited.
				if (this.currentRow > -1)
				{
					this.rowEnumerator.MoveTo(this.firstRow + this.currentRow + 1);
				}
				else
				{
					this.rowEnumerator.Reset();
				}
			}
			// Width 1 and fixedIndex 0 make the result a single vertical column.
			return new FlatArrayView(array, true, this.firstUsed, this.RowCount, 0, 1, this.Kind());
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MinRow()
		{
			if (!this.boundsComputed)
			{
				this.ComputeBounds();
			}
			return this.firstUsed;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxRow()
		{
			if (!this.boundsComputed)
			{
				this.ComputeBounds();
			}
			return this.lastUsed;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MinColumn()
		{
			if (!this.boundsComputed)
			{
				this.ComputeBounds();
			}
			if (this.firstUsed >= 0)
			{
				return 0;
			}
			return -1;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override int MaxColumn()
		{
			if (!this.boundsComputed)
			{
				this.ComputeBounds();
			}
			if (this.firstUsed >= 0)
			{
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Finds the first filled row with a forward walk and the last with a second walk over
		/// firstUsed + 1 to lastRow, whose first match is taken as the last row. If nothing is
		/// filled both bounds stay -1; if only one row is filled the view switches to single-cell
		/// mode.
		/// </summary>
		private void ComputeBounds()
		{
			this.boundsComputed = true;
			IRowEnumerator enumerator = this.rows.GetRowEnumerator(this.firstRow, this.lastRow, false);
			RowData firstData = null;
			int firstIndex = -1;
			while (enumerator.MoveNext())
			{
				RowData rowData = enumerator.CurrentRecord();
				if (rowData.Count >= 1)
				{
					int index = rowData.LowerBound(this.cellKey.Column);
					if (index >= 0 && (int)rowData.GetCellType(index) != 0)
					{
						firstData = rowData;
						firstIndex = index;
						break;
					}
				}
			}
			if (firstData == null)
			{
				return;
			}
			// firstUsed holds the absolute row until the relative conversion on each way out, so
			// the tail enumerator starts just past it.
			this.firstUsed = firstData.Capacity();
			// The tail search runs only if the forward walk has another row; otherwise the first
			// filled row is the only one.
			if (enumerator.MoveNext())
			{
				IRowEnumerator tailEnumerator = this.rows.GetRowEnumerator(this.firstUsed + 1, this.lastRow, true);
				while (tailEnumerator.MoveNext())
				{
					RowData lastData = tailEnumerator.CurrentRecord();
					if (lastData.Count >= 1)
					{
						int lastIndex = lastData.LowerBound(this.cellKey.Column);
						if (lastIndex >= 0 && (int)lastData.GetCellType(lastIndex) != 0)
						{
							this.lastUsed = lastData.Capacity();
							// A filled span equal to the whole range keeps the forward enumerator;
							// an enumerator already in use is replaced by one over the filled span
							// and moved just past currentRow.
							if (this.firstUsed == this.firstRow && this.lastUsed == this.lastRow)
							{
								this.rowEnumerator = enumerator;
							}
							else if (this.rowEnumerator != null)
							{
								this.rowEnumerator = this.rows.GetRowEnumerator(this.firstUsed, this.lastUsed, false);
								if (this.currentRow > -1)
								{
									this.rowEnumerator.MoveTo(this.firstRow + this.currentRow + 1);
								}
							}
							this.firstUsed -= this.firstRow;
							this.lastUsed -= this.firstRow;
							return;
						}
					}
				}
			}
			this.firstUsed -= this.firstRow;
			this.lastUsed = this.firstUsed;
			if (this.cellData == null)
			{
				this.cellData = firstData.ReadCell(firstIndex, this.cellKey, 7);
			}
			// Dropping the enumerator puts MoveNext and GetRange into single-cell mode, served
			// from cellData.
			this.rowEnumerator = null;
		}

		private readonly int firstRow;

		private readonly int lastRow;

		private bool boundsComputed;

		private readonly IRowAccessor rows;

		private IRowEnumerator rowEnumerator;

		private readonly CellValue cellKey = new CellValue();

		/// <summary>
		/// Relative to firstRow once bounds are computed; -1 means no filled row was found.
		/// </summary>
		private int firstUsed = -1;

		private int lastUsed = -1;

		private int currentRow = -1;
	}
}
