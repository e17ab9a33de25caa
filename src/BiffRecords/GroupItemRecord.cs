using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a group (251): how many items it holds and its name.
	/// </summary>
	internal class GroupItemRecord : BinaryRecord
	{
		internal GroupItemRecord(PivotGroup group)
		{
			this.Code = 251;
			this.ExtraBytes = new byte[4 + 4 + ((group.string_0 == null) ? 0 : group.string_0.Length * 2)];
			Array.Copy(BitConverter.GetBytes(group.arrayList_0.Count), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 4, group.string_0);
		}
	}
}
