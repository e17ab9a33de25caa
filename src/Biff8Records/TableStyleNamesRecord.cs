/*
 * Builds a buffer of 20 header bytes followed by the UTF-16 text of the collection's method_0()
 * and method_2() strings, each present string adding two bytes per character.
 */
using System;
using Aspose.Cells;
using Aspose.Cells.Tables;
namespace Biff8Records
{
	internal class TableStyleNamesRecord : RecordBase
	{
		internal TableStyleNamesRecord(TableStyleCollection tableStyles)
		{
			method_2(2190);
			method_0(20);
			if (tableStyles.method_0() != null)
			{
				method_0((short)(Length + tableStyles.method_0().Length * 2));
			}
			if (tableStyles.method_2() != null)
			{
				method_0((short)(Length + tableStyles.method_2().Length * 2));
			}
			byte_0 = new byte[(int)Length];
			byte_0[0] = 142;
			byte_0[1] = 8;
			byte_0[12] = 145;
			int offset = 20;
			// Character counts go in bytes 16 and 18, and the texts follow back to back from
			// offset 20, so when the first string is null the second starts at 20.
			if (tableStyles.method_0() != null)
			{
				byte_0[16] = (byte)tableStyles.method_0().Length;
				byte[] bytes = System.Text.Encoding.Unicode.GetBytes(tableStyles.method_0());
				Array.Copy(bytes, 0, byte_0, offset, bytes.Length);
				offset += bytes.Length;
			}
			if (tableStyles.method_2() != null)
			{
				byte_0[18] = (byte)tableStyles.method_2().Length;
				byte[] bytes2 = System.Text.Encoding.Unicode.GetBytes(tableStyles.method_2());
				Array.Copy(bytes2, 0, byte_0, offset, bytes2.Length);
			}
		}
	}
}
