namespace App.Shapes
{
	/// <summary>
	/// The kind of drawing object a ShapeElement renders: 1 group, 2 line, 3 rectangle, 4 oval, 6 chart,
	/// 7 text box, 8 button, 9 picture, 11 check box, 12 option button, 13 label, 15 spinner, 16 scroll bar,
	/// 17 list box, 18 group box, 19 combo box, 20 comment, 21 OLE object, 22 auto shape, 23 unknown.
	/// </summary>
	internal enum ShapeKind
	{
		None = 0,
		Group = 1,
		Line = 2,
		Rectangle = 3,
		Oval = 4,
		const_5 = 5,
		Chart = 6,
		TextBox = 7,
		Button = 8,
		Picture = 9,
		Polygon = 10,
		CheckBox = 11,
		RadioButton = 12,
		Label = 13,
		const_14 = 14,
		Spinner = 15,
		ScrollBar = 16,
		ListBox = 17,
		GroupBox = 18,
		ComboBox = 19,
		Comment = 20,
		OleObject = 21,
		CellsDrawing = 22,
		Unknown = 23
	}
}
