namespace OpenDocument
{
	/// <summary>
	/// State shared by the writers of one OpenDocument save: the workbook being written.
	/// </summary>
	internal class ExportContext
	{
		internal ExportContext(Aspose.Cells.Workbook workbook)
		{
			this.workbook = workbook;
		}

		internal Aspose.Cells.Workbook workbook;
	}
}
