using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using Aspose.Cells.Rendering;

namespace Example
{
	public static class OleSparklineJob
	{
		/// <summary>
		/// Embeds the bytes of a small word-processing document in an OLE object of a worksheet
		/// and prints the format and program id it resolves to; then draws a page with a line
		/// sparkline of four values to a PNG file.
		/// </summary>
		public static void Run(string outputFolder)
		{
			MemoryStream docx = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(docx, ZipArchiveMode.Create, true))
			{
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry("[Content_Types].xml").Open(), Encoding.UTF8))
				{
					writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
				}
				using (StreamWriter writer = new StreamWriter(zip.CreateEntry("word/document.xml").Open(), Encoding.UTF8))
				{
					writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p></w:body></w:document>");
				}
			}
			Workbook workbook = new Workbook();
			OleObjectCollection oleObjects = workbook.Worksheets[0].Shapes.OleObjects;
			OleObject ole = oleObjects[oleObjects.Add(1, 1, 60, 80, null)];
			ole.ObjectData = docx.ToArray();
			Console.WriteLine("OLE object: " + ole.ObjectData.Length + " bytes embedded, format " + ole.FileFormatType + ", program id " + ole.ProgID);

			Worksheet sheet = workbook.Worksheets[0];
			double[] values = { 1, 5, 2, 8 };
			for (int i = 0; i < values.Length; i++)
			{
				sheet.Cells[0, i].PutValue(values[i]);
			}
			sheet.SparklineGroupCollection.Add(SparklineType.Line, "A1:D1", false, CellArea.CreateCellArea("E1", "E1"));
			string imagePath = Path.Combine(outputFolder, "sparkline.png");
			new SheetRender(sheet, new ImageOrPrintOptions()).ToImage(0, imagePath);
			Console.WriteLine("Sparkline: line of A1:D1 drawn in E1 of " + Path.GetFileName(imagePath) + " (" + new FileInfo(imagePath).Length + " bytes)");
			string pdfPath = Path.Combine(outputFolder, "sparkline.pdf");
			workbook.Save(pdfPath, SaveFormat.Pdf);
			Console.WriteLine("Sparkline: saved as image in " + Path.GetFileName(pdfPath) + " (" + new FileInfo(pdfPath).Length + " bytes)");
		}
	}
}
