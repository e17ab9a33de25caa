using System.IO;

namespace App.Records
{
	/// <summary>
	/// Reads a part of binary records: each record is a variable-length type (one or two bytes),
	/// a variable-length size (one to four bytes), then that many bytes. Every byte of a
	/// variable-length number holds seven bits, low bits first; the top bit says another byte
	/// follows.
	/// </summary>
	internal class RecordReader
	{
		private Stream stream;

		internal RecordReader(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// The next record's type; the end of the part before a closing record is an error.
		/// </summary>
		internal int ReadRecordType()
		{
			return this.ReadVarInt(2);
		}

		internal int ReadRecordLength()
		{
			return this.ReadVarInt(4);
		}

		/// <summary>
		/// Skips count bytes forward.
		/// </summary>
		internal void Seek(long count)
		{
			if (this.stream.CanSeek)
			{
				this.stream.Seek(count, SeekOrigin.Current);
				return;
			}
			this.ReadBytes((int)count);
		}

		internal byte[] ReadBytes(int count)
		{
			byte[] data = new byte[count];
			int offset = 0;
			while (offset < count)
			{
				int read = this.stream.Read(data, offset, count - offset);
				if (read <= 0)
				{
					throw new EndOfStreamException("The record ends past the end of the part.");
				}
				offset += read;
			}
			return data;
		}

		private int ReadVarInt(int maxBytes)
		{
			int value = 0;
			for (int i = 0; i < maxBytes; i++)
			{
				int b = this.stream.ReadByte();
				if (b < 0)
				{
					throw new EndOfStreamException("The part ends inside a record header.");
				}
				value |= (b & 0x7F) << (7 * i);
				if ((b & 0x80) == 0)
				{
					break;
				}
			}
			return value;
		}
	}
}
