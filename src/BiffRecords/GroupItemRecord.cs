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
			this.ExtraBytes = new byte[4 + 4 + ((group.name == null) ? 0 : group.name.Length * 2)];
			Array.Copy(BitConverter.GetBytes(group.itemIndexes.Count), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 4, group.name);
		}
	}
}
