namespace Metadata
{
	/// <summary>
	/// State shared by the readers of one OpenDocument load: the workbook being filled, the
	/// package it is read from and the styles read from it.
	/// </summary>
	internal class LayoutContext
	{
		internal LayoutContext(Aspose.Cells.Workbook workbook)
		{
			this.workbook = workbook;
		}

		internal Aspose.Cells.Workbook workbook;

		internal App.Records.ZipPackage Package;

		/// <summary>
		/// The page layouts by name and the cell styles' indices in the workbook's style table.
		/// </summary>
		internal StyleRegistry styleRegistry = new StyleRegistry();

		/// <summary>
		/// The master page (HeaderFooterSettings) each table style names, by the table style's name.
		/// </summary>
		internal System.Collections.Hashtable masterPages = new System.Collections.Hashtable();

		/// <summary>
		/// The sheet the sheet reader is filling.
		/// </summary>
		internal Aspose.Cells.Worksheet Sheet;
	}
}
