namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Kinds of shape fill.
	/// </summary>
	public enum FillType
	{
		None,
		Solid,
		Gradient,
		Texture,
		Pattern,
		Automatic
	}
}
