using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the groups of a calculated block (247): the field grouped and whether the groups are used.
	/// </summary>
	internal class GroupSetRecord : BinaryRecord
	{
		internal GroupSetRecord(PivotGroupSet groupSet, bool used)
		{
			this.Code = 247;
			this.ExtraBytes = new byte[5];
			Array.Copy(BitConverter.GetBytes(groupSet.int_0), 0, this.ExtraBytes, 0, 4);
			if (used)
			{
				this.ExtraBytes[4] = 1;
			}
		}
	}
}
