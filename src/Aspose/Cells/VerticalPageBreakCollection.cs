using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The manual vertical page breaks of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class VerticalPageBreakCollection : CollectionBase
	{
		internal VerticalPageBreakCollection()
		{
		}

		public VerticalPageBreak this[int index]
		{
			get
			{
				return (VerticalPageBreak)this.InnerList[index];
			}
		}
	}
}
