namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Lengths of a line end arrowhead.
	/// </summary>
	public enum MsoArrowheadLength
	{
		Short,
		Medium,
		Long
	}
}
