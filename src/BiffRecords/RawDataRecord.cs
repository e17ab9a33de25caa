/*
 * Wraps a pivot table's raw source bytes as a binary record with code 187.
 */
using RangeModels;
using System;
namespace BiffRecords
{
	internal class RawDataRecord:BinaryRecord
	{
		internal RawDataRecord(PivotTableData pivotTableData)
		{
			Code=187;
			base.ExtraBytes=new byte[pivotTableData.rawSourceRecord.Length];
			// Copies into a new array, so later edits to the source bytes don't change this
			// record.
			Array.Copy(pivotTableData.rawSourceRecord,0,base.ExtraBytes,0,pivotTableData.rawSourceRecord.Length);
		}
	}
}
