using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Properties;

namespace Example
{
	public static class PropertiesJob
	{
		/// <summary>
		/// Sets built-in and custom document properties of a workbook, looks them up by name and
		/// removes one; then writes a small OpenDocument spreadsheet (properties.ods) and opens it,
		/// printing its sheets, cell values and document properties, and opens it again by path.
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
			Workbook byPath = new Workbook(path);
			Console.WriteLine("Properties: opened by path, format detected: sheet \"" + byPath.Worksheets[0].Name + "\", A1 = " + byPath.Worksheets[0].Cells["A1"].Value + ", Title \"" + byPath.BuiltInDocumentProperties.Title + "\"");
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
