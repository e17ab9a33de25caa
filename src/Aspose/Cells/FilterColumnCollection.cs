using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The filtered columns of an autofilter.
	/// </summary>
	[ComVisible(true)]
	public class FilterColumnCollection : CollectionBase
	{
		internal FilterColumnCollection()
		{
		}

		public FilterColumn this[int index]
		{
			get
			{
				return (FilterColumn)this.InnerList[index];
			}
		}
	}
}
