/*
 * Serializes a conditional-format collection into a record payload. The constructor sets only the
 * record code, so WriteConditions must run before ExtraBytes exists.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class ConditionalFormattingRecord : BinaryRecord
	{
		internal ConditionalFormattingRecord()
		{
			this.Code = 461;
		}

		internal void WriteConditions(FormatConditionCollection conditions)
		{
			// Two areas give 12 + 2*16 = 44 bytes. The condition count goes at offset 0, the pivot
			// flag at byte 4, and the areas from offset 8.
			int num = 12 + conditions.cellAreas.Count * 16;
			this.ExtraBytes = new byte[num];
			Array.Copy(BitConverter.GetBytes(conditions.Count), 0, this.ExtraBytes, 0, 4);
			if (conditions.isPivot)
			{
				this.ExtraBytes[4] = 1;
			}
			RecordHelpers.WriteCellAreas(conditions.cellAreas, this.ExtraBytes, 8);
		}
	}
}
