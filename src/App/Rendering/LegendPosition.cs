namespace App.Rendering
{
	/// <summary>
	/// Where the legend is placed.
	/// </summary>
	internal enum LegendPosition
	{
		Bottom,
		Corner,
		Left,
		NotDocked,
		Right,
		Top
	}
}
