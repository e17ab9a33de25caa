using System.Collections;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// One field (a column of the source range) of a pivot table, and the area it is put in.
	/// </summary>
	public class PivotField
	{
		private string name;

		private int baseIndex;

		/// <summary>
		/// The row or column area the field is in, or Undefined.
		/// </summary>
		internal PivotFieldType area;

		/// <summary>
		/// Whether the field is in the data area too.
		/// </summary>
		internal bool isDataField;

		/// <summary>
		/// The field's items (the CacheItem of each distinct value) when it is in the row or
		/// column area; null else.
		/// </summary>
		internal ArrayList items;

		private bool isIncludeNewItemsInFilter;

		private bool showCompact = true;

		private ConsolidationFunction function;

		internal PivotField(string name, int baseIndex)
		{
			this.name = name;
			this.baseIndex = baseIndex;
		}

		/// <summary>
		/// The field's name: the source column's header.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// The field's position in the source range.
		/// </summary>
		public int BaseIndex
		{
			get
			{
				return this.baseIndex;
			}
		}

		/// <summary>
		/// Whether items that are new on refresh are shown by a manual filter.
		/// </summary>
		public bool IsIncludeNewItemsInFilter
		{
			get
			{
				return this.isIncludeNewItemsInFilter;
			}
			set
			{
				this.isIncludeNewItemsInFilter = value;
			}
		}

		/// <summary>
		/// Whether the field's items show in compact form.
		/// </summary>
		public bool ShowCompact
		{
			get
			{
				return this.showCompact;
			}
			set
			{
				this.showCompact = value;
			}
		}

		/// <summary>
		/// How the field's values are summed in the data area.
		/// </summary>
		public ConsolidationFunction Function
		{
			get
			{
				return this.function;
			}
			set
			{
				this.function = value;
			}
		}

		/// <summary>
		/// Whether the field is in the data area.
		/// </summary>
		internal bool IsDataField()
		{
			return this.isDataField;
		}
	}
}
