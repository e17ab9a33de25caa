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
		/// <summary>
		/// The filter the columns belong to.
		/// </summary>
		internal AutoFilter AutoFilter;

		internal FilterColumnCollection(AutoFilter autoFilter)
		{
			this.AutoFilter = autoFilter;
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
