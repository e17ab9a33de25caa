/*
 * Cursor over a single column of rowCount cells, mirroring HorizontalDimension with rows in place
 * of columns; Compare gives the row distance.
 */
namespace Formulas
{
	internal class VerticalDimension : IDimension
	{
		private readonly int rowCount;

		/// <summary>
		/// A value of -1 places the cursor before the first row, so MoveNext lands on row 0.
		/// </summary>
		private int row = -1;

		public VerticalDimension(int rowCount)
		{
			this.rowCount = rowCount;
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
				return 1;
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
			return true;
		}

		public bool MoveTo(int row, int column)
		{
			// A column past 0 moves the cursor one row beyond the requested one: with 4 rows,
			// MoveTo(2, 1) lands on row 3 and returns true, while MoveTo(3, 1) returns false.
			if (column > 0)
			{
				this.row = row + 1;
			}
			else
			{
				this.row = row;
			}
			return this.row < this.rowCount;
		}

		public void Reset()
		{
			this.row = -1;
		}

		public bool MoveNext()
		{
			this.row++;
			return this.row < this.rowCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			return this.row;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			return this.row;
		}

		public int Compare(ICellIterator iterator)
		{
			return this.row - iterator.CurrentRow();
		}
	}
}
