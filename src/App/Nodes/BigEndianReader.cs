using System;
using System.IO;

namespace App.Nodes
{
	/// <summary>
	/// Reads the big-endian numbers of font tables from a stream.
	/// </summary>
	internal class BigEndianReader
	{
		private Stream stream;

		internal BigEndianReader(Stream stream)
		{
			this.stream = stream;
		}

		internal Stream GetStream()
		{
			return this.stream;
		}

		internal byte ReadByte()
		{
			int value = this.stream.ReadByte();
			if (value < 0)
			{
				throw new EndOfStreamException();
			}
			return (byte)value;
		}

		internal byte[] ReadByteArray(int count)
		{
			byte[] bytes = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = this.stream.Read(bytes, read, count - read);
				if (n <= 0)
				{
					throw new EndOfStreamException();
				}
				read += n;
			}
			return bytes;
		}

		internal int ReadBigEndianInt32()
		{
			byte[] bytes = this.ReadByteArray(4);
			return (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
		}

		internal ushort ReadBigEndianUInt16()
		{
			byte[] bytes = this.ReadByteArray(2);
			return (ushort)((bytes[0] << 8) | bytes[1]);
		}

		internal short ReadBigEndianInt16()
		{
			return (short)this.ReadBigEndianUInt16();
		}
	}
}
