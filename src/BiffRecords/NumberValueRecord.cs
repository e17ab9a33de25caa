/*
 * Builds a numeric cache value record of eight value bytes with code 21. An extended or hidden
 * item uses code 28 and gets six more bytes, with the flags in byte 8.
 */
using System;
using RangeModels;
namespace BiffRecords
{
	internal class NumberValueRecord : BinaryRecord
	{
		internal NumberValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 21;
			}
			else
			{
				this.Code = 28;
			}
			short num = 8;
			if (item.IsExtended || item.IsHidden)
			{
				num += 6;
			}
			this.ExtraBytes = new byte[(int)num];
			// An int is widened to double, so 5 is stored as 5.0. A value that is neither int nor
			// double is unboxed as long, and its bytes are copied without conversion.
			if (item.Value is int)
			{
				double num2 = (double)((int)item.Value);
				Array.Copy(BitConverter.GetBytes(num2), 0, this.ExtraBytes, 0, 8);
			}
			else
			{
				if (item.Value is double)
				{
					Array.Copy(BitConverter.GetBytes((double)item.Value), 0, this.ExtraBytes, 0, 8);
				}
				else
				{
					Array.Copy(BitConverter.GetBytes((long)item.Value), 0, this.ExtraBytes, 0, 8);
				}
			}
			if (item.IsExtended)
			{
				this.ExtraBytes[8] = 2;
			}
			if (item.IsHidden)
			{
				this.ExtraBytes[8] |= 1;
			}
		}
	}
}
