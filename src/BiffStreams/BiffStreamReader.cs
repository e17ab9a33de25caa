using System.IO;

namespace BiffStreams
{
	/// <summary>
	/// Reads the record headers of a BIFF workbook stream: 16-bit little-endian ids and lengths.
	/// </summary>
	internal class BiffStreamReader
	{
		private MemoryStream stream;

		internal BiffStreamReader(MemoryStream stream)
		{
			this.stream = stream;
		}

		/// <summary>
		/// Reads the next two bytes into buffer and returns them as an unsigned 16-bit value; -1
		/// when fewer than two bytes are left.
		/// </summary>
		internal int ReadUInt16(byte[] buffer)
		{
			if (stream.Read(buffer, 0, 2) < 2)
			{
				return -1;
			}
			return buffer[0] | (buffer[1] << 8);
		}

		/// <summary>
		/// Skips count bytes.
		/// </summary>
		internal void Skip(int count)
		{
			stream.Seek(count, SeekOrigin.Current);
		}
	}
}
