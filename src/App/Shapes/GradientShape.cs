namespace App.Shapes
{
	/// <summary>
	/// Gradient fill shapes: linear, radial, rectangular, path.
	/// </summary>
	internal enum GradientShape
	{
		Linear = 0,
		const_0 = Linear,
		Rectangle = 1,
		const_1 = Rectangle,
		Radial = 2,
		const_2 = Radial,
		Path = 3,
		const_3 = Path
	}
}
