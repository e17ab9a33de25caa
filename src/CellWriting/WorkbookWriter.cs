using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells;
using Biff8Records;
using Formulas;
using Hashing;
using ns63;
using ns64;

namespace CellWriting
{
	/// <summary>
	/// Writes a workbook as the BIFF8 "Workbook" stream: the globals substream (fonts, XFs, styles,
	/// sheet list, shared strings), then one substream per sheet with its cells. Sheets keep at
	/// most 65536 rows and 256 columns; cells past them are left out.
	/// </summary>
	internal class WorkbookWriter
	{
		private const int MaxRows = 65536;

		private const int MaxColumns = 256;

		/// <summary>
		/// XFs 0-14 are styles, 15 is the default cell XF; the cells' own XFs follow.
		/// </summary>
		private const int DefaultXf = 15;

		/// <summary>
		/// Custom number formats are numbered from 164, past the built-in ones.
		/// </summary>
		private const int FirstCustomFormat = 164;

		private Workbook workbook;

		private ArrayList strings = new ArrayList();

		private Hashtable stringIndexes = new Hashtable();

		private int stringCount;

		/// <summary>
		/// FONT bodies: the default font first, then the cells' own fonts.
		/// </summary>
		private ArrayList fonts = new ArrayList();

		private Hashtable fontIndexes = new Hashtable();

		/// <summary>
		/// The cells' XF bodies, from XF 16 on.
		/// </summary>
		private ArrayList xfs = new ArrayList();

		private Hashtable xfIndexes = new Hashtable();

		private byte[] defaultXf;

		private ArrayList formats = new ArrayList();

		internal WorkbookWriter(Workbook workbook)
		{
			this.workbook = workbook;
			Style style = new Style(workbook.Worksheets);
			GetFontIndex(style.Font);
			defaultXf = GetXf(style, 0, 0);
		}

		/// <summary>
		/// Writes the compound file holding the "Workbook" stream; with the workbook's password set,
		/// the stream is RC4-enciphered behind a FILEPASS record.
		/// </summary>
		internal void Write(Stream stream)
		{
			CompoundFileReader file = new CompoundFileReader(WorksheetCollection.guid_0);
			file.method_9().Add("Workbook", WriteWorkbookStream(workbook.Settings.Password));
			// The compound file is made in memory, for its writer reads back what it writes.
			MemoryStream buffer = new MemoryStream();
			file.Save(buffer);
			buffer.WriteTo(stream);
		}

		private MemoryStream WriteWorkbookStream(string password)
		{
			ArrayList sheets = new ArrayList();
			for (int i = 0; i < workbook.Worksheets.Count; i++)
			{
				sheets.Add(WriteSheet(workbook.Worksheets[i], i == 0));
			}
			MemoryStream stream = new MemoryStream();
			RecordWriter writer = new RecordWriter(stream);
			new BofRecord(FileFormatType.Default).WriteTo(writer);
			EncryptionKey key = null;
			if (password != null)
			{
				key = new EncryptionKey(password);
				FilePassRecord filePass = new FilePassRecord();
				filePass.WriteEncryptionKey(key);
				filePass.WriteTo(writer);
			}
			// CODEPAGE: UTF-16.
			WriteRecord(writer, 66, BitConverter.GetBytes((ushort)1200));
			WriteWindow(writer);
			// DATEMODE: 1 when serial dates count from 1904.
			WriteRecord(writer, 34, BitConverter.GetBytes((ushort)(workbook.Settings.Date1904 ? 1 : 0)));
			WriteFontsAndXfs(writer);
			// STYLE: the built-in Normal style on XF 0.
			WriteRecord(writer, 659, new byte[] { 0, 128, 0, 255 });
			PaletteRecord palette = new PaletteRecord();
			palette.WriteColors(workbook.Worksheets.GetPalette());
			palette.WriteTo(writer);
			long[] positions = new long[sheets.Count];
			for (int i = 0; i < sheets.Count; i++)
			{
				positions[i] = writer.method_10() + 4;
				new StringRecord(0, workbook.Worksheets[i].Name, FileFormatType.Default).WriteTo(writer);
			}
			new SharedStringsRecord(strings, stringCount).WriteTo(writer);
			new EmptyRecord().WriteTo(writer);
			// Each BOUNDSHEET points at the BOF of its sheet.
			for (int i = 0; i < sheets.Count; i++)
			{
				long start = stream.Position;
				stream.Position = positions[i];
				writer.method_5((int)start);
				stream.Position = start;
				((MemoryStream)sheets[i]).WriteTo(stream);
			}
			if (key != null)
			{
				Encrypt(stream.GetBuffer(), (int)stream.Length, key);
			}
			stream.Position = 0L;
			return stream;
		}

		/// <summary>
		/// Enciphers every record's data but that of BOF and FILEPASS, and the sheet positions of
		/// BOUNDSHEET; record headers stay clear.
		/// </summary>
		private static void Encrypt(byte[] data, int length, EncryptionKey key)
		{
			int offset = 0;
			while (offset < length)
			{
				int code = BitConverter.ToUInt16(data, offset);
				int size = BitConverter.ToUInt16(data, offset + 2);
				offset += 4;
				if (code == 133)
				{
					key.Encrypt(data, offset + 4, size - 4);
				}
				else if (code != 2057 && code != 47)
				{
					key.Encrypt(data, offset, size);
				}
				offset += size;
			}
		}

		private MemoryStream WriteSheet(Worksheet sheet, bool active)
		{
			MemoryStream stream = new MemoryStream();
			RecordWriter writer = new RecordWriter(stream);
			new BofRecord(SheetType.Worksheet, FileFormatType.Default).WriteTo(writer);
			ArrayList cells = GetCells(sheet);
			// DIMENSIONS: first row, last row + 1, first column, last column + 1.
			byte[] dimensions = new byte[14];
			if (cells.Count > 0)
			{
				int firstColumn = MaxColumns;
				int lastColumn = 0;
				for (int i = 0; i < cells.Count; i++)
				{
					int column = ((Cell)cells[i]).Column;
					firstColumn = Math.Min(firstColumn, column);
					lastColumn = Math.Max(lastColumn, column);
				}
				Array.Copy(BitConverter.GetBytes(((Cell)cells[0]).Row), 0, dimensions, 0, 4);
				Array.Copy(BitConverter.GetBytes(((Cell)cells[cells.Count - 1]).Row + 1), 0, dimensions, 4, 4);
				Array.Copy(BitConverter.GetBytes((ushort)firstColumn), 0, dimensions, 8, 2);
				Array.Copy(BitConverter.GetBytes((ushort)(lastColumn + 1)), 0, dimensions, 10, 2);
			}
			WriteRecord(writer, 512, dimensions);
			for (int i = 0; i < cells.Count; i++)
			{
				WriteCell(writer, (Cell)cells[i]);
			}
			// WINDOW2: gridlines, headers, zeros, outline symbols; the first sheet selected and
			// shown.
			byte[] window = new byte[18];
			Array.Copy(BitConverter.GetBytes((ushort)(active ? 0x06B6 : 0x00B6)), 0, window, 0, 2);
			window[6] = 64;
			WriteRecord(writer, 574, window);
			new EmptyRecord().WriteTo(writer);
			return stream;
		}

		/// <summary>
		/// The cells holding a value within the BIFF8 limits, by row, then column.
		/// </summary>
		private ArrayList GetCells(Worksheet sheet)
		{
			ArrayList list = new ArrayList();
			foreach (Cell cell in sheet.Cells.EnumerateCells())
			{
				if (cell.Row < MaxRows && cell.Column < MaxColumns && cell.Type != CellValueType.IsNull)
				{
					list.Add(cell);
				}
			}
			return list;
		}

		private void WriteCell(RecordWriter writer, Cell cell)
		{
			byte[] data;
			short code;
			object value = cell.Value;
			switch (cell.Type)
			{
			case CellValueType.IsString:
			{
				// LABELSST: the string's index in the SST.
				string text = (string)value;
				object index = stringIndexes[text];
				if (index == null)
				{
					index = strings.Count;
					stringIndexes[text] = index;
					strings.Add(text);
				}
				stringCount++;
				code = 253;
				data = new byte[10];
				Array.Copy(BitConverter.GetBytes((int)index), 0, data, 6, 4);
				break;
			}
			case CellValueType.IsBool:
			case CellValueType.IsError:
				// BOOLERR: the value, then 0 for a bool, 1 for an error code.
				code = 517;
				data = new byte[8];
				if (value is bool)
				{
					data[6] = (byte)((bool)value ? 1 : 0);
				}
				else
				{
					data[6] = FormulaManager.GetErrorCode((string)value);
					data[7] = 1;
				}
				break;
			case CellValueType.IsDateTime:
				code = 515;
				data = new byte[14];
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904)), 0, data, 6, 8);
				break;
			default:
				// NUMBER.
				code = 515;
				data = new byte[14];
				Array.Copy(BitConverter.GetBytes(Convert.ToDouble(value)), 0, data, 6, 8);
				break;
			}
			Array.Copy(BitConverter.GetBytes((ushort)cell.Row), 0, data, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)cell.Column), 0, data, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)GetXfIndex(cell)), 0, data, 4, 2);
			WriteRecord(writer, code, data);
		}

		/// <summary>
		/// WINDOW1: the workbook window, its first sheet active.
		/// </summary>
		private void WriteWindow(RecordWriter writer)
		{
			byte[] data = new byte[18];
			Array.Copy(BitConverter.GetBytes((ushort)16384), 0, data, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)8192), 0, data, 6, 2);
			// Horizontal and vertical scroll bars and sheet tabs shown.
			data[8] = 56;
			data[14] = 1;
			Array.Copy(BitConverter.GetBytes((ushort)600), 0, data, 16, 2);
			WriteRecord(writer, 61, data);
		}

		/// <summary>
		/// The XF of a cell's style. A date whose style keeps the General format takes format 14.
		/// </summary>
		private int GetXfIndex(Cell cell)
		{
			Style style = cell.GetStyle();
			int format = style.Number;
			if (style.Custom != null)
			{
				format = formats.IndexOf(style.Custom);
				if (format < 0)
				{
					format = formats.Add(style.Custom);
				}
				format += FirstCustomFormat;
			}
			else if (format == 0 && cell.Type == CellValueType.IsDateTime)
			{
				format = 14;
			}
			byte[] xf = GetXf(style, GetFontIndex(style.Font), format);
			string key = BitConverter.ToString(xf);
			if (key == BitConverter.ToString(defaultXf))
			{
				return DefaultXf;
			}
			object index = xfIndexes[key];
			if (index == null)
			{
				index = DefaultXf + 1 + xfs.Count;
				xfIndexes[key] = index;
				xfs.Add(xf);
			}
			return (int)index;
		}

		/// <summary>
		/// A cell XF on style 0: font, number format, alignment and protection, all its own.
		/// </summary>
		private byte[] GetXf(Style style, int font, int format)
		{
			byte[] xf = new byte[20];
			Array.Copy(BitConverter.GetBytes((ushort)font), 0, xf, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)format), 0, xf, 2, 2);
			xf[4] = (byte)((style.IsLocked ? 1 : 0) | (style.IsFormulaHidden ? 2 : 0));
			xf[6] = (byte)(GetHorizontalCode(style.HorizontalAlignment) | (style.IsTextWrapped ? 8 : 0) | GetVerticalCode(style.VerticalAlignment) << 4);
			// Angles below zero count on from 90: -45 is 135; 255 stacks the letters.
			xf[7] = (byte)(style.RotationAngle < 0 ? 90 - style.RotationAngle : style.RotationAngle);
			xf[8] = (byte)((style.IndentLevel & 15) | (style.ShrinkToFit ? 16 : 0) | (int)style.TextDirection << 6);
			xf[9] = 0xFC;
			// The fill pattern, then its colours; 64 and 65 are the system foreground and
			// background.
			xf[17] = (byte)((style.Pattern == BackgroundType.Solid ? 1 : 0) << 2);
			int colors = GetColorIndex(style.ForegroundColor, 64) | GetColorIndex(style.BackgroundColor, 65) << 7;
			Array.Copy(BitConverter.GetBytes((ushort)colors), 0, xf, 18, 2);
			return xf;
		}

		private static int GetHorizontalCode(TextAlignmentType alignment)
		{
			switch (alignment)
			{
			case TextAlignmentType.Left:
				return 1;
			case TextAlignmentType.Center:
				return 2;
			case TextAlignmentType.Right:
				return 3;
			case TextAlignmentType.Fill:
				return 4;
			case TextAlignmentType.Justify:
				return 5;
			case TextAlignmentType.CenterAcross:
				return 6;
			case TextAlignmentType.Distributed:
				return 7;
			default:
				return 0;
			}
		}

		private static int GetVerticalCode(TextAlignmentType alignment)
		{
			switch (alignment)
			{
			case TextAlignmentType.Top:
				return 0;
			case TextAlignmentType.Center:
				return 1;
			case TextAlignmentType.Justify:
				return 3;
			case TextAlignmentType.Distributed:
				return 4;
			default:
				return 2;
			}
		}

		/// <summary>
		/// The FONT index of a font; index 4 is never used, so the fifth font on is one higher.
		/// </summary>
		private int GetFontIndex(Font font)
		{
			byte[] name = Encoding.Unicode.GetBytes(font.Name);
			byte[] data = new byte[16 + name.Length];
			Array.Copy(BitConverter.GetBytes((ushort)Math.Round(font.DoubleSize * 20)), 0, data, 0, 2);
			data[2] = (byte)((font.IsBold ? 1 : 0) | (font.IsItalic ? 2 : 0) | (font.IsStrikeout ? 8 : 0));
			Array.Copy(BitConverter.GetBytes((ushort)GetColorIndex(font.Color, 0x7FFF)), 0, data, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)(font.IsBold ? 700 : 400)), 0, data, 6, 2);
			data[8] = (byte)(font.IsSuperscript ? 1 : (font.IsSubscript ? 2 : 0));
			data[14] = (byte)font.Name.Length;
			data[15] = 1;
			Array.Copy(name, 0, data, 16, name.Length);
			string key = BitConverter.ToString(data);
			object index = fontIndexes[key];
			if (index == null)
			{
				index = (fonts.Count < 4) ? fonts.Count : fonts.Count + 1;
				fontIndexes[key] = index;
				fonts.Add(data);
			}
			return (int)index;
		}

		/// <summary>
		/// The palette index nearest a colour; an empty colour is the automatic one.
		/// </summary>
		private int GetColorIndex(System.Drawing.Color color, int automatic)
		{
			if (color.IsEmpty)
			{
				return automatic;
			}
			return workbook.Worksheets.GetPalette().GetNearestIndex(color.B << 16 | color.G << 8 | color.R);
		}

		/// <summary>
		/// The FONT records (the default one four times over while fewer are used, for indices 0 to
		/// 3), the FORMAT records of custom formats, then the XFs: 15 style XFs on the default font,
		/// the default cell XF and the cells' own.
		/// </summary>
		private void WriteFontsAndXfs(RecordWriter writer)
		{
			for (int i = 0; i < Math.Max(4, fonts.Count); i++)
			{
				WriteRecord(writer, 49, (byte[])fonts[i < fonts.Count ? i : 0]);
			}
			for (int i = 0; i < formats.Count; i++)
			{
				string format = (string)formats[i];
				byte[] data = new byte[5 + format.Length * 2];
				Array.Copy(BitConverter.GetBytes((ushort)(FirstCustomFormat + i)), 0, data, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)format.Length), 0, data, 2, 2);
				data[4] = 1;
				Encoding.Unicode.GetBytes(format, 0, format.Length, data, 5);
				WriteRecord(writer, 1054, data);
			}
			for (int i = 0; i < DefaultXf; i++)
			{
				// A style XF: locked, no parent.
				byte[] xf = new byte[20];
				Array.Copy(BitConverter.GetBytes((ushort)0xFFF5), 0, xf, 4, 2);
				xf[6] = 32;
				xf[9] = (byte)(i == 0 ? 0 : 0xF4);
				xf[18] = 0xC0;
				xf[19] = 0x20;
				WriteRecord(writer, 224, xf);
			}
			byte[] cellXf = (byte[])defaultXf.Clone();
			cellXf[9] = 0;
			WriteRecord(writer, 224, cellXf);
			for (int i = 0; i < xfs.Count; i++)
			{
				WriteRecord(writer, 224, (byte[])xfs[i]);
			}
		}

		private static void WriteRecord(RecordWriter writer, short code, byte[] data)
		{
			writer.method_7(code);
			writer.method_8(data.Length);
			writer.method_3(data);
		}
	}
}
