/*
 * Fills a data-field record with code 197, and the buffer only exists once Populate runs. It
 * writes six 16-bit values into bytes 0 to 11, taken from the field's BaseIndex, function, display
 * format, base field, base item and number format. After them comes either a 0xFFFF marker or a
 * length-prefixed encoded name.
 */
using App.Formatting.Tokens;
using RangeModels;
using Biff8Records;
using System;

namespace PivotRecords
{
	internal class PivotDataFieldRecord : RecordBase
	{
		internal PivotDataFieldRecord()
		{
			SetCode(197);
		}

		internal void Populate(PivotDataFieldData dataField)
		{
			// The name bytes are counted only when caption is set, although the written text
			// comes from Name.
			SetLength((short)(14 + ((dataField.caption == null) ? 0 : NumberParser.GetStoredLength(dataField.Name))));
			this.recordData = new byte[(int)this.Length];
			int offset = 0;
			// BaseIndex is truncated to 16 bits, so indexes above 32767 wrap.
			Array.Copy(BitConverter.GetBytes((short)dataField.field.BaseIndex), 0, this.recordData, 0, 2);
			Array.Copy(BitConverter.GetBytes((short)dataField.function), 0, this.recordData, 2, 2);
			Array.Copy(BitConverter.GetBytes((ushort)dataField.displayFormat), 0, this.recordData, 4, 2);
			Array.Copy(BitConverter.GetBytes((short)dataField.baseField), 0, this.recordData, 6, 2);
			Array.Copy(BitConverter.GetBytes((short)dataField.baseItem), 0, this.recordData, 8, 2);
			Array.Copy(BitConverter.GetBytes(dataField.numberFormatIndex), 0, this.recordData, 10, 2);
			offset = 12;
			// With no caption the buffer is exactly 14 bytes, and the two 0xFF bytes fill offsets
			// 12 and 13.
			if (dataField.caption == null)
			{
				this.recordData[offset++] = byte.MaxValue;
				this.recordData[offset++] = byte.MaxValue;
				return;
			}
			string name = dataField.Name;
			// The prefix is the name's character count. The encoded text follows at offset 14.
			Array.Copy(BitConverter.GetBytes((short)name.Length), 0, this.recordData, offset, 2);
			offset += 2;
			offset += CompressedStringReader.WriteString(this.recordData, offset, name);
		}
	}
}
