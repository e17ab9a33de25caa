namespace App.Rendering
{
	/// <summary>
	/// The kind of a gradient fill.
	/// </summary>
	internal enum GradientFillKind
	{
		Linear,
		Radial,
		Rectangle,
		Path
	}
}
