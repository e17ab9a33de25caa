namespace App.Rendering
{
	/// <summary>
	/// The shape of a series marker.
	/// </summary>
	internal enum MarkerStyle
	{
		Automatic,
		Circle,
		Dash,
		Diamond,
		Dot,
		None,
		Picture,
		Square,
		SquarePlus,
		SquareStar,
		SquareX,
		Triangle
	}
}
