/*
 * Writes pivot table style options as a bit mask in byte 0. From offset 2 it writes either the
 * style name through RecordHelpers.WriteString or -1 as four bytes when there is no name.
 */
using System;
using Aspose.Cells.Pivot;
using PivotTableWriting;
namespace BiffRecords
{
	internal class PivotTableStyleRecord : BinaryRecord
	{
		internal PivotTableStyleRecord(PivotTable pivotTable)
		{
			Code = 513;
			int num = 2;
			if (pivotTable.PivotTableStyleName != null)
			{
				// A named style reserves four bytes plus two per character, so a 10-character name
				// gives 2 + 24 = 26 bytes in all.
				num += pivotTable.PivotTableStyleName.Length * 2 + 4;
			}
			else
			{
				num += 4;
			}
			ExtraBytes = new byte[num];
			byte b = 0;
			if (pivotTable.ShowPivotStyleLastColumn)
			{
				b |= 2;
			}
			if (pivotTable.ShowPivotStyleRowStripes)
			{
				b |= 4;
			}
			if (pivotTable.ShowPivotStyleColumnStripes)
			{
				b |= 8;
			}
			if (pivotTable.ShowPivotStyleRowHeader)
			{
				b |= 16;
			}
			if (pivotTable.ShowPivotStyleColumnHeader)
			{
				b |= 32;
			}
			ExtraBytes[0] = b;
			int num2 = 2;
			if (pivotTable.PivotTableStyleName != null)
			{
				num2 = RecordHelpers.WriteString(ExtraBytes, num2, pivotTable.PivotTableStyleName);
				return;
			}
			Array.Copy(BitConverter.GetBytes(-1), 0, ExtraBytes, num2, 4);
		}
	}
}
