using System;
using System.IO;

namespace BiffStreams
{
	/// <summary>
	/// Writes record bytes to a stream, numbers little-endian.
	/// </summary>
	internal class RecordWriter
	{
		private Stream stream;

		private byte[] buffer = new byte[4];

		internal RecordWriter(Stream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Writes the first count bytes of data.
		/// </summary>
		internal void WriteFirstBytes(byte[] data, int count)
		{
			stream.Write(data, 0, count);
		}

		internal void WriteByteRange(byte[] data, int offset, int count)
		{
			stream.Write(data, offset, count);
		}

		internal void WriteBytes(byte[] data)
		{
			stream.Write(data, 0, data.Length);
		}

		internal void WriteUInt32(uint value)
		{
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			buffer[2] = (byte)(value >> 16);
			buffer[3] = (byte)(value >> 24);
			stream.Write(buffer, 0, 4);
		}

		internal void WriteInt32(int value)
		{
			WriteUInt32((uint)value);
		}

		internal void WriteUInt16(ushort value)
		{
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			stream.Write(buffer, 0, 2);
		}

		internal void WriteInt16(short value)
		{
			WriteUInt16((ushort)value);
		}

		/// <summary>
		/// Writes the low two bytes of value.
		/// </summary>
		internal void WriteLowWord(int value)
		{
			WriteUInt16((ushort)value);
		}

		/// <summary>
		/// The position in the stream.
		/// </summary>
		internal long GetPosition()
		{
			return stream.Position;
		}
	}
}
