namespace App.Rendering
{
	/// <summary>
	/// Where a picture is aligned in its rectangle.
	/// </summary>
	internal enum RectangleAlignment
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		Bottom
	}
}
