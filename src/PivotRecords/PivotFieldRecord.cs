/*
 * Serializes record 177 for one pivot field. The record starts with 8 bytes: area flags, the
 * subtotal count, the subtotal bits and the total item count. It ends with either a 0xFFFF marker
 * or a length-prefixed encoded caption.
 */
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;
using System;
using Aspose.Cells.Pivot;

namespace PivotRecords
{
	internal class PivotFieldRecord : RecordBase
	{
		internal PivotFieldRecord()
		{
			SetCode(177);
		}

		internal void Populate(PivotFieldData fieldData)
		{
			PivotField pivotField = fieldData.field;
			SetLength((short)(10 + NumberParser.GetStoredLength(fieldData.caption)));
			this.recordData = new byte[(int)this.Length];
			int itemCount = (pivotField.items == null) ? 0 : pivotField.items.Count;
			int offset = 0;
			// This count is written at offset 2 and is also added to the item total at offset 6.
			short extraItemCount = fieldData.GetSubtotalCount();
			// The flags start from the field's area value. Data fields also set bit 0x8.
			ushort flags = (ushort)pivotField.area;
			if (pivotField.IsDataField())
			{
				flags |= 8;
			}
			Array.Copy(BitConverter.GetBytes(flags), 0, this.recordData, offset, 2);
			Array.Copy(BitConverter.GetBytes(extraItemCount), 0, this.recordData, offset + 2, 2);
			Array.Copy(BitConverter.GetBytes(fieldData.subtotals), 0, this.recordData, offset + 4, 2);
			// A field without items reports 0 even when it has subtotals. Five items with two
			// subtotals report 7.
			Array.Copy(BitConverter.GetBytes((itemCount == 0) ? 0 : (itemCount + (int)extraItemCount)), 0, this.recordData, offset + 6, 2);
			offset += 8;
			// A null caption ends the record with 0xFF 0xFF at offsets 8 and 9.
			if (fieldData.caption == null)
			{
				this.recordData[offset++] = byte.MaxValue;
				this.recordData[offset++] = byte.MaxValue;
				return;
			}
			Array.Copy(BitConverter.GetBytes((short)fieldData.caption.Length), 0, this.recordData, offset, 2);
			offset += 2;
			offset += CompressedStringReader.WriteString(this.recordData, offset, fieldData.caption);
		}
	}
}
