namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// Kinds of line end arrowhead.
	/// </summary>
	public enum MsoArrowheadStyle
	{
		None,
		Arrow,
		ArrowStealth,
		ArrowDiamond,
		ArrowOval,
		ArrowOpen
	}
}
