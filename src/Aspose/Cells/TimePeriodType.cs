using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The periods a time period rule matches dates in.
	/// </summary>
	[ComVisible(true)]
	public enum TimePeriodType
	{
		Today,
		Yesterday,
		Tomorrow,
		Last7Days,
		ThisMonth,
		LastMonth,
		NextMonth,
		ThisWeek,
		LastWeek,
		NextWeek
	}
}
