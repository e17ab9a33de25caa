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
			// 26 bytes: the type, the option bits, then three doubles at offsets 2, 10 and 18.
			this.ExtraBytes = new byte[26];
			this.ExtraBytes[0] = (byte)EnumConverter.ToGroupByCode(range.pivotGroupByType_0);
			byte bits = 0;
			if (range.bool_0)
			{
				bits |= 1;
			}
			if (range.bool_1)
			{
				bits |= 2;
			}
			// Bit 4 marks a non-zero group type. For that type the two bounds come from the dates,
			// not double_0 and double_1.
			if (range.pivotGroupByType_0 != 0)
			{
				bits |= 4;
			}
			this.ExtraBytes[1] = bits;
			if (range.pivotGroupByType_0 != 0)
			{
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime(range.dateTime_0, false)), 0, this.ExtraBytes, 2, 8);
				Array.Copy(BitConverter.GetBytes(CellsHelper.GetDoubleFromDateTime(range.dateTime_1, false)), 0, this.ExtraBytes, 10, 8);
			}
			else
			{
				Array.Copy(BitConverter.GetBytes(range.double_0), 0, this.ExtraBytes, 2, 8);
				Array.Copy(BitConverter.GetBytes(range.double_1), 0, this.ExtraBytes, 10, 8);
			}
			Array.Copy(BitConverter.GetBytes(range.double_2), 0, this.ExtraBytes, 18, 8);
		}
	}
}
