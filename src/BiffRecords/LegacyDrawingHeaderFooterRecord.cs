using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The legacy drawing part of the header and footer (552), by relationship id.
	/// </summary>
	internal class LegacyDrawingHeaderFooterRecord : BinaryRecord
	{
		internal LegacyDrawingHeaderFooterRecord(string value)
		{
			this.Code = 552;
			this.ExtraBytes = new byte[4 + value.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, value);
		}
	}
}
