using System;
using RangeModels;

namespace BiffRecords
{
	internal class PivotCacheInfoRecord : BinaryRecord
	{
		internal PivotCacheInfoRecord(PivotTableData tableData)
		{
			this.Code = 1066;
			// Zero-filled when byte_0 is null. Otherwise byte_0 must hold at least 9 bytes.
			this.ExtraBytes = new byte[9];
			if (tableData.byte_0 != null)
			{
				Array.Copy(tableData.byte_0, 0, this.ExtraBytes, 0, 9);
			}
		}
	}
}
