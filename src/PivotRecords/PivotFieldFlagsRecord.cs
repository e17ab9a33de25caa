/*
 * Packs a PivotGroupSet into an eight-byte record, or a twelve-byte one when method_18 is true:
 * byte_0, byte_1 and ushort_0 first, and the arrayList_0 count at offset 6.
 */
using System;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotFieldFlagsRecord : RecordBase
	{
		internal PivotFieldFlagsRecord(PivotGroupSet groupSet)
		{
			method_2(240);
			method_0(8);
			if (groupSet.method_18())
			{
				method_0((short) (Length + 4));
			}
			byte_0 = new byte[Length];
			byte_0[0] = groupSet.byte_0;
			byte_0[1] = groupSet.byte_1;
			Array.Copy(BitConverter.GetBytes(groupSet.ushort_0), 0, byte_0, 2, 2);
			if (groupSet.arrayList_0 != null)
			{
				Array.Copy(BitConverter.GetBytes((ushort) groupSet.arrayList_0.Count), 0, byte_0, 6, 2);
			}
			// Offsets 8–11 exist only when method_18 enlarged the buffer above.
			if (groupSet.method_18())
			{
				byte_0[8] = groupSet.byte_2;
				byte_0[9] = groupSet.byte_3;
				byte_0[10] = groupSet.byte_4;
				byte_0[11] = groupSet.byte_5;
			}
		}
	}
}
