using System;
using RangeModels;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A worksheet range a cache reads (187): the area, whether a defined name gives it, the sheet and the name.
	/// </summary>
	internal class WorksheetSourceRecord : BinaryRecord
	{
		internal WorksheetSourceRecord(WorksheetSource source)
		{
			this.Code = 187;
			this.ExtraBytes = new byte[17 + 4 + ((source.sheetName == null) ? 0 : source.sheetName.Length * 2) + 4 + ((source.definedName == null) ? 0 : source.definedName.Length * 2)];
			RecordHelpers.WriteCellArea(source.area, this.ExtraBytes, 0);
			if (source.definedName != null)
			{
				this.ExtraBytes[16] = 1;
			}
			int offset = RecordHelpers.WriteString(this.ExtraBytes, 17, source.sheetName);
			RecordHelpers.WriteString(this.ExtraBytes, offset, source.definedName);
		}
	}
}
