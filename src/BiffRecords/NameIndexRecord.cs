/*
 * Builds the 7-byte payload of record 586, which follows a defined name: the name's flags at
 * offset 0 and, depending on the link type, either the sheet index or a marker byte.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NameIndexRecord : BinaryRecord
	{
		internal NameIndexRecord(SheetData sheetData, FormulaExpression expression)
		{
			this.Code = 586;
			this.ExtraBytes = new byte[7];
			// Item0 links store the sheet index as a ushort at offset 2, and WorkbookReader reads
			// that position as an Int32. Every other link type sets byte 6 to 1 and leaves bytes 2
			// to 5 zero.
			if (sheetData.Type == LinkEntryType.Item0)
			{
				Array.Copy(BitConverter.GetBytes((short)expression.GetFlags()), 0, this.ExtraBytes, 0, 2);
				Array.Copy(BitConverter.GetBytes((ushort)expression.GetSheetIndex()), 0, this.ExtraBytes, 2, 2);
				return;
			}
			if (sheetData.Type == LinkEntryType.Item4)
			{
				Array.Copy(BitConverter.GetBytes((short)expression.GetFlags()), 0, this.ExtraBytes, 0, 2);
				this.ExtraBytes[6] = 1;
				return;
			}
			Array.Copy(BitConverter.GetBytes((short)expression.GetFlags()), 0, this.ExtraBytes, 0, 2);
			this.ExtraBytes[6] = 1;
		}
	}
}
