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
		internal void method_1(byte[] data, int count)
		{
			stream.Write(data, 0, count);
		}

		internal void method_2(byte[] data, int offset, int count)
		{
			stream.Write(data, offset, count);
		}

		internal void method_3(byte[] data)
		{
			stream.Write(data, 0, data.Length);
		}

		internal void method_4(uint value)
		{
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			buffer[2] = (byte)(value >> 16);
			buffer[3] = (byte)(value >> 24);
			stream.Write(buffer, 0, 4);
		}

		internal void method_5(int value)
		{
			method_4((uint)value);
		}

		internal void method_6(ushort value)
		{
			buffer[0] = (byte)value;
			buffer[1] = (byte)(value >> 8);
			stream.Write(buffer, 0, 2);
		}

		internal void method_7(short value)
		{
			method_6((ushort)value);
		}

		/// <summary>
		/// Writes the low two bytes of value.
		/// </summary>
		internal void method_8(int value)
		{
			method_6((ushort)value);
		}

		/// <summary>
		/// The position in the stream.
		/// </summary>
		internal long method_10()
		{
			return stream.Position;
		}
	}
}
