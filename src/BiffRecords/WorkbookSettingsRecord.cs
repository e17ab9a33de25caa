/*
 * Builds the 26-byte code-157 workbook calculation record from WorkbookSettings. Offset 0 holds
 * int_1 unless recalculation on open is set. Offset 4 holds a calc-mode byte: 1 for automatic, 2
 * for automatic except tables, otherwise 0. Offsets 8 and 12 hold MaxIteration and MaxChange only
 * when iteration is on, offset 20 the constant 1, and offset 24 a two-byte flag word.
 */
using System;
using Aspose.Cells;
namespace BiffRecords
{
	internal class WorkbookSettingsRecord : BinaryRecord
	{
		internal WorkbookSettingsRecord(WorkbookSettings settings)
		{
			this.Code = 157;
			this.ExtraBytes = new byte[26];
			int num = 0;
			if (!settings.ReCalculateOnOpen)
			{
				Array.Copy(BitConverter.GetBytes(settings.int_1), 0, this.ExtraBytes, num, 4);
			}
			num += 4;
			switch (settings.CalcMode)
			{
			case CalcModeType.Automatic:
				this.ExtraBytes[num] = 1;
				break;
			case CalcModeType.AutomaticExceptTable:
				this.ExtraBytes[num] = 2;
				break;
			}
			num += 4;
			if (settings.Iteration)
			{
				Array.Copy(BitConverter.GetBytes(settings.MaxIteration), 0, this.ExtraBytes, num, 4);
				Array.Copy(BitConverter.GetBytes(settings.MaxChange), 0, this.ExtraBytes, num + 4, 8);
			}
			num += 12;
			this.ExtraBytes[num] = 1;
			num += 4;
			// For example, recalculate on open, A1 style, no iteration, full precision and no
			// recalculation before save give a flag word of 1|2|8 = 11.
			int num2 = 0;
			if (settings.ReCalculateOnOpen)
			{
				num2 |= 1;
			}
			if (!settings.IsR1C1ReferenceStyle())
			{
				num2 |= 2;
			}
			if (settings.Iteration)
			{
				num2 |= 4;
			}
			if (!settings.PrecisionAsDisplayed)
			{
				num2 |= 8;
			}
			if (settings.RecalculateBeforeSave)
			{
				num2 |= 32;
			}
			Array.Copy(BitConverter.GetBytes(num2), 0, this.ExtraBytes, num, 2);
		}
	}
}
