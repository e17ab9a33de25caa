/*
 * Writes one row of cells as a record whose body has a 9-byte slot for each column from the first
 * cell to the last, except that string cells take a variable-length slot. WriteRow first gets the
 * total from ComputeRowSize. A row of up to 8224 bytes goes into one exactly sized buffer. A
 * larger row is spread over this record and a list of ContinueRecord instances, which
 * AddContinueRecord creates as each buffer fills, tracking the bytes left in remainingSize.
 * WriteTo emits this record followed by the continuations in order.
 */
using System;
using App.Layout;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using BiffStreams;
namespace Biff8Records
{
	internal class RowRecord : RecordBase
	{
		private ArrayList continueRecords;
		/// <summary>
		/// Bytes of the row still to be placed, counting the 4-byte header; each finished record is
		/// subtracted, and the next one is sized from what is left.
		/// </summary>
		private int remainingSize;
		internal RowRecord()
		{
			SetCode(90);
		}
		/// <summary>
		/// Expects cells in ascending column order and non-empty when the row has data, since the
		/// span comes from the first and last entries. Example: cells at columns 2 and 5, with
		/// column 5 holding the compressible string "abc", give 4 × 9 = 36, then −9 + 7 = 34, plus
		/// the 4-byte header = 38.
		/// </summary>
		internal int ComputeRowSize(ElementStore row, ArrayList cells)
		{
			if (!row.HasData())
			{
				return 0;
			}
			int firstColumn = ((CellData)cells[0]).columnIndex;
			int lastColumn = ((CellData)cells[cells.Count - 1]).columnIndex;
			int size = lastColumn - firstColumn + 1;
			size *= 9;
			for (int i = 0; i < cells.Count; i++)
			{
				CellData cell = (CellData)cells[i];
				if (cell.GetStoreType() == CellValueType2.String)
				{
					size -= 9;
					string text = cell.storedValue.ToString();
					if (NumberParser.IsCompressible(text))
					{
						size += 4 + text.Length;
					}
					else
					{
						size += 4 + text.Length * 2;
					}
				}
			}
			return size + 4;
		}
		/// <summary>
		/// Closes the current record at the bytes used so far and opens a continuation of at most
		/// 8224 bytes; offset is reset so the caller writes from the start of the returned record's
		/// Data.
		/// </summary>
		private RecordBase AddContinueRecord(RecordBase record, ref int offset)
		{
			record.SetLength((short)offset);
			remainingSize -= offset;
			offset = 0;
			ContinueRecord continueRecord = new ContinueRecord();
			byte[] data;
			if (remainingSize < 8224)
			{
				data = new byte[remainingSize];
			}
			else
			{
				data = new byte[8224];
			}
			continueRecord.SetData(data);
			continueRecords.Add(continueRecord);
			return continueRecord;
		}
		internal void WriteRow(ElementStore row)
		{
			ArrayList cells = row.ReadAllCells();
			remainingSize = ComputeRowSize(row, cells);
			// The split path writes into whichever buffer is current and moves on when a slot
			// would not fit; this record's Length is set by the first AddContinueRecord call, not
			// here.
			if (remainingSize > 8224)
			{
				recordData = new byte[8224];
				byte[] buffer = recordData;
				RecordBase current = this;
				continueRecords = new ArrayList();
				int offset = 4;
				// Header: byte 0 end column, byte 1 start column, bytes 2 and 3 the row index;
				// cell slots start at offset 4.
				recordData[0] = (byte)row.EndColumn;
				recordData[1] = (byte)row.StartColumn;
				Array.Copy(BitConverter.GetBytes((ushort)row.Index), 0, recordData, 2, 2);
				int splitLastColumn = recordData[1] - 1;
				for (int i = 0; i < cells.Count; i++)
				{
					CellData cell = (CellData)cells[i];
					// Columns between the previous cell and this one get empty 9-byte slots, each
					// checked for room first.
					for (; splitLastColumn + 1 < cell.columnIndex; splitLastColumn++)
					{
						if (offset + 9 > buffer.Length)
						{
							current = AddContinueRecord(current, ref offset);
							buffer = current.Data;
						}
						offset += 9;
					}
					splitLastColumn = cell.columnIndex;
					if (cell.GetStoreType() == CellValueType2.String)
					{
						string text = cell.storedValue.ToString();
						byte[] array = NumberParser.GetStoredBytes(text);
						if (offset + 4 + array.Length > buffer.Length)
						{
							current = AddContinueRecord(current, ref offset);
							buffer = current.Data;
						}
						// String slot: type byte 2, the character count in two bytes, then a flag
						// byte (0 for one byte per character, 1 for two) and the text; the flag
						// lands on offset + 3 after the three-byte advance below.
						buffer[offset] = 2;
						Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, buffer, offset + 1, 2);
						buffer[offset + 3] = 0;
						if (array != null)
						{
							offset += 3;
							int copied = 0;
							int available = buffer.Length - offset;
							int needed = array.Length + 1;
							bool compressed = array.Length == text.Length;
							// Text plus flag does not fit: the first chunk fills the current
							// buffer after the flag, then each continuation receives raw text
							// bytes from offset 0 until the remainder fits.
							if (available < needed)
							{
								bool first = true;
								while (true)
								{
									if (available >= needed)
									{
										break;
									}
									if (first)
									{
										buffer[offset] = (byte)(compressed ? 0u : 1u);
										offset++;
										available--;
										// For two-byte text an odd available count is reduced
										// by one, so each chunk copied holds an even number of
										// bytes.
										if (!compressed && available % 2 != 0)
										{
											available--;
										}
										first = false;
									}
									Array.Copy(array, copied, buffer, offset, available);
									copied += available;
									offset += available;
									current = AddContinueRecord(current, ref offset);
									buffer = current.Data;
									offset = 0;
									available = buffer.Length;
									needed = array.Length - copied;
								}
								Array.Copy(array, copied, buffer, offset, needed);
								copied += needed;
								offset += needed;
							}
							else
							{
								buffer[offset] = (byte)(compressed ? 0u : 1u);
								offset++;
								Array.Copy(array, 0, buffer, offset, array.Length);
								offset += array.Length;
							}
						}
					}
					else if (offset + 9 > buffer.Length)
					{
						// A non-string cell needs its whole 9-byte slot in one buffer, so a
						// continuation is started when fewer than 9 bytes remain.
						current = AddContinueRecord(current, ref offset);
						buffer = current.Data;
					}
					if (cell.storedValue != null)
					{
						switch (cell.GetStoreType())
						{
						case CellValueType2.Blank:
							offset += 9;
							break;
						case CellValueType2.Number:
							buffer[offset] = 1;
							Array.Copy(BitConverter.GetBytes(cell.DoubleValue), 0, buffer, offset + 1, 8);
							offset += 9;
							break;
						// String cells reach here with nothing added, since their bytes were
						// written above; only a stored ErrorType value becomes an error slot.
						default:
							if (cell.storedValue is ErrorType)
							{
								buffer[offset] = 16;
								WriteErrorCode((ErrorType)cell.storedValue, buffer, offset);
								offset += 9;
							}
							break;
						case CellValueType2.Error:
							buffer[offset] = 16;
							WriteErrorCode(cell.GetErrorValue(), buffer, offset);
							offset += 9;
							break;
						case CellValueType2.Boolean:
							buffer[offset] = 4;
							if (cell.BoolValue)
							{
								buffer[offset + 1] = 1;
							}
							offset += 9;
							break;
						}
					}
					else
					{
						offset += 9;
					}
				}
				return;
			}
			SetLength((short)remainingSize);
			recordData = new byte[remainingSize];
			int position = 4;
			recordData[0] = (byte)row.EndColumn;
			recordData[1] = (byte)row.StartColumn;
			int lastColumn = recordData[1] - 1;
			Array.Copy(BitConverter.GetBytes((ushort)row.Index), 0, recordData, 2, 2);
			for (int j = 0; j < cells.Count; j++)
			{
				CellData cell = (CellData)cells[j];
				if (lastColumn + 1 != cell.columnIndex)
				{
					// Skipped columns stay zeroed: after column 3, a cell at column 6 skips (6 − 3
					// − 1) × 9 = 18 bytes.
					position += (cell.columnIndex - lastColumn - 1) * 9;
				}
				lastColumn = cell.columnIndex;
				if (cell.storedValue != null)
				{
					switch (cell.GetStoreType())
					{
					case CellValueType2.Blank:
						position += 9;
						break;
					case CellValueType2.Number:
						recordData[position] = 1;
						Array.Copy(BitConverter.GetBytes(cell.DoubleValue), 0, recordData, position + 1, 8);
						position += 9;
						break;
					default:
					{
						string s = cell.storedValue.ToString();
						bool result = false;
						// Text that parses as an error value other than Recursive is written as a
						// 9-byte error slot instead of a string.
						ErrorType errorType = ErrorConverter.ParseError(s, out result);
						if (result && errorType != ErrorType.Recursive)
						{
							recordData[position] = 16;
							WriteErrorCode(errorType, recordData, position);
							position += 9;
						}
						else
						{
							recordData[position] = 2;
							byte[] array2 = NumberParser.GetStoredBytes(s);
							if (array2 != null)
							{
								if (array2.Length == s.Length)
								{
									Array.Copy(BitConverter.GetBytes((ushort)s.Length), 0, recordData, position + 1, 2);
									recordData[position + 3] = 0;
									Array.Copy(array2, 0, recordData, position + 4, array2.Length);
								}
								else
								{
									Array.Copy(BitConverter.GetBytes((ushort)s.Length), 0, recordData, position + 1, 2);
									recordData[position + 3] = 1;
									Array.Copy(array2, 0, recordData, position + 4, array2.Length);
								}
								position += 4 + array2.Length;
							}
							else
							{
								// With no stored bytes, only the 4-byte string header is written,
								// with a zero character count.
								recordData[position + 3] = 0;
								position += 4;
							}
						}
						break;
					}
					case CellValueType2.Error:
						recordData[position] = 16;
						WriteErrorCode(cell.GetErrorValue(), recordData, position);
						position += 9;
						break;
					case CellValueType2.Boolean:
						recordData[position] = 4;
						if (cell.BoolValue)
						{
							recordData[position + 1] = 1;
						}
						position += 9;
						break;
					}
				}
				else
				{
					position += 9;
				}
			}
		}
		/// <summary>
		/// Puts the error's code in the byte after the type byte; ErrorType values not listed leave
		/// that byte unchanged.
		/// </summary>
		private void WriteErrorCode(ErrorType errorType, byte[] buffer, int offset)
		{
			switch (errorType)
			{
			case ErrorType.Value:
				buffer[offset + 1] = 15;
				break;
			case ErrorType.Div:
				buffer[offset + 1] = 7;
				break;
			case ErrorType.Null:
				buffer[offset + 1] = 0;
				break;
			case ErrorType.Name:
				buffer[offset + 1] = 29;
				break;
			case ErrorType.Ref:
				buffer[offset + 1] = 23;
				break;
			case ErrorType.NA:
				buffer[offset + 1] = 42;
				break;
			case ErrorType.Number:
				buffer[offset + 1] = 36;
				break;
			}
		}
		internal override void WriteTo(RecordWriter writer)
		{
			writer.WriteInt16(GetCode());
			writer.WriteInt16(Length);
			// Only the first Length bytes are written, so on the split path the unwritten tail of
			// the 8224-byte buffer is dropped.
			writer.WriteByteRange(recordData, 0, (int)Length);
			if (continueRecords != null)
			{
				for (int i = 0; i < continueRecords.Count; i++)
				{
					ContinueRecord continueRecord = (ContinueRecord)continueRecords[i];
					continueRecord.WriteTo(writer);
				}
			}
		}
	}
}
