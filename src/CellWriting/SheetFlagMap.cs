namespace CellWriting
{
	/// <summary>
	/// Per sheet, whether a row of the sheet takes the primary (thick top) or secondary (thick
	/// bottom) border flags from a style; an array stays null while no sheet needs it.
	/// </summary>
	internal class SheetFlagMap
	{
		internal bool[] PrimaryFlags;

		internal bool[] SecondaryFlags;

		internal readonly int SheetCount;

		internal SheetFlagMap(Aspose.Cells.Workbook workbook)
		{
			this.SheetCount = workbook.Worksheets.Count;
		}
	}
}
