namespace App.Shapes
{
	/// <summary>
	/// The kind of a non-solid fill. Gradient, texture and hatch are what the render model paints; the later values are the gradient kinds of a stored fill.
	/// </summary>
	internal enum FillKind
	{
		Gradient = 0,
		const_0 = Gradient,
		Texture = 1,
		const_1 = Texture,
		Hatch = 2,
		const_2 = Hatch,
		const_3 = 3,
		const_4 = 4,
		const_5 = 5,
		const_6 = 6,
		const_7 = 7,
		const_8 = 8,
		const_9 = 9,
		const_10 = 10
	}
}
