using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// A table part of the sheet (661), by relationship id.
	/// </summary>
	internal class TablePartRecord : BinaryRecord
	{
		internal TablePartRecord(string value)
		{
			this.Code = 661;
			this.ExtraBytes = new byte[4 + value.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, value);
		}
	}
}
