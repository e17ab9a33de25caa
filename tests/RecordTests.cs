using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Aspose.Cells;
using Biff8Records;
using Hashing;
using CompoundFiles;
using BiffStreams;
using Xunit;

namespace Cells.Tests
{
	public class RecordTests
	{
		private static byte[] Write(RecordBase record)
		{
			MemoryStream stream = new MemoryStream();
			record.WriteTo(new RecordWriter(stream));
			return stream.ToArray();
		}

		[Fact]
		public void SavedXlsHoldsTheCellsInBiff8Records()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			workbook.Worksheets[0].Cells["A2"].PutValue("abc");
			workbook.Worksheets[0].Cells["A3"].Formula = "=A1*2";
			workbook.Worksheets[0].Cells.Merge(0, 1, 2, 2);
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			byte[] file = output.ToArray();
			Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, Sub(file, 0, 4));
			Assert.Equal(LoadFormat.Excel97To2003, FileFormatUtil.DetectFileFormat(new MemoryStream(file)).LoadFormat);
			byte[] stream = ReadWorkbookStream(file);
			Assert.Equal(new byte[] { 9, 8, 16, 0, 0, 6, 5, 0 }, Sub(stream, 0, 8));
			// NUMBER at A1 holding 1; LABELSST at A2 holding string 0 of the SST, which is "abc".
			byte[] number = FindRecord(stream, 0x203);
			Assert.Equal(new byte[] { 0, 0, 0, 0 }, Sub(number, 0, 4));
			Assert.Equal(1.0, BitConverter.ToDouble(number, 6));
			Assert.Equal(new byte[] { 1, 0, 0, 0, 15, 0, 0, 0, 0, 0 }, FindRecord(stream, 0xFD));
			Assert.Equal(new byte[] { 1, 0, 0, 0, 1, 0, 0, 0, 3, 0, 0, (byte)'a', (byte)'b', (byte)'c' }, FindRecord(stream, 0xFC));
			// FORMULA at A3: not calculated yet (an empty string, FFFF), always calculate, then
			// 9 bytes of tokens: A1 (relative), 2, multiply.
			byte[] formula = FindRecord(stream, 6);
			Assert.Equal(new byte[] { 2, 0, 0, 0 }, Sub(formula, 0, 4));
			Assert.Equal(new byte[] { 3, 0, 0, 0, 0, 0, 0xFF, 0xFF, 1, 0 }, Sub(formula, 6, 10));
			Assert.Equal(new byte[] { 9, 0, 0x44, 0, 0, 0, 0xC0, 0x1E, 2, 0, 5 }, Sub(formula, 20, 11));
			// MERGEDCELLS: one area, rows 0-1, columns 1-2 (B1:C2).
			Assert.Equal(new byte[] { 1, 0, 0, 0, 1, 0, 1, 0, 2, 0 }, FindRecord(stream, 0xE5));
		}

		[Fact]
		public void MergedCellsSplitPer1026AreasAndStopAtTheSheetLimits()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			for (int i = 0; i < 1027; i++)
			{
				cells.Merge(i * 2, 0, 2, 1);
			}
			cells.Merge(65535, 300, 2, 2);
			cells.Merge(65534, 255, 3, 2);
			System.Collections.Generic.List<byte[]> records = FindRecords(SaveWorkbookStream(workbook), 0xE5);
			Assert.Equal(2, records.Count);
			Assert.Equal(1026, BitConverter.ToUInt16(records[0], 0));
			Assert.Equal(2 + 1026 * 8, records[0].Length);
			// The 1027th area, then the one cut to rows 65534-65535 in column 255.
			Assert.Equal(new byte[] { 2, 0, 0x04, 8, 0x05, 8, 0, 0, 0, 0, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0, 0xFF, 0 }, records[1]);
		}

		[Fact]
		public void LibreOfficeReadsTheSavedXls()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				workbook.Worksheets[0].Cells["A1"].PutValue(1);
				workbook.Worksheets[0].Cells["A2"].PutValue("abc");
				workbook.Worksheets[0].Cells["A3"].Formula = "=A1*2";
				string path = Path.Combine(folder, "cells.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				LibreOffice.Convert(path, folder, "csv");
				// The formula is calculated when the file is opened.
				Assert.Equal(new string[] { "1", "abc", "2" }, File.ReadAllText(Path.Combine(folder, "cells.csv")).Trim().Split('\n'));
			});
		}

		[Fact]
		public void ArrayConstantValuesFollowTheTokens()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].Formula = "=SUM({1,2;3,4})";
			byte[] formula = FindRecord(SaveWorkbookStream(workbook), 6);
			// 12 bytes of tokens (tArray's 8, SUM's 4), then 2 columns and 2 rows (each less 1)
			// of four numbers.
			Assert.Equal(12, BitConverter.ToUInt16(formula, 20));
			Assert.Equal(new byte[] { 0x40, 0, 0, 0, 0, 0, 0, 0, 0x42, 1, 4, 0 }, Sub(formula, 22, 12));
			Assert.Equal(new byte[] { 1, 1, 0, 1 }, Sub(formula, 34, 4));
			Assert.Equal(34 + 3 + 4 * 9, formula.Length);
			Assert.Equal(4.0, BitConverter.ToDouble(formula, 34 + 3 + 3 * 9 + 1));
		}

		[Fact]
		public void ArrayFormulaCellsPointAtTheAreaRecord()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["B1"].SetArrayFormula("=A1:A2*2", 2, 1);
			byte[] stream = SaveWorkbookStream(workbook);
			// Both cells hold tExp B1; ARRAY follows B1's FORMULA: rows 0-1, column 1, its tokens.
			System.Collections.Generic.List<byte[]> formulas = FindRecords(stream, 6);
			Assert.Equal(2, formulas.Count);
			Assert.Equal(new byte[] { 5, 0, 1, 0, 0, 1, 0 }, Sub(formulas[0], 20, 7));
			Assert.Equal(new byte[] { 5, 0, 1, 0, 0, 1, 0 }, Sub(formulas[1], 20, 7));
			byte[] array = FindRecord(stream, 0x221);
			Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 1, 1, 0 }, Sub(array, 0, 8));
			Assert.Equal(FindRecordOffset(stream, 6) + formulas[0].Length + 4, FindRecordOffset(stream, 0x221));
			Assert.Equal(new byte[] { 13, 0, 0x45 }, Sub(array, 12, 3));
		}

		[Fact]
		public void SheetReferencesGoThroughExternSheet()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Second");
			workbook.Worksheets[1].Cells["A1"].Formula = "=Sheet1!A1+10";
			byte[] stream = SaveWorkbookStream(workbook);
			// SUPBOOK of this workbook's 2 sheets; EXTERNSHEET with one entry, sheet 0 to 0; the
			// token points at entry 0.
			Assert.Equal(new byte[] { 2, 0, 1, 4 }, FindRecord(stream, 0x1AE));
			Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }, FindRecord(stream, 0x17));
			Assert.Equal(new byte[] { 0x5A, 0, 0 }, Sub(FindRecord(stream, 6), 22, 3));
		}

		[Fact]
		public void CellStylesBecomeFontsFormatsAndXfs()
		{
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A2"];
			cell.PutValue(2.5);
			Style style = cell.GetStyle();
			style.Font.IsBold = true;
			style.Custom = "0.000";
			cell.SetStyle(style);
			byte[] stream = SaveWorkbookStream(workbook);
			// The cell's XF follows the 15 style XFs and the default cell XF.
			int xf = BitConverter.ToUInt16(FindRecord(stream, 0x203), 4);
			Assert.Equal(16, xf);
			byte[] xfData = FindRecords(stream, 0xE0)[xf];
			// Its font is the first after the default one, weight 700; its format the first
			// custom one, 164.
			Assert.Equal(1, BitConverter.ToUInt16(xfData, 0));
			Assert.Equal(700, BitConverter.ToUInt16(FindRecords(stream, 0x31)[1], 6));
			Assert.Equal(164, BitConverter.ToUInt16(xfData, 2));
			Assert.Equal(new byte[] { 164, 0, 5, 0, 1, (byte)'0', 0, (byte)'.', 0, (byte)'0', 0, (byte)'0', 0, (byte)'0', 0 }, FindRecord(stream, 0x41E));
		}

		[Fact]
		public void RichTextKeepsItsRunsInTheSst()
		{
			Workbook workbook = new Workbook();
			Cell cell = workbook.Worksheets[0].Cells["A1"];
			cell.PutValue("Hello world");
			cell.Characters(6, 5).Font.IsBold = true;
			workbook.Worksheets[0].Cells["A2"].PutValue("Hello world");
			byte[] sst = FindRecord(SaveWorkbookStream(workbook), 0xFC);
			// Two entries: the rich one (flags 8, 2 runs: from 0 the default font, from 6 the
			// bold font 1), then the plain one.
			Assert.Equal(new byte[] { 2, 0, 0, 0, 2, 0, 0, 0, 11, 0, 8, 2, 0 }, Sub(sst, 0, 13));
			Assert.Equal(new byte[] { 0, 0, 0, 0, 6, 0, 1, 0 }, Sub(sst, 24, 8));
			Assert.Equal(new byte[] { 11, 0, 0, (byte)'H' }, Sub(sst, 32, 4));
		}

		[Fact]
		public void FontIndexFourIsSkipped()
		{
			Workbook workbook = new Workbook();
			for (int i = 0; i < 4; i++)
			{
				Cell cell = workbook.Worksheets[0].Cells[i, 0];
				cell.PutValue(i);
				Style style = cell.GetStyle();
				style.Font.Size = 20 + i;
				cell.SetStyle(style);
			}
			byte[] stream = SaveWorkbookStream(workbook);
			// Default, then sizes 20 to 22 at 1 to 3; size 23 is font 5, the fifth record.
			System.Collections.Generic.List<byte[]> xfs = FindRecords(stream, 0xE0);
			System.Collections.Generic.List<byte[]> fonts = FindRecords(stream, 0x31);
			Assert.Equal(5, fonts.Count);
			Assert.Equal(5, BitConverter.ToUInt16(xfs[xfs.Count - 1], 0));
			Assert.Equal(23 * 20, BitConverter.ToUInt16(fonts[4], 0));
		}

		[Fact]
		public void DatesAreSerialsOfTheWorkbookDateSystem()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(new DateTime(2024, 1, 1));
			byte[] stream = SaveWorkbookStream(workbook);
			// NUMBER with the date XF (16); DATEMODE 0 for the 1900 system.
			Assert.Equal(45292.0, BitConverter.ToDouble(FindRecord(stream, 0x203), 6));
			Assert.Equal(16, BitConverter.ToUInt16(FindRecord(stream, 0x203), 4));
			Assert.Equal(new byte[] { 0, 0 }, FindRecord(stream, 0x22));
			workbook = new Workbook();
			workbook.Settings.Date1904 = true;
			workbook.Worksheets[0].Cells["A1"].PutValue(new DateTime(2024, 1, 1));
			stream = SaveWorkbookStream(workbook);
			Assert.Equal(45292.0 - 1462, BitConverter.ToDouble(FindRecord(stream, 0x203), 6));
			Assert.Equal(new byte[] { 1, 0 }, FindRecord(stream, 0x22));
		}

		[Fact]
		public void HiddenSheetKeepsItsStateInBoundSheet()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Hidden");
			workbook.Worksheets[1].IsVisible = false;
			System.Collections.Generic.List<byte[]> sheets = FindRecords(SaveWorkbookStream(workbook), 0x85);
			// The state byte follows the BOF position: 0 visible, 1 hidden.
			Assert.Equal(new byte[] { 0, 1 }, new[] { sheets[0][4], sheets[1][4] });
		}

		[Fact]
		public void WidthsAndHeightsGoIntoColinfoAndRow()
		{
			Workbook workbook = new Workbook();
			Aspose.Cells.Cells cells = workbook.Worksheets[0].Cells;
			cells.SetColumnWidth(1, 20);
			cells.SetRowHeight(1, 30);
			cells.Rows[3].IsHidden = true;
			byte[] stream = SaveWorkbookStream(workbook);
			// Column B: (20 digits + 5/7 of a digit of padding) x 256 = 5302, the default XF.
			Assert.Equal(new byte[] { 1, 0, 1, 0, 0xB6, 0x14, 15, 0, 0, 0, 0, 0 }, FindRecord(stream, 0x7D));
			// Row 2: 600 twips, a height of its own (0x40); row 4: hidden (0x20), 300 twips.
			System.Collections.Generic.List<byte[]> rows = FindRecords(stream, 0x208);
			Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0x58, 2 }, Sub(rows[0], 0, 8));
			Assert.Equal(new byte[] { 0x40, 1 }, Sub(rows[0], 12, 2));
			Assert.Equal(new byte[] { 3, 0, 0, 0, 0, 0, 0x2C, 1 }, Sub(rows[1], 0, 8));
			Assert.Equal(new byte[] { 0x20, 1 }, Sub(rows[1], 12, 2));
		}

		[Fact]
		public void PasswordSavesEncipheredBehindFilePass()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			workbook.Settings.Password = "secret";
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			byte[] file = output.ToArray();
			Assert.True(FileFormatUtil.DetectFileFormat(new MemoryStream(file)).IsEncrypted);
			byte[] stream = ReadWorkbookStream(file);
			// FILEPASS follows the BOF; the salt gives the RC4 key of each 1024-byte block.
			Assert.Equal(new byte[] { 0x2F, 0, 54, 0 }, Sub(stream, 20, 4));
			byte[] salt = Sub(stream, 30, 16);
			int position = FindRecordOffset(stream, 0x203);
			byte[] number = Sub(stream, position, 14);
			byte[] keyStream = Rc4(BlockKey("secret", salt, position / 1024), new byte[position % 1024 + 14]);
			for (int i = 0; i < 14; i++)
			{
				number[i] ^= keyStream[position % 1024 + i];
			}
			Assert.Equal(1.0, BitConverter.ToDouble(number, 6));
		}

		/// <summary>
		/// Gives rows rowCount of the first sheet, from row first on, each with a string in column A
		/// and a number in column B; the second row is 30 points high.
		/// </summary>
		private class RowProvider : LightCellsDataProvider
		{
			private int row;

			private int column;

			private int[] rows;

			internal RowProvider(params int[] rows)
			{
				this.rows = rows;
				this.row = -1;
			}

			public bool StartSheet(int sheetIndex)
			{
				return sheetIndex == 0;
			}

			public int NextRow()
			{
				this.column = -1;
				return ++this.row < this.rows.Length ? this.rows[this.row] : -1;
			}

			public void StartRow(Row row)
			{
				if (this.row == 1)
				{
					row.Height = 30;
				}
			}

			public int NextCell()
			{
				return ++this.column < 2 ? this.column : -1;
			}

			public void StartCell(Cell cell)
			{
				if (cell.Column == 0)
				{
					cell.PutValue("r" + cell.Row);
				}
				else
				{
					cell.PutValue(cell.Row * 1.5);
				}
			}
		}

		[Fact]
		public void LightCellsProviderStreamsItsCellsIntoTheFile()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["D9"].PutValue("stored");
			workbook.Worksheets.Add("Second");
			workbook.Worksheets[1].Cells["A1"].PutValue(7);
			XlsSaveOptions options = new XlsSaveOptions();
			options.LightCellsDataProvider = new RowProvider(0, 1, 2);
			MemoryStream output = new MemoryStream();
			workbook.Save(output, options);
			byte[] stream = ReadWorkbookStream(output.ToArray());
			// Sheet 1: A1:B3 from the provider, in place of the stored D9; sheet 2 keeps its A1.
			System.Collections.Generic.List<byte[]> labels = FindRecords(stream, 0xFD);
			System.Collections.Generic.List<byte[]> numbers = FindRecords(stream, 0x203);
			Assert.Equal(3, labels.Count);
			Assert.Equal(4, numbers.Count);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(new byte[] { (byte)i, 0, 0, 0 }, Sub(labels[i], 0, 4));
				Assert.Equal(i, BitConverter.ToInt32(labels[i], 6));
				Assert.Equal(new byte[] { (byte)i, 0, 1, 0 }, Sub(numbers[i], 0, 4));
				Assert.Equal(i * 1.5, BitConverter.ToDouble(numbers[i], 6));
			}
			Assert.Equal(7.0, BitConverter.ToDouble(numbers[3], 6));
			Assert.Equal(new byte[] { 0, 0, 0, 0, 3, 0, 0, 0, 0, 0, 2, 0, 0, 0 }, FindRecord(stream, 0x200));
			Assert.Equal(new byte[] { 3, 0, 0, 0, 3, 0, 0, 0, 2, 0, 0, (byte)'r', (byte)'0' }, Sub(FindRecord(stream, 0xFC), 0, 13));
			// Row 2 is 600 twips high; the streamed strings are not kept in the workbook.
			Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0x58, 2 }, Sub(FindRecord(stream, 0x208), 0, 8));
			Assert.Equal(1, workbook.Worksheets.sharedStrings.Count());
			Assert.Equal("stored", workbook.Worksheets[0].Cells["D9"].Value);
		}

		[Fact]
		public void LightCellsRowsMustAscend()
		{
			XlsSaveOptions options = new XlsSaveOptions();
			options.LightCellsDataProvider = new RowProvider(2, 2);
			Assert.Throws<CellsException>(() => new Workbook().Save(new MemoryStream(), options));
		}

		private static byte[] SaveWorkbookStream(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			return ReadWorkbookStream(output.ToArray());
		}

		private static byte[] ReadWorkbookStream(byte[] file)
		{
			return new CompoundFileReader(new MemoryStream(file)).GetRootStorage().GetStream("Workbook").ToArray();
		}

		/// <summary>
		/// The offset of the data of the first record with that code.
		/// </summary>
		private static int FindRecordOffset(byte[] stream, int code)
		{
			int offset = 0;
			while (BitConverter.ToUInt16(stream, offset) != code)
			{
				offset += 4 + BitConverter.ToUInt16(stream, offset + 2);
			}
			return offset + 4;
		}

		private static System.Collections.Generic.List<byte[]> FindRecords(byte[] stream, int code)
		{
			System.Collections.Generic.List<byte[]> records = new System.Collections.Generic.List<byte[]>();
			for (int offset = 0; offset < stream.Length; offset += 4 + BitConverter.ToUInt16(stream, offset + 2))
			{
				if (BitConverter.ToUInt16(stream, offset) == code)
				{
					records.Add(Sub(stream, offset + 4, BitConverter.ToUInt16(stream, offset + 2)));
				}
			}
			return records;
		}

		private static byte[] FindRecord(byte[] stream, int code)
		{
			int offset = FindRecordOffset(stream, code);
			return Sub(stream, offset, BitConverter.ToUInt16(stream, offset - 2));
		}

		[Fact]
		public void RecordIsCodeLengthThenLittleEndianData()
		{
			// 0x1026 with a 2-byte body; 65537 keeps its low 16 bits.
			Assert.Equal(new byte[] { 0x26, 0x10, 2, 0, 1, 0 }, Write(new UInt16Record(65537)));
		}

		[Fact]
		public void BinaryRecordIsVarIntIdAndLengthThenData()
		{
			// Seven bits a byte, the high bit set while more follow: 129 is 81 01, 366 is EE 02.
			MemoryStream stream = new MemoryStream();
			new BiffRecords.BinaryRecord(129).WriteTo(stream);
			new BiffRecords.BinaryRecord(366, 5).WriteTo(stream);
			Assert.Equal(new byte[] { 0x81, 1, 0, 0xEE, 2, 4, 5, 0, 0, 0 }, stream.ToArray());
		}

		[Fact]
		public void BofTellsVersionAndSubstreamType()
		{
			// BIFF8 (0x0600); 5 = workbook globals, 0x10 = worksheet, 0x20 = chart.
			Assert.Equal(new byte[] { 9, 8, 16, 0, 0, 6, 5, 0 }, Sub(Write(new BofRecord(default(FileFormatType))), 0, 8));
			Assert.Equal(new byte[] { 0, 6, 0x10, 0 }, Sub(Write(new BofRecord(SheetType.Worksheet, default(FileFormatType))), 4, 4));
			Assert.Equal(new byte[] { 0, 6, 0x20, 0 }, Sub(Write(new BofRecord(SheetType.Chart, default(FileFormatType))), 4, 4));
		}

		[Fact]
		public void DataPastOneBlockGoesIntoContinueRecords()
		{
			byte[] payload = new byte[9000];
			for (int i = 0; i < payload.Length; i++)
			{
				payload[i] = (byte)i;
			}
			LargeDataRecord record = new LargeDataRecord();
			record.SetPayload(payload);
			byte[] bytes = Write(record);
			// 77, length 8224 (2 extra bytes + 8222 of payload), then CONTINUE (60) with the last 778.
			Assert.Equal(6 + 8222 + 4 + 778, bytes.Length);
			Assert.Equal(new byte[] { 77, 0, 0x20, 0x20 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
			int next = 6 + 8222;
			Assert.Equal(new byte[] { 60, 0, 0x0A, 0x03 }, new[] { bytes[next], bytes[next + 1], bytes[next + 2], bytes[next + 3] });
			Assert.Equal(payload[8222], bytes[next + 4]);
			Assert.Equal(payload[8999], bytes[bytes.Length - 1]);
		}

		[Fact]
		public void SharedStringSplitsIntoContinueWithNewFlagsByte()
		{
			System.Collections.ArrayList strings = new System.Collections.ArrayList();
			strings.Add("abc");
			strings.Add(new string('x', 9000));
			byte[] bytes = Write(new SharedStringsRecord(strings, new System.Collections.ArrayList(new object[2]), 3));
			// SST (0xFC) full at 8224: totals 3 and 2, "abc", then 9000 'x' of which 8207 fit.
			Assert.Equal(new byte[] { 0xFC, 0, 0x20, 0x20, 3, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, (byte)'a', (byte)'b', (byte)'c', 0x28, 0x23, 0 }, Sub(bytes, 0, 21));
			int next = 4 + 8224;
			// CONTINUE: a flags byte, then the other 793 characters.
			Assert.Equal(new byte[] { 60, 0, 0x1A, 0x03, 0, (byte)'x' }, Sub(bytes, next, 6));
			next += 4 + 794;
			// EXTSST: 8 strings a bucket; the first string at stream offset 12, 12 into its record.
			Assert.Equal(new byte[] { 0xFF, 0, 10, 0, 8, 0, 12, 0, 0, 0, 12, 0, 0, 0 }, Sub(bytes, next, 14));
			Assert.Equal(next + 14, bytes.Length);
		}

		[Fact]
		public void StringIsCompressedOnlyWhenEveryCharFitsOneByte()
		{
			// STRING (0x85): reserved int, index, count, flag, characters.
			byte[] narrow = Write(new StringRecord(3, "abc", default));
			Assert.Equal(new byte[] { 0x85, 0, 11, 0, 0, 0, 0, 0, 3, 0, 3, 0, (byte)'a', (byte)'b', (byte)'c' }, narrow);
			byte[] wide = Write(new StringRecord(3, "a\u00e9", default));
			Assert.Equal(new byte[] { 0x85, 0, 12, 0, 0, 0, 0, 0, 3, 0, 2, 1, (byte)'a', 0, 0xE9, 0 }, wide);
		}

		[Fact]
		public void PasswordFilePassCarriesTheVerifier()
		{
			FilePassRecord record = new FilePassRecord();
			record.WritePasswordHash("test");
			byte[] bytes = Write(record);
			// FILEPASS (0x2F), XOR obfuscation (type 0), key, then the verifier 0xCBEB.
			Assert.Equal(new byte[] { 0x2F, 0, 6, 0, 0, 0 }, new[] { bytes[0], bytes[1], bytes[2], bytes[3], bytes[4], bytes[5] });
			Assert.Equal(new byte[] { 0xEB, 0xCB }, new[] { bytes[8], bytes[9] });
		}

		[Fact]
		public void Rc4FilePassVerifierOpensWithThePassword()
		{
			FilePassRecord record = new FilePassRecord();
			record.WriteEncryptionKey(new EncryptionKey("secret"));
			byte[] bytes = Write(record);
			Assert.Equal(new byte[] { 0x2F, 0, 54, 0, 1, 0, 1, 0, 1, 0 }, Sub(bytes, 0, 10));
			// Block 0: the verifier and its MD5 follow the salt, enciphered by one RC4 stream.
			byte[] plain = Rc4(BlockKey("secret", Sub(bytes, 10, 16), 0), Sub(bytes, 26, 32));
			Assert.Equal(MD5.Create().ComputeHash(Sub(plain, 0, 16)), Sub(plain, 16, 16));
		}

		/// <summary>
		/// MD5 of (5 bytes of MD5 over 16 times (5 bytes of MD5(password), salt), block number).
		/// </summary>
		private static byte[] BlockKey(string password, byte[] salt, int block)
		{
			MD5 md5 = MD5.Create();
			byte[] passwordHash = md5.ComputeHash(Encoding.Unicode.GetBytes(password));
			byte[] buffer = new byte[16 * 21];
			for (int i = 0; i < 16; i++)
			{
				Array.Copy(passwordHash, 0, buffer, i * 21, 5);
				Array.Copy(salt, 0, buffer, i * 21 + 5, 16);
			}
			byte[] blockKey = new byte[9];
			Array.Copy(md5.ComputeHash(buffer), blockKey, 5);
			Array.Copy(BitConverter.GetBytes(block), 0, blockKey, 5, 4);
			return md5.ComputeHash(blockKey);
		}

		private static byte[] Sub(byte[] bytes, int offset, int count)
		{
			byte[] result = new byte[count];
			Array.Copy(bytes, offset, result, 0, count);
			return result;
		}

		private static byte[] Rc4(byte[] key, byte[] data)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				s[i] = (byte)i;
			}
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % key.Length]) & 255;
				byte t = s[i];
				s[i] = s[j];
				s[j] = t;
			}
			byte[] result = new byte[data.Length];
			for (int k = 0, i = 0, j = 0; k < data.Length; k++)
			{
				i = (i + 1) & 255;
				j = (j + s[i]) & 255;
				byte t = s[i];
				s[i] = s[j];
				s[j] = t;
				result[k] = (byte)(data[k] ^ s[(s[i] + s[j]) & 255]);
			}
			return result;
		}
	}
}
