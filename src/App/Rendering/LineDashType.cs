namespace App.Rendering
{
	/// <summary>
	/// The dash of a chart line; the gray kinds draw a hatched line.
	/// </summary>
	internal enum LineDashType
	{
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot,
		DarkGray,
		MediumGray,
		LightGray,
		LongDash,
		LongDashDot,
		RoundDot,
		SquareDot,
		LineDashDotDot = DashDotDot
	}
}
