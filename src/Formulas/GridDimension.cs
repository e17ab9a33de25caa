/*
 * Row-major cursor over a grid of rows by columns. MoveNext walks column by column and wraps to
 * the next row, and MoveTo jumps to a position, wrapping past the last column. Compare orders
 * another iterator's position against the cursor. The cursor starts before the first cell, and
 * Reset puts it back there.
 */
namespace Formulas
{
	internal class GridDimension : IDimension
	{
		private readonly int rowCount;

		private readonly int columnCount;

		private int row = -1;

		private int column;

		public GridDimension(int rowCount, int columnCount)
		{
			this.rowCount = rowCount;
			this.columnCount = columnCount;
			// Setting column = columnCount with row = -1 makes the first MoveNext overflow the
			// column, step to row 0 and start at column 0.
			this.column = columnCount;
		}

		public int RowCount
		{
			get {
				return this.rowCount;
			}
		}

		public int ColumnCount
		{
			get {
				return this.columnCount;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsHorizontal()
		{
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVertical()
		{
			return false;
		}

		/// <summary>
		/// A column past the end wraps to column 0 of the next row. In a 3x4 grid, MoveTo(1, 4)
		/// lands on (2, 0), while MoveTo(2, 4) returns false and leaves row at 3.
		/// </summary>
		public bool MoveTo(int row, int column)
		{
			if (row < this.rowCount)
			{
				if (column < this.columnCount)
				{
					this.row = row;
					this.column = column;
					return true;
				}
				else
				{
					this.row = row + 1;
					if (this.row < this.rowCount)
					{
						this.column = 0;
						return true;
					}
				}
			}
			return false;
		}

		public void Reset()
		{
			this.row = -1;
			this.column = this.columnCount;
		}

		public bool MoveNext()
		{
			this.column++;
			if (this.column < this.columnCount)
			{
				return true;
			}
			this.row++;
			if (this.row < this.rowCount)
			{
				this.column = 0;
				return true;
			}
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			return this.row;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			return this.column;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			return this.row * this.columnCount + this.column;
		}

		/// <summary>
		/// Returns a negative, zero or positive value as this position comes before, at or after
		/// the iterator's position in row-major order; on the same row it is the column difference.
		/// </summary>
		public int Compare(ICellIterator iterator)
		{
			if (this.row < iterator.CurrentRow())
			{
				return -1;
			}
			if (this.row == iterator.CurrentRow())
			{
				return this.column - iterator.CurrentColumn();
			}
			return 1;
		}
	}
}
