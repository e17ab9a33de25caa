namespace Aspose.Cells
{
	/// <summary>
	/// Represents the type of a file, as FileFormatUtil detects it.
	/// </summary>
	public enum FileFormatType
	{
		Default,
		CSV,
		Dif,
		Doc,
		Docm,
		Docx,
		Dotm,
		Dotx,
		Excel2,
		Excel3,
		Excel4,
		Excel95,
		Excel2003XML,
		Html,
		MHtml,
		MSEquation,
		MapiMessage,
		ODS,
		Ole10Native,
		Ooxml,
		Pdf,
		Potm,
		Potx,
		Ppsm,
		Ppsx,
		Ppt,
		Pptm,
		Pptx,
		SVG,
		TIFF,
		TabDelimited,
		Unknown,
		VSD,
		VSDX,
		XPS,
		Xlam,
		Xlsb,
		Xlsm,
		Xlsx,
		Xltm,
		Xltx
	}
}
