/*
 * Packs a PivotGroup into an eight-byte record of four two-byte fields: ushort_0, ushort_1,
 * Function, and the arrayList_0 count, so arrayList_0 must not be null.
 */
using System;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotDataFunctionRecord : RecordBase
	{
		internal PivotDataFunctionRecord(PivotGroup group)
		{
			method_2(242);
			method_0(8);
			byte_0 = new byte[Length];
			Array.Copy(BitConverter.GetBytes(group.ushort_0), 0, byte_0, 0, 2);
			Array.Copy(BitConverter.GetBytes(group.ushort_1), 0, byte_0, 2, 2);
			Array.Copy(BitConverter.GetBytes(group.Function), 0, byte_0, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort) group.arrayList_0.Count), 0, byte_0, 6, 2);
		}
	}
}
