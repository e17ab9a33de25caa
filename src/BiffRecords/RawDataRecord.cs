using RangeModels;
using System;
namespace BiffRecords
{
	internal class RawDataRecord:BinaryRecord
	{
		internal RawDataRecord(PivotTableData pivotTableData)
		{
			Code=187;
			// The payload is a copy, so later changes to byte_1 leave this record unchanged.
			base.ExtraBytes=new byte[pivotTableData.byte_1.Length];
			Array.Copy(pivotTableData.byte_1,0,base.ExtraBytes,0,pivotTableData.byte_1.Length);
		}
	}
}
