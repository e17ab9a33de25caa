/*
 * Places 16 GUID bytes after four zero bytes in a 20-byte payload.
 */
using System;
namespace BiffRecords
{
	internal class GuidDataRecord : BinaryRecord
	{
		internal GuidDataRecord(byte[] guidBytes)
		{
			Code = 1146;
			ExtraBytes = new byte[20];
			Array.Copy(guidBytes, 0, ExtraBytes, 4, 16);
		}
	}
}
