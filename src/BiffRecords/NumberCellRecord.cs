/*
 * Serializes a numeric cache cell as record 368: a 4-byte column index followed by the 8-byte
 * double, which ReadNumberCell reads back from offset 4.
 */
using System;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class NumberCellRecord : BinaryRecord
	{
		internal NumberCellRecord()
		{
			this.Code = 368;
		}

		internal void WriteValue(CellData cell)
		{
			this.ExtraBytes = new byte[12];
			Array.Copy(BitConverter.GetBytes(cell.columnIndex), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes((double)cell.storedValue), 0, this.ExtraBytes, 4, 8);
		}
	}
}
