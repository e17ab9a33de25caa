namespace Aspose.Cells
{
	/// <summary>
	/// A side of a cell's border.
	/// </summary>
	internal enum BorderType
	{
		TopBorder,
		BottomBorder,
		LeftBorder,
		RightBorder,
		DiagonalDown,
		DiagonalUp
	}
}
