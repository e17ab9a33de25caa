/*
 * Serializes a table style into a 20-byte header plus its name as UTF-16: flags in byte 12,
 * element count in bytes 14 to 17, name length in bytes 18 and 19, and the name text from offset
 * 20.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Tables;
namespace Biff8Records
{
	internal class TableStyleRecord : RecordBase
	{
		internal TableStyleRecord(TableStyle tableStyle)
		{
			method_2(2191);
			method_0(20);
			if (tableStyle.Name != null)
			{
				method_0((short)(Length + tableStyle.Name.Length * 2));
			}
			byte_0 = new byte[(int)Length];
			byte_0[0] = 143;
			byte_0[1] = 8;
			// Flag bits: 2 when method_2() is true, 4 when method_4() is true.
			byte b = 0;
			if (tableStyle.method_2())
			{
				b = (byte)(b | 2u);
			}
			if (tableStyle.method_4())
			{
				b = (byte)(b | 4u);
			}
			byte_0[12] = b;
			TableStyleElementCollection tableStyleElements = tableStyle.TableStyleElements;
			Array.Copy(BitConverter.GetBytes(tableStyleElements.Count), 0, byte_0, 14, 4);
			int offset = 20;
			if (tableStyle.Name != null)
			{
				Array.Copy(BitConverter.GetBytes(tableStyle.Name.Length), 0, byte_0, 18, 2);
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes(tableStyle.Name);
				Array.Copy(bytes, 0, byte_0, offset, bytes.Length);
			}
		}
	}
}
