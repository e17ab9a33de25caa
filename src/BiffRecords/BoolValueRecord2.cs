/*
 * Builds a code-22 record with a single byte, 1 for true and 0 for false.
 */
namespace BiffRecords
{
	internal class BoolValueRecord2 : BinaryRecord
	{
		internal BoolValueRecord2(object value)
		{
			this.Code = 22;
			this.ExtraBytes = new byte[1];
			if ((bool)value)
			{
				this.ExtraBytes[0] = 1;
			}
		}
	}
}
