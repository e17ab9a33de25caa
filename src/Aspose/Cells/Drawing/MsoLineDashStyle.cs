namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Dash patterns of a shape outline.
	/// </summary>
	public enum MsoLineDashStyle
	{
		Dash,
		DashDot,
		DashDotDot,
		DashLongDash,
		DashLongDashDot,
		RoundDot,
		Solid,
		SquareDot
	}
}
