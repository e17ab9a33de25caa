/*
 * Writes record 2050 from a name entry. Bytes 0 and 1 repeat the code in little-endian order (2 +
 * 8 * 256 = 2050). They are followed by the entry's header bytes, the name's length and encoded
 * text, and a closing value.
 */
using App.Formatting.Tokens;
using RangeModels;
using System;

namespace PivotRecords
{
	internal class PivotFieldNameRecord : Biff8Records.RecordBase
	{
		internal PivotFieldNameRecord()
		{
			SetCode(2050);
		}

		internal void Populate(PivotNameData nameData)
		{
			string text = nameData.name;
			// The 20 fixed bytes are 2 for the code, 14 for the header, 2 for the count and 2 for
			// the closing value.
			SetLength((short)(20 + NumberParser.GetStoredLength(text)));
			this.recordData = new byte[(int)this.Length];
			this.recordData[0] = 2;
			this.recordData[1] = 8;
			// headerBytes must be at most 14 bytes long, or it overlaps the count written at
			// offset 16.
			Array.Copy(nameData.headerBytes, 0, this.recordData, 2, nameData.headerBytes.Length);
			Array.Copy(BitConverter.GetBytes((short)text.Length), 0, this.recordData, 16, 2);
			int offset = 18;
			// An empty name writes no text, so the closing value lands at offset 18.
			if (text.Length > 0)
			{
				offset += CompressedStringReader.WriteString(this.recordData, offset, text);
			}
			Array.Copy(BitConverter.GetBytes(nameData.closingWord), 0, this.recordData, offset, 2);
		}
	}
}
