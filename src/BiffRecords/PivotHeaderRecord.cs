/*
 * Emits a fixed 4-byte payload whose first two bytes are 2 and 14.
 */
namespace BiffRecords
{
	internal class PivotHeaderRecord : BinaryRecord
	{
		internal PivotHeaderRecord()
		{
			Code = 35;
			ExtraBytes = new byte[4];
			ExtraBytes[0] = 2;
			ExtraBytes[1] = 14;
		}
	}
}
