/*
 * Builds a fixed 21-byte payload that keeps two pivot table options as bits in byte 4, with bytes
 * 9 through 20 always set to 0xFF.
 */
using Aspose.Cells.Pivot;
namespace BiffRecords
{
	internal class PivotTableFlagsRecord : BinaryRecord
	{
		internal PivotTableFlagsRecord(PivotTable pivotTable)
		{
			Code = 1062;
			int num = 21;
			ExtraBytes = new byte[21];
			byte b = 0;
			if (!pivotTable.defaultOptionFlag)
			{
				b |= 16;
			}
			if (pivotTable.EnableDataValueEditing)
			{
				b |= 4;
			}
			ExtraBytes[4] = b;
			for (int i = 9; i < num; i++)
			{
				ExtraBytes[i] = byte.MaxValue;
			}
		}
	}
}
