namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The kind of a drawing object on a worksheet.
	/// </summary>
	public enum MsoDrawingType
	{
		Group,
		Line,
		Rectangle,
		Oval,
		Arc,
		Chart,
		TextBox,
		Button,
		Picture,
		Polygon,
		CheckBox,
		RadioButton,
		Label,
		DialogBox,
		Spinner,
		ScrollBar,
		ListBox,
		GroupBox,
		ComboBox,
		Comment,
		OleObject,
		CellsDrawing,
		Unknown
	}
}
