namespace App.Shapes
{
	/// <summary>
	/// Dash patterns of a shape line.
	/// </summary>
	internal enum DashStyleKind
	{
		Dash = 0,
		const_0 = Dash,
		DashDot = 1,
		const_1 = DashDot,
		LongDash = 2,
		const_2 = LongDash,
		LongDashDot = 3,
		const_3 = LongDashDot,
		DashDotDot = 4,
		const_4 = DashDotDot,
		RoundDot = 5,
		const_5 = RoundDot,
		Solid = 6,
		const_6 = Solid,
		SquareDot = 7,
		const_7 = SquareDot
	}
}
