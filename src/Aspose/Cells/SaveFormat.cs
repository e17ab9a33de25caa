namespace Aspose.Cells
{
	/// <summary>
	/// Represents the format in which a workbook is saved.
	/// </summary>
	public enum SaveFormat
	{
		Auto,
		CSV,
		Dif,
		Excel97To2003,
		Html,
		MHtml,
		ODS,
		Pdf,
		SVG,
		SpreadsheetML,
		TIFF,
		TabDelimited,
		Template,
		Unknown,
		XPS,
		Xlam,
		Xlsb,
		Xlsm,
		Xlsx,
		Xltm,
		Xltx
	}
}
