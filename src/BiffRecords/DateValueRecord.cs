/*
 * Builds a date cache value record. Its first eight bytes hold year and month as two bytes each,
 * then day, hour, minute and second as one byte each, all taken from the low-order BitConverter
 * bytes. An extended or hidden item switches the code from 25 to 32 and adds six bytes, with flag
 * bits 2 and 1 in byte 8.
 */
using System;
using RangeModels;
namespace BiffRecords
{
	internal class DateValueRecord : BinaryRecord
	{
		internal DateValueRecord(CacheItem item)
		{
			if (!item.IsExtended && !item.IsHidden)
			{
				this.Code = 25;
			}
			else
			{
				this.Code = 32;
			}
			short num = 8;
			if (item.IsExtended || item.IsHidden)
			{
				num += 6;
			}
			this.ExtraBytes = new byte[(int)num];
			DateTime dateTime = (DateTime)item.Value;
			int num2 = 0;
			Array.Copy(BitConverter.GetBytes(dateTime.Year), 0, this.ExtraBytes, num2, 2);
			num2 = 2;
			Array.Copy(BitConverter.GetBytes(dateTime.Month), 0, this.ExtraBytes, num2, 2);
			num2 = 4;
			Array.Copy(BitConverter.GetBytes(dateTime.Day), 0, this.ExtraBytes, num2, 1);
			num2 = 5;
			Array.Copy(BitConverter.GetBytes(dateTime.Hour), 0, this.ExtraBytes, num2, 1);
			num2 = 6;
			Array.Copy(BitConverter.GetBytes(dateTime.Minute), 0, this.ExtraBytes, num2, 1);
			num2 = 7;
			Array.Copy(BitConverter.GetBytes(dateTime.Second), 0, this.ExtraBytes, num2, 1);
			num2 = 8;
			if (item.IsExtended)
			{
				this.ExtraBytes[8] = 2;
			}
			if (item.IsHidden)
			{
				this.ExtraBytes[num2] |= 1;
			}
		}
	}
}
