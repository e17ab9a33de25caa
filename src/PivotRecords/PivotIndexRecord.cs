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
			// Bytes 0–1 stay zero, and formulaIndex is cut to its low 16 bits.
			Array.Copy(BitConverter.GetBytes((short) block.formulaIndex), 0, recordData, 2, 2);
		}
	}
}
