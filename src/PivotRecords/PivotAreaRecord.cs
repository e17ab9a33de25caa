/*
 * Packs a RangeReference into an eight-byte record: Flags, FirstIndex and SecondIndex at offsets
 * 0, 2 and 4, and the area count at 6.
 */
using System;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotAreaRecord : RecordBase
	{
		internal PivotAreaRecord(RangeReference reference)
		{
			SetCode(246);
			SetLength(8);
			recordData = new byte[Length];
			Array.Copy(BitConverter.GetBytes(reference.Flags), 0, recordData, 0, 2);
			Array.Copy(BitConverter.GetBytes(reference.FirstIndex), 0, recordData, 2, 2);
			Array.Copy(BitConverter.GetBytes(reference.SecondIndex), 0, recordData, 4, 2);
			// Without areas, offset 6 stays zero.
			if (reference.GetAreas() != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) reference.GetOrCreateAreas().Count), 0, recordData, 6, 2);
			}
		}
	}
}
