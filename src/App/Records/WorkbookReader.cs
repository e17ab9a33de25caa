using Aspose.Cells;
using Markup;
using MetaXml;

namespace App.Records
{
	/// <summary>
	/// Reads the workbook part of an OpenDocument spreadsheet: adds one sheet for each table in
	/// content.xml, named and ordered as the tables are.
	/// </summary>
	internal class WorkbookReader
	{
		private ZipPackage package;

		private Workbook workbook;

		internal WorkbookReader(ZipPackage package, Workbook workbook)
		{
			this.package = package;
			this.workbook = workbook;
		}

		/// <summary>
		/// A package without content.xml or without a spreadsheet body throws CellsException.
		/// </summary>
		internal void Read()
		{
			MarkupReader reader = SheetReader.OpenSpreadsheet(this.package);
			if (reader == null)
			{
				throw new CellsException(ExceptionType.InvalidData, "The package holds no spreadsheet content.");
			}
			try
			{
				while (DocumentHelpers.TryReadValue(reader))
				{
					if (reader.LocalName() == "table")
					{
						string name = reader.GetAttributeByName("table:name");
						if (name == null)
						{
							this.workbook.Worksheets.Add();
						}
						else
						{
							this.workbook.Worksheets.Add(name);
						}
					}
					reader.SkipElement();
				}
			}
			finally
			{
				reader.Close();
			}
		}
	}
}
