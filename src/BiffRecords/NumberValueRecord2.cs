/*
 * Builds a code-21 record holding the eight BitConverter bytes of the boxed double.
 */
using System;
namespace BiffRecords
{
	internal class NumberValueRecord2 : BinaryRecord
	{
		internal NumberValueRecord2(object value)
		{
			this.Code = 21;
			this.ExtraBytes = new byte[8];
			Array.Copy(BitConverter.GetBytes((double)value), 0, this.ExtraBytes, 0, 8);
		}
	}
}
