namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The theme style a shape refers to for what it does not set itself; an automatic fill takes
	/// its colour from the fill reference.
	/// </summary>
	internal class ShapeStyle
	{
		/// <summary>
		/// The fill reference: a theme fill index and the colour to use with it.
		/// </summary>
		internal StyleMatrixReference class607_2;
	}
}
