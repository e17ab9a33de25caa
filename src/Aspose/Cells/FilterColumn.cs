using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One column of an autofilter and the filter set on it.
	/// </summary>
	[ComVisible(true)]
	public class FilterColumn
	{
		internal int int_0;

		private FilterType filterType = FilterType.None;

		private object filter;

		internal FilterColumn(int fieldIndex, FilterType filterType, object filter)
		{
			this.int_0 = fieldIndex;
			this.filterType = filterType;
			this.filter = filter;
		}

		public FilterType FilterType
		{
			get
			{
				return this.filterType;
			}
		}

		/// <summary>
		/// The filter: a ColorFilter, CustomFilterCollection, DynamicFilter, MultipleFilterCollection,
		/// IconFilter or Top10Filter as FilterType says.
		/// </summary>
		public object Filter
		{
			get
			{
				return this.filter;
			}
		}
	}
}
