/*
 * Serializes PivotTableData into a record with a 20-byte fixed part followed by the refreshedBy
 * string. The string takes one byte per character when NumberParser.IsCompressible allows it and
 * two otherwise. refreshedBy must be non-null, since its length sizes the buffer.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotSourceRecord : RecordBase
	{
		internal PivotSourceRecord(PivotTableData data)
		{
			SetCode(198);
			int num = 0;
			bool compressed = NumberParser.IsCompressible(data.refreshedBy);
			// A compressible three-character string gives 21 + 3 = 24 bytes.
			SetLength((short) (21 + (compressed ? data.refreshedBy.Length : (data.refreshedBy.Length*2))));
			recordData = new byte[Length];
			Array.Copy(BitConverter.GetBytes(data.recordCount), 0, recordData, num, 4);
			// A zero streamId is stored as 1.
			if (data.streamId == 0)
			{
				Array.Copy(BitConverter.GetBytes((ushort) 1), 0, recordData, num + 4, 2);
			}
			else
			{
				Array.Copy(BitConverter.GetBytes((ushort) data.streamId), 0, recordData, num + 4, 2);
			}
			Array.Copy(BitConverter.GetBytes(data.flags), 0, recordData, num + 6, 2);
			num += 8;
			Array.Copy(BitConverter.GetBytes((ushort) data.usedRecordCount), 0, recordData, num, 2);
			Array.Copy(BitConverter.GetBytes((ushort) data.sourceFieldCount), 0, recordData, num + 2, 2);
			if (data.fields != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) data.fields.Count), 0, recordData, num + 4, 2);
			}
			// Offset 14 always holds the constant 1.
			Array.Copy(BitConverter.GetBytes((ushort) 1), 0, recordData, num + 6, 2);
			num += 8;
			Array.Copy(BitConverter.GetBytes((ushort) data.sourceType), 0, recordData, num, 2);
			num += 2;
			string sourceName = data.refreshedBy;
			// The character count at offset 18 comes before the string bytes, which start at
			// offset 20.
			Array.Copy(BitConverter.GetBytes((short) sourceName.Length), 0, recordData, num, 2);
			num += 2;
			num += CompressedStringReader.WriteString(recordData, num, sourceName);
		}
	}
}
