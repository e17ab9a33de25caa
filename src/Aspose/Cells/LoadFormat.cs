namespace Aspose.Cells
{
	/// <summary>
	/// Represents the format in which a workbook is loaded.
	/// </summary>
	public enum LoadFormat
	{
		Auto,
		CSV,
		Excel97To2003,
		Html,
		MHtml,
		ODS,
		SpreadsheetML,
		TabDelimited,
		Unknown,
		Xlsb,
		Xlsx
	}
}
