using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The sheet properties (147): flags, tab colour, sync cell and code name.
	/// </summary>
	internal class SheetPropertiesRecord : BinaryRecord
	{
		internal SheetPropertiesRecord()
		{
			this.Code = 147;
		}

		/// <summary>
		/// Flags: automatic page breaks shown, summary rows below and columns right of the detail,
		/// outline symbols shown and conditional formats calculated.
		/// </summary>
		internal void SetData(Worksheet worksheet)
		{
			this.ExtraBytes = new byte[23];
			int flags = 0x1 | 0x40 | 0x80 | 0x400 | 0x20000;
			this.ExtraBytes[0] = (byte)flags;
			this.ExtraBytes[1] = (byte)(flags >> 8);
			this.ExtraBytes[2] = (byte)(flags >> 16);
			BinaryRecord.WriteColor(this.ExtraBytes, 3, new InternalColor(false), 64, worksheet.Workbook);
			Array.Copy(BitConverter.GetBytes(-1), 0, this.ExtraBytes, 11, 4);
			Array.Copy(BitConverter.GetBytes(-1), 0, this.ExtraBytes, 15, 4);
			RecordHelpers.WriteString(this.ExtraBytes, 19, "");
		}
	}
}
