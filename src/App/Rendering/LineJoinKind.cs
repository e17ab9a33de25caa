namespace App.Rendering
{
	/// <summary>
	/// How line segments are joined.
	/// </summary>
	internal enum LineJoinKind
	{
		None,
		Round,
		Bevel,
		Miter
	}
}
