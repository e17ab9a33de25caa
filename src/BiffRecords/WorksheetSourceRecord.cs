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
			this.ExtraBytes = new byte[17 + 4 + ((source.string_0 == null) ? 0 : source.string_0.Length * 2) + 4 + ((source.string_1 == null) ? 0 : source.string_1.Length * 2)];
			RecordHelpers.WriteCellArea(source.cellArea_0, this.ExtraBytes, 0);
			if (source.string_1 != null)
			{
				this.ExtraBytes[16] = 1;
			}
			int offset = RecordHelpers.WriteString(this.ExtraBytes, 17, source.string_0);
			RecordHelpers.WriteString(this.ExtraBytes, offset, source.string_1);
		}
	}
}
