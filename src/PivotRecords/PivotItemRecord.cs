/*
 * Fills record 256, a fixed 20-byte item entry. The constructor allocates the buffer so Populate
 * only writes into it. Populate sets the flags, two single bytes, the sort and top-list data
 * fields, and the number format. It marks offsets 10 and 11 with 0xFF and leaves bytes 12 to 19
 * zero.
 */
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;
using System;

namespace PivotRecords
{
	internal class PivotItemRecord : RecordBase
	{
		internal PivotItemRecord()
		{
			SetCode(256);
			SetLength(20);
			this.recordData = new byte[(int)this.Length];
		}

		internal void Populate(PivotItemData itemData)
		{
			Array.Copy(BitConverter.GetBytes(itemData.flags), 0, this.recordData, 0, 2);
			this.recordData[2] = itemData.byte_0;
			this.recordData[3] = itemData.byte_1;
			// All bytes BitConverter returns for each data-field value are copied. Offsets 4 and 6
			// each leave room for two.
			Array.Copy(BitConverter.GetBytes(itemData.GetSortDataField()), 0, this.recordData, 4, 2);
			Array.Copy(BitConverter.GetBytes(itemData.GetTopListDataField()), 0, this.recordData, 6, 2);
			Array.Copy(BitConverter.GetBytes(itemData.numberFormatIndex), 0, this.recordData, 8, 2);
			// These two 0xFF bytes follow the number format at offsets 8 and 9.
			this.recordData[10] = byte.MaxValue;
			this.recordData[11] = byte.MaxValue;
		}
	}
}
