/*
 * Builds a twelve-byte record: refreshDate as an Excel serial double in bytes 0–7, then the source
 * block count as a four-byte int.
 */
using System;
using Aspose.Cells;
using RangeModels;
using Biff8Records;

namespace PivotRecords
{
	internal class PivotDateCacheRecord : RecordBase
	{
		internal PivotDateCacheRecord(PivotTableData data)
		{
			SetCode(290);
			SetLength(12);
			recordData = new byte[12];
			double doubleFromDateTime = CellsHelper.GetDoubleFromDateTime(data.refreshDate, false);
			Array.Copy(BitConverter.GetBytes(doubleFromDateTime), 0, recordData, 0, 8);
			// A null sourceBlocks list counts as zero.
			int count = ((data.sourceBlocks != null) ? data.sourceBlocks.Count : 0);
			Array.Copy(BitConverter.GetBytes(count), 0, recordData, 8, 4);
		}
	}
}
