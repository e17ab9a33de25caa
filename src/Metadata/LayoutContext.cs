namespace Metadata
{
	/// <summary>
	/// State shared by the readers of one OpenDocument load: the workbook being filled and the
	/// package it is read from.
	/// </summary>
	internal class LayoutContext
	{
		internal LayoutContext(Aspose.Cells.Workbook workbook)
		{
			this.workbook = workbook;
		}

		internal Aspose.Cells.Workbook workbook;

		internal App.Records.ZipPackage Package;
	}
}
