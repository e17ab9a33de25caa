/*
 * Writes a caller-supplied payload after two zero bytes, splitting the output into code-60
 * continuation records whenever it exceeds one record's 8224-byte limit.
 */
using System;
using BiffStreams;

namespace Biff8Records
{
	internal class LargeDataRecord : RecordBase
	{
		internal LargeDataRecord()
		{
			base.SetCode(77);
		}

		internal void SetPayload(byte[] payload)
		{
			this.recordData = payload;
		}

		/// <summary>
		/// SetPayload must run first, because recordData is read without a null check. For example,
		/// a 20000-byte payload is written as a first record carrying 8222 bytes (8224 with the
		/// zero pair), then continuations of 8224 and 3554.
		/// </summary>
		internal override void WriteTo(RecordWriter writer)
		{
			byte[] header = new byte[6];
			header[0] = 77;
			if (this.recordData.Length + 2 <= 8224)
			{
				Array.Copy(BitConverter.GetBytes(this.recordData.Length + 2), 0, header, 2, 2);
				writer.WriteBytes(header);
				writer.WriteBytes(this.recordData);
				return;
			}
			Array.Copy(BitConverter.GetBytes(8224), 0, header, 2, 2);
			writer.WriteBytes(header);
			writer.WriteFirstBytes(this.recordData, 8222);
			int offset = 8222;
			header = new byte[4];
			header[0] = 60;
			while (offset < this.recordData.Length)
			{
				int remaining = this.recordData.Length - offset;
				if (remaining <= 8224)
				{
					Array.Copy(BitConverter.GetBytes(remaining), 0, header, 2, 2);
					writer.WriteBytes(header);
					writer.WriteByteRange(this.recordData, offset, remaining);
					offset += remaining;
				}
				else
				{
					Array.Copy(BitConverter.GetBytes(8224), 0, header, 2, 2);
					writer.WriteBytes(header);
					writer.WriteByteRange(this.recordData, offset, 8224);
					offset += 8224;
				}
			}
		}
	}
}
