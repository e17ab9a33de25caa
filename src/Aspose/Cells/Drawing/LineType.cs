using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The pattern of a chart line.
	/// </summary>
	[ComVisible(true)]
	public enum LineType
	{
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		DarkGray,
		MediumGray,
		LightGray
	}
}
