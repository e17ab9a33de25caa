using Aspose.Cells;

namespace App.Records
{
	/// <summary>
	/// What the part writers of one package share: the workbook, the strings pending beside
	/// its shared-string table (null when there are none) and the cell formats of the styles part.
	/// </summary>
	internal class PackageWriteContext
	{
		internal Workbook workbook;

		internal PendingSharedStrings pendingStrings;

		internal CellFormatMap cellFormats = new CellFormatMap();

		internal PackageWriteContext(Workbook workbook)
		{
			this.workbook = workbook;
		}
	}
}
