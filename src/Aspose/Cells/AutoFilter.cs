using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The autofilter of a worksheet: the range it covers and the filters of its columns.
	/// </summary>
	[ComVisible(true)]
	public class AutoFilter
	{
		internal CellArea cellArea_0;

		internal bool bool_0;

		internal FilterColumnCollection filterColumnCollection_0 = new FilterColumnCollection();

		internal AutoFilter()
		{
		}

		/// <summary>
		/// The range the filter covers, header row included.
		/// </summary>
		internal CellArea method_7()
		{
			return this.cellArea_0;
		}
	}
}
