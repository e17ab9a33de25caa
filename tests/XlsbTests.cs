using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Pivot;
using App.Formatting.Tokens;
using App.Records;
using PivotSlicers;
using Xunit;

namespace Cells.Tests
{
	public class XlsbTests
	{
		[Fact]
		public void SlicerStyleNameRoundTrips()
		{
			Assert.Equal(SlicerStylePreset.Light1, SlicerHelper.ParseSlicerStylePreset("SlicerStyleLight1"));
			Assert.Equal("SlicerStyleLight1", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.Light1));
			Assert.Equal("SlicerStyleDark6", SlicerHelper.SlicerStylePresetName(SlicerHelper.ParseSlicerStylePreset("SlicerStyleDark6")));
		}

		[Fact]
		public void UnknownSlicerStyleIsCustom()
		{
			Assert.Equal(SlicerStylePreset.Custom, SlicerHelper.ParseSlicerStylePreset("MyStyle"));
			Assert.Equal("Custom", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.Custom));
		}

		[Fact]
		public void SlicerElementNamesRoundTripAndUnknownThrows()
		{
			foreach (SlicerElementType type in Enum.GetValues(typeof(SlicerElementType)))
			{
				Assert.Equal(type, SlicerHelper.ParseSlicerElementType(SlicerHelper.SlicerElementTypeName(type)));
			}
			Assert.ThrowsAny<Exception>(() => SlicerHelper.ParseSlicerElementType("nothing"));
		}

		[Fact]
		public void SortNamesFallBackToDefaults()
		{
			Assert.Equal("descending", SlicerHelper.SortOrderName(SortOrder.Descending));
			Assert.Equal("ascending", SlicerHelper.SortOrderName((SortOrder)7));
			Assert.Equal("none", SlicerHelper.ItemSortModeName(ItemSortMode.None));
			Assert.Equal("showItemsWithDataAtTop", SlicerHelper.ItemSortModeName((ItemSortMode)9));
		}

		[Fact]
		public void SheetIdsSkipStoredIds()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add();
			workbook.Worksheets.Add();
			workbook.packageInfo = new WorkbookPackageInfo();
			workbook.Worksheets[1].packageInfo = new WorksheetPackageInfo { sheetId = "2" };
			Hashtable names = SlicerHelper.BuildSheetNameTable(workbook);
			Assert.Equal("1", names[0]);
			Assert.Equal("2", names[1]);
			Assert.Equal("3", names[2]);
		}
	

		private static MemoryStream SaveXlsb(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Xlsb);
			output.Position = 0;
			return output;
		}

		private static byte[] Part(Stream package, string name)
		{
			package.Position = 0;
			using (ZipArchive archive = new ZipArchive(package, ZipArchiveMode.Read, true))
			{
				ZipArchiveEntry entry = archive.GetEntry(name);
				Assert.NotNull(entry);
				using (Stream input = entry.Open())
				{
					MemoryStream bytes = new MemoryStream();
					input.CopyTo(bytes);
					return bytes.ToArray();
				}
			}
		}

		private static int ReadVarInt(byte[] data, ref int offset, int maxBytes)
		{
			int value = 0;
			for (int i = 0; i < maxBytes; i++)
			{
				byte b = data[offset++];
				value |= (b & 0x7F) << (7 * i);
				if ((b & 0x80) == 0)
				{
					break;
				}
			}
			return value;
		}

		/// <summary>
		/// The records of a binary part: id, then data.
		/// </summary>
		private static List<KeyValuePair<int, byte[]>> Records(byte[] part)
		{
			List<KeyValuePair<int, byte[]>> records = new List<KeyValuePair<int, byte[]>>();
			int offset = 0;
			while (offset < part.Length)
			{
				int id = ReadVarInt(part, ref offset, 2);
				int length = ReadVarInt(part, ref offset, 4);
				byte[] data = new byte[length];
				Array.Copy(part, offset, data, 0, length);
				offset += length;
				records.Add(new KeyValuePair<int, byte[]>(id, data));
			}
			return records;
		}

		[Fact]
		public void SaveAsXlsbWritesTheSheetPart()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue("abc");
			cells.Merge(0, 1, 2, 2);
			MemoryStream package = SaveXlsb(workbook);
			byte[] sheet = Part(package, "xl/worksheets/sheet1.bin");
			Assert.Equal(new byte[] { 0x81, 0x01, 0x00 }, new byte[] { sheet[0], sheet[1], sheet[2] });
			Assert.Equal(new byte[] { 0x82, 0x01, 0x00 }, new byte[] { sheet[sheet.Length - 3], sheet[sheet.Length - 2], sheet[sheet.Length - 1] });
			List<KeyValuePair<int, byte[]>> records = Records(sheet);
			KeyValuePair<int, byte[]> begin = records.Find(r => r.Key == 177);
			Assert.Equal(1, BitConverter.ToInt32(begin.Value, 0));
			byte[] merge = records.Find(r => r.Key == 176).Value;
			Assert.Equal(new int[] { 0, 1, 1, 2 }, new int[] { BitConverter.ToInt32(merge, 0), BitConverter.ToInt32(merge, 4), BitConverter.ToInt32(merge, 8), BitConverter.ToInt32(merge, 12) });
			// A1 is a number cell (5) with its column, then row 2 starts and A2 is a text cell (6).
			int a1 = records.FindIndex(r => r.Key == 5);
			Assert.Equal(0, BitConverter.ToInt32(records[a1].Value, 0));
			Assert.Equal(1.0, BitConverter.ToDouble(records[a1].Value, 8));
			byte[] a2 = records.Find(r => r.Key == 6).Value;
			Assert.Equal(0, BitConverter.ToInt32(a2, 0));
			Assert.Equal(3, BitConverter.ToInt32(a2, 8));
			Assert.Equal("abc", Encoding.Unicode.GetString(a2, 12, 6));
			package.Position = 0;
			Assert.Equal(FileFormatType.Xlsb, FileFormatUtil.DetectFileFormat(package).FileFormatType);
		}
	

		[Fact]
		public void ExternalLinkKeepsSheetNameAndCachedValue()
		{
			Workbook workbook = new Workbook();
			SheetData link = new SheetData();
			link.Type = LinkEntryType.Item0;
			link.SetReference("Book2.xlsx");
			link.SetSheetNames(new string[] { "Sheet1" });
			link.CreateRowList(0).SetValue(0, 0, 5.0);
			workbook.Worksheets.GetExternalLinks().Add(link);
			MemoryStream package = SaveXlsb(workbook);
			string relationships = Encoding.UTF8.GetString(Part(package, "xl/externalLinks/_rels/externalLink1.bin.rels"));
			Assert.Contains("Target=\"Book2.xlsx\"", relationships);
			Assert.Contains("TargetMode=\"External\"", relationships);
			byte[] part = Part(package, "xl/externalLinks/externalLink1.bin");
			SheetData read = new SheetData();
			Hashtable targets = new Hashtable();
			targets["rId1"] = new HyperlinkEntry(null, null, "Book2.xlsx", "External");
			new PivotTableWriting.WorkbookReader(new RecordDataReader(), read).Read(new RecordReader(new MemoryStream(part)), targets);
			Assert.Equal(LinkEntryType.Item0, read.Type);
			Assert.Equal("Book2.xlsx", read.GetFileName());
			Assert.Equal(new string[] { "Sheet1" }, read.GetSheetNames());
			Assert.Equal(5.0, read.GetRowList("Sheet1").GetValue(0, 0));
			// The workbook part lists this workbook, then the linked one by its relationship.
			List<KeyValuePair<int, byte[]>> records = Records(Part(package, "xl/workbook.bin"));
			Assert.Equal(357, records[records.FindIndex(r => r.Key == 353) + 1].Key);
			Assert.Contains(records, r => r.Key == 355);
		}
	

		[Fact]
		public void PivotTableWritesItsCacheDefinition()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("Name");
			cells["B1"].PutValue("Amount");
			cells["A2"].PutValue("Ann");
			cells["B2"].PutValue(3);
			cells["A3"].PutValue("Bob");
			cells["B3"].PutValue(4);
			cells["A4"].PutValue("Ann");
			cells["B4"].PutValue(5);
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Amounts")];
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
			MemoryStream saved = SaveXlsb(workbook);
			// The workbook part lists the cache: id 1 and its relationship id.
			byte[] cacheId = Records(Part(saved, "xl/workbook.bin")).Find(r => r.Key == 386).Value;
			Assert.Equal(1, BitConverter.ToInt32(cacheId, 0));
			Assert.Equal("rId2", Encoding.Unicode.GetString(cacheId, 8, BitConverter.ToInt32(cacheId, 4) * 2));
			List<KeyValuePair<int, byte[]>> records = Records(Part(saved, "xl/pivotCache/pivotCacheDefinition1.bin"));
			Assert.Equal(179, records[0].Key);
			Assert.Equal(3, BitConverter.ToInt32(records[0].Value, 12));
			// The refresh date, when the cache was built from the sheet, is written (not 0).
			Assert.True(BitConverter.ToDouble(records[0].Value, 2) > 45000);
			List<string> names = new List<string>();
			List<string> nameItems = new List<string>();
			int field = -1;
			foreach (KeyValuePair<int, byte[]> record in records)
			{
				if (record.Key == 183)
				{
					field++;
					names.Add(Encoding.Unicode.GetString(record.Value, 16, BitConverter.ToInt32(record.Value, 12) * 2));
				}
				else if (record.Key == 24 && field == 0)
				{
					nameItems.Add(Encoding.Unicode.GetString(record.Value, 4, BitConverter.ToInt32(record.Value, 0) * 2));
				}
			}
			Assert.Equal(new string[] { "Name", "Amount" }, names.ToArray());
			Assert.Equal(new string[] { "Ann", "Bob" }, nameItems.ToArray());
			// The source is the sheet's range A1:B4.
			byte[] source = records.Find(r => r.Key == 187).Value;
			Assert.Equal(new int[] { 0, 3, 0, 1 }, new int[] { BitConverter.ToInt32(source, 0), BitConverter.ToInt32(source, 4), BitConverter.ToInt32(source, 8), BitConverter.ToInt32(source, 12) });
		}
	

		[Fact]
		public void LibreOfficeReadsTheSavedXlsb()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				workbook.Worksheets.Add();
				workbook.Worksheets[1].Cells["A1"].PutValue(10);
				Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
				cells["A1"].PutValue(1);
				cells["B1"].PutValue(true);
				cells["A2"].PutValue("abc");
				cells["A3"].Formula = "=A1*2+Sheet2!A1";
				cells["B3"].Formula = "=\"x\"&A2";
				string path = Path.Combine(folder, "cells.xlsb");
				workbook.Save(path, SaveFormat.Xlsb);
				LibreOffice.Convert(path, folder, "csv");
				// The formulas are calculated when the file is opened: their tokens and the sheet
				// they refer to were read.
				Assert.Equal(new string[] { "1,TRUE", "abc,", "12,xabc" }, File.ReadAllText(Path.Combine(folder, "cells.csv")).Trim().Split('\n'));
			});
		}

		[Fact]
		public void LibreOfficeReadsTheArrayFormulaAndTheComment()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				Worksheet sheet = workbook.Worksheets[0];
				for (int i = 0; i < 3; i++)
				{
					sheet.Cells[i, 0].PutValue(i + 1);
				}
				sheet.Cells["C1"].SetArrayFormula("=A1:A3*2", 3, 1);
				sheet.Comments[sheet.Comments.Add("B2")].Note = "note";
				string path = Path.Combine(folder, "array.xlsb");
				workbook.Save(path, SaveFormat.Xlsb);
				LibreOffice.Convert(path, folder, "csv");
				Assert.Equal(new string[] { "1,,2", "2,,4", "3,,6" }, File.ReadAllText(Path.Combine(folder, "array.csv")).Trim().Split('\n'));
				string[] parts = LibreOffice.ReadXlsxParts(path, folder, "xl/worksheets/sheet1.xml", "xl/comments1.xml");
				Assert.Contains("t=\"array\" ref=\"C1:C3\">A1:A3*2</f>", parts[0]);
				Assert.Contains(">note<", parts[1]);
			});
		}

		[Fact]
		public void TheWorkbookPartHoldsTheCalculationSettings()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				foreach (bool iteration in new bool[] { false, true })
				{
					Workbook workbook = new Workbook();
					for (int i = 0; i < 3; i++)
					{
						workbook.Worksheets[0].Cells[i, 0].PutValue(10 * (i + 1));
					}
					workbook.Settings.Iteration = iteration;
					workbook.Settings.MaxIteration = 50;
					string path = Path.Combine(folder, "calc" + iteration + ".xlsb");
					workbook.Save(path, SaveFormat.Xlsb);
					List<KeyValuePair<int, byte[]>> settings = Records(Part(new MemoryStream(File.ReadAllBytes(path)), "xl/workbook.bin")).FindAll(r => r.Key == 157);
					Assert.Single(settings);
					Assert.Equal(26, settings[0].Value.Length);
					Assert.Equal(iteration ? 50 : 0, BitConverter.ToInt32(settings[0].Value, 8));
					Assert.Equal(iteration ? 4 : 0, BitConverter.ToUInt16(settings[0].Value, 24) & 4);
					Assert.Equal(new string[] { "10", "20", "30" }, File.ReadAllText(LibreOffice.Convert(path, folder, "csv")).Trim().Split('\n'));
				}
			});
		}

		[Fact]
		public void CellsNextToTheLastOneOmitTheirColumn()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1.5);
			cells["B1"].PutValue(2.5);
			cells["D1"].PutValue(3.5);
			cells["E1"].PutValue(true);
			cells["F1"].PutValue("t");
			List<KeyValuePair<int, byte[]>> records = Records(Part(SaveXlsb(workbook), "xl/worksheets/sheet1.bin"));
			int row = records.FindIndex(r => r.Key == 0);
			// The row spans columns 0 to 5.
			Assert.Equal(0, BitConverter.ToInt32(records[row].Value, 17));
			Assert.Equal(5, BitConverter.ToInt32(records[row].Value, 21));
			// A1 and D1 (after a gap) carry their column (5); B1, E1 and F1 follow the cell before
			// them and take the short records (16 number, 15 boolean, 17 text).
			Assert.Equal(new int[] { 5, 16, 5, 15, 17 }, new int[] { records[row + 1].Key, records[row + 2].Key, records[row + 3].Key, records[row + 4].Key, records[row + 5].Key });
			Assert.Equal(3, BitConverter.ToInt32(records[row + 3].Value, 0));
			Assert.Equal(2.5, BitConverter.ToDouble(records[row + 2].Value, 4));
		}

		[Fact]
		public void FormulaTokensTakeTheBinaryForm()
		{
			// A1+B$2 in the 97-2003 form: rows of two bytes.
			byte[] tokens = new byte[] { 0x44, 0, 0, 0, 0xC0, 0x44, 1, 0, 1, 0x40, 0x03 };
			Assert.Equal(new byte[] { 0x44, 0, 0, 0, 0, 0, 0xC0, 0x44, 1, 0, 0, 0, 1, 0x40, 0x03 }, BiffRecords.FormulaTokenConverter.ToBinaryForm(tokens));
			// A compressed string of two characters becomes UTF-16 with a two-byte length.
			Assert.Equal(new byte[] { 0x17, 2, 0, (byte)'a', 0, (byte)'b', 0 }, BiffRecords.FormulaTokenConverter.ToBinaryForm(new byte[] { 0x17, 2, 0, (byte)'a', (byte)'b' }));
			// The IF jump hint goes; the function token stays.
			Assert.Equal(new byte[] { 0x1D, 1, 0x42, 3, 1, 0 }, BiffRecords.FormulaTokenConverter.ToBinaryForm(new byte[] { 0x1D, 1, 0x19, 0x02, 4, 0, 0x42, 3, 1, 0 }));
			// An array constant has no binary form here.
			Assert.Null(BiffRecords.FormulaTokenConverter.ToBinaryForm(new byte[] { 0x40, 0, 0, 0, 0, 0, 0, 0 }));
		}

		[Fact]
		public void AFormulaWithoutBinaryFormKeepsItsResult()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].Formula = "=SUM({1,2})";
			workbook.CalculateFormula();
			List<KeyValuePair<int, byte[]>> records = Records(Part(SaveXlsb(workbook), "xl/worksheets/sheet1.bin"));
			Assert.DoesNotContain(records, r => r.Key == 9);
			byte[] cell = records.Find(r => r.Key == 5).Value;
			Assert.Equal(3.0, BitConverter.ToDouble(cell, 8));
		}
	

		[Fact]
		public void DateCellsTakeTheDateFormatOfTheStylesPart()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(new DateTime(2024, 3, 5));
			workbook.Worksheets[0].Cells["A2"].PutValue(2.0);
			MemoryStream package = SaveXlsb(workbook);
			List<KeyValuePair<int, byte[]>> sheet = Records(Part(package, "xl/worksheets/sheet1.bin"));
			List<KeyValuePair<int, byte[]>> numbers = sheet.FindAll(r => r.Key == 5);
			Assert.Equal(16, BitConverter.ToInt32(numbers[0].Value, 4) & 0xFFFFFF);
			Assert.Equal(45356.0, BitConverter.ToDouble(numbers[0].Value, 8));
			Assert.Equal(0, BitConverter.ToInt32(numbers[1].Value, 4) & 0xFFFFFF);
			// The styles part's cell formats: one per style, 0 the default, 16 the date cell's
			// with the short date format (14).
			List<KeyValuePair<int, byte[]>> styles = Records(Part(package, "xl/styles.bin"));
			int begin = styles.FindIndex(r => r.Key == 617);
			Assert.Equal(17, BitConverter.ToInt32(styles[begin].Value, 0));
			Assert.Equal(0, BitConverter.ToUInt16(styles[begin + 1].Value, 2));
			Assert.Equal(14, BitConverter.ToUInt16(styles[begin + 17].Value, 2));
		}
	

		[Fact]
		public void The1904DateSystemIsAWorkbookProperty()
		{
			Workbook workbook = new Workbook();
			workbook.Settings.Date1904 = true;
			workbook.Worksheets[0].Cells["A1"].PutValue(new DateTime(2024, 3, 5));
			MemoryStream package = SaveXlsb(workbook);
			List<KeyValuePair<int, byte[]>> book = Records(Part(package, "xl/workbook.bin"));
			Assert.Equal(1, book.Find(r => r.Key == 153).Value[0] & 1);
			byte[] cell = Records(Part(package, "xl/worksheets/sheet1.bin")).Find(r => r.Key == 5).Value;
			Assert.Equal(45356.0 - 1462, BitConverter.ToDouble(cell, 8));
		}
	

		[Fact]
		public void ConditionalFormatsAreWrittenInTheSheetPart()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 4, StartColumn = 0, EndColumn = 0 });
			conditions.AddCondition(FormatConditionType.CellValue, OperatorType.Between, "2", "4");
			conditions.AddCondition(FormatConditionType.ColorScale);
			List<KeyValuePair<int, byte[]>> records = Records(Part(SaveXlsb(workbook), "xl/worksheets/sheet1.bin"));
			int begin = records.FindIndex(r => r.Key == 461);
			// Two rules over A1:A5.
			Assert.Equal(2, BitConverter.ToInt32(records[begin].Value, 0));
			Assert.Equal(new int[] { 1, 0, 4, 0, 0 }, new int[] { BitConverter.ToInt32(records[begin].Value, 8), BitConverter.ToInt32(records[begin].Value, 12), BitConverter.ToInt32(records[begin].Value, 16), BitConverter.ToInt32(records[begin].Value, 20), BitConverter.ToInt32(records[begin].Value, 24) });
			// A cell value rule (1) with the operator between (1) and its formulas 2 and 4 (integer
			// tokens, each with its length and an empty extra data length).
			byte[] rule = records[begin + 1].Value;
			Assert.Equal(463, records[begin + 1].Key);
			Assert.Equal(1, BitConverter.ToInt32(rule, 0));
			Assert.Equal(1, BitConverter.ToInt32(rule, 16));
			Assert.Equal(11, BitConverter.ToInt32(rule, 30));
			Assert.Equal(11, BitConverter.ToInt32(rule, 34));
			Assert.Equal(new byte[] { 3, 0, 0, 0, 0x1E, 2, 0, 0, 0, 0, 0, 3, 0, 0, 0, 0x1E, 4, 0, 0, 0, 0, 0 }, new ArraySegment<byte>(rule, rule.Length - 22, 22));
			// The colour scale rule (3) holds its thresholds and colours.
			int scale = records.FindIndex(r => r.Key == 469);
			Assert.Equal(3, BitConverter.ToInt32(records[scale - 1].Value, 0));
			Assert.Equal(new int[] { 471, 471, 471, 564, 564, 564, 470, 464 }, records.GetRange(scale + 1, 8).ConvertAll(r => r.Key).ToArray());
		}
	

		[Fact]
		public void ARuleStyleIsWrittenAsADxf()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				Worksheet sheet = workbook.Worksheets[0];
				for (int i = 0; i < 3; i++)
				{
					sheet.Cells[i, 0].PutValue(10 * (i + 1));
				}
				FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
				conditions.AddArea(new CellArea { StartRow = 0, EndRow = 2, StartColumn = 0, EndColumn = 0 });
				conditions.AddCondition(FormatConditionType.CellValue, OperatorType.GreaterThan, "15", null);
				Style style = conditions[0].Style;
				style.Pattern = BackgroundType.Solid;
				style.ForegroundColor = System.Drawing.Color.FromArgb(0x12, 0x34, 0x56);
				style.Font.IsBold = true;
				string path = Path.Combine(folder, "rule.xlsb");
				workbook.Save(path, SaveFormat.Xlsb);
				string[] parts = LibreOffice.ReadXlsxParts(path, folder, "xl/styles.xml", "xl/worksheets/sheet1.xml");
				string styles = parts[0];
				Assert.Contains("<dxfs count=\"1\"><dxf><font><b val=\"1\"/></font>", styles);
				Assert.Contains("<bgColor rgb=\"FF123456\"/>", styles);
				Assert.Matches("operator=\"greaterThan\"[^>]*dxfId=\"0\"", parts[1]);
				// A rule without a style writes no DXF.
				conditions.AddCondition(FormatConditionType.CellValue, OperatorType.LessThan, "0", null);
				Assert.Single(Records(Part(SaveXlsb(workbook), "xl/styles.bin")).FindAll(r => r.Key == 507));
			});
		}

		[Fact]
		public void DuplicateAndAverageRulesKeepTheirTemplates()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 4, StartColumn = 0, EndColumn = 0 });
			conditions.AddCondition(FormatConditionType.DuplicateValues);
			conditions[conditions.AddCondition(FormatConditionType.AboveAverage)].AboveAverage.IsAboveAverage = false;
			List<byte[]> rules = Records(Part(SaveXlsb(workbook), "xl/worksheets/sheet1.bin")).FindAll(r => r.Key == 463).ConvertAll(r => r.Value);
			// Expression rules (2) with the templates duplicate values (27) and below average (26).
			Assert.Equal(new int[] { 2, 27, 2, 26 }, new int[] { BitConverter.ToInt32(rules[0], 0), BitConverter.ToInt32(rules[0], 4), BitConverter.ToInt32(rules[1], 0), BitConverter.ToInt32(rules[1], 4) });
		}

		[Fact]
		public void ExpressionAndUniqueValueRulesAreReadBack()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				Worksheet sheet = workbook.Worksheets[0];
				FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
				conditions.AddArea(new CellArea { StartRow = 1, EndRow = 3, StartColumn = 0, EndColumn = 0 });
				conditions[conditions.AddCondition(FormatConditionType.Expression)].Formula1 = "=A2>15";
				conditions.AddCondition(FormatConditionType.UniqueValues);
				string path = Path.Combine(folder, "rules.xlsb");
				workbook.Save(path, SaveFormat.Xlsb);
				// The expression reads from the area's top-left cell, as in an .xls.
				Assert.Matches("<conditionalFormatting sqref=\"A2:A4\"><cfRule type=\"expression\"[^>]*><formula>A2&gt;15</formula></cfRule><cfRule type=\"uniqueValues\"", LibreOffice.ReadXlsxParts(path, folder, "xl/worksheets/sheet1.xml")[0]);
			});
		}

		[Fact]
		public void CommentsGoToTheSheetsCommentsPart()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			sheet.Comments[sheet.Comments.Add("B2")].Note = "note";
			MemoryStream package = SaveXlsb(workbook);
			Assert.Contains("Target=\"../comments1.bin\"", Encoding.UTF8.GetString(Part(package, "xl/worksheets/_rels/sheet1.bin.rels")));
			List<KeyValuePair<int, byte[]>> records = Records(Part(package, "xl/comments1.bin"));
			byte[] comment = records.Find(r => r.Key == 635).Value;
			// Author 0, at B2.
			Assert.Equal(new int[] { 0, 1, 1, 1, 1 }, new int[] { BitConverter.ToInt32(comment, 0), BitConverter.ToInt32(comment, 4), BitConverter.ToInt32(comment, 8), BitConverter.ToInt32(comment, 12), BitConverter.ToInt32(comment, 16) });
			byte[] text = records.Find(r => r.Key == 637).Value;
			Assert.Equal("note", Encoding.Unicode.GetString(text, 5, BitConverter.ToInt32(text, 1) * 2));
		}
	

		[Fact]
		public void ACommentKeepsItsFontRuns()
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			Comment comment = sheet.Comments[sheet.Comments.Add("B2")];
			comment.Note = "bold rest";
			comment.Characters(0, 4).Font.IsBold = true;
			MemoryStream package = SaveXlsb(workbook);
			byte[] text = Records(Part(package, "xl/comments1.bin")).Find(r => r.Key == 637).Value;
			// Runs follow (1), the text, two runs: from 0 in the bold font, from 4 in font 0.
			Assert.Equal(1, text[0]);
			Assert.Equal("bold rest", Encoding.Unicode.GetString(text, 5, 18));
			Assert.Equal(2, BitConverter.ToInt32(text, 23));
			int bold = BitConverter.ToUInt16(text, 29);
			Assert.Equal(new int[] { 0, 4, 0 }, new int[] { BitConverter.ToUInt16(text, 27), BitConverter.ToUInt16(text, 31), BitConverter.ToUInt16(text, 33) });
			// The styles part lists that font with the weight 700.
			List<KeyValuePair<int, byte[]>> fonts = Records(Part(package, "xl/styles.bin")).FindAll(r => r.Key == 43);
			Assert.Equal(700, BitConverter.ToUInt16(fonts[bold].Value, 4));
			Assert.Equal(400, BitConverter.ToUInt16(fonts[0].Value, 4));
		}

		[Fact]
		public void TheWorkbookPartListsTheSheetsWithTheirState()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add();
			workbook.Worksheets[1].IsVisible = false;
			List<KeyValuePair<int, byte[]>> sheets = Records(Part(SaveXlsb(workbook), "xl/workbook.bin")).FindAll(r => r.Key == 156);
			Assert.Equal(2, sheets.Count);
			// State (0 visible, 1 hidden), sheet id, relationship id, name.
			Assert.Equal(0, sheets[0].Value[0]);
			Assert.Equal(1, sheets[1].Value[0]);
			Assert.Equal(2, BitConverter.ToInt32(sheets[1].Value, 4));
			Assert.Equal("rId2", Encoding.Unicode.GetString(sheets[1].Value, 12, 8));
			Assert.Equal("Sheet2", Encoding.Unicode.GetString(sheets[1].Value, 24, 12));
		}
	}
}
