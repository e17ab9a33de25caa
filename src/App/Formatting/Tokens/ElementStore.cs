/*
 * Keeps one row's cells in a single growable byte buffer, and reads, searches, inserts and appends
 * entries in it. A 10-byte header holds a 4-byte count of the bytes after the first four, the
 * 4-byte Index and a 2-byte EndColumn. Cell entries follow from offset 10 in ascending column
 * order. Each entry starts with a flag byte: its low three bits give the kind (1 number, 2 string,
 * 3 error, 4 boolean, other blank), bit 3 means an explicit 2-byte column follows, and the high
 * nibble holds an error code or boolean. Without bit 3, the column is the previous entry's column
 * plus one.
 */
using App.Layout;
using System;
using System.Collections;
using System.Text;
using Aspose.Cells;
using Formulas;

namespace App.Formatting.Tokens
{
	internal class ElementStore
	{
		/// <summary>
		/// Holds the header and the entries; its length is the capacity, so only the first
		/// RecordSize() bytes are meaningful.
		/// </summary>
		internal byte[] Data;

		/// <summary>
		/// Replaces the buffer with a separate array of the same length holding the same bytes, so
		/// later edits to either store don't reach the other.
		/// </summary>
		internal void Copy(ElementStore source)
		{
			this.Data = new byte[source.Data.Length];
			Array.Copy(source.Data, this.Data, this.Data.Length);
		}

		/// <summary>
		/// Starts with an 80-byte buffer whose size field is 6, so RecordSize() is 10 and the
		/// record has a header but no entries.
		/// </summary>
		internal ElementStore(int index)
		{
			this.Data = new byte[80];
			this.Data[0] = 6;
			Array.Copy(BitConverter.GetBytes(index), 0, this.Data, 4, 4);
		}

		internal int Index
		{
			get
			{
				return BitConverter.ToInt32(this.Data, 4);
			}
		}

		/// <summary>
		/// Unsigned 16-bit column at offset 8, which Add and WriteRecord move forward as columns
		/// are written.
		/// </summary>
		internal int EndColumn
		{
			get
			{
				return (int)BitConverter.ToUInt16(this.Data, 8);
			}
		}

		internal void SetEndColumn(int column)
		{
			Array.Copy(BitConverter.GetBytes(column), 0, this.Data, 8, 2);
		}

		/// <summary>
		/// Adds one to the little-endian 16-bit EndColumn byte by byte, carrying into byte 9 when
		/// byte 8 wraps; for example, 255 (bytes 255, 0) becomes 256 (bytes 0, 1).
		/// </summary>
		private void IncrementEndColumn()
		{
			if (this.Data[8] == 255)
			{
				this.Data[8] = 0;
				this.Data[9] += 1;
				return;
			}
			this.Data[8] += 1;
		}

		/// <summary>
		/// Total used bytes including the 4-byte size field itself; a new store gives 6 + 4 = 10.
		/// </summary>
		internal int RecordSize()
		{
			return BitConverter.ToInt32(this.Data, 0) + 4;
		}

		internal bool HasData()
		{
			return this.RecordSize() > 10;
		}

		/// <summary>
		/// Column of the first entry, but only when that entry carries an explicit column; an entry
		/// without one reports 0.
		/// </summary>
		internal int StartColumn
		{
			get
			{
				if (!this.HasData())
				{
					return 0;
				}
				int offset = 10;
				if ((this.Data[10] & 8) != 0)
				{
					return (int)BitConverter.ToInt16(this.Data, offset + 1);
				}
				return 0;
			}
		}

		/// <summary>
		/// Decodes one entry's value without resolving its column: a double, a string read by
		/// CompressedStringReader, an ErrorType, a boolean, or null for a blank kind. The payload
		/// starts after the flag byte, plus two column bytes when bit 3 is set.
		/// </summary>
		internal object ReadValue(int column, int offset)
		{
			int headerSize = 1;
			if ((this.Data[offset] & 8) != 0)
			{
				headerSize += 2;
			}
			object result = null;
			switch (this.Data[offset] & 7)
			{
			case 1:
				result = BitConverter.ToDouble(this.Data, offset + headerSize);
				break;
			case 2:
				result = CompressedStringReader.ReadString(this.Data, offset + headerSize);
				break;
			case 3:
				result = ElementStore.FromErrorCode((byte)((this.Data[offset] & 240) >> 4));
				break;
			case 4:
				result = ((this.Data[offset] & 240) != 0);
				break;
			}
			return result;
		}

		/// <summary>
		/// String payload layout is a 16-bit character count, a flag byte, then the characters: one
		/// byte each when the flag is 0, two bytes each otherwise.
		/// </summary>
		internal CellData ReadCell(int column, int offset)
		{
			int headerSize = 1;
			if ((this.Data[offset] & 8) != 0)
			{
				headerSize += 2;
			}
			object value = null;
			switch (this.Data[offset] & 7)
			{
			case 1:
				value = BitConverter.ToDouble(this.Data, offset + headerSize);
				break;
			case 2:
			{
				int length = (int)BitConverter.ToUInt16(this.Data, offset + headerSize);
				if (length == 0)
				{
					value = "";
					break;
				}
				if (this.Data[offset + headerSize + 2] == 0)
				{
					// One-byte characters are widened into a UTF-16 array by filling the low byte
					// of each pair and leaving the high byte zero.
					byte[] array = new byte[length * 2];
					offset += headerSize + 3;
					for (int i = 0; i < length; i++)
					{
						array[i * 2] = this.Data[offset + i];
					}
					value = Encoding.Unicode.GetString(array, 0, length * 2);
					break;
				}
				value = Encoding.Unicode.GetString(this.Data, offset + headerSize + 3, length * 2);
				break;
			}
			case 3:
				value = ElementStore.FromErrorCode((byte)((this.Data[offset] & 240) >> 4));
				break;
			case 4:
				value = ((this.Data[offset] & 240) != 0);
				break;
			}
			return new CellData(column, value);
		}

		/// <summary>
		/// Walks entries from offset, or from the first entry when offset is negative, to find the
		/// first entry at or after cell.Column. When offset is given, column must be that entry's
		/// column; it is decremented so the implicit step lands back on it. With findPrevious, the
		/// method returns the last entry before the target and writes its column to cell.Column,
		/// giving -1 for both when there is none. Blank entries match only exactly, and skipBlanks
		/// passes over them. With no match, cell.Column becomes the column after the last scanned
		/// entry and the method returns -1.
		/// </summary>
		internal int FindCellEntry(App.Layout.CellValue cell, int offset, short column, bool skipBlanks, bool findPrevious)
		{
			if (offset < 0)
			{
				offset = 10;
				column = -1;
			}
			else
			{
				column -= 1;
			}
			int end = this.RecordSize();
			short previousColumn = -1;
			int previousOffset = -1;
			while (offset < end)
			{
				int entry = offset;
				offset = entry + 1;
				if ((this.Data[entry] & 8) != 0)
				{
					column = BitConverter.ToInt16(this.Data, offset);
					// Entries are in ascending column order, so an explicit column past the target
					// ends the backward search early.
					if (findPrevious && column > cell.Column)
					{
						break;
					}
					offset += 2;
				}
				else
				{
					column += 1;
				}
				switch (this.Data[entry] & 7)
				{
				case 1:
					if (column >= cell.Column)
					{
						return entry;
					}
					if (findPrevious)
					{
						previousOffset = entry;
						previousColumn = column;
					}
					offset += 8;
					break;
				case 2:
				{
					if (column >= cell.Column)
					{
						return entry;
					}
					if (findPrevious)
					{
						previousOffset = entry;
						previousColumn = column;
					}
					// Skips a string payload: a zero length still has its flag byte (3 bytes);
					// otherwise it takes 2 length bytes, 1 flag byte, and length or 2 * length
					// character bytes.
					int length = (int)BitConverter.ToUInt16(this.Data, offset);
					if (length == 0)
					{
						offset += 3;
					}
					else
					{
						offset += 2;
						if (this.Data[offset] == 0)
						{
							offset++;
							offset += length;
						}
						else
						{
							offset++;
							offset += length << 1;
						}
					}
					break;
				}
				// Error and boolean entries keep their value in the flag byte, so nothing follows
				// the header.
				case 3:
					if (column >= cell.Column)
					{
						return entry;
					}
					if (findPrevious)
					{
						previousOffset = entry;
						previousColumn = column;
					}
					break;
				case 4:
					if (column >= cell.Column)
					{
						return entry;
					}
					if (findPrevious)
					{
						previousOffset = entry;
						previousColumn = column;
					}
					break;
				default:
					if (skipBlanks)
					{
						// With findPrevious, landing on a blank at the target column yields the
						// last non-blank entry before it.
						if (findPrevious && column == cell.Column)
						{
							cell.Column = previousColumn;
							return previousOffset;
						}
						break;
					}
					if (column == cell.Column)
					{
						return entry;
					}
					if (findPrevious)
					{
						previousColumn = column;
						previousOffset = entry;
					}
					break;
				}
			}
			if (findPrevious)
			{
				cell.Column = previousColumn;
				return previousOffset;
			}
			column += 1;
			cell.Column = column;
			return -1;
		}

		/// <summary>
		/// Decodes the entry at offset into cell and returns the offset of the next entry, so
		/// repeated calls step through the row. cell.Column moves to the explicit column, or to one
		/// past its current value.
		/// </summary>
		internal int SeekCell(int offset, App.Layout.CellValue cell)
		{
			if ((this.Data[offset] & 8) != 0)
			{
				cell.Column = BitConverter.ToInt16(this.Data, offset + 1);
				return this.ReadCellValue(offset, offset + 3, cell);
			}
			cell.Column += 1;
			return this.ReadCellValue(offset, offset + 1, cell);
		}

		/// <summary>
		/// Fills cell.Type and cell.Value from the kind in the flag byte at entry, reads the
		/// payload from offset, and returns where the payload ends. Error entries yield the raw
		/// code from the high nibble, not an ErrorType.
		/// </summary>
		private int ReadCellValue(int entry, int offset, App.Layout.CellValue cell)
		{
			switch (this.Data[entry] & 7)
			{
			case 1:
				cell.Type = App.Layout.CellValueType2.Item1;
				cell.Value = BitConverter.ToDouble(this.Data, offset);
				return offset + 8;
			case 2:
			{
				cell.Type = App.Layout.CellValueType2.Item4;
				int length = (int)BitConverter.ToUInt16(this.Data, offset);
				offset += 2;
				if (length == 0)
				{
					offset++;
					cell.Value = "";
				}
				else if (this.Data[offset] == 0)
				{
					byte[] array = new byte[length << 1];
					offset++;
					for (int i = 0; i < length; i++)
					{
						array[i * 2] = this.Data[offset + i];
					}
					cell.Value = Encoding.Unicode.GetString(array, 0, length * 2);
					offset += length;
				}
				else
				{
					offset++;
					cell.Value = Encoding.Unicode.GetString(this.Data, offset, length << 1);
					offset += length << 1;
				}
				break;
			}
			case 3:
				cell.Type = App.Layout.CellValueType2.Item3;
				cell.Value = (byte)((this.Data[entry] & 240) >> 4);
				return offset;
			case 4:
				cell.Type = App.Layout.CellValueType2.Item2;
				cell.Value = ((this.Data[entry] & 240) != 0);
				return offset;
			default:
				cell.Type = App.Layout.CellValueType2.Item0;
				cell.Value = null;
				break;
			}
			return offset;
		}

		public CellEnumerator GetEnumerator(int startColumn, int endColumn)
		{
			return new CellEnumerator(this, startColumn, endColumn);
		}

		/// <summary>
		/// Scans for columnIndex. On a hit, arrayIndex is the entry's offset and isContinue says
		/// whether that entry lacks an explicit column. On a miss, arrayIndex is the offset of the
		/// first larger column, or the record end when every column is smaller. Example: with
		/// entries at columns 2 and 3, columnIndex 4 returns false with arrayIndex at the end and
		/// isContinue true, since 4 directly follows 3.
		/// </summary>
		internal bool TryFindColumn(int columnIndex, out int arrayIndex, out bool isContinue)
		{
			int i = 10;
			int end = this.RecordSize();
			int size = 0;
			int column = -1;
			int previousColumn = -1;
			arrayIndex = end;
			isContinue = false;
			while (i < end)
			{
				size = this.ReadColumnSize(i, ref column);
				if (column == columnIndex)
				{
					arrayIndex = i;
					isContinue = ((this.Data[i] & 8) == 0);
					return true;
				}
				if (column > columnIndex)
				{
					arrayIndex = i;
					isContinue = (column - previousColumn == 1);
					return false;
				}
				previousColumn = column;
				i += size;
			}
			isContinue = (columnIndex - previousColumn == 1);
			return false;
		}

		/// <summary>
		/// Decodes every entry into a CellData with its resolved column, in buffer order.
		/// </summary>
		internal ArrayList ReadAllCells()
		{
			int offset = 10;
			int end = this.RecordSize();
			int size = 0;
			int column = -1;
			ArrayList arrayList = new ArrayList();
			while (offset < end)
			{
				size = this.ReadColumnSize(offset, ref column);
				arrayList.Add(this.ReadCell(column, offset));
				offset += size;
			}
			return arrayList;
		}

		/// <summary>
		/// Returns one slot per column in the inclusive range; for example, 3 to 5 gives three
		/// slots. Columns with no entry or a non-number value stay 0, and scanning stops at the
		/// first column past endColumn.
		/// </summary>
		internal double[] ReadDoubles(int startColumn, int endColumn)
		{
			double[] array = new double[endColumn - startColumn + 1];
			int i = 10;
			int end = this.RecordSize();
			int size = 0;
			int column = -1;
			while (i < end)
			{
				size = this.ReadColumnSize(i, ref column);
				if (column > endColumn)
				{
					break;
				}
				if (column >= startColumn)
				{
					object obj = this.ReadValue(column, i);
					if (obj is double)
					{
						array[column - startColumn] = (double)obj;
					}
				}
				i += size;
			}
			return array;
		}

		/// <summary>
		/// Works like ReadDoubles but keeps values of every kind; columns with no entry stay null.
		/// </summary>
		internal object[] ReadValues(int startColumn, int endColumn)
		{
			object[] array = new object[endColumn - startColumn + 1];
			int i = 10;
			int end = this.RecordSize();
			int size = 0;
			int column = -1;
			while (i < end)
			{
				size = this.ReadColumnSize(i, ref column);
				if (column > endColumn)
				{
					break;
				}
				if (column >= startColumn)
				{
					array[column - startColumn] = this.ReadValue(column, i);
				}
				i += size;
			}
			return array;
		}

		/// <summary>
		/// Returns null both when the column has no entry and when its entry is blank.
		/// </summary>
		internal object GetValue(int column)
		{
			int offset;
			bool isContinue;
			if (this.TryFindColumn(column, out offset, out isContinue))
			{
				return this.ReadCell(column, offset).storedValue;
			}
			return null;
		}

		/// <summary>
		/// Prepares a value for storage and picks its kind. Null and unlisted types get the blank
		/// kind, DateTime and int become doubles, and a string that ErrorConverter parses as an
		/// error becomes that error.
		/// </summary>
		private object ConvertValue(object value, out CellValueType2 type)
		{
			type = CellValueType2.Item0;
			if (value == null)
			{
				return type;
			}
			if (value is ErrorType)
			{
				type = CellValueType2.Item3;
				return value;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Boolean:
				type = CellValueType2.Item4;
				break;
			case TypeCode.DateTime:
				type = CellValueType2.Item1;
				value = CellsHelper.GetDoubleFromDateTime((DateTime)value, false);
				break;
			case TypeCode.Double:
				type = CellValueType2.Item1;
				break;
			case TypeCode.String:
			{
				type = CellValueType2.Item2;
				bool isError;
				ErrorType errorType = ErrorConverter.ParseError((string)value, out isError);
				if (isError)
				{
					value = errorType;
					type = CellValueType2.Item3;
				}
				break;
			}
			case TypeCode.Int32:
				type = CellValueType2.Item1;
				value = (double)((int)value);
				break;
			}
			return value;
		}

		/// <summary>
		/// Writes or replaces the entry for column. An existing entry is resized where it stands;
		/// otherwise a new entry goes where TryFindColumn points, and EndColumn grows if needed.
		/// ResizeRecord must run before any byte is written, so the following entries are shifted
		/// out of the way first.
		/// </summary>
		internal void Add(int column, object value)
		{
			int oldSize = 0;
			int offset;
			bool isContinue;
			if (this.TryFindColumn(column, out offset, out isContinue))
			{
				oldSize = this.GetRecordSize(offset);
			}
			else if (column > this.EndColumn)
			{
				this.SetEndColumn(column);
			}
			CellValueType2 type = CellValueType2.Item0;
			value = this.ConvertValue(value, out type);
			int newSize = this.GetEntrySize(isContinue, type, value);
			this.ResizeRecord(offset, oldSize, newSize);
			// The kind goes in the low bits and the high nibble starts cleared; the switch below
			// may then set an error code or the boolean flag there.
			this.Data[offset] = (byte)type;
			int position = 1;
			if (!isContinue)
			{
				this.Data[offset] |= 8;
				Array.Copy(BitConverter.GetBytes(column), 0, this.Data, offset + position, 2);
				position += 2;
			}
			switch (type)
			{
			case CellValueType2.Item1:
				Array.Copy(BitConverter.GetBytes((double)value), 0, this.Data, offset + position, 8);
				return;
			case CellValueType2.Item2:
			{
				string text = (string)value;
				// Only the low two bytes of the length are stored, so the count is 16-bit.
				Array.Copy(BitConverter.GetBytes(text.Length), 0, this.Data, offset + position, 2);
				position += 2;
				byte[] array = NumberParser.GetStoredBytes(text);
				if (array != null)
				{
					// A flag of 1 means the stored bytes are not one per character, so readers
					// take two bytes per character.
					if (array.Length != text.Length)
					{
						this.Data[offset + position] = 1;
					}
					else
					{
						this.Data[offset + position] = 0;
					}
					Array.Copy(array, 0, this.Data, offset + position + 1, array.Length);
					return;
				}
				break;
			}
			case CellValueType2.Item0:
				return;
			case CellValueType2.Item3:
				this.Data[offset] &= 15;
				this.Data[offset] |= (byte)(ElementStore.ToErrorCode((ErrorType)value) << 4);
				return;
			case CellValueType2.Item4:
				if ((bool)value)
				{
					this.Data[offset] |= 16;
					return;
				}
				this.Data[offset] &= 15;
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Returns the byte length of the entry at offset and advances column to that entry's
		/// column, the step every linear scan here uses. Scans start column at -1, so a first entry
		/// without an explicit column lands on 0.
		/// </summary>
		internal int ReadColumnSize(int offset, ref int column)
		{
			int size = 1;
			if ((this.Data[offset] & 8) != 0)
			{
				column = (int)BitConverter.ToInt16(this.Data, offset + size);
				size += 2;
			}
			else
			{
				column++;
			}
			switch (this.Data[offset] & 7)
			{
			case 1:
				size += 8;
				break;
			case 2:
			{
				int length = (int)BitConverter.ToUInt16(this.Data, offset + size);
				if (this.Data[offset + size + 2] == 1)
				{
					length *= 2;
				}
				size += 3 + length;
				break;
			}
			}
			return size;
		}

		/// <summary>
		/// Computes the same size as ReadColumnSize without touching a column; Add uses it for the
		/// old size of the entry being replaced.
		/// </summary>
		internal int GetRecordSize(int offset)
		{
			int size = 1;
			if ((this.Data[offset] & 8) != 0)
			{
				size += 2;
			}
			switch (this.Data[offset] & 7)
			{
			case 1:
				size += 8;
				break;
			case 2:
			{
				int length = (int)BitConverter.ToUInt16(this.Data, offset + size);
				if (this.Data[offset + size + 2] == 1)
				{
					length *= 2;
				}
				size += 3 + length;
				break;
			}
			}
			return size;
		}

		/// <summary>
		/// Predicts an entry's size before writing: the flag byte, two column bytes unless
		/// continuing, and the payload. For example, a number with an explicit column takes 1 + 2 +
		/// 8 = 11 bytes.
		/// </summary>
		internal int GetEntrySize(bool isContinue, CellValueType2 type, object value)
		{
			int size = 1;
			if (!isContinue)
			{
				size += 2;
			}
			switch (type)
			{
			case CellValueType2.Item1:
				size += 8;
				break;
			case CellValueType2.Item2:
			{
				byte[] bytes = NumberParser.GetStoredBytes((string)value);
				size += 3;
				if (bytes != null)
				{
					size += bytes.Length;
				}
				break;
			}
			}
			return size;
		}

		/// <summary>
		/// Appends an entry at the record end, copying a payload already in this store's layout
		/// from source: 8 bytes for a number, or length, flag and characters for a string. For
		/// errors, source holds a code converted through ErrorConverter.FromCode; for booleans, a
		/// source byte of 1 means true. previousColumn is the column appended last, and an explicit
		/// column is written only when column does not follow it directly.
		/// </summary>
		internal void WriteRecord(int previousColumn, int column, CellValueType2 type, byte[] source, int sourceOffset)
		{
			int size = 1;
			int length;
			if (column - previousColumn != 1)
			{
				size += 2;
			}
			switch (type)
			{
			case CellValueType2.Item1:
				size += 8;
				break;
			case CellValueType2.Item2:
				length = (int)BitConverter.ToUInt16(source, sourceOffset);
				if (source[sourceOffset + 2] == 0)
				{
					size += 3 + length;
				}
				else
				{
					size += 3 + length + length;
				}
				break;
			}
			int offset = this.RecordSize();
			this.ResizeRecord(offset, 0, size);
			this.Data[offset] = (byte)type;
			int position = 1;
			if (column - previousColumn != 1)
			{
				this.Data[offset] |= 8;
				Array.Copy(BitConverter.GetBytes(column), 0, this.Data, offset + position, 2);
				// An explicit column sets EndColumn outright, and an adjacent one bumps it by one;
				// column 0 leaves EndColumn as it is.
				this.SetEndColumn(column);
				position += 2;
			}
			else if (column != 0)
			{
				this.IncrementEndColumn();
			}
			switch (type)
			{
			case CellValueType2.Item1:
				Array.Copy(source, sourceOffset, this.Data, offset + position, 8);
				return;
			case CellValueType2.Item2:
				length = (int)BitConverter.ToUInt16(source, sourceOffset);
				if (source[sourceOffset + 2] == 0)
				{
					length += 3;
				}
				else
				{
					length += 3 + length;
				}
				Array.Copy(source, sourceOffset, this.Data, offset + position, length);
				return;
			case CellValueType2.Item3:
				this.Data[offset] |= (byte)(ElementStore.ToErrorCode(ErrorConverter.FromCode(source[sourceOffset])) << 4);
				return;
			case CellValueType2.Item4:
				if (source[sourceOffset] == 1)
				{
					this.Data[offset] |= 16;
				}
				break;
			}
		}

		/// <summary>
		/// Opens or closes a gap at offset so an entry of oldSize bytes becomes newSize bytes,
		/// updating the size header first. If the record outgrows the buffer, a new one of at least
		/// double capacity is allocated. Otherwise the tail is shifted in place, unless the record
		/// ends above 80 bytes and below a third of capacity, in which case it moves to a buffer
		/// half the size. Example: capacity 300 and a new end of 90 give 150 bytes; capacity 80 and
		/// a new end of 95 give 160.
		/// </summary>
		internal void ResizeRecord(int offset, int oldSize, int newSize)
		{
			int delta = newSize - oldSize;
			if (delta == 0)
			{
				return;
			}
			int end = this.RecordSize();
			int newEnd = end + delta;
			Array.Copy(BitConverter.GetBytes(newEnd - 4), 0, this.Data, 0, 4);
			if (newEnd > this.Data.Length)
			{
				if (newEnd < this.Data.Length * 2)
				{
					newEnd = this.Data.Length * 2;
				}
				byte[] array = new byte[newEnd];
				int tail = offset + oldSize;
				Array.Copy(this.Data, 0, array, 0, offset);
				if (tail < end)
				{
					Array.Copy(this.Data, tail, array, offset + newSize, end - tail);
				}
				this.Data = array;
				return;
			}
			if (newEnd <= 80 || newEnd >= this.Data.Length / 3)
			{
				Array.Copy(this.Data, offset + oldSize, this.Data, offset + newSize, end - (offset + oldSize));
				return;
			}
			newEnd = this.Data.Length / 2;
			byte[] array2 = new byte[newEnd];
			int tail2 = offset + oldSize;
			Array.Copy(this.Data, 0, array2, 0, offset);
			if (tail2 < end)
			{
				Array.Copy(this.Data, tail2, array2, offset + newSize, end - tail2);
			}
			this.Data = array2;
		}

		/// <summary>
		/// Maps an ErrorType to the 0–6 code kept in a flag byte's high nibble; unlisted types fall
		/// to 0, the same code as Null.
		/// </summary>
		internal static byte ToErrorCode(ErrorType errorType)
		{
			ErrorType error = errorType;
			if (error <= ErrorType.Div)
			{
				if (error == ErrorType.Null)
				{
					return 0;
				}
				if (error == ErrorType.Div)
				{
					return 1;
				}
			}
			else
			{
				if (error == ErrorType.Value)
				{
					return 2;
				}
				if (error != ErrorType.Ref)
				{
					if (error == ErrorType.Name)
					{
						return 4;
					}
				}
				else
				{
					return 3;
				}
			}
			if (error == ErrorType.NA)
			{
				return 6;
			}
			if (error != ErrorType.Number)
			{
				return 0;
			}
			return 5;
		}

		/// <summary>
		/// Reverses ToErrorCode; any code from 6 up reads as NA.
		/// </summary>
		internal static ErrorType FromErrorCode(byte code)
		{
			switch (code)
			{
			case 0:
				return ErrorType.Null;
			case 1:
				return ErrorType.Div;
			case 2:
				return ErrorType.Value;
			case 3:
				return ErrorType.Ref;
			case 4:
				return ErrorType.Name;
			case 5:
				return ErrorType.Number;
			default:
				return ErrorType.NA;
			}
		}
	}
}
