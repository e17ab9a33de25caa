using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An item of a group (382), by its index among the field's items.
	/// </summary>
	internal class GroupIndexRecord : BinaryRecord
	{
		internal GroupIndexRecord(int index)
		{
			this.Code = 382;
			this.ExtraBytes = BitConverter.GetBytes(index);
		}
	}
}
