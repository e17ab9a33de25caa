using System.IO;

namespace Packets
{
	internal class PacketBuffer
	{
		private bool hasHighBytes;

		private byte[] data;

		private int[] words;

		/// <summary>
		/// Sets the flag if any byte is between 129 and 191. The array is kept by reference, not
		/// copied.
		/// </summary>
		internal PacketBuffer(byte[] bytes)
		{
			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] > 128 && bytes[i] < 192)
				{
					hasHighBytes = true;
					break;
				}
			}
			data = bytes;
		}

		/// <summary>
		/// Buffers shorter than 16 bytes are left unchanged. Byte 3 is checked before the loop
		/// overwrites bytes 0 to 9 with 3 or 54.
		/// </summary>
		internal void WriteHeader(int marker, int seed, bool flag)
		{
			if (data.Length < 16)
			{
				return;
			}
			if (data[3] == marker)
			{
				data[15] = (byte)ComputeCode(seed);
			}
			for (int i = 0; i < 10; i++)
			{
				data[i] = (flag ? ((byte)3) : ((byte)54));
			}
		}

		/// <summary>
		/// For example, 20 gives 410, and the byte cast at line 70 stores 154.
		/// </summary>
		internal int ComputeCode(int value)
		{
			return value * value + 10;
		}

		/// <summary>
		/// The chunk is always copied into words. The call returns true only for a chunk of exactly
		/// 65535 bytes. The default profile 48 becomes 255.
		/// </summary>
		internal bool WriteChunk(MemoryStream stream, byte[] chunk, int size)
		{
			if (size > 100)
			{
				hasHighBytes = !hasHighBytes;
			}
			if (stream != null && stream.CanWrite)
			{
				stream.Write(chunk, 0, chunk.Length);
			}
			words = new int[chunk.Length];
			for (int i = 0; i < chunk.Length; i++)
			{
				words[i] = chunk[i];
			}
			if (StaticConfig.GetProfile() == 48)
			{
				StaticConfig.SetProfile(255);
			}
			return chunk.Length == 65535;
		}

		internal bool GetHasHighBytes()
		{
			return hasHighBytes;
		}

		internal void SetHasHighBytes(bool value)
		{
			hasHighBytes = value;
		}

		internal int[] GetWords()
		{
			return words;
		}
	}
}
