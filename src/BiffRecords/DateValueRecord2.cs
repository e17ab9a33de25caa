/*
 * Builds a code-25 date record of eight bytes: a two-byte year and month, then one byte each for
 * day, hour, minute and second, with no flag bytes.
 */
using System;
namespace BiffRecords
{
	internal class DateValueRecord2 : BinaryRecord
	{
		internal DateValueRecord2(object value)
		{
			this.Code = 25;
			this.ExtraBytes = new byte[8];
			DateTime dateTime = (DateTime)value;
			Array.Copy(BitConverter.GetBytes(dateTime.Year), 0, this.ExtraBytes, 0, 2);
			Array.Copy(BitConverter.GetBytes(dateTime.Month), 0, this.ExtraBytes, 2, 2);
			Array.Copy(BitConverter.GetBytes(dateTime.Day), 0, this.ExtraBytes, 4, 1);
			Array.Copy(BitConverter.GetBytes(dateTime.Hour), 0, this.ExtraBytes, 5, 1);
			Array.Copy(BitConverter.GetBytes(dateTime.Minute), 0, this.ExtraBytes, 6, 1);
			Array.Copy(BitConverter.GetBytes(dateTime.Second), 0, this.ExtraBytes, 7, 1);
		}
	}
}
