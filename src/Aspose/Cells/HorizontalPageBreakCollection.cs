using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The manual horizontal page breaks of a worksheet.
	/// </summary>
	[ComVisible(true)]
	public class HorizontalPageBreakCollection : CollectionBase
	{
		internal HorizontalPageBreakCollection()
		{
		}

		public HorizontalPageBreak this[int index]
		{
			get
			{
				return (HorizontalPageBreak)this.InnerList[index];
			}
		}
	}
}
