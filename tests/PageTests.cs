using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using ArabicShaping;
using Aspose.Cells;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class PageTests
	{
		/// <summary>
		/// A sheet "Data" of rows rows of text in column A; 45 rows of 20 pixels fill a Letter page.
		/// </summary>
		private static Worksheet MakeSheet(int rows)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			sheet.Name = "Data";
			for (int i = 0; i < rows; i++)
			{
				sheet.Cells[i, 0].PutValue("Row " + (i + 1));
			}
			sheet.PageSetup.SetHeader(0, "&LPage &P of &N");
			sheet.PageSetup.SetFooter(1, "&C&A");
			return sheet;
		}

		internal static int DarkPixels(Bitmap bitmap, Rectangle area)
		{
			int count = 0;
			for (int y = area.Top; y < area.Bottom; y++)
			{
				for (int x = area.Left; x < area.Right; x++)
				{
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
					{
						count++;
					}
				}
			}
			return count;
		}

		private static string LineText(ArrayList line)
		{
			StringBuilder builder = new StringBuilder();
			foreach (PageTextItem run in line)
			{
				builder.Append(run.Text);
			}
			return builder.ToString();
		}

		[Fact]
		public void PageImageShowsHeaderAndFooterOfItsPage()
		{
			Worksheet sheet = MakeSheet(120);
			SheetRender render = new SheetRender(sheet, new ImageOrPrintOptions());
			Assert.Equal(3, render.PageCount);
			MemoryStream stream = new MemoryStream();
			render.ToImage(1, stream);
			stream.Position = 0;
			using (Bitmap bitmap = new Bitmap(stream))
			{
				Assert.Equal(new Size(816, 1056), bitmap.Size);
				// The header band (0.3 inch from the top, left margin) and the footer band (centre,
				// 0.3 inch from the bottom) hold text; the band between header and cells is blank.
				Assert.True(DarkPixels(bitmap, new Rectangle(67, 28, 150, 20)) > 20);
				Assert.True(DarkPixels(bitmap, new Rectangle(358, 1008, 100, 20)) > 10);
				Assert.Equal(0, DarkPixels(bitmap, new Rectangle(67, 50, 600, 20)));
				// The grid: the top line of the cells at 0.75 inch, the left one at 0.7 inch.
				Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(100, 72).ToArgb());
				Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(67, 100).ToArgb());
			}
			ArrayList texts = new ArrayList();
			new PageRenderer(sheet, new ImageOrPrintOptions()).LayoutPage(1, texts, new ArrayList());
			StringBuilder header = new StringBuilder();
			string footer = null;
			foreach (PageTextItem item in texts)
			{
				if (item.Y < 50f)
				{
					header.Append(item.Text);
				}
				else if (item.Y > 1000f)
				{
					footer = item.Text;
				}
			}
			Assert.Equal("Page 2 of 3", header.ToString());
			Assert.Equal("Data", footer);
			Assert.Contains(texts.ToArray(), item => ((PageTextItem)item).Text == "Row 46");
		}

		[Fact]
		public void DateStandsAtTheRightOfItsCellAsNumbersDo()
		{
			// A1 (x 67 to 131, y 72 to 92) holds 3/15/2024 shown as "3/15".
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.PutValue(new DateTime(2024, 3, 15));
			Style style = cell.GetStyle();
			style.Custom = "m/d";
			cell.SetStyle(style);
			MemoryStream stream = new MemoryStream();
			new SheetRender(workbook.Worksheets[0], new ImageOrPrintOptions()).ToImage(0, stream);
			stream.Position = 0;
			using (Bitmap bitmap = new Bitmap(stream))
			{
				Assert.Equal(0, DarkPixels(bitmap, new Rectangle(69, 74, 20, 16)));
				Assert.True(DarkPixels(bitmap, new Rectangle(110, 74, 19, 16)) > 10);
			}
		}

		[Fact]
		public void BoldCodeTogglesBoldOfTheTextAfterIt()
		{
			HeaderFooterState state = new HeaderFooterState(MakeSheet(1), 1, 1, 600f);
			state.Parse("a&Bb&Bc");
			ArrayList line = (ArrayList)state.sections[1][0];
			Assert.Equal(3, line.Count);
			Assert.False(((PageTextItem)line[0]).Font.IsBold);
			Assert.Equal("b", ((PageTextItem)line[1]).Text);
			Assert.True(((PageTextItem)line[1]).Font.IsBold);
			Assert.False(((PageTextItem)line[2]).Font.IsBold);
		}

		[Fact]
		public void CodesExpandIntoSectionsLinesAndFonts()
		{
			HeaderFooterState state = new HeaderFooterState(MakeSheet(1), 4, 9, 600f);
			state.Parse("&L&\"Arial,Bold Italic\"&14&P+2/&N&C&&x\nnext&R&A &I&U");
			ArrayList left = (ArrayList)state.sections[0][0];
			Assert.Equal("6/9", LineText(left));
			PageTextItem run = (PageTextItem)left[0];
			Assert.Equal("Arial", run.Font.Name);
			Assert.True(run.Font.IsBold && run.Font.IsItalic);
			Assert.Equal(14, run.Font.Size);
			// Each section starts again from the default font.
			Assert.Equal(2, state.sections[1].Count);
			Assert.Equal("&x", LineText((ArrayList)state.sections[1][0]));
			Assert.Equal("next", LineText((ArrayList)state.sections[1][1]));
			Assert.False(((PageTextItem)((ArrayList)state.sections[1][1])[0]).Font.IsBold);
			Assert.Equal("Data ", LineText((ArrayList)state.sections[2][0]));
		}

		[Fact]
		public void UnknownCodeLetterIsNoFontSize()
		{
			HeaderFooterState state = new HeaderFooterState(MakeSheet(1), 1, 1, 600f);
			Assert.Throws<FormatException>(() => state.Parse("&Qx"));
		}

		[Fact]
		public void PrintingPagesTwoToFourOfFivePrintsThree()
		{
			Worksheet sheet = MakeSheet(200);
			ImageOrPrintOptions options = new ImageOrPrintOptions();
			options.PrintWithStatusDialog = false;
			int pages = 0;
			options.CustomQueryPageSettingsEventHandler = (sender, e) => pages++;
			SheetRender render = new SheetRender(sheet, options);
			Assert.Equal(5, render.PageCount);
			// "PDF" is CUPS's PDF printer (printer-driver-cups-pdf); each page printed asks for its
			// page settings once.
			render.ToPrinter("PDF", 1, 3);
			Assert.Equal(3, pages);
		}

		[Fact]
		public void PrintingAllPagesEndsOnTheLastPage()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue("printed by bars");
			ImageOrPrintOptions options = new ImageOrPrintOptions();
			options.PrintWithStatusDialog = false;
			int pages = 0;
			options.CustomQueryPageSettingsEventHandler = (sender, e) => pages++;
			new SheetRender(workbook.Worksheets[0], options).ToPrinter("PDF");
			Assert.Equal(1, pages);
		}

		[Fact]
		public void UnknownPrinterThrows()
		{
			SheetRender render = new SheetRender(MakeSheet(10), new ImageOrPrintOptions());
			CellsException error = Assert.Throws<CellsException>(() => render.ToPrinter("No Such Printer"));
			Assert.Equal("\"No Such Printer\" Printer not found!", error.Message);
		}

		/// <summary>
		/// What a poppler tool (pdftotext to standard output) prints for the file at path; the tool
		/// reports no error in it.
		/// </summary>
		private static string Run(string tool, string options, string path)
		{
			ProcessStartInfo start = new ProcessStartInfo(tool, options + " \"" + path + "\"" + (tool == "pdftotext" ? " -" : ""));
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process process = Process.Start(start))
			{
				string text = process.StandardOutput.ReadToEnd();
				string errors = process.StandardError.ReadToEnd();
				process.WaitForExit();
				Assert.Equal(0, process.ExitCode);
				Assert.Equal("", errors);
				return text;
			}
		}

		private static string SavePdf(Workbook workbook)
		{
			string path = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N") + ".pdf");
			workbook.Save(path, SaveFormat.Pdf);
			return path;
		}

		[Fact]
		public void SavedPdfHoldsCellTextsHeaderAndSparkline()
		{
			Worksheet sheet = MakeSheet(120);
			sheet.PageSetup.SetFooter(1, "&C&B&A");
			sheet.Cells["C120"].PutValue(1);
			sheet.Cells["D120"].PutValue(5);
			sheet.Cells["E120"].PutValue(2);
			sheet.SparklineGroupCollection.Add(Aspose.Cells.Charts.SparklineType.Line, "C120:E120", false, CellArea.CreateCellArea("F120", "F120"));
			string path = SavePdf(sheet.Workbook);
			try
			{
				Assert.Matches(@"Pages: +3\n", Run("pdfinfo", "", path));
				string text = Run("pdftotext", "", path);
				Assert.Contains("Page 1 of 3", text);
				Assert.Contains("Page 3 of 3", text);
				Assert.Contains("Row 1\n", text);
				Assert.Contains("Row 120", text);
				Assert.Contains("Data", text);
				// The sparkline is an image of its cell (64 x 20 pixels) on the last page.
				Assert.Matches(@"\n +3 +\d+ +image +64 +20 +rgb", Run("pdfimages", "-list", path));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void PdfContentIsZlibCompressed()
		{
			MemoryStream stream = new MemoryStream();
			MakeSheet(1).Workbook.Save(stream, SaveFormat.Pdf);
			string file = Encoding.GetEncoding(28591).GetString(stream.ToArray());
			int start = file.IndexOf("/Filter /FlateDecode >>\nstream\n") + 31;
			byte[] data = Encoding.GetEncoding(28591).GetBytes(file.Substring(start, file.IndexOf("\nendstream", start) - start));
			Assert.Equal(new byte[] { 0x78, 0x9C }, new byte[] { data[0], data[1] });
			MemoryStream content = new MemoryStream();
			using (System.IO.Compression.DeflateStream inflate = new System.IO.Compression.DeflateStream(new MemoryStream(data, 2, data.Length - 6), System.IO.Compression.CompressionMode.Decompress))
			{
				inflate.CopyTo(content);
			}
			Assert.Contains("(Row 1) Tj", Encoding.ASCII.GetString(content.ToArray()));
			uint a = 1;
			uint b = 0;
			foreach (byte value in content.ToArray())
			{
				a = (a + value) % 65521;
				b = (b + a) % 65521;
			}
			Assert.Equal((b << 16) | a, (uint)(data[data.Length - 4] << 24 | data[data.Length - 3] << 16 | data[data.Length - 2] << 8 | data[data.Length - 1]));
		}

		[Fact]
		public void EmptyWorkbookPdfIsOneBlankPageWithItsInformation()
		{
			Workbook workbook = new Workbook();
			workbook.BuiltInDocumentProperties.Title = "Sales (draft)";
			workbook.BuiltInDocumentProperties.Author = "Ann";
			string path = SavePdf(workbook);
			try
			{
				string info = Run("pdfinfo", "", path);
				Assert.Matches(@"Title: +Sales \(draft\)\n", info);
				Assert.Matches(@"Author: +Ann\n", info);
				Assert.Matches(@"Pages: +1\n", info);
				Assert.Equal("", Run("pdftotext", "", path).Trim());
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
