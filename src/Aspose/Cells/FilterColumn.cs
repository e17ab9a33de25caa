using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One column of an autofilter and the filter set on it.
	/// </summary>
	[ComVisible(true)]
	public class FilterColumn
	{
		internal int FieldIndex;

		private FilterType filterType = FilterType.None;

		private object filter;

		private FilterColumnCollection filterColumns;

		private bool buttonHidden;

		internal FilterColumn(FilterColumnCollection filterColumns, int fieldIndex, FilterType filterType, object filter)
		{
			this.filterColumns = filterColumns;
			this.FieldIndex = fieldIndex;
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

		/// <summary>
		/// The filter's columns, this one among them.
		/// </summary>
		internal FilterColumnCollection FilterColumns
		{
			get
			{
				return this.filterColumns;
			}
		}

		/// <summary>
		/// Whether the column's drop-down button is hidden.
		/// </summary>
		internal bool IsButtonHidden()
		{
			return this.buttonHidden;
		}
	}
}
