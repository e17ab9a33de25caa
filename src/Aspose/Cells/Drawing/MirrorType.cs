namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// How a tiled picture fill is mirrored.
	/// </summary>
	public enum MirrorType
	{
		None,
		Horizonal,
		Vertical,
		Both
	}
}
