using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The marker drawn at a data point.
	/// </summary>
	[ComVisible(true)]
	public enum ChartMarkerType
	{
		Circle,
		Dash,
		Diamond,
		Dot,
		None,
		SquarePlus,
		Square,
		SquareStar,
		Triangle,
		SquareX,
		Picture,
		Automatic
	}
}
