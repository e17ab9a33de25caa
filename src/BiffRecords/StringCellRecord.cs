/*
 * Serializes a string cache cell as record 371. The buffer holds the 4-byte column index, 4 more
 * bytes and two bytes per character, and RecordHelpers.WriteString fills it from offset 4.
 */
using System;
using System.Text;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class StringCellRecord : BinaryRecord
	{
		internal StringCellRecord()
		{
			this.Code = 371;
		}

		internal void WriteValue(CellData cell)
		{
			string text = (string)cell.storedValue;
			this.ExtraBytes = new byte[8 + text.Length * 2];
			Array.Copy(BitConverter.GetBytes(cell.columnIndex), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 4, text);
		}
	}
}
