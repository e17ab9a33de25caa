/*
 * Writes byte 0 as 8, a two-byte character count at offset 4 and UTF-16 characters from offset 6,
 * so a 3-character name takes 12 bytes.
 */
using System;
using System.Text;
namespace BiffRecords
{
	internal class PivotSourceNameRecord : BinaryRecord
	{
		internal PivotSourceNameRecord(string name)
		{
			Code = 1072;
			int num = 4 + name.Length * 2 + 2;
			ExtraBytes = new byte[num];
			ExtraBytes[0] = 8;
			Array.Copy(BitConverter.GetBytes(name.Length), 0, ExtraBytes, 4, 2);
			byte[] bytes = Encoding.Unicode.GetBytes(name);
			Array.Copy(bytes, 0, ExtraBytes, 6, bytes.Length);
		}
	}
}
