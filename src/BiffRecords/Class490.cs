using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;
using App.Records;

namespace BiffRecords
{
	/// <summary>
	/// An ActiveX control of the sheet (644): its shape id and its part by relationship id.
	/// </summary>
	internal class Class490 : BinaryRecord
	{
		internal Class490(Class588 control)
		{
			this.Code = 644;
			this.ExtraBytes = new byte[8 + 4 + control.string_0.Length * 2];
			Array.Copy(BitConverter.GetBytes(control.int_0), 0, this.ExtraBytes, 0, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 4, control.string_0);
		}
	}
}
