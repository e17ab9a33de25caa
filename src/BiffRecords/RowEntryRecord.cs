/*
 * Builds a 5-byte record: the sheet index in the first four bytes, then a refresh-error flag byte
 * that is 1 when set and 0 otherwise.
 */
using System;
using App.Formatting.Tokens;
using App.Records;

namespace BiffRecords
{
	internal class RowEntryRecord : BinaryRecord
	{
		internal RowEntryRecord(int sheetIndex, bool refreshError)
		{
			this.Code = 363;
			this.ExtraBytes = new byte[5];
			Array.Copy(BitConverter.GetBytes(sheetIndex), 0, this.ExtraBytes, 0, 4);
			if (refreshError)
			{
				this.ExtraBytes[4] = 1;
				return;
			}
			this.ExtraBytes[4] = 0;
		}
	}
}
