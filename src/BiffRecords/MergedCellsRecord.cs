/*
 * Builds a fixed 16-byte record whose payload is a single merged cell area written from offset 0.
 */
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class MergedCellsRecord : BinaryRecord
	{
		internal MergedCellsRecord(CellArea area)
		{
			this.Code = 161;
			this.ExtraBytes = new byte[16];
			RecordHelpers.WriteCellArea(area, this.ExtraBytes, 0);
		}
	}
}
