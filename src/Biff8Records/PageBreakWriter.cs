/*
 * Writes PageBreakEntry items as records with code 255. Each record has a 2-byte header whose
 * first byte is the entry size 8, then 8 bytes per entry: 4 from streamPosition and 2 from
 * recordOffset, with the rest left zero. A list that fits in 8224 bytes goes out as one record; a
 * longer list is split.
 */
using System;
using BiffStreams;
using System.Collections;

namespace Biff8Records
{
	internal class PageBreakWriter : RecordBase
	{
		private short entrySize;

		internal PageBreakWriter()
		{
			SetCode(255);
			this.entrySize = 8;
		}

		internal void WritePageBreaks(RecordWriter writer, ArrayList entries)
		{
			// For example, 3 entries give 3*8+2 = 26 bytes, which is written as one record.
			int size = entries.Count*8 + 2;
			int offset = 0;
			if ((int)size <= 8224)
			{
				this.recordData = new byte[size];
				this.recordData[0] = (byte)this.entrySize;
				offset = 2;
				for (int i = 0; (int)i < entries.Count; i++)
				{
					PageBreakEntry entry = (PageBreakEntry)entries[i];
					Array.Copy(BitConverter.GetBytes(entry.streamPosition), 0, this.recordData, offset, 4);
					Array.Copy(BitConverter.GetBytes(entry.recordOffset), 0, this.recordData, offset + 4, 2);
					offset += 8;
				}
				writer.WriteInt16(this.GetCode());
				writer.WriteUInt16((ushort)size);
				writer.WriteFirstBytes(this.recordData, this.recordData.Length);
				return;
			}
			// On the splitting path, 8222/8 = 1027 entries go in each record, so a full chunk uses
			// an 8216-byte buffer.
			int entriesPerRecord = 8222 / (int)this.entrySize;
			size = entriesPerRecord * (int)this.entrySize;
			for (int j = 0; (int)j < entries.Count; j++)
			{
				if (j == 0)
				{
					this.recordData = new byte[size];
					this.recordData[0] = (byte)this.entrySize;
					offset = 2;
				}
				else if (j % entriesPerRecord == 0)
				{
					writer.WriteInt16(this.GetCode());
					writer.WriteUInt16((ushort)this.recordData.Length);
					writer.WriteFirstBytes(this.recordData, this.recordData.Length);
					// Each flush sizes the next buffer by what is left. For 1500 entries, the
					// first flush happens at j=1027, leaving 2+8*473 = 3786 bytes.
					int remainingSize = 2 + (int)this.entrySize*(entries.Count - j);
					if ((int)remainingSize <= 8224)
					{
						this.recordData = new byte[remainingSize];
					}
					else
					{
						this.recordData = new byte[size];
					}
					this.recordData[0] = (byte)this.entrySize;
					offset = 2;
				}
				PageBreakEntry entry2 = (PageBreakEntry)entries[j];
				Array.Copy(BitConverter.GetBytes(entry2.streamPosition), 0, this.recordData, offset, 4);
				Array.Copy(BitConverter.GetBytes(entry2.recordOffset), 0, this.recordData, offset + 4, 2);
				offset += 8;
			}
			// Writes the last chunk, which the loop has not flushed.
			if (offset != 2)
			{
				writer.WriteInt16(this.GetCode());
				writer.WriteUInt16((ushort)this.recordData.Length);
				writer.WriteFirstBytes(this.recordData, this.recordData.Length);
			}
		}
	}
}
