using System.Runtime.InteropServices;

namespace Aspose.Cells.Charts
{
	/// <summary>
	/// The marker drawn at each point of a series.
	/// </summary>
	[ComVisible(true)]
	public enum ChartMarkerType
	{
		Automatic,
		Circle,
		Dash,
		Diamond,
		Dot,
		None,
		Picture,
		SquarePlus,
		Square,
		SquareStar,
		SquareX,
		Triangle
	}
}
