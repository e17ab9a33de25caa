using System;
using System.IO;
using System.IO.Compression;
using Aspose.Cells;

namespace Example
{
	public static class FileFormatJob
	{
		/// <summary>
		/// Writes a small xlsx package, an OpenDocument package, a CSV file and a PDF header into the
		/// output folder, detects the format of each from its path and prints what came back, with
		/// a few mappings of extensions and formats.
		/// </summary>
		public static void Run(string outputFolder)
		{
			string xlsx = Path.Combine(outputFolder, "detect.xlsx");
			WriteZip(xlsx, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/></Types>", "xl/workbook.xml", "<workbook/>");
			string ods = Path.Combine(outputFolder, "detect.ods");
			WriteZip(ods, "mimetype", "application/vnd.oasis.opendocument.spreadsheet", "content.xml", "<office:document-content/>");
			string csv = Path.Combine(outputFolder, "detect.csv");
			File.WriteAllText(csv, "Name,Value\nA,1\nB,2\n");
			string pdf = Path.Combine(outputFolder, "detect.pdf");
			File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
			foreach (string path in new string[] { xlsx, ods, csv, pdf })
			{
				FileFormatInfo info = FileFormatUtil.DetectFileFormat(path);
				Console.WriteLine("FileFormat: " + Path.GetFileName(path) + " -> " + info.FileFormatType + ", load as " + info.LoadFormat + ", encrypted " + info.IsEncrypted);
			}
			Console.WriteLine("FileFormat: extension xlsx saves as " + FileFormatUtil.ExtensionToSaveFormat("xlsx") + ", XLTM is a template: " + FileFormatUtil.IsTemplateFormat("XLTM") + ", Xlam loads as " + FileFormatUtil.SaveFormatToLoadFormat(SaveFormat.Xlam));
		}

		private static void WriteZip(string path, params string[] namesAndTexts)
		{
			File.Delete(path);
			using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				for (int i = 0; i < namesAndTexts.Length; i += 2)
				{
					using (StreamWriter writer = new StreamWriter(archive.CreateEntry(namesAndTexts[i]).Open()))
					{
						writer.Write(namesAndTexts[i + 1]);
					}
				}
			}
		}
	}
}
