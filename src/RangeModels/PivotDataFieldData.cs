using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// A field in a pivot table's data area: the source field, how its values are summed and shown.
	/// </summary>
	internal class PivotDataFieldData
	{
		internal PivotField pivotField_0;

		internal ConsolidationFunction consolidationFunction_0;

		internal PivotFieldDataDisplayFormat pivotFieldDataDisplayFormat_0;

		/// <summary>
		/// The base field and item of a display format that compares values; unused for Normal.
		/// </summary>
		internal int int_0;

		internal int int_1;

		/// <summary>
		/// The number format index.
		/// </summary>
		internal short short_0;

		/// <summary>
		/// The caption; null for the default ("Sum of ...").
		/// </summary>
		internal string string_1;

		internal PivotDataFieldData(PivotField field)
		{
			this.pivotField_0 = field;
			this.consolidationFunction_0 = field.Function;
		}

		internal string Name
		{
			get
			{
				return this.string_1;
			}
		}
	}
}
