using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Line styles of a cell border, in the order of their BIFF codes (None is 0, SlantedDashDot 13).
	/// </summary>
	[ComVisible(true)]
	public enum CellBorderType
	{
		None,
		Thin,
		Medium,
		Dashed,
		Dotted,
		Thick,
		Double,
		Hair,
		MediumDashed,
		DashDot,
		MediumDashDot,
		DashDotDot,
		MediumDashDotDot,
		SlantedDashDot
	}
}
