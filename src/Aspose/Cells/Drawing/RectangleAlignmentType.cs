namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Where a tiled picture fill is aligned.
	/// </summary>
	public enum RectangleAlignmentType
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}
}
