/*
 * Writes a grouping range as a 26-byte record with code 223: byte 0 holds the group code, byte 1
 * the flag bits, then 8-byte lower bound, upper bound and interval at offsets 2, 10 and 18.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Pivot;
using PivotTableWriting;

namespace BiffRecords
{
	internal class SxRngEmptyRecord : BinaryRecord
	{
		internal SxRngEmptyRecord(SxRng range)
		{
			this.Code = 223;
			this.ExtraBytes = new byte[26];
			this.ExtraBytes[0] = (byte)EnumConverter.ToGroupByCode(range.groupBy);
			// Bit 1 marks an automatic start and bit 2 an automatic end; both may be set together.
			byte bits = 0;
			if (range.isAutoStart)
			{
				bits |= 1;
			}
			if (range.isAutoEnd)
			{
				bits |= 2;
			}
			// Bit 4 marks a non-zero group type. For that type the two bounds come from the dates,
			// not start and end.
			if (range.groupBy != 0)
			{
				bits |= 4;
			}
			this.ExtraBytes[1] = bits;
			if (range.groupBy != 0)
			{
				// Dates become doubles first, so both branches fill the same two 8-byte slots.
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime(range.startDate, false)), 0, this.ExtraBytes, 2, 8);
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime(range.endDate, false)), 0, this.ExtraBytes, 10, 8);
			}
			else
			{
				Array.Copy(BitConverter.GetBytes(range.start), 0, this.ExtraBytes, 2, 8);
				Array.Copy(BitConverter.GetBytes(range.end), 0, this.ExtraBytes, 10, 8);
			}
			Array.Copy(BitConverter.GetBytes(range.interval), 0, this.ExtraBytes, 18, 8);
		}
	}
}
