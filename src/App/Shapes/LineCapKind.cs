namespace App.Shapes
{
	/// <summary>
	/// Line end caps.
	/// </summary>
	internal enum LineCapKind
	{
		Flat = 0,
		const_0 = Flat,
		Square = 1,
		const_1 = Square,
		Round = 2,
		const_2 = Round,
		Triangle = 3,
		const_3 = Triangle,
		Anchor = 4,
		const_4 = Anchor,
		Custom = 5,
		const_5 = Custom,
		None = 6
	}
}
