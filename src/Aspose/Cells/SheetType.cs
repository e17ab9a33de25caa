namespace Aspose.Cells
{
	/// <summary>
	/// The kind of a sheet, as its BOF record tells it.
	/// </summary>
	public enum SheetType
	{
		Worksheet,
		Chart,
		BIFF4Macro
	}
}
