using System;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Rendering;

namespace Example
{
	public static class PageJob
	{
		/// <summary>
		/// Fills 120 rows of sheet "Data" (three pages) with a header "Page &P of &N" and footer
		/// "&A", draws page 2 as a PNG and saves the workbook as PDF (titled "Data pages") and as XLS.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			sheet.Name = "Data";
			for (int i = 0; i < 120; i++)
			{
				sheet.Cells[i, 0].PutValue("Row " + (i + 1));
				sheet.Cells[i, 1].PutValue((i + 1) * 1.5);
			}
			sheet.PageSetup.SetHeader(0, "&LPage &P of &N");
			sheet.PageSetup.SetFooter(1, "&C&B&A");
			SheetRender render = new SheetRender(sheet, new ImageOrPrintOptions());
			string imagePath = Path.Combine(outputFolder, "page2.png");
			render.ToImage(1, imagePath);
			Console.WriteLine("Pages: " + render.PageCount + " pages; page 2 drawn to " + Path.GetFileName(imagePath) + " (" + new FileInfo(imagePath).Length + " bytes)");
			string pdfPath = Path.Combine(outputFolder, "pages.pdf");
			workbook.BuiltInDocumentProperties.Title = "Data pages";
			workbook.Save(pdfPath, SaveFormat.Pdf);
			Console.WriteLine("Pages: saved " + Path.GetFileName(pdfPath) + " (" + new FileInfo(pdfPath).Length + " bytes)");
			workbook.Save(Path.Combine(outputFolder, "pages.xls"), SaveFormat.Excel97To2003);
		}
	}
}
