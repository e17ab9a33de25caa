namespace App.DrawingSurfaces
{
	/// <summary>
	/// The commands of a DrawingML geometry path. Each reads its operands in turn: move and line
	/// take a point, an arc takes the radii and the start and swing angles, a quadratic Bezier two
	/// points and a cubic Bezier three; close takes none.
	/// </summary>
	internal enum GeometryPathCommand
	{
		Close = 0,
		const_0 = Close,
		MoveTo = 1,
		const_1 = MoveTo,
		LineTo = 2,
		const_2 = LineTo,
		ArcTo = 3,
		const_3 = ArcTo,
		QuadBezierTo = 4,
		const_4 = QuadBezierTo,
		CubicBezierTo = 5,
		const_5 = CubicBezierTo
	}
}
