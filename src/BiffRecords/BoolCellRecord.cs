/*
 * Serializes a boolean cache cell as record 369: a 4-byte column index followed by one byte, which
 * is 1 for true and 0 for false.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class BoolCellRecord : BinaryRecord
	{
		internal BoolCellRecord()
		{
			this.Code = 369;
		}

		internal void WriteValue(CellData cell)
		{
			this.ExtraBytes = new byte[5];
			Array.Copy(BitConverter.GetBytes(cell.columnIndex), 0, this.ExtraBytes, 0, 4);
			bool value = (bool)cell.storedValue;
			this.ExtraBytes[4] = (byte)(value ? 1 : 0);
		}
	}
}
