/*
 * Writes the record (code 1046) that heads a set of format conditions: the ConditionalFormatData
 * block, a four-byte condition count, then a byte set to 1 only for pivot collections.
 */
using System;
using Aspose.Cells;
using App.Conditional;
namespace BiffRecords
{
	internal class ConditionalFormattingsRecord : BinaryRecord
	{
		internal ConditionalFormattingsRecord()
		{
			Code = 1046;
		}
		internal void Serialize(FormatConditionCollection formatConditions)
		{
			ConditionalFormatData data = new ConditionalFormatData(formatConditions);
			int num = data.ByteSize + 8;
			ExtraBytes = new byte[num];
			int num2 = data.Write(ExtraBytes, 0);
			Array.Copy(BitConverter.GetBytes(formatConditions.Count), 0, ExtraBytes, num2, 4);
			num2 += 4;
			if (formatConditions.isPivot)
			{
				ExtraBytes[num2] = 1;
			}
		}
	}
}
