namespace Aspose.Cells
{
	/// <summary>
	/// The settings a style or font marks as set on it; a conditional format's style writes only
	/// these. TextDirection stands for the whole alignment, Locked for the protection.
	/// </summary>
	internal enum StyleModifyFlag
	{
		Font,
		FontColor,
		FontName,
		FontWeight,
		FontUnderline,
		FontScript,
		FontItalic,
		FontStrike,
		FontFamily,
		FontSize,
		NumberFormat,
		Pattern,
		ForegroundColor,
		BackgroundColor,
		TextDirection,
		Borders,
		TopBorder,
		BottomBorder,
		LeftBorder,
		RightBorder,
		DiagonalUpBorder,
		DiagonalDownBorder,
		Locked
	}
}
