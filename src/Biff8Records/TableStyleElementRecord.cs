/*
 * Fills a fixed 24-byte buffer from a TableStyleElement: header bytes 144 and 8, then the
 * converted element type, Size and int_1 as four-byte values at offsets 12, 16 and 20.
 */
using System;
using Aspose.Cells.Tables;
using PivotTableWriting;
namespace Biff8Records
{
	internal class TableStyleElementRecord : RecordBase
	{
		internal TableStyleElementRecord(TableStyleElement tableStyleElement)
		{
			method_2(2192);
			method_0(24);
			byte_0 = new byte[(int)Length];
			byte_0[0] = 144;
			byte_0[1] = 8;
			Array.Copy(BitConverter.GetBytes(EnumConverter.ToOleTableStyleElementType(tableStyleElement.Type)), 0, byte_0, 12, 4);
			Array.Copy(BitConverter.GetBytes(tableStyleElement.Size), 0, byte_0, 16, 4);
			Array.Copy(BitConverter.GetBytes(tableStyleElement.int_1), 0, byte_0, 20, 4);
		}
	}
}
