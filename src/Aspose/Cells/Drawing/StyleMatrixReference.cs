namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// A reference into the theme's style matrix: the index as written ("0" for none) and its
	/// colour.
	/// </summary>
	internal class StyleMatrixReference
	{
		internal string string_0;

		internal InternalColor internalColor_0;
	}
}
