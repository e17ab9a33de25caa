/*
 * Writes a 12-byte payload whose byte 4 is 1 only when the field repeats item labels.
 */
using Aspose.Cells.Pivot;
namespace BiffRecords
{
	internal class RepeatItemLabelsRecord : BinaryRecord
	{
		internal RepeatItemLabelsRecord(PivotField pivotField)
		{
			Code = 1061;
			ExtraBytes = new byte[12];
			if (pivotField.IsRepeatItemLabels)
			{
				ExtraBytes[4] = 1;
			}
		}
	}
}
