using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The autofilter of a worksheet: the range it covers and the filters of its columns.
	/// </summary>
	[ComVisible(true)]
	public class AutoFilter
	{
		internal CellArea cellArea;

		internal bool bool_0;

		internal FilterColumnCollection filterColumns;

		/// <summary>
		/// The table the filter belongs to; null for the sheet's own.
		/// </summary>
		internal object table;

		internal AutoFilter()
		{
			this.filterColumns = new FilterColumnCollection(this);
		}

		/// <summary>
		/// The range the filter covers, header row included.
		/// </summary>
		internal CellArea GetCellArea()
		{
			return this.cellArea;
		}
	}
}
