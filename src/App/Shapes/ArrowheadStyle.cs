namespace App.Shapes
{
	/// <summary>
	/// Arrowhead kinds a line end draws.
	/// </summary>
	internal enum ArrowheadStyle
	{
		None = 0,
		const_0 = None,
		Triangle = 1,
		const_1 = Triangle,
		Arrow = Triangle,
		Stealth = 2,
		const_2 = Stealth,
		Diamond = 3,
		const_3 = Diamond,
		Oval = 4,
		const_4 = Oval,
		Open = 5,
		const_5 = Open
	}
}
