namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Shapes of a gradient fill.
	/// </summary>
	public enum GradientFillType
	{
		Linear,
		Rectangular,
		Radial,
		Path
	}
}
