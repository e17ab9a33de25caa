/*
 * Builds a code-26 record holding the four BitConverter bytes of the boxed int.
 */
using System;
namespace BiffRecords
{
	internal class IntValueRecord : BinaryRecord
	{
		internal IntValueRecord(object value)
		{
			this.Code = 26;
			this.ExtraBytes = new byte[4];
			Array.Copy(BitConverter.GetBytes((int)value), 0, this.ExtraBytes, 0, 4);
		}
	}
}
