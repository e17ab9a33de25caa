using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The legacy drawing part of the sheet (551), by relationship id.
	/// </summary>
	internal class LegacyDrawingRecord : BinaryRecord
	{
		internal LegacyDrawingRecord(string value)
		{
			this.Code = 551;
			this.ExtraBytes = new byte[4 + value.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, value);
		}
	}
}
