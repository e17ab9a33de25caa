using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Pivot;
using Office.Vba;
using CompoundFiles;
using Xunit;

namespace Cells.Tests
{
	public class VbaPivotTests
	{
		[Fact]
		public void XlsWithVbaModuleHoldsTheProjectStorage()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			string code = "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n";
			workbook.AddVbaModule("Module1", code);
			CompoundStorage root = Save(workbook);
			CompoundStorage project = root.GetStorage("_VBA_PROJECT_CUR");
			Assert.NotNull(project);
			CompoundStorage vba = project.GetStorage("VBA");
			Assert.NotNull(vba.GetStream("_VBA_PROJECT"));
			string projectText = Encoding.ASCII.GetString(project.GetStream("PROJECT").ToArray());
			Assert.Contains("Module=Module1\r\n", projectText);
			Assert.Contains("Name=\"VBAProject\"\r\n", projectText);
			Assert.Contains("[Workspace]\r\nModule1=0, 0, 0, 0, C\r\n", projectText);
			byte[] source = Decompress(vba.GetStream("Module1").ToArray());
			Assert.Equal("Attribute VB_Name = \"Module1\"\r\n" + code, Encoding.GetEncoding(1252).GetString(source));
			byte[] dir = Decompress(vba.GetStream("dir").ToArray());
			// PROJECTSYSKIND first: id 1, size 4, Win32.
			Assert.Equal(new byte[] { 1, 0, 4, 0, 0, 0, 1, 0, 0, 0 }, Sub(dir, 0, 10));
			// PROJECTMODULES gives one module, then the module's NAME record.
			int modules = IndexOf(dir, new byte[] { 15, 0, 2, 0, 0, 0, 1, 0 });
			Assert.True(modules > 0);
			Assert.Equal(new byte[] { 0x19, 0, 7, 0, 0, 0 }, Sub(dir, modules + 16, 6));
			// The list ends with the terminator record.
			Assert.Equal(new byte[] { 0x10, 0, 0, 0, 0, 0 }, Sub(dir, dir.Length - 6, 6));
			Assert.True(IndexOf(root.GetStream("Workbook").ToArray(), new byte[] { 211, 0, 0, 0 }) > 0);
		}

		[Fact]
		public void ProjectStreamIsInTheProjectCodePage()
		{
			Workbook workbook = new Workbook();
			workbook.AddVbaModule("M\u00f3dulo1", "Sub Hello()\r\nEnd Sub\r\n");
			byte[] text = Save(workbook).GetStorage("_VBA_PROJECT_CUR").GetStream("PROJECT").ToArray();
			Assert.True(IndexOf(text, Encoding.GetEncoding(1252).GetBytes("Module=M\u00f3dulo1\r\n")) >= 0);
		}

		[Fact]
		public void LibreOfficeReadsTheVbaModule()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				workbook.AddVbaModule("Module1", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n");
				string path = Path.Combine(folder, "vba.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				LibreOffice.Convert(path, folder, "ods");
				using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(folder, "vba.ods")))
				{
					ZipArchiveEntry entry = archive.GetEntry("Basic/VBAProject/Module1.xml");
					Assert.NotNull(entry);
					using (StreamReader reader = new StreamReader(entry.Open()))
					{
						Assert.Contains("Sub Hello()\n    MsgBox &quot;Hello&quot;\nEnd Sub", reader.ReadToEnd().Replace("\r\n", "\n"));
					}
				}
			});
		}

		[Fact]
		public void XlsWithoutVbaHoldsNoProject()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			CompoundStorage root = Save(workbook);
			Assert.Null(root.GetStorage("_VBA_PROJECT_CUR"));
			Assert.Equal(-1, IndexOf(root.GetStream("Workbook").ToArray(), new byte[] { 211, 0, 0, 0 }));
		}

		[Fact]
		public void CompressionWithoutRepeatsKeepsLiterals()
		{
			byte[] data = Encoding.ASCII.GetBytes("abcdefghijklmnopqrstuv.");
			byte[] compressed = Compress(data, 0);
			// Signature, then a compressed chunk of 28 bytes (size field 25), three flag bytes of 0.
			Assert.Equal(new byte[] { 1, 0x19, 0xb0, 0, 0x61, 0x62 }, Sub(compressed, 0, 6));
			Assert.Equal(1 + 2 + 3 + data.Length, compressed.Length);
			Assert.Equal(data, Decompress(compressed));
		}

		[Fact]
		public void CompressionCopiesRepeats()
		{
			byte[] data = Encoding.ASCII.GetBytes("#aaabcdefaaaaghijaaaaaklaaamnopqaaaaaaaaaaaarstuvwxyzaaa");
			byte[] compressed = Compress(data, 0);
			Assert.True(compressed.Length < data.Length);
			// The first 8 bytes stand as literals; the second flag byte marks "aaaa" after "f" and
			// "aaaaa" after "ghij" as copies.
			Assert.Equal(0x82, compressed[12]);
			Assert.Equal(data, Decompress(compressed));
		}

		[Fact]
		public void CompressionStartsAtThePositionGiven()
		{
			byte[] data = Encoding.ASCII.GetBytes("skip:abc");
			Assert.Equal(Encoding.ASCII.GetBytes("abc"), Decompress(Compress(data, 5)));
		}

		[Fact]
		public void CompressionSplitsChunksAndStoresIncompressibleOnesRaw()
		{
			byte[] data = new byte[4096 + 100];
			Random random = new Random(1);
			random.NextBytes(data);
			for (int i = 4096; i < data.Length; i++)
			{
				data[i] = (byte)'x';
			}
			byte[] compressed = Compress(data, 0);
			// The first chunk is raw: header 0x3FFF and 4096 bytes as they are.
			Assert.Equal(new byte[] { 0xff, 0x3f }, Sub(compressed, 1, 2));
			Assert.Equal(Sub(data, 0, 4096), Sub(compressed, 3, 4096));
			// The second is compressed: 'x', then one copy token for the other 99.
			Assert.Equal(0xb0, compressed[4100] & 0xf0);
			Assert.Equal(data, Decompress(compressed));
		}

		[Fact]
		public void XlsWithPivotTableHoldsViewAndCache()
		{
			Workbook workbook = NewSales();
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Amounts")];
			Assert.Equal(0, pivot.AddFieldToArea(PivotFieldType.Row, "Name"));
			Assert.Equal(0, pivot.AddFieldToArea(PivotFieldType.Data, "Amount"));
			CompoundStorage root = Save(workbook);
			ArrayList records = ReadRecords(root.GetStream("Workbook").ToArray());
			// Globals: the cache's stream id, a sheet source, A1:B4 of Sheet1 in this workbook.
			Assert.Equal(new byte[] { 1, 0 }, Find(records, 213, 0));
			Assert.Equal(new byte[] { 1, 0 }, Find(records, 227, 0));
			Assert.Equal(new byte[] { 0, 0, 3, 0, 0, 1, 7, 0, 0, 2, 0x53, 0x68, 0x65, 0x65, 0x74, 0x31 }, Find(records, 81, 0));
			// SXVIEW: D1:E5, headers in row 2, data from E3, cache 0, 2 fields (1 row, 1 data),
			// 3 row lines (Ann, Bob, the grand total), 1 column line, named "Amounts".
			byte[] view = Find(records, 176, 0);
			Assert.Equal(new short[] { 0, 4, 3, 4, 1, 2, 4, 0 }, Shorts(view, 0, 8));
			Assert.Equal(new short[] { 2, 1, 0, 0, 1, 3, 1 }, Shorts(view, 22, 7));
			Assert.Equal("Amounts", Encoding.ASCII.GetString(view, 45, 7));
			// SXVD: Name in the row area with 2 items and its subtotal; Amount in the data area.
			Assert.Equal(new short[] { 1, 1, 1, 3, -1 }, Shorts(Find(records, 177, 0), 0, 5));
			Assert.Equal(new short[] { 8, 1, 1, 0, -1 }, Shorts(Find(records, 177, 1), 0, 5));
			Assert.Equal(new short[] { 0, 0, 0, -1 }, Shorts(Find(records, 178, 0), 0, 4));
			Assert.Equal(new short[] { 0, 0, 1, -1 }, Shorts(Find(records, 178, 1), 0, 4));
			Assert.Equal(new short[] { 1, 0, -1, -1 }, Shorts(Find(records, 178, 2), 0, 4));
			Assert.Equal(new byte[] { 0, 0 }, Find(records, 180, 0));
			// SXDI: field 1 summed.
			Assert.Equal(new short[] { 1, 0, 0 }, Shorts(Find(records, 197, 0), 0, 3));
			Assert.NotNull(Find(records, 241, 0));
			// The tag of the table by name, SXViewEx9, then the SXADDL view records: the name,
			// version 10 and 12 info, the style, the end.
			Assert.Equal("Amounts", Encoding.ASCII.GetString(Find(records, 2050, 0), 19, 7));
			Assert.NotNull(Find(records, 2064, 0));
			Assert.Equal(new byte[] { 3, 0, 1, 0, 0, 0 }, Sub(Find(records, 2148, 0), 4, 6));
			Assert.Equal(new byte[] { 3, 52 }, Sub(Find(records, 2148, 1), 4, 2));
			Assert.Equal(new byte[] { 3, 255 }, Sub(Find(records, 2148, 2), 4, 2));
			Assert.Equal(new byte[] { 0, 0, 7, 0 }, Sub(Find(records, 2148, 3), 4, 4));
			Assert.Equal("Amounts", Encoding.ASCII.GetString(Find(records, 2148, 3), 15, 7));
			Assert.Equal(new byte[] { 0, 2, 4, 65 }, Sub(Find(records, 2148, 4), 4, 4));
			Assert.Equal(new byte[] { 0, 25 }, Sub(Find(records, 2148, 5), 4, 2));
			Assert.Equal(new byte[] { 0, 30 }, Sub(Find(records, 2148, 6), 4, 2));
			Assert.Equal(new byte[] { 0, 255 }, Sub(Find(records, 2148, 7), 4, 2));
			// The cache stream: SXDB with 3 records, stream 1, refreshed on opening, 2 fields; the
			// fields and items; each record as its item indexes.
			ArrayList cache = ReadRecords(root.GetStorage("_SX_DB_CUR").GetStream("0001").ToArray());
			byte[] source = Find(cache, 198, 0);
			Assert.Equal(3, BitConverter.ToInt32(source, 0));
			Assert.Equal(new short[] { 1, 0x25, 3, 2, 2 }, Shorts(source, 4, 5));
			// SXDBEX follows: a refresh date and no formulas.
			Assert.Equal(290, ((short[])cache[2])[0]);
			Assert.Equal(0, BitConverter.ToInt32(Find(cache, 290, 0), 8));
			Assert.Equal("Name", Encoding.ASCII.GetString(Find(cache, 199, 0), 17, 4));
			Assert.Equal("Amount", Encoding.ASCII.GetString(Find(cache, 199, 1), 17, 6));
			Assert.Equal("Ann", Encoding.ASCII.GetString(Find(cache, 205, 0), 3, 3));
			Assert.Equal("Bob", Encoding.ASCII.GetString(Find(cache, 205, 1), 3, 3));
			Assert.Equal(5.0, BitConverter.ToDouble(Find(cache, 201, 2), 0));
			Assert.Equal(new byte[] { 0, 0 }, Find(cache, 200, 0));
			Assert.Equal(new byte[] { 1, 1 }, Find(cache, 200, 1));
			Assert.Equal(new byte[] { 0, 2 }, Find(cache, 200, 2));
			// EOF ends the stream.
			Assert.Equal(10, ((short[])cache[cache.Count - 2])[0]);
		}

		[Fact]
		public void LibreOfficeReadsThePivotTable()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = NewSales();
				PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Amounts")];
				pivot.AddFieldToArea(PivotFieldType.Row, "Name");
				pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
				string content = ConvertToOds(workbook, folder, "pivot");
				Assert.Contains("table:name=\"Amounts\"", content);
				Assert.Contains("<table:source-cell-range table:cell-range-address=\"Sheet1.A1:Sheet1.B4\"/>", content);
				Assert.Contains("table:source-field-name=\"Name\" table:orientation=\"row\"", content);
				Assert.Contains("table:data-pilot-member table:name=\"Bob\"", content);
				Assert.Contains("table:source-field-name=\"Amount\" table:orientation=\"data\" table:used-hierarchy=\"-1\" table:function=\"sum\"", content);
			});
		}

		[Fact]
		public void TableSettingsReachTheViewRecords()
		{
			Workbook workbook = NewSales();
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Styled")];
			pivot.EnableFieldList = false;
			pivot.PivotTableStyleName = "PivotStyleLight16";
			ArrayList records = ReadRecords(Save(workbook).GetStream("Workbook").ToArray());
			// The field list hidden: bit 2 of the version 10 flags.
			Assert.Equal(69, Find(records, 2148, 4)[7]);
			byte[] style = Find(records, 2148, 6);
			Assert.Equal(17, BitConverter.ToInt16(style, 14));
			Assert.Equal("PivotStyleLight16", Encoding.Unicode.GetString(style, 16, 34));
		}

		[Fact]
		public void RowLinesCountSubtotalsOfOuterFields()
		{
			Workbook workbook = NewSales();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["C1"].PutValue("Year");
			cells["C2"].PutValue(2020);
			cells["C3"].PutValue(2020);
			cells["C4"].PutValue(2021);
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("Sheet1!$A$1:$C$4", "E1", "ByYear")];
			pivot.AddFieldToArea(PivotFieldType.Row, "Year");
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
			ArrayList records = ReadRecords(Save(workbook).GetStream("Workbook").ToArray());
			byte[] view = Find(records, 176, 0);
			// 3 (year, name) pairs, a subtotal for each of 2 years, the grand total: 6 row lines,
			// data from column G.
			Assert.Equal(6, BitConverter.ToInt16(view, 32));
			Assert.Equal(6, BitConverter.ToInt16(view, 12));
			Assert.Equal(new byte[] { 2, 0, 0, 0 }, Find(records, 180, 0));
		}

		[Fact]
		public void SeveralDataFieldsStandAsAColumnField()
		{
			Workbook workbook = NewSales();
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Twice")];
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
			pivot.AddFieldToArea(PivotFieldType.Data, "Name");
			ArrayList records = ReadRecords(Save(workbook).GetStream("Workbook").ToArray());
			byte[] view = Find(records, 176, 0);
			// The data field sits at position 0 of the column area, which holds it alone.
			Assert.Equal(new short[] { 2, 0, 2, 1, 1, 0, 2 }, Shorts(view, 18, 7));
			Assert.Equal(new byte[] { 0xfe, 0xff }, Find(records, 180, 1));
			// Name is in the row and data areas.
			Assert.Equal(9, BitConverter.ToInt16(Find(records, 177, 0), 0));
		}

		[Fact]
		public void CacheFieldFlagsTellTheKindsOfValues()
		{
			Workbook workbook = NewSales();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["C1"].PutValue("Price");
			cells["C2"].PutValue(1.5);
			cells["C3"].PutValue(2);
			cells["D1"].PutValue("Mixed");
			cells["D2"].PutValue(1);
			cells["D3"].PutValue("x");
			workbook.Worksheets[0].PivotTables.Add("A1:D4", "F1", "Kinds");
			ArrayList cache = ReadRecords(Save(workbook).GetStorage("_SX_DB_CUR").GetStream("0001").ToArray());
			Assert.Equal(0x481, BitConverter.ToUInt16(Find(cache, 199, 0), 0));
			Assert.Equal(0x521, BitConverter.ToUInt16(Find(cache, 199, 1), 0));
			// Price and Mixed have a blank in row 4, which counts as text.
			Assert.Equal(0x5e1, BitConverter.ToUInt16(Find(cache, 199, 2), 0));
			Assert.Equal(0x5a1, BitConverter.ToUInt16(Find(cache, 199, 3), 0));
			Assert.NotNull(Find(cache, 207, 0));
		}

		[Fact]
		public void PivotTablesOfLaterSheetsUseLaterCaches()
		{
			Workbook workbook = NewSales();
			workbook.Worksheets.Add("Report");
			workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "First");
			PivotTableCollection tables = workbook.Worksheets[1].PivotTables;
			tables[tables.Add("Sheet1!A1:B4", "A1", "Second")].AddFieldToArea(PivotFieldType.Row, "Name");
			CompoundStorage root = Save(workbook);
			Assert.NotNull(root.GetStorage("_SX_DB_CUR").GetStream("0002"));
			ArrayList records = ReadRecords(root.GetStream("Workbook").ToArray());
			Assert.Equal(new byte[] { 2, 0 }, Find(records, 213, 1));
			Assert.Equal(1, BitConverter.ToInt16(Find(records, 176, 1), 14));
		}

		[Fact]
		public void PivotFieldsMustBeKnownAndInOneArea()
		{
			Workbook workbook = NewSales();
			PivotTableCollection tables = workbook.Worksheets[0].PivotTables;
			PivotTable pivot = tables[tables.Add("A1:B4", "D1", "Amounts")];
			Assert.Throws<CellsException>(() => pivot.AddFieldToArea(PivotFieldType.Row, "Price"));
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			Assert.Equal(0, pivot.AddFieldToArea(PivotFieldType.Row, "name"));
			Assert.Throws<CellsException>(() => pivot.AddFieldToArea(PivotFieldType.Column, "Name"));
			Assert.Throws<CellsException>(() => pivot.AddFieldToArea(PivotFieldType.Undefined, "Amount"));
			Assert.Throws<CellsException>(() => tables.Add("A1:B1", "D1", "Empty"));
			Assert.Throws<CellsException>(() => tables.Add("Nowhere!A1:B4", "D1", "Lost"));
		}

		private static Workbook NewSales()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("Name");
			cells["B1"].PutValue("Amount");
			cells["A2"].PutValue("Ann");
			cells["B2"].PutValue(10);
			cells["A3"].PutValue("Bob");
			cells["B3"].PutValue(20);
			cells["A4"].PutValue("Ann");
			cells["B4"].PutValue(5);
			return workbook;
		}

		/// <summary>
		/// Saves the workbook as XLS in the folder, has LibreOffice convert it to ODS and gives the
		/// ODS content.
		/// </summary>
		private static string ConvertToOds(Workbook workbook, string folder, string name)
		{
			string path = Path.Combine(folder, name + ".xls");
			workbook.Save(path, SaveFormat.Excel97To2003);
			LibreOffice.Convert(path, folder, "ods");
			using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(folder, name + ".ods")))
			{
				using (StreamReader reader = new StreamReader(archive.GetEntry("content.xml").Open()))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// The records of a BIFF stream in order, two entries each: its code (a short[1]), then its
		/// data.
		/// </summary>
		private static ArrayList ReadRecords(byte[] stream)
		{
			ArrayList records = new ArrayList();
			int offset = 0;
			while (offset + 4 <= stream.Length)
			{
				short code = BitConverter.ToInt16(stream, offset);
				int size = BitConverter.ToUInt16(stream, offset + 2);
				records.Add(new short[] { code });
				records.Add(Sub(stream, offset + 4, size));
				offset += 4 + size;
			}
			return records;
		}

		/// <summary>
		/// The data of the nth record with that code, or null.
		/// </summary>
		private static byte[] Find(ArrayList records, int code, int nth)
		{
			for (int i = 0; i < records.Count; i += 2)
			{
				if (((short[])records[i])[0] == code && nth-- == 0)
				{
					return (byte[])records[i + 1];
				}
			}
			return null;
		}

		private static short[] Shorts(byte[] data, int start, int count)
		{
			short[] values = new short[count];
			for (int i = 0; i < count; i++)
			{
				values[i] = BitConverter.ToInt16(data, start + 2 * i);
			}
			return values;
		}

		private static CompoundStorage Save(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			output.Position = 0L;
			return new CompoundFileReader(output).GetRootStorage();
		}

		private static byte[] Compress(byte[] data, int start)
		{
			return ((MemoryStream)VbaCompressor.Compress(new MemoryStream(data), start)).ToArray();
		}

		/// <summary>
		/// Reads the compressed container back: each chunk's header gives its size and whether it
		/// is compressed; copy tokens split offset and length by the bytes already in the chunk.
		/// </summary>
		private static byte[] Decompress(byte[] data)
		{
			Assert.Equal(1, data[0]);
			MemoryStream output = new MemoryStream();
			int position = 1;
			while (position < data.Length)
			{
				int header = BitConverter.ToUInt16(data, position);
				Assert.Equal(3, (header >> 12) & 7);
				int end = position + (header & 0xfff) + 3;
				position += 2;
				long chunkStart = output.Length;
				if ((header & 0x8000) == 0)
				{
					output.Write(data, position, 4096);
					position += 4096;
					continue;
				}
				while (position < end)
				{
					int flags = data[position++];
					for (int i = 0; i < 8 && position < end; i++)
					{
						if ((flags & (1 << i)) == 0)
						{
							output.WriteByte(data[position++]);
							continue;
						}
						int token = BitConverter.ToUInt16(data, position);
						position += 2;
						int difference = (int)(output.Length - chunkStart);
						int bitCount = 4;
						while ((1 << bitCount) < difference)
						{
							bitCount++;
						}
						int length = (token & (0xffff >> bitCount)) + 3;
						int offset = (token >> (16 - bitCount)) + 1;
						for (int j = 0; j < length; j++)
						{
							output.WriteByte(output.GetBuffer()[output.Length - offset]);
						}
					}
				}
			}
			return output.ToArray();
		}

		private static byte[] Sub(byte[] data, int start, int length)
		{
			byte[] part = new byte[length];
			Array.Copy(data, start, part, 0, length);
			return part;
		}

		private static int IndexOf(byte[] data, byte[] pattern)
		{
			for (int i = 0; i + pattern.Length <= data.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
				{
					j++;
				}
				if (j == pattern.Length)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
