using System;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotIndexRecord : RecordBase
	{
		internal PivotIndexRecord(PivotSourceBlock block)
		{
			SetCode(259);
			SetLength(4);
			recordData = new byte[Length];
			// Bytes 0–1 stay zero, and int_1 is cut to its low 16 bits.
			Array.Copy(BitConverter.GetBytes((short) block.int_1), 0, recordData, 2, 2);
		}
	}
}
