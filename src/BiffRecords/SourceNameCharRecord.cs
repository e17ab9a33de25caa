using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// An item name of a consolidation page field (213).
	/// </summary>
	internal class SourceNameCharRecord : BinaryRecord
	{
		internal SourceNameCharRecord(string name)
		{
			this.Code = 213;
			this.ExtraBytes = new byte[4 + ((name == null) ? 0 : name.Length * 2)];
			RecordHelpers.WriteString(this.ExtraBytes, 0, name);
		}
	}
}
