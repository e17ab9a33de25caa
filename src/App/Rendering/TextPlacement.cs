namespace App.Rendering
{
	/// <summary>
	/// The horizontal or vertical alignment of chart text.
	/// </summary>
	internal enum TextPlacement
	{
		General,
		Left,
		Center,
		Right,
		Fill,
		Justify,
		CenterAcross,
		Distributed,
		Top,
		Bottom
	}
}
