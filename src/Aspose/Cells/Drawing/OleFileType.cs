namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The kind of file embedded in an OLE object (kept for the obsolete OleObject.FileType).
	/// </summary>
	public enum OleFileType
	{
		Xls,
		Doc,
		Ppt,
		Pdf,
		MSEquation,
		MapiMessage,
		Xlsx,
		Xlsb,
		Docx,
		Pptx,
		Unknown
	}
}
