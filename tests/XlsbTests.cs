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
			Assert.Equal(SlicerStylePreset.const_0, SlicerHelper.ParseSlicerStylePreset("SlicerStyleLight1"));
			Assert.Equal("SlicerStyleLight1", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.const_0));
			Assert.Equal("SlicerStyleDark6", SlicerHelper.SlicerStylePresetName(SlicerHelper.ParseSlicerStylePreset("SlicerStyleDark6")));
		}

		[Fact]
		public void UnknownSlicerStyleIsCustom()
		{
			Assert.Equal(SlicerStylePreset.const_14, SlicerHelper.ParseSlicerStylePreset("MyStyle"));
			Assert.Equal("Custom", SlicerHelper.SlicerStylePresetName(SlicerStylePreset.const_14));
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
			Assert.Equal("descending", SlicerHelper.SortOrderName(SortOrder.const_1));
			Assert.Equal("ascending", SlicerHelper.SortOrderName((SortOrder)7));
			Assert.Equal("none", SlicerHelper.ItemSortModeName(ItemSortMode.const_0));
			Assert.Equal("showItemsWithDataAtTop", SlicerHelper.ItemSortModeName((ItemSortMode)9));
		}

		[Fact]
		public void SheetIdsSkipStoredIds()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add();
			workbook.Worksheets.Add();
			workbook.class1999_0 = new Class1999();
			workbook.Worksheets[1].class1998_0 = new Class1998 { string_4 = "2" };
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
			Assert.Equal(358, records[records.FindIndex(r => r.Key == 353) + 1].Key);
			Assert.Contains(records, r => r.Key == 357);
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
			List<KeyValuePair<int, byte[]>> records = Records(Part(SaveXlsb(workbook), "xl/pivotCache/pivotCacheDefinition1.bin"));
			Assert.Equal(179, records[0].Key);
			Assert.Equal(3, BitConverter.ToInt32(records[0].Value, 12));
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
	}
}
