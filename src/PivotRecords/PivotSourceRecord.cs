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
			bool compressed = NumberParser.IsCompressible(data.string_1);
			// 21 covers the 20 fixed bytes plus one more. The name then takes one byte per char
			// when compressed, else two, so a 10-char compressed name gives 31.
			SetLength((short) (21 + (compressed ? data.string_1.Length : (data.string_1.Length*2))));
			recordData = new byte[Length];
			Array.Copy(BitConverter.GetBytes(data.int_4), 0, recordData, num, 4);
			// A zero int_7 is stored as 1.
			if (data.int_7 == 0)
			{
				Array.Copy(BitConverter.GetBytes((ushort) 1), 0, recordData, num + 4, 2);
			}
			else
			{
				Array.Copy(BitConverter.GetBytes((ushort) data.int_7), 0, recordData, num + 4, 2);
			}
			Array.Copy(BitConverter.GetBytes(data.ushort_0), 0, recordData, num + 6, 2);
			num += 8;
			Array.Copy(BitConverter.GetBytes((ushort) data.int_9), 0, recordData, num, 2);
			Array.Copy(BitConverter.GetBytes((ushort) data.int_2), 0, recordData, num + 2, 2);
			if (data.arrayList_0 != null)
			{
				// The count stays zero when the list is null.
				Array.Copy(BitConverter.GetBytes((ushort) data.arrayList_0.Count), 0, recordData, num + 4, 2);
			}
			Array.Copy(BitConverter.GetBytes((ushort) 1), 0, recordData, num + 6, 2);
			num += 8;
			Array.Copy(BitConverter.GetBytes((ushort) data.pivotTableSourceType_0), 0, recordData, num, 2);
			num += 2;
			string sourceName = data.string_1;
			Array.Copy(BitConverter.GetBytes((short) sourceName.Length), 0, recordData, num, 2);
			num += 2;
			num += CompressedStringReader.WriteString(recordData, num, sourceName);
		}
	}
}
