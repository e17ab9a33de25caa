namespace App.Shapes
{
	/// <summary>
	/// Where a tiled texture is aligned in the shape.
	/// </summary>
	internal enum RectAlignment
	{
		Bottom = 0,
		const_0 = Bottom,
		BottomLeft = 1,
		const_1 = BottomLeft,
		Center = 2,
		const_2 = Center,
		BottomRight = 3,
		const_3 = BottomRight,
		Left = 4,
		const_4 = Left,
		Right = 5,
		const_5 = Right,
		Top = 6,
		const_6 = Top,
		TopLeft = 7,
		const_7 = TopLeft,
		TopRight = 8,
		const_8 = TopRight
	}
}
