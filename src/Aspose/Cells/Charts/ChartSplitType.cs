using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How a pie of pie or bar of pie chart splits its points.
	/// </summary>
	[ComVisible(true)]
	public enum ChartSplitType
	{
		Position,
		Value,
		PercentValue,
		Custom
	}
}
