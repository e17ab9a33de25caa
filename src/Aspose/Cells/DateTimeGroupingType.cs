using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The part of a date a DateTimeGroupItem matches down to.
	/// </summary>
	[ComVisible(true)]
	public enum DateTimeGroupingType
	{
		Day,
		Hour,
		Minute,
		Month,
		Second,
		Year
	}
}
