using Aspose.Cells;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The workbook properties (153): flags (bit 0 the 1904 date system), theme version and code
	/// name.
	/// </summary>
	internal class WorkbookPropertiesRecord : BinaryRecord
	{
		internal WorkbookPropertiesRecord(Workbook workbook)
		{
			this.Code = 153;
			this.ExtraBytes = new byte[12];
			if (workbook.Settings.Date1904)
			{
				this.ExtraBytes[0] = 1;
			}
			RecordHelpers.WriteString(this.ExtraBytes, 8, "");
		}
	}
}
