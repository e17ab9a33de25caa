/*
 * Cursor over a single row of columnCount cells, whose Compare measures only the column distance
 * to another iterator.
 */
namespace Formulas
{
	internal class HorizontalDimension : IDimension
	{
		private readonly int columnCount;

		/// <summary>
		/// A value of -1 places the cursor before the first column, so MoveNext lands on column 0.
		/// </summary>
		private int column = -1;

		public HorizontalDimension(int columnCount)
		{
			this.columnCount = columnCount;
		}

		public int RowCount
		{
			get {
				return 1;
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
			return true;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsVertical()
		{
			return false;
		}

		public bool MoveTo(int row, int column)
		{
			// A row past 0 moves the cursor one column beyond the requested one: with 5 columns,
			// MoveTo(1, 2) lands on column 3 and returns true.
			if (row > 0)
			{
				this.column = column + 1;
			}
			else
			{
				this.column = column;
			}
			return this.column < this.columnCount;
		}

		public void Reset()
		{
			this.column = -1;
		}

		public bool MoveNext()
		{
			this.column++;
			return this.column < this.columnCount;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentRow()
		{
			return 0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentColumn()
		{
			return this.column;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int CurrentIndex()
		{
			return this.column;
		}

		public int Compare(ICellIterator iterator)
		{
			return this.column - iterator.CurrentColumn();
		}
	}
}
