/*
 * Serializes every sheet name in one record, preceded by their count. It measures all names in one
 * pass and writes them in a second pass.
 */
using System;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class SheetNamesRecord : BinaryRecord
	{
		internal SheetNamesRecord(SheetData sheetData)
		{
			this.Code = 359;
			int num = sheetData.GetSheetNames().Length;
			int num2 = 4;
			for (int i = 0; i < num; i++)
			{
				// Each name costs four bytes plus two per character, so names "A" and "Sheet2"
				// give 4 + 6 + 16 = 26 bytes.
				num2 += sheetData.GetSheetNames()[i].Length * 2 + 4;
			}
			this.ExtraBytes = new byte[num2];
			Array.Copy(BitConverter.GetBytes(num), 0, this.ExtraBytes, 0, 4);
			int index = 4;
			for (int j = 0; j < num; j++)
			{
				// WriteString returns the next free offset, which places the names back to back.
				index = RecordHelpers.WriteString(this.ExtraBytes, index, sheetData.GetSheetNames()[j]);
			}
		}
	}
}
