/*
 * Keeps only the most recent Cell of a row: a request for the same column reuses it, and any other
 * column replaces it.
 */
using Aspose.Cells;

namespace App.Layout
{
	internal class SingleCellCache : CellCacheBase
	{
		private Cell cell;

		private int currentIndex;

		internal SingleCellCache(Row row)
			: base(row)
		{
			currentIndex = -1;
		}

		public override int CurrentIndex
		{
			get
			{
				return currentIndex;
			}
			set
			{
				currentIndex = value;
			}
		}

		public override void Clear()
		{
			cell = null;
		}

		/// <summary>
		/// The value is read into a new CellValue first so its Column can be compared; on a match,
		/// that value and index go into the cached cell, and otherwise a new Cell is built from
		/// index.
		/// </summary>
		public override Cell GetCell(int index)
		{
			CellValue value = new CellValue();
			value = ownerRow.RowData.ReadCell(index, value, 7);
			if (cell != null && cell.Column == value.Column)
			{
				cell.cellValue = value;
				cell.dataIndex = index;
			}
			else
			{
				cell = new Cell(ownerRow, index);
			}
			return cell;
		}

		public override Cell FindCell(int column)
		{
			if (cell != null && cell.Column == column)
			{
				return cell;
			}
			return null;
		}

		/// <summary>
		/// A null from CreateCell replaces the cached cell as well.
		/// </summary>
		public override Cell GetCell(int column, bool flag, bool secondFlag)
		{
			if (cell != null && cell.Column == column)
			{
				BindCell(cell, column, flag, secondFlag);
			}
			else
			{
				cell = CreateCell(column, flag, secondFlag);
			}
			return cell;
		}
	}
}
