/*
 * Writes a worksheet's selection flag and zoom into a 10-byte payload. WriteView must be called
 * after construction to create that payload.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class SheetViewRecord : BinaryRecord
	{
		internal SheetViewRecord()
		{
			this.Code = 141;
		}

		internal void WriteView(Worksheet worksheet)
		{
			this.ExtraBytes = new byte[10];
			byte b = 0;
			if (worksheet.IsSelected)
			{
				b |= 1;
			}
			this.ExtraBytes[0] = b;
			// Zoom fills bytes 2 to 5, while byte 1 and bytes 6 to 9 stay zero.
			Array.Copy(BitConverter.GetBytes(worksheet.Zoom), 0, this.ExtraBytes, 2, 4);
		}
	}
}
