/*
 * Builds a code-24 record sized at two bytes per character plus four, filled by
 * RecordHelpers.WriteString.
 */
using PivotTableWriting;
namespace BiffRecords
{
	internal class StringValueRecord2 : BinaryRecord
	{
		internal StringValueRecord2(object value)
		{
			this.Code = 24;
			int num = 0;
			num = 0 + (((string)value).Length * 2 + 4);
			this.ExtraBytes = new byte[num];
			RecordHelpers.WriteString(this.ExtraBytes, 0, (string)value);
		}
	}
}
