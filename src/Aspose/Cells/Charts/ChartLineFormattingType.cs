using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How a chart line is filled.
	/// </summary>
	[ComVisible(true)]
	public enum ChartLineFormattingType
	{
		Automatic,
		Solid,
		None,
		Gradient
	}
}
