using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// Where a chart's legend stands.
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
