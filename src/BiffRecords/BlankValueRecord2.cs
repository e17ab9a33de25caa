/*
 * Builds a code-20 blank record; the value argument is ignored.
 */
namespace BiffRecords
{
	internal class BlankValueRecord2 : BinaryRecord
	{
		internal BlankValueRecord2(object value)
		{
			this.Code = 20;
		}
	}
}
