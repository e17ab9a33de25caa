namespace Aspose.Cells
{
	/// <summary>
	/// One side of a cell's border: its line and colour.
	/// </summary>
	internal class Border
	{
		internal CellBorderType LineStyle;

		internal InternalColor InternalColor = new InternalColor(false);
	}
}
