using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The unit of a time-scale axis.
	/// </summary>
	[ComVisible(true)]
	public enum TimeUnit
	{
		Days,
		Months,
		Years
	}
}
