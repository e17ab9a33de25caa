using Aspose.Cells.Pivot;

namespace RangeModels
{
	/// <summary>
	/// The later-version settings of a pivot table view (SXViewEx9): its flags, its preset format
	/// and the caption of its grand totals.
	/// </summary>
	internal class PivotAutoFormatData
	{
		/// <summary>
		/// The caption of the grand totals; null for the default.
		/// </summary>
		internal string grandTotalCaption;

		internal int int_0;

		internal PivotTableAutoFormatType AutoFormatType = PivotTableAutoFormatType.None;
	}
}
