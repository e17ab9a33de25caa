/*
 * Builds the extra bytes of a record (code 1048) describing one format condition.
 * ConditionalFormatData writes a leading block, and num2 marks where the fixed part starts. Within
 * that part, the switch writes a type byte at +0 and a subtype byte at +4. The dxf id, priority,
 * option flags and formula pieces follow, then a GUID at +46 and an optional string at +66.
 */
using System;
using Aspose.Cells;
using App.Conditional;
using PivotTableWriting;
namespace BiffRecords
{
	internal class ConditionalFormatRecord : BinaryRecord
	{
		internal ConditionalFormatRecord()
		{
			Code = 1048;
		}
		internal void Serialize(FormatCondition condition)
		{
			ConditionalFormatData data = new ConditionalFormatData(condition);
			// The fixed part is 46 bytes before the GUID plus 20 for the GUID block, which gives
			// the 66 added to the data size.
			int num = 66 + data.ByteSize;
			FormatConditionType type = condition.Type;
			string text = condition.Text;
			if (text != null)
			{
				// Room for the text is 4 bytes plus two per character, so "abc" adds 10 bytes.
				num += 4 + text.Length * 2;
			}
			ExtraBytes = new byte[num];
			int num2 = data.Write(ExtraBytes, 0);
			switch (type)
			{
			case FormatConditionType.CellValue:
				ExtraBytes[num2] = 1;
				ExtraBytes[num2 + 4] = 0;
				// For cell-value rules, the operator code goes into the byte at +16.
				ExtraBytes[num2 + 16] = Biff8Records.FormatConditionRecord.ToOperatorCode(condition.Operator);
				break;
			case FormatConditionType.ColorScale:
				ExtraBytes[num2] = 3;
				ExtraBytes[num2 + 4] = 2;
				break;
			case FormatConditionType.DataBar:
				ExtraBytes[num2] = 4;
				ExtraBytes[num2 + 4] = 3;
				break;
			case FormatConditionType.IconSet:
				ExtraBytes[num2] = 6;
				ExtraBytes[num2 + 4] = 4;
				break;
			case FormatConditionType.Top10:
				ExtraBytes[num2] = 5;
				ExtraBytes[num2 + 4] = 5;
				// The rank is cast to byte, so only its low eight bits are kept; a rank of 300 is
				// stored as 44.
				ExtraBytes[num2 + 16] = (byte)condition.Top10.Rank;
				break;
			case FormatConditionType.Expression:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 0;
				break;
			case FormatConditionType.UniqueValues:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 7;
				break;
			case FormatConditionType.DuplicateValues:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 27;
				break;
			// The four text rules share subtype 8 and are told apart by the byte at +16: 0
			// contains, 1 not contains, 2 begins with, 3 ends with.
			case FormatConditionType.ContainsText:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 8;
				ExtraBytes[num2 + 16] = 0;
				break;
			case FormatConditionType.NotContainsText:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 8;
				ExtraBytes[num2 + 16] = 1;
				break;
			case FormatConditionType.BeginsWith:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 8;
				ExtraBytes[num2 + 16] = 2;
				break;
			case FormatConditionType.EndsWith:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 8;
				ExtraBytes[num2 + 16] = 3;
				break;
			case FormatConditionType.ContainsBlanks:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 9;
				break;
			case FormatConditionType.NotContainsBlanks:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 10;
				break;
			case FormatConditionType.ContainsErrors:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 11;
				break;
			case FormatConditionType.NotContainsErrors:
				ExtraBytes[num2] = 2;
				ExtraBytes[num2 + 4] = 12;
				break;
			case FormatConditionType.TimePeriod:
				switch (condition.TimePeriod)
				{
				case TimePeriodType.Today:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 15;
					break;
				case TimePeriodType.Yesterday:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 17;
					break;
				case TimePeriodType.Tomorrow:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 16;
					break;
				case TimePeriodType.Last7Days:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 18;
					break;
				case TimePeriodType.ThisMonth:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 24;
					break;
				case TimePeriodType.LastMonth:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 19;
					break;
				case TimePeriodType.NextMonth:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 20;
					break;
				case TimePeriodType.ThisWeek:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 21;
					break;
				case TimePeriodType.LastWeek:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 23;
					break;
				case TimePeriodType.NextWeek:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 22;
					break;
				// A time period not listed falls back to subtype 15, the same code as Today.
				default:
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 15;
					break;
				}
				break;
			case FormatConditionType.AboveAverage:
			{
				AboveAverage aboveAverage = condition.AboveAverage;
				// For every above/below-average rule, the first four bytes of StdDev's
				// BitConverter form go to +16.
				Array.Copy(BitConverter.GetBytes(aboveAverage.StdDev), 0, ExtraBytes, num2 + 16, 4);
				// The subtype is 25 for above, 29 for above or equal, 26 for below and 30 for
				// below or equal.
				if (aboveAverage.IsAboveAverage)
				{
					if (aboveAverage.IsEqualAverage)
					{
						ExtraBytes[num2] = 2;
						ExtraBytes[num2 + 4] = 29;
					}
					else
					{
						ExtraBytes[num2] = 2;
						ExtraBytes[num2 + 4] = 25;
					}
				}
				else if (aboveAverage.IsEqualAverage)
				{
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 30;
				}
				else
				{
					ExtraBytes[num2] = 2;
					ExtraBytes[num2 + 4] = 26;
				}
				break;
			}
			}
			// Data bars store -1 in the priority slot at +12 and leave the dxf id at +8 as zero.
			if (condition.Type == FormatConditionType.DataBar)
			{
				Array.Copy(BitConverter.GetBytes(-1), 0, ExtraBytes, num2 + 12, 4);
			}
			else
			{
				Array.Copy(BitConverter.GetBytes(condition.GetDxfId()), 0, ExtraBytes, num2 + 8, 4);
				Array.Copy(BitConverter.GetBytes(condition.Priority), 0, ExtraBytes, num2 + 12, 4);
			}
			// The option byte at +28 uses value 2 for stop-if-true, 8 for bottom-N and 16 for
			// percent; the Top10 bits are set only when a Top10 object is present.
			byte b = 0;
			if (condition.StopIfTrue)
			{
				b |= 2;
			}
			if (condition.Top10 != null && condition.Top10.IsBottom)
			{
				b |= 8;
			}
			if (condition.Top10 != null && condition.Top10.IsPercent)
			{
				b |= 16;
			}
			ExtraBytes[num2 + 28] = b;
			if (data.Formulas != null)
			{
				for (int i = 0; i < data.Formulas.Length; i++)
				{
					// Each formula piece contributes four bytes, laid out from +30 at four-byte
					// spacing.
					Array.Copy(data.Formulas[i], 0, ExtraBytes, num2 + 30 + i * 4, 4);
				}
			}
			num2 += 46;
			Guid guid = condition.GetGuid();
			byte[] byteArray = guid.ToByteArray();
			Array.Copy(byteArray, 0, ExtraBytes, num2, 16);
			// After the 16 GUID bytes, one byte is set to 1 and the next three stay zero before
			// the text.
			ExtraBytes[num2 + 16] = 1;
			num2 += 20;
			if (text != null)
			{
				num2 = RecordHelpers.WriteString(ExtraBytes, num2, text);
			}
		}
	}
}
