using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using CompoundFiles;
using Xunit;

namespace Cells.Tests
{
	public class XlsRecordTests
	{
		[Fact]
		public void DefinedNameFormulaIsReadByLibreOffice()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				NameCollection names = workbook.Worksheets.Names;
				names[names.Add("Rate")].RefersTo = "=Sheet1!$A$1";
				workbook.Worksheets[0].Cells["A1"].PutValue(21);
				workbook.Worksheets[0].Cells["B1"].Formula = "=Rate*2";
				string path = Path.Combine(folder, "names.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				LibreOffice.Convert(path, folder, "csv");
				Assert.Equal("21,42", File.ReadAllText(Path.Combine(folder, "names.csv")).Trim());
			});
		}

		[Fact]
		public void NameRecordKeepsItsSheetAndFormulaAndABuiltInNameItsCode()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Sheet2");
			NameCollection names = workbook.Worksheets.Names;
			names[names.Add("Sheet2!Rate")].RefersTo = "=Sheet2!$B$2";
			names[names.Add("Sheet1!print_area")].RefersTo = "=Sheet1!$A$1:$B$3";
			List<byte[]> records = FindRecords(SaveWorkbookStream(workbook), 0x18);
			Assert.Equal(2, records.Count);
			// No options, 4 characters, 7 bytes of tokens, local to the second sheet; "Rate" in
			// single bytes, then tRef3d of EXTERNSHEET entry 0 at B2, absolute.
			byte[] rate = records[0];
			Assert.Equal(new byte[] { 0, 0, 0, 4, 7, 0, 0, 0, 2, 0 }, Sub(rate, 0, 10));
			Assert.Equal(new byte[] { 0, (byte)'R', (byte)'a', (byte)'t', (byte)'e' }, Sub(rate, 14, 5));
			Assert.Equal(26, rate[19] & 0x1F);
			Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 0 }, Sub(rate, 20, 6));
			Assert.Equal(26, rate.Length);
			// Built-in (0x20), one character: code 6, then tArea3d.
			byte[] printArea = records[1];
			Assert.Equal(new byte[] { 0x20, 0, 0, 1, 11, 0, 0, 0, 1, 0 }, Sub(printArea, 0, 10));
			Assert.Equal(new byte[] { 0, 6 }, Sub(printArea, 14, 2));
			Assert.Equal(27, printArea[16] & 0x1F);
			Assert.Equal(14 + 2 + 11, printArea.Length);
		}

		[Fact]
		public void FontRecordKeepsUnderlineScriptAndTheNearestPaletteColour()
		{
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.PutValue("x");
			Style style = cell.GetStyle();
			style.Font.Underline = FontUnderlineType.Double;
			style.Font.IsSubscript = true;
			style.Font.IsItalic = true;
			// Not in the palette: the nearest entry is red, 10.
			style.Font.Color = System.Drawing.Color.FromArgb(250, 0, 0);
			cell.SetStyle(style);
			List<byte[]> fonts = FindRecords(SaveWorkbookStream(workbook), 0x31);
			// The default font, automatic colour (0x7FFF), then the cell's: italic (2), colour
			// 10, weight 400, subscript (2), double underline (2).
			Assert.Equal(new byte[] { 0xFF, 0x7F }, Sub(fonts[0], 4, 2));
			Assert.Equal(new byte[] { 2, 0, 10, 0, 0x90, 1, 2, 0, 2 }, Sub(fonts[1], 2, 9));
		}

		[Fact]
		public void ConditionalFormatsAreReadBackByLibreOffice()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				Worksheet sheet = workbook.Worksheets[0];
				FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
				conditions.AddArea(new CellArea { StartRow = 1, EndRow = 3, StartColumn = 0, EndColumn = 1 });
				FormatCondition between = conditions[conditions.AddCondition(FormatConditionType.CellValue, OperatorType.Between, "2", "=10")];
				between.Style.Pattern = BackgroundType.Solid;
				between.Style.ForegroundColor = System.Drawing.Color.Yellow;
				FormatCondition expression = conditions[conditions.AddCondition(FormatConditionType.Expression)];
				expression.Formula1 = "=$B2>A2";
				expression.Style.Font.IsBold = true;
				expression.Style.Font.Color = System.Drawing.Color.Red;
				// A colour scale has no CF record: it is left out.
				conditions.AddCondition(FormatConditionType.ColorScale);
				string path = Path.Combine(folder, "cf.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				string xml = string.Concat(LibreOffice.ReadXlsxParts(path, folder, "xl/worksheets/sheet1.xml", "xl/styles.xml"));
				// The areas, then the rules in their order, the expression's references read from A2.
				Assert.Matches("<conditionalFormatting sqref=\"A2:B4\"><cfRule type=\"cellIs\"[^>]* operator=\"between\"[^>]*><formula>2</formula><formula>10</formula></cfRule><cfRule type=\"expression\"[^>]*><formula>\\$B2&gt;A2</formula></cfRule></conditionalFormatting>", xml);
				// The fill is yellow; the font bold and red.
				Assert.Contains("<dxf><fill><patternFill><bgColor rgb=\"FFFFFF00\"/></patternFill></fill></dxf>", xml);
				Assert.Matches("<dxf><font><b val=\"1\"/>.*<color rgb=\"FFFF0000\"/></font></dxf>", xml);
			});
		}

		[Fact]
		public void ConditionalFormatRecordsKeepTheAreasOperatorFormulaPriorityAndStop()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 2, EndRow = 5, StartColumn = 250, EndColumn = 300 });
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 0, StartColumn = 256, EndColumn = 260 });
			// No comparison: left out.
			conditions.AddCondition(FormatConditionType.CellValue);
			FormatCondition rule = conditions[conditions.AddCondition(FormatConditionType.CellValue, OperatorType.GreaterThan, "5", null)];
			rule.Priority = 3;
			rule.StopIfTrue = true;
			byte[] stream = SaveWorkbookStream(workbook);
			// One CF, id 1; bounds and the one area within the limits: rows 2-5, columns 250-255.
			byte[] condfmt = FindRecords(stream, 0x1B0)[0];
			Assert.Equal(new byte[] { 1, 0, 2, 0, 2, 0, 5, 0, 250, 0, 255, 0, 1, 0, 2, 0, 5, 0, 250, 0, 255, 0 }, condfmt);
			// A cell value rule (1), greater (5), a 3-byte formula, no second; a DXFN setting
			// nothing, then tInt 5.
			byte[] cf = FindRecords(stream, 0x1B1)[0];
			Assert.Equal(new byte[] { 1, 5, 3, 0, 0, 0, 0xFF, 0xFF, 0x3F, 0, 2, 0x80, 0x1E, 5, 0 }, cf);
			// CFEx of CONDFMT 1, rule 0: greater, cell value template, priority 3, active and stop.
			byte[] cfex = FindRecords(stream, 0x87B)[0];
			Assert.Equal(new byte[] { 1, 0, 0, 0, 5, 0, 3, 0, 3, 0, 16 }, Sub(cfex, 16, 11));
		}

		[Fact]
		public void HeaderAndFooterAreReadByLibreOffice()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				PageSetup pageSetup = workbook.Worksheets[0].PageSetup;
				pageSetup.SetHeader(1, "Sales &A");
				pageSetup.SetFooter(0, "&LPage &P");
				workbook.Worksheets.Add("Sheet2");
				string path = Path.Combine(folder, "hf.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				string[] sheets = LibreOffice.ReadXlsxParts(path, folder, "xl/worksheets/sheet1.xml", "xl/worksheets/sheet2.xml");
				string first = sheets[0];
				string second = sheets[1];
				// The centre header and the left footer keep their codes (LibreOffice adds a font
				// code after the section's); the second sheet has neither record, so neither text.
				Assert.Matches("<oddHeader>&amp;C[^<]*Sales &amp;A</oddHeader><oddFooter>&amp;L[^<]*Page &amp;P</oddFooter>", first);
				Assert.Contains("<oddHeader></oddHeader><oddFooter></oddFooter>", second);
				byte[] stream = SaveWorkbookStream(workbook);
				Assert.Single(FindRecords(stream, 0x14));
				Assert.Single(FindRecords(stream, 0x15));
			});
		}

		[Fact]
		public void EvenPageHeaderGoesIntoOneHeaderFooterRecordAndLibreOfficeStillOpensTheFile()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				PageSetup pageSetup = workbook.Worksheets[0].PageSetup;
				pageSetup.SetHeader(1, "Odd");
				pageSetup.IsHFDiffOddEven = true;
				pageSetup.SetEvenHeader(1, "Even");
				workbook.Worksheets.Add("Sheet2");
				byte[] stream = SaveWorkbookStream(workbook);
				byte[] record = Assert.Single(FindRecords(stream, 0x89C));
				// The record type again, flags 1 (odd and even differ) + 4 + 8, the even header's
				// 6 characters and no other text, then "&CEven" as a two-byte string.
				Assert.Equal(new byte[] { 0x9C, 8 }, Sub(record, 0, 2));
				Assert.Equal(13, record[28]);
				Assert.Equal(new byte[] { 6, 0, 0, 0, 0, 0, 0, 0, 6, 0, 1 }, Sub(record, 30, 11));
				Assert.Equal("&CEven", System.Text.Encoding.Unicode.GetString(record, 41, 12));
				Assert.Equal(41 + 12, record.Length);
				string path = Path.Combine(folder, "even.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				string first = LibreOffice.ReadXlsxParts(path, folder, "xl/worksheets/sheet1.xml")[0];
				// LibreOffice skips the record (it keeps no even-page texts from an .xls) and reads
				// the rest of the sheet.
				Assert.Matches("<oddHeader>&amp;C[^<]*Odd</oddHeader>", first);
			});
		}

		private static byte[] SaveWorkbookStream(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			return new CompoundFileReader(new MemoryStream(output.ToArray())).GetRootStorage().GetStream("Workbook").ToArray();
		}

		private static List<byte[]> FindRecords(byte[] stream, int code)
		{
			List<byte[]> records = new List<byte[]>();
			for (int offset = 0; offset < stream.Length; offset += 4 + BitConverter.ToUInt16(stream, offset + 2))
			{
				if (BitConverter.ToUInt16(stream, offset) == code)
				{
					records.Add(Sub(stream, offset + 4, BitConverter.ToUInt16(stream, offset + 2)));
				}
			}
			return records;
		}

		private static byte[] Sub(byte[] bytes, int offset, int count)
		{
			byte[] result = new byte[count];
			Array.Copy(bytes, offset, result, 0, count);
			return result;
		}
	}
}
