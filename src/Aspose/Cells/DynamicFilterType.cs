using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The kinds of dynamic filter: averages and periods relative to today.
	/// </summary>
	[ComVisible(true)]
	public enum DynamicFilterType
	{
		AboveAverage,
		BelowAverage,
		LastMonth,
		LastQuarter,
		LastWeek,
		LastYear,
		NextMonth,
		NextQuarter,
		NextWeek,
		NextYear,
		ThisMonth,
		ThisQuarter,
		ThisWeek,
		ThisYear,
		Today,
		Tomorrow,
		YearToDate,
		Yesterday,
		None,
		Quarter1,
		Quarter2,
		Quarter3,
		Quarter4,
		January,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December
	}
}
