/*
 * Writes the item id as four bytes at offset 4 of an 8-byte payload.
 */
using System;
namespace BiffRecords
{
	internal class ItemIdRecord : BinaryRecord
	{
		internal ItemIdRecord(int itemId)
		{
			Code = 1159;
			ExtraBytes = new byte[8];
			Array.Copy(BitConverter.GetBytes(itemId), 0, ExtraBytes, 4, 4);
		}
	}
}
