namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Widths of a line end arrowhead.
	/// </summary>
	public enum MsoArrowheadWidth
	{
		Narrow,
		Medium,
		Wide
	}
}
