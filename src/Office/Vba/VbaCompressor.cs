using System;
using System.IO;

namespace Office.Vba
{
	/// <summary>
	/// The run-length compression of a project's dir and module streams: a signature byte 1, then
	/// chunks of at most 4096 source bytes, each behind a 2-byte header; a chunk is a run of flag
	/// bytes, each telling for the 8 tokens after it which are literal bytes and which 2-byte copies
	/// of earlier bytes of the chunk.
	/// </summary>
	internal class VbaCompressor
	{
		private const int ChunkSize = 4096;

		/// <summary>
		/// Compresses what the stream holds from the position given to its end.
		/// </summary>
		internal static Stream Compress(Stream input, int start)
		{
			input.Seek(start, SeekOrigin.Begin);
			MemoryStream source = new MemoryStream();
			input.CopyTo(source);
			byte[] data = source.ToArray();
			MemoryStream output = new MemoryStream();
			output.WriteByte(1);
			for (int chunkStart = 0; chunkStart < data.Length; chunkStart += ChunkSize)
			{
				int chunkEnd = Math.Min(chunkStart + ChunkSize, data.Length);
				byte[] tokens = CompressChunk(data, chunkStart, chunkEnd);
				if (tokens.Length > ChunkSize)
				{
					// A raw chunk: header size 4095, no compressed flag, 4096 bytes padded with zeros.
					output.WriteByte(0xff);
					output.WriteByte(0x3f);
					byte[] raw = new byte[ChunkSize];
					Array.Copy(data, chunkStart, raw, 0, chunkEnd - chunkStart);
					output.Write(raw, 0, raw.Length);
				}
				else
				{
					// The header holds the chunk size less 3, the signature 3 and the compressed flag.
					int header = (tokens.Length - 1) | 0xb000;
					output.WriteByte((byte)header);
					output.WriteByte((byte)(header >> 8));
					output.Write(tokens, 0, tokens.Length);
				}
			}
			output.Position = 0L;
			return output;
		}

		/// <summary>
		/// The token sequences of one chunk. A copy token gives the offset back less 1 in its high
		/// bits and the length less 3 in the low ones; the split takes as many bits for the offset
		/// as the bytes already in the chunk need, at least 4.
		/// </summary>
		private static byte[] CompressChunk(byte[] data, int chunkStart, int chunkEnd)
		{
			MemoryStream tokens = new MemoryStream();
			int position = chunkStart;
			while (position < chunkEnd)
			{
				long flagPosition = tokens.Position;
				tokens.WriteByte(0);
				int flags = 0;
				for (int i = 0; i < 8 && position < chunkEnd; i++)
				{
					int difference = position - chunkStart;
					int bitCount = 4;
					while ((1 << bitCount) < difference)
					{
						bitCount++;
					}
					int maxLength = (0xffff >> bitCount) + 3;
					int bestLength = 0;
					int bestOffset = 0;
					for (int candidate = position - 1; candidate >= chunkStart; candidate--)
					{
						int length = 0;
						while (length < maxLength && position + length < chunkEnd && data[candidate + length] == data[position + length])
						{
							length++;
						}
						if (length > bestLength)
						{
							bestLength = length;
							bestOffset = position - candidate;
						}
					}
					if (bestLength >= 3)
					{
						int token = ((bestOffset - 1) << (16 - bitCount)) | (bestLength - 3);
						tokens.WriteByte((byte)token);
						tokens.WriteByte((byte)(token >> 8));
						flags |= 1 << i;
						position += bestLength;
					}
					else
					{
						tokens.WriteByte(data[position]);
						position++;
					}
				}
				long end = tokens.Position;
				tokens.Position = flagPosition;
				tokens.WriteByte((byte)flags);
				tokens.Position = end;
			}
			return tokens.ToArray();
		}
	}
}
