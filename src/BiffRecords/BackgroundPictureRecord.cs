using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The background picture of the sheet (553), by relationship id.
	/// </summary>
	internal class BackgroundPictureRecord : BinaryRecord
	{
		internal BackgroundPictureRecord(string value)
		{
			this.Code = 553;
			this.ExtraBytes = new byte[4 + value.Length * 2];
			RecordHelpers.WriteString(this.ExtraBytes, 0, value);
		}
	}
}
