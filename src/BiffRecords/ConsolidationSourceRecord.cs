using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a consolidation source (207): whether its page fields are made automatically, and how many ranges it has.
	/// </summary>
	internal class ConsolidationSourceRecord : BinaryRecord
	{
		internal ConsolidationSourceRecord(PivotTableData data)
		{
			this.Code = 207;
			this.ExtraBytes = new byte[5];
			if (data.pageItemNames == null || data.pageItemNames.Length == 0)
			{
				this.ExtraBytes[0] = 1;
			}
			Array.Copy(BitConverter.GetBytes((data.worksheetSources == null) ? 0 : data.worksheetSources.Length), 0, this.ExtraBytes, 1, 4);
		}
	}
}
