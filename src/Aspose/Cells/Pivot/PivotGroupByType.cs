using System.Runtime.InteropServices;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// What a grouped field's items are gathered by: ranges of numbers, or parts of dates.
	/// </summary>
	[ComVisible(true)]
	public enum PivotGroupByType
	{
		RangeOfValues,
		Seconds,
		Minutes,
		Hours,
		Days,
		Months,
		Quarters,
		Years
	}
}
