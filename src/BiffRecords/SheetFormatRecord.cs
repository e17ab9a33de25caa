using System;
using System.Collections;
using Aspose.Cells;
using App.Layout;
using PivotTableWriting;

namespace BiffRecords
{
	/// <summary>
	/// The sheet format (485): standard column width, base width and default row height.
	/// </summary>
	internal class SheetFormatRecord : BinaryRecord
	{
		internal SheetFormatRecord(Worksheet worksheet, Workbook workbook)
		{
			this.Code = 485;
			this.ExtraBytes = new byte[12];
			Array.Copy(BitConverter.GetBytes((int)(worksheet.Cells.Columns.Width * 256)), 0, this.ExtraBytes, 0, 4);
			Array.Copy(BitConverter.GetBytes((ushort)8), 0, this.ExtraBytes, 4, 2);
			Array.Copy(BitConverter.GetBytes((ushort)300), 0, this.ExtraBytes, 6, 2);
		}
	}
}
