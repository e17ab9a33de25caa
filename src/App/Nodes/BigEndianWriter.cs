using System.IO;

namespace App.Nodes
{
	/// <summary>
	/// Writes the big-endian numbers of font tables to a stream.
	/// </summary>
	internal class BigEndianWriter
	{
		private Stream stream;

		internal BigEndianWriter(Stream stream)
		{
			this.stream = stream;
		}

		internal void WriteBigEndianUInt16(ushort value)
		{
			this.stream.WriteByte((byte)(value >> 8));
			this.stream.WriteByte((byte)value);
		}

		internal void WriteBigEndianInt16(short value)
		{
			this.WriteBigEndianUInt16((ushort)value);
		}
	}
}
