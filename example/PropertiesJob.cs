using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Properties;
using Aspose.Cells.Rendering;

namespace Example
{
	public static class PropertiesJob
	{
		/// <summary>
		/// Sets built-in and custom document properties of a workbook, looks them up by name and
		/// removes one; then writes a small OpenDocument spreadsheet (properties.ods) and opens it,
		/// printing its sheets, cell values and document properties; then one with a master page
		/// (master-page.ods), printing the page settings it gives its sheet, drawing the sheet's first
		/// page (master-page.png) and saving it as master-page.xls; and opens properties.ods again by path.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			BuiltInDocumentPropertyCollection builtIn = workbook.BuiltInDocumentProperties;
			builtIn.Title = "Quarterly figures";
			builtIn.Author = "Example";
			builtIn.CreatedTime = new DateTime(2024, 1, 1, 9, 30, 0);
			CustomDocumentPropertyCollection custom = workbook.CustomDocumentProperties;
			custom.Add("Price", 3.5);
			custom.Add("Reviewed", true);
			custom.Add("Due", new DateTime(2024, 3, 31));
			custom.Add("Owner", "Sales");
			foreach (DocumentProperty property in builtIn)
			{
				Console.WriteLine("Properties: built-in " + property.Name + " = " + property + " (" + property.Type + ")");
			}
			foreach (DocumentProperty property in custom)
			{
				Console.WriteLine("Properties: custom " + property.Name + " = " + property + " (" + property.Type + ")");
			}
			Console.WriteLine("Properties: custom[\"PRICE\"] = " + custom["PRICE"].Value + ", Contains(\"owner\") " + custom.Contains("owner"));
			custom.Remove("price");
			Console.WriteLine("Properties: after Remove(\"price\") " + custom.Count + " custom properties, Contains(\"Price\") " + custom.Contains("Price"));

			string path = Path.Combine(outputFolder, "properties.ods");
			File.Delete(path);
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				WriteEntry(zip, "mimetype", "application/vnd.oasis.opendocument.spreadsheet");
				WriteEntry(zip, "content.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"><office:body><office:spreadsheet>"
					+ "<table:table table:name=\"S\"><table:table-row><table:table-cell office:value-type=\"float\" office:value=\"5\"><text:p>5</text:p></table:table-cell><table:table-cell office:value-type=\"string\"><text:p>x</text:p></table:table-cell>"
					+ "<table:table-cell office:value-type=\"date\" office:date-value=\"2024-03-31\"><text:p>2024-03-31</text:p></table:table-cell></table:table-row></table:table></office:spreadsheet></office:body></office:document-content>");
				WriteEntry(zip, "meta.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-meta xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\" xmlns:meta=\"urn:oasis:names:tc:opendocument:xmlns:meta:1.0\"><office:meta>"
					+ "<dc:title>T</dc:title><meta:user-defined meta:name=\"Price\" meta:value-type=\"float\">3.5</meta:user-defined></office:meta></office:document-meta>");
			}
			using (FileStream stream = File.OpenRead(path))
			{
				Workbook opened = new Workbook(stream, LoadFormat.ODS);
				Worksheet sheet = opened.Worksheets[0];
				Console.WriteLine("Properties: opened " + path + ": sheet \"" + sheet.Name + "\", A1 = " + sheet.Cells["A1"].Value + ", B1 = " + sheet.Cells["B1"].Value + ", C1 = " + ((DateTime)sheet.Cells["C1"].Value).ToString("yyyy-MM-dd"));
				Console.WriteLine("Properties: opened Title \"" + opened.BuiltInDocumentProperties.Title + "\", custom Price = " + opened.CustomDocumentProperties["Price"].Value + " (" + opened.CustomDocumentProperties["Price"].Type + ")");
			}
			Workbook byPath = new Workbook(Path.Combine(outputFolder, "properties.ods"));
			Console.WriteLine("Properties: opened by path, format detected: sheet \"" + byPath.Worksheets[0].Name + "\", A1 = " + byPath.Worksheets[0].Cells["A1"].Value + ", Title \"" + byPath.BuiltInDocumentProperties.Title + "\"");


			string names = "xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:style=\"urn:oasis:names:tc:opendocument:xmlns:style:1.0\" xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\" xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" xmlns:fo=\"urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0\"";
			path = Path.Combine(outputFolder, "master-page.ods");
			File.Delete(path);
			using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				WriteEntry(zip, "mimetype", "application/vnd.oasis.opendocument.spreadsheet");
				WriteEntry(zip, "content.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content " + names + "><office:automatic-styles><style:style style:name=\"ta1\" style:family=\"table\" style:master-page-name=\"Default\"/></office:automatic-styles>"
					+ "<office:body><office:spreadsheet><table:table table:name=\"Budget\" table:style-name=\"ta1\"><table:table-row><table:table-cell office:value-type=\"float\" office:value=\"120\"/></table:table-row></table:table></office:spreadsheet></office:body></office:document-content>");
				WriteEntry(zip, "styles.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-styles " + names + "><office:automatic-styles><style:page-layout style:name=\"pm1\"><style:page-layout-properties style:print-orientation=\"landscape\"/></style:page-layout></office:automatic-styles>"
					+ "<office:master-styles><style:master-page style:name=\"Default\" style:page-layout-name=\"pm1\"><style:header><style:region-center><text:p>Budget</text:p></style:region-center></style:header><style:header-left><style:region-center><text:p>Even</text:p></style:region-center></style:header-left>"
					+ "<style:footer><style:region-left><text:p>Page <text:page-number>1</text:page-number></text:p></style:region-left></style:footer><style:footer-left><style:region-left><text:p>Page <text:page-number>2</text:page-number></text:p></style:region-left></style:footer-left></style:master-page></office:master-styles></office:document-styles>");
			}
			using (FileStream stream = File.OpenRead(path))
			{
				Workbook opened = new Workbook(stream, LoadFormat.ODS);
				PageSetup page = opened.Worksheets[0].PageSetup;
				Console.WriteLine("Properties: opened " + path + ": header centre \"" + page.GetHeader(1) + "\", footer left \"" + page.GetFooter(0) + "\", " + page.Orientation + ", IsHFDiffOddEven " + page.IsHFDiffOddEven);
				new SheetRender(opened.Worksheets[0], new ImageOrPrintOptions()).ToImage(0, Path.Combine(outputFolder, "master-page.png"));
				opened.Save(Path.Combine(outputFolder, "master-page.xls"), SaveFormat.Excel97To2003);
			}
		}

		private static void WriteEntry(ZipArchive zip, string name, string text)
		{
			using (Stream entry = zip.CreateEntry(name).Open())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				entry.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
