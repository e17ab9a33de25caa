using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The beginning of a conditional format rule (463): kind, template, format, priority, parameter, flags and formulas.
	/// </summary>
	internal class BeginConditionalFormatRuleRecord : BinaryRecord
	{
		internal BeginConditionalFormatRuleRecord()
		{
			this.Code = 463;
		}

		internal void SetData(FormatCondition condition)
		{
			byte[][] formulas = new byte[3][];
			formulas[0] = condition.GetFormula1Data();
			formulas[1] = condition.GetFormula2Data();
			int size = 42 + 4 + ((condition.Text == null) ? 0 : condition.Text.Length * 2);
			for (int i = 0; i < 3; i++)
			{
				if (formulas[i] != null)
				{
					size += formulas[i].Length;
				}
			}
			this.ExtraBytes = new byte[size];
			int type = 2;
			int template = 0;
			int parameter = 0;
			switch (condition.Type)
			{
			case FormatConditionType.CellValue:
				type = 1;
				parameter = Biff8Records.FormatConditionRecord.ToOperatorCode(condition.Operator);
				break;
			case FormatConditionType.Expression:
				template = 1;
				break;
			case FormatConditionType.UniqueValues:
				template = 7;
				break;
			case FormatConditionType.ColorScale:
				type = 3;
				template = 2;
				break;
			case FormatConditionType.DataBar:
				type = 4;
				template = 3;
				break;
			case FormatConditionType.IconSet:
				type = 6;
				template = 4;
				break;
			case FormatConditionType.Top10:
				type = 5;
				template = 5;
				parameter = condition.Top10.Rank;
				break;
			case FormatConditionType.DuplicateValues:
				template = 27;
				break;
			case FormatConditionType.AboveAverage:
				template = condition.AboveAverage.IsAboveAverage ? (condition.AboveAverage.IsEqualAverage ? 29 : 25) : (condition.AboveAverage.IsEqualAverage ? 30 : 26);
				parameter = condition.AboveAverage.StdDev;
				break;
			}
			Array.Copy(BitConverter.GetBytes(type), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes(template), 0, this.ExtraBytes, 4, 4);
			Array.Copy(BitConverter.GetBytes(condition.GetDxfId()), 0, this.ExtraBytes, 8, 4);
			Array.Copy(BitConverter.GetBytes(condition.Priority), 0, this.ExtraBytes, 12, 4);
			Array.Copy(BitConverter.GetBytes(parameter), 0, this.ExtraBytes, 16, 4);
			int flags = condition.StopIfTrue ? 2 : 0;
			if (condition.Top10 != null && condition.Top10.IsBottom)
			{
				flags |= 8;
			}
			if (condition.Top10 != null && condition.Top10.IsPercent)
			{
				flags |= 0x10;
			}
			Array.Copy(BitConverter.GetBytes((ushort)flags), 0, this.ExtraBytes, 28, 2);
			int offset = 30;
			for (int i = 0; i < 3; i++)
			{
				Array.Copy(BitConverter.GetBytes((formulas[i] == null) ? 0 : formulas[i].Length), 0, this.ExtraBytes, offset, 4);
				offset += 4;
			}
			offset = RecordHelpers.WriteString(this.ExtraBytes, offset, condition.Text);
			for (int i = 0; i < 3; i++)
			{
				if (formulas[i] != null)
				{
					Array.Copy(formulas[i], 0, this.ExtraBytes, offset, formulas[i].Length);
					offset += formulas[i].Length;
				}
			}
		}
	}
}
