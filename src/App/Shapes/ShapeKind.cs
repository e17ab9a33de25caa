namespace App.Shapes
{
	/// <summary>
	/// The kind of drawing object a ShapeElement renders: 1 group, 2 line, 3 rectangle, 4 oval, 6 chart,
	/// 7 text box, 8 button, 9 picture, 11 check box, 12 option button, 13 label, 15 spinner, 16 scroll bar,
	/// 17 list box, 18 group box, 19 combo box, 20 comment, 21 OLE object, 22 auto shape, 23 unknown.
	/// </summary>
	internal enum ShapeKind
	{
		const_0 = 0,
		const_1 = 1,
		const_2 = 2,
		const_3 = 3,
		const_4 = 4,
		const_5 = 5,
		const_6 = 6,
		const_7 = 7,
		const_8 = 8,
		const_9 = 9,
		const_10 = 10,
		const_11 = 11,
		const_12 = 12,
		const_13 = 13,
		const_14 = 14,
		const_15 = 15,
		const_16 = 16,
		const_17 = 17,
		const_18 = 18,
		const_19 = 19,
		const_20 = 20,
		const_21 = 21,
		const_22 = 22,
		const_23 = 23
	}
}
