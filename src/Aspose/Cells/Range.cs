using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// A block of cells on one worksheet, as a defined name reaches it.
	/// </summary>
	[ComVisible(true)]
	public class Range
	{
		private Worksheet worksheet;

		private CellArea area;

		internal Range(Worksheet worksheet, CellArea area)
		{
			this.worksheet = worksheet;
			this.area = area;
		}

		/// <summary>
		/// The cells of the range's worksheet.
		/// </summary>
		internal Cells cells_0
		{
			get
			{
				return this.worksheet.Cells;
			}
		}

		/// <summary>
		/// The worksheet the range lies on.
		/// </summary>
		public Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}

		/// <summary>
		/// The index of the range's first row.
		/// </summary>
		public int FirstRow
		{
			get
			{
				return this.area.StartRow;
			}
		}

		/// <summary>
		/// The index of the range's first column.
		/// </summary>
		public int FirstColumn
		{
			get
			{
				return this.area.StartColumn;
			}
		}

		/// <summary>
		/// The number of rows of the range.
		/// </summary>
		public int RowCount
		{
			get
			{
				return this.area.EndRow - this.area.StartRow + 1;
			}
		}

		/// <summary>
		/// The number of columns of the range.
		/// </summary>
		public int ColumnCount
		{
			get
			{
				return this.area.EndColumn - this.area.StartColumn + 1;
			}
		}

		/// <summary>
		/// The cell at rowOffset and columnOffset from the range's first cell.
		/// </summary>
		public Cell this[int rowOffset, int columnOffset]
		{
			get
			{
				return this.worksheet.Cells[this.area.StartRow + rowOffset, this.area.StartColumn + columnOffset];
			}
		}

		/// <summary>
		/// The table (ListObject) whose area the range is; null for a range a name reaches.
		/// </summary>
		internal object Owner;

		internal CellArea Area
		{
			get
			{
				return this.area;
			}
		}
	}
}
