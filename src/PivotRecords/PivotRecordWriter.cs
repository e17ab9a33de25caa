/*
 * Writes pivot-table settings as self-sized binary records to a RecordWriter. Each single-record
 * Write method sizes a buffer with GetRecordSize, fills it with EncodeRecord and passes it to the
 * writer, so those two methods must agree byte for byte for every recordType and subType pair.
 * WriteRecord routes a type pair to those helpers. WritePivotTable and WriteCacheSource emit fixed
 * sequences that end with a subType 255 terminator. WriteRawRecord wraps arbitrary bytes in the
 * same eight-byte header, with no type pair.
 */
using System;
using System.Data;
using Aspose.Cells.Pivot;
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;
using BiffStreams;

namespace PivotRecords
{
	internal class PivotRecordWriter
	{
		internal static void WriteRawRecord(RecordWriter writer, byte[] data)
		{
			// The length field at offsets 2–3 counts everything after the first four bytes: six
			// data bytes give a 14-byte array with length 10.
			byte[] array = new byte[data.Length + 8];
			array[4] = 100;
			array[0] = 100;
			array[5] = 8;
			array[1] = 8;
			Array.Copy(BitConverter.GetBytes((ushort)(data.Length + 4)), 0, array, 2, 2);
			Array.Copy(data, 0, array, 8, data.Length);
			writer.WriteBytes(array);
		}

		/// <summary>
		/// Writes a ten-byte header at offset (fixed bytes, the length, the fixed bytes repeated,
		/// two zero bytes, recordType, subType), then a payload chosen by the type pair, and
		/// returns the number of bytes used. Skipped offsets are never cleared, so the buffer must
		/// start zeroed, as a fresh array does.
		/// </summary>
		internal static int EncodeRecord(byte[] buffer, int offset, byte recordType, byte subType, object value, double number)
		{
			int start = offset;
			buffer[offset++] = 100;
			buffer[offset++] = 8;
			// This is the length slot, filled in at the end once the payload size is known.
			offset += 2;
			buffer[offset++] = 100;
			buffer[offset++] = 8;
			buffer[offset++] = 0;
			buffer[offset++] = 0;
			buffer[offset++] = recordType;
			buffer[offset++] = subType;
			switch (recordType)
			{
			case 23:
				if (subType == 25)
				{
					if (value is PivotField)
					{
						PivotField pivotField = (PivotField) value;
						int excludeNewItems = 0;
						if (!pivotField.IsIncludeNewItemsInFilter)
						{
							excludeNewItems = 1;
						}
						int compact = 0;
						if (pivotField.ShowCompact)
						{
							compact = 1;
						}
						// ShowCompact sets bit 3 and excluding new items sets bit 5, so both
						// together give 8 + 32 = 40.
						buffer[offset++] = (byte) ((compact << 3) + (excludeNewItems << 5));
						offset += 5;
					}
					else
					{
						offset += 6;
					}
				}

				break;
			case 3:
				switch (subType)
				{
				case byte.MaxValue:
					buffer[offset] = 0;
					offset += 6;
					break;
				case 52:
					buffer[offset] = 1;
					offset += 6;
					break;
				case 0:
					// value must be a boxed int, because the unboxing cast throws otherwise.
					Array.Copy(BitConverter.GetBytes((int) value), 0, buffer, offset, 4);
					offset += 6;
					break;
				}
				break;
			case 0:
				switch (subType)
				{
				case 30:
				{
					offset += 6;
					// After six skipped bytes, a fixed byte and a zero byte come before the
					// two-byte character count and the UTF-16 text; a null name writes a zero
					// count.
					buffer[offset++] = 50;
					offset++;
					if (value != null)
					{
						string s = (string) value;
						Array.Copy(BitConverter.GetBytes((short) s.Length), 0, buffer, offset, 2);
						offset += 2;
						byte[] bytes = System.Text.Encoding.Unicode.GetBytes(s);
						Array.Copy(bytes, 0, buffer, offset, bytes.Length);
						offset += bytes.Length;
					}
					else
					{
						offset += 2;
					}

					break;
				}
				case 25:
					buffer[offset++] = 159;
					buffer[offset++] = 0;
					buffer[offset++] = 64;
					offset += 3;
					break;
				case 0:
				{
					if (value is string)
					{
						string s2 = (string) value;
						Array.Copy(BitConverter.GetBytes((short) s2.Length), 0, buffer, offset, 2);
						// The char count appears twice with four zero bytes between. The string
						// bytes come from CompressedStringReader.WriteString.
						Array.Copy(BitConverter.GetBytes(0), 0, buffer, offset + 2, 4);
						offset += 6;
						Array.Copy(BitConverter.GetBytes((short) s2.Length), 0, buffer, offset, 2);
						offset += 2;
						offset += CompressedStringReader.WriteString(buffer, offset, s2);
					}
					break;
				}
				case 2:
					if (value is PivotTable)
					{
						PivotTable pivotTable = (PivotTable) value;
						int hideFieldList = 0;
						if (!pivotTable.EnableFieldList)
						{
							hideFieldList = 1;
						}
						buffer[offset++] = 4;
						// Disabling the field list adds 4 to the second byte, giving 69 instead of
						// 65.
						buffer[offset++] = (byte) (65 + (hideFieldList << 2));
						buffer[offset++] = 64;
						offset += 3;
					}
					break;
				case 1:
				default:
					offset += 6;
					break;
				}

				break;
			}

			// The length excludes the first four bytes: a 16-byte terminator record stores 12.
			Array.Copy(BitConverter.GetBytes((short) (offset - start - 4)), 0, buffer, start + 2, 2);
			return offset - start;
		}

		/// <summary>
		/// Returns the byte total that EncodeRecord produces for the same pair: ten header bytes
		/// plus the payload. For example, a five-character style name needs 10 + 10 + 2*5 = 30
		/// bytes.
		/// </summary>
		internal static int GetRecordSize(byte recordType, byte subType, object value)
		{
			int size = 10;
			switch (recordType)
			{
			case 23:
				if (subType == 25)
				{
					size += 6;
				}
				break;
			case 3:
				size += 6;
				if (subType == 2)
				{
					size += 16;
				}
				break;
			case 0:
				switch (subType)
				{
				case 30:
				{
					if (value == null)
					{
						size += 10;
					}
					else
					{
						size += 10 + 2*((string) value).Length;
					}
					break;
				}
				case 0:
					// This is correct only while GetStoredLength returns the number of bytes that
					// WriteString writes for the same string.
					size += 8 + NumberParser.GetStoredLength((string) value);
					break;
				case 2:
				case 25:
				case 255:
					size += 6;
					break;
				}
				break;
			}
			return size;
		}

		/// <summary>
		/// Emits the table name, options, start marker, style name and terminator in that order;
		/// pivotTable must be non-null because the name, options and style are read from it.
		/// </summary>
		internal static void WritePivotTable(RecordWriter writer, PivotTable pivotTable)
		{
			WriteRecord(writer, 0, 0, pivotTable, null, null);
			WriteRecord(writer, 0, 2, pivotTable, null, null);
			WriteRecord(writer, 0, 25, pivotTable, null, null);
			WriteRecord(writer, 0, 30, pivotTable, null, null);
			WriteRecord(writer, 0, byte.MaxValue, pivotTable, null, null);
		}

		/// <summary>
		/// Writes the source index from cacheData.streamId, then the flag record, then the source
		/// terminator.
		/// </summary>
		internal static void WriteCacheSource(RecordWriter writer, PivotTableData cacheData)
		{
			WriteRecord(writer, 3, 0, null, cacheData, null);
			WriteRecord(writer, 3, 52, null, cacheData, null);
			WriteRecord(writer, 3, byte.MaxValue, null, cacheData, null);
		}

		/// <summary>
		/// Pairs not listed here write nothing. pivotTable is dereferenced for subTypes 0, 2 and 30
		/// of type 0, and cacheData for type 3 subType 0; a null pivotField still yields a record
		/// with a zeroed payload.
		/// </summary>
		internal static void WriteRecord(RecordWriter writer, int recordType, int subType, PivotTable pivotTable, PivotTableData cacheData, PivotField pivotField)
		{
			switch (recordType)
			{
			case 3:
				switch (subType)
				{
				case 0:
					WriteSourceIndex(writer, cacheData.streamId);
					break;
				case 52:
					WriteCacheFlag(writer);
					break;
				case 255:
					WriteSourceTerminator(writer);
					break;
				}
				break;
			case 23:
				if (subType == 25)
				{
					WritePivotField(writer, pivotField);
				}
				break;
			case 0:
				switch (subType)
				{
				case 0:
					WriteTableName(writer, pivotTable.Name);
					break;
				case 2:
					WriteTableOptions(writer, pivotTable);
					break;
				case 25:
					WriteStartMarker(writer);
					break;
				case 30:
					WriteStyleName(writer, pivotTable.PivotTableStyleName);
					break;
				case 255:
					WriteTerminator(writer);
					break;
				}
				break;
			}
		}

		internal static void WritePivotField(RecordWriter writer, PivotField pivotField)
		{
			// Passing null to GetRecordSize works here because the size for 23/25 does not depend
			// on the value.
			byte[] array = new byte[GetRecordSize(23, 25, null)];
			EncodeRecord(array, 0, 23, 25, pivotField, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteTableName(RecordWriter writer, string name)
		{
			byte[] array = new byte[GetRecordSize(0, 0, name)];
			EncodeRecord(array, 0, 0, 0, name, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteSourceIndex(RecordWriter writer, int index)
		{
			byte[] array = new byte[GetRecordSize(3, 0, index)];
			EncodeRecord(array, 0, 3, 0, index, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteCacheFlag(RecordWriter writer)
		{
			byte[] array = new byte[GetRecordSize(3, 52, null)];
			EncodeRecord(array, 0, 3, 52, null, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteStyleName(RecordWriter writer, string styleName)
		{
			byte[] array = new byte[GetRecordSize(0, 30, styleName)];
			EncodeRecord(array, 0, 0, 30, styleName, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteTableOptions(RecordWriter writer, PivotTable pivotTable)
		{
			byte[] array = new byte[GetRecordSize(0, 2, null)];
			EncodeRecord(array, 0, 0, 2, pivotTable, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteStartMarker(RecordWriter writer)
		{
			byte[] array = new byte[GetRecordSize(0, 25, null)];
			EncodeRecord(array, 0, 0, 25, null, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteTerminator(RecordWriter writer)
		{
			byte[] array = new byte[GetRecordSize(0, byte.MaxValue, null)];
			EncodeRecord(array, 0, 0, byte.MaxValue, null, 0.0);
			writer.WriteBytes(array);
		}

		internal static void WriteSourceTerminator(RecordWriter writer)
		{
			byte[] array = new byte[GetRecordSize(3, byte.MaxValue, null)];
			EncodeRecord(array, 0, 3, byte.MaxValue, null, 0.0);
			writer.WriteBytes(array);
		}
	}
}
