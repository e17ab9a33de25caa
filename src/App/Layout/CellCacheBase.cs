using Aspose.Cells;

namespace App.Layout
{
	/// <summary>
	/// Cell objects a row hands out over its row data; subclasses decide how many are kept.
	/// </summary>
	internal abstract class CellCacheBase
	{
		protected Row ownerRow;

		private int hint = -1;

		protected CellCacheBase(Row row)
		{
			ownerRow = row;
		}

		public abstract int CurrentIndex { get; set; }

		public abstract void Clear();

		/// <summary>
		/// The cell at position index of the row data.
		/// </summary>
		public abstract Cell GetCell(int index);

		/// <summary>
		/// The cached cell at column, or null.
		/// </summary>
		public abstract Cell FindCell(int column);

		/// <summary>
		/// The cell at column; with create a missing cell is added to the row data, else null.
		/// </summary>
		public abstract Cell GetCell(int column, bool create, bool secondFlag);

		internal int GetHint()
		{
			return hint;
		}

		internal void SetHint(int value)
		{
			hint = value;
		}

		/// <summary>
		/// Position of column in the row data (searched from the hint), or a negative value when
		/// it holds no cell there.
		/// </summary>
		internal int IndexOfColumn(int column)
		{
			int index = ownerRow.rowData.FindIndexInRange(column, hint);
			if (index >= 0)
			{
				hint = index;
			}
			return index;
		}

		/// <summary>
		/// Points cell at column's position and reloads its value; false when the column holds no
		/// cell and none is made.
		/// </summary>
		protected bool BindCell(Cell cell, int column, bool create, bool secondFlag)
		{
			int index = PositionOf(column, create);
			if (index < 0)
			{
				return false;
			}
			cell.dataIndex = index;
			cell.cellValue = ownerRow.rowData.ReadCell(index, cell.cellValue, 7);
			return true;
		}

		/// <summary>
		/// A new Cell for column, or null when the column holds no cell and none is made.
		/// </summary>
		protected Cell CreateCell(int column, bool create, bool secondFlag)
		{
			int index = PositionOf(column, create);
			if (index < 0)
			{
				return null;
			}
			return new Cell(ownerRow, index);
		}

		private int PositionOf(int column, bool create)
		{
			int index = IndexOfColumn(column);
			if (index < 0 && create)
			{
				index = ownerRow.rowData.InsertCell(-index - 1, new CellValue(column));
				hint = index;
			}
			return index;
		}
	}
}
