namespace App.Shapes
{
	/// <summary>
	/// Segments of a custom geometry path.
	/// </summary>
	internal enum PathSegmentKind
	{
		LineTo = 0,
		const_0 = LineTo,
		CubicBezierTo = 1,
		const_1 = CubicBezierTo,
		MoveTo = 2,
		const_2 = MoveTo,
		Close = 3,
		const_3 = Close,
		End = 4,
		const_4 = End,
		ArcTo = 5,
		const_5 = ArcTo,
		Unknown = 6
	}
}
