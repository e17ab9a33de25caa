using System;
using System.Collections;
using System.IO;
using System.Text;
using Aspose.Cells;
using Biff8Records;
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
		/// XFs 0-14 are styles, 15 is the default cell XF, 16 the cell XF of dates.
		/// </summary>
		private const int DefaultXf = 15;

		private const int DateXf = 16;

		private Workbook workbook;

		private ArrayList strings = new ArrayList();

		private Hashtable stringIndexes = new Hashtable();

		private int stringCount;

		internal WorkbookWriter(Workbook workbook)
		{
			this.workbook = workbook;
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
					data[6] = GetErrorCode((ErrorType)value);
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
			Array.Copy(BitConverter.GetBytes((ushort)(cell.Type == CellValueType.IsDateTime ? DateXf : DefaultXf)), 0, data, 4, 2);
			WriteRecord(writer, code, data);
		}

		private static byte GetErrorCode(ErrorType error)
		{
			switch (error)
			{
			case ErrorType.Null:
				return 0;
			case ErrorType.Div:
				return 7;
			case ErrorType.Value:
				return 15;
			case ErrorType.Ref:
				return 23;
			case ErrorType.Name:
				return 29;
			case ErrorType.Number:
				return 36;
			default:
				return 42;
			}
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
		/// Four FONT records (index 4 is never used) of Arial 10, then the XFs: 15 style XFs, the
		/// default cell XF and the date cell XF (number format 14).
		/// </summary>
		private void WriteFontsAndXfs(RecordWriter writer)
		{
			byte[] name = Encoding.Unicode.GetBytes("Arial");
			byte[] font = new byte[16 + name.Length];
			Array.Copy(BitConverter.GetBytes((ushort)200), 0, font, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)0x7FFF), 0, font, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)400), 0, font, 6, 2);
			font[14] = 5;
			font[15] = 1;
			Array.Copy(name, 0, font, 16, name.Length);
			for (int i = 0; i < 4; i++)
			{
				WriteRecord(writer, 49, font);
			}
			for (int i = 0; i <= DateXf; i++)
			{
				byte[] xf = new byte[20];
				if (i < DefaultXf)
				{
					// A style XF: locked, no parent.
					Array.Copy(BitConverter.GetBytes((ushort)0xFFF5), 0, xf, 4, 2);
					xf[9] = (byte)(i == 0 ? 0 : 0xF4);
				}
				else
				{
					// A cell XF on style 0; the date XF sets its own number format.
					xf[4] = 1;
					if (i == DateXf)
					{
						xf[2] = 14;
						xf[9] = 4;
					}
				}
				// Bottom aligned; pattern colours 64 and 65 (system foreground and background).
				xf[6] = 32;
				xf[18] = 0xC0;
				xf[19] = 0x20;
				WriteRecord(writer, 224, xf);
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
