using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The base and step units of a date axis.
	/// </summary>
	[ComVisible(true)]
	public enum TimeUnit
	{
		Days,
		Months,
		Years
	}
}
