using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// A field in a pivot table's data area: the source field, how its values are summed and shown.
	/// </summary>
	internal class PivotDataFieldData
	{
		internal PivotField field;

		internal ConsolidationFunction function;

		internal PivotFieldDataDisplayFormat displayFormat;

		/// <summary>
		/// The base field and item of a display format that compares values; unused for Normal.
		/// </summary>
		internal int baseField;

		internal int baseItem;

		/// <summary>
		/// The number format index.
		/// </summary>
		internal short numberFormatIndex;

		/// <summary>
		/// The caption; null for the default ("Sum of ...").
		/// </summary>
		internal string caption;

		internal PivotDataFieldData(PivotField field)
		{
			this.field = field;
			this.function = field.Function;
		}

		internal string Name
		{
			get
			{
				return this.caption;
			}
		}
	}
}
