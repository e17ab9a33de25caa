using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a cache field (183): flags, number format, SQL type, hierarchy and its name.
	/// </summary>
	internal class PivotFieldRecord : BinaryRecord
	{
		internal PivotFieldRecord(FilterField field)
		{
			this.Code = 183;
			string name = field.name ?? "";
			this.ExtraBytes = new byte[12 + 4 + name.Length * 2];
			// A field read from the source (4) rather than made by grouping another.
			if (!field.isGroupField)
			{
				this.ExtraBytes[0] = 4;
			}
			RecordHelpers.WriteString(this.ExtraBytes, 12, name);
		}
	}
}
