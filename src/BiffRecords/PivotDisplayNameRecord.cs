/*
 * Writes byte 0 as 8, the character count in two bytes at offset 4, then UTF-16 text from offset
 * 6, so "Sales" needs 16 bytes.
 */
using System;
using System.Text;
namespace BiffRecords
{
	internal class PivotDisplayNameRecord : BinaryRecord
	{
		internal PivotDisplayNameRecord(string name)
		{
			Code = 1081;
			int num = 4 + name.Length * 2 + 2;
			ExtraBytes = new byte[num];
			ExtraBytes[0] = 8;
			Array.Copy(BitConverter.GetBytes(name.Length), 0, ExtraBytes, 4, 2);
			byte[] bytes = Encoding.Unicode.GetBytes(name);
			Array.Copy(bytes, 0, ExtraBytes, 6, bytes.Length);
		}
	}
}
