namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Segments of a custom shape path.
	/// </summary>
	public enum ShapePathType
	{
		LineTo,
		CubicBezierCurveTo,
		MoveTo,
		Close,
		End,
		ArcTo
	}
}
