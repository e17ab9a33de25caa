namespace App.Shapes
{
	/// <summary>
	/// Text alignment in a shape.
	/// </summary>
	internal enum TextAlignment
	{
		Bottom = 0,
		const_0 = Bottom,
		Center = 1,
		const_1 = Center,
		CenterAcross = 2,
		const_2 = CenterAcross,
		Distributed = 3,
		const_3 = Distributed,
		Fill = 4,
		const_4 = Fill,
		General = 5,
		const_5 = General,
		Justify = 6,
		const_6 = Justify,
		Left = 7,
		const_7 = Left,
		Right = 8,
		const_8 = Right,
		Top = 9,
		const_9 = Top
	}
}
