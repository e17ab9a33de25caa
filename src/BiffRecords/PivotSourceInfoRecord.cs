using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a cache's source (185): 0 a worksheet range, 2 a consolidation of ranges.
	/// </summary>
	internal class PivotSourceInfoRecord : BinaryRecord
	{
		internal PivotSourceInfoRecord(PivotTableData data)
		{
			this.Code = 185;
			this.ExtraBytes = new byte[4];
			int type = (data.sourceType == Aspose.Cells.Pivot.PivotTableSourceType.Consilidation) ? 2 : 0;
			Array.Copy(BitConverter.GetBytes(type), 0, this.ExtraBytes, 0, 4);
		}
	}
}
