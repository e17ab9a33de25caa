using System;
using RangeModels;

namespace BiffRecords
{
	internal class PivotCacheInfoRecord : BinaryRecord
	{
		internal PivotCacheInfoRecord(PivotTableData tableData)
		{
			this.Code = 1066;
			// Zero-filled when extensionData is null. Otherwise extensionData must hold at least 9 bytes.
			this.ExtraBytes = new byte[9];
			if (tableData.extensionData != null)
			{
				Array.Copy(tableData.extensionData, 0, this.ExtraBytes, 0, 9);
			}
		}
	}
}
