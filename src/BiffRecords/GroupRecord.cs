using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of the group list (249): how many groups follow.
	/// </summary>
	internal class GroupRecord : BinaryRecord
	{
		internal GroupRecord(PivotGroupSet groupSet)
		{
			this.Code = 249;
			this.ExtraBytes = BitConverter.GetBytes(groupSet.groups.Count);
		}
	}
}
