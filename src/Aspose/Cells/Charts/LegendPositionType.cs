using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where the legend stands in the chart.
	/// </summary>
	[ComVisible(true)]
	public enum LegendPositionType
	{
		Bottom,
		Corner,
		Top,
		Right,
		Left,
		NotDocked
	}
}
