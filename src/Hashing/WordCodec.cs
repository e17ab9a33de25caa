/*
 * Static helpers for packing bytes into words and comparing byte runs.
 */
namespace Hashing;


internal class WordCodec
{
	private WordCodec()
	{
	}

	/// <summary>
	/// Packs bytes little-endian from any byte position; byteOffset 6 starts at word 1, bits 16–23.
	/// Each lane is cleared before the OR, so leftover bytes cannot mix in.
	/// </summary>
	public static void CopyBytesToWords(uint[] words, uint byteOffset, byte[] source, uint sourceOffset, uint count)
	{
		uint wordIndex = byteOffset / 4;
		int byteIndex = (int)(byteOffset % 4);
		for (int i = 0; i < count; i++)
		{
			words[wordIndex] &= ~(255u << byteIndex * 8);
			words[wordIndex] |= (uint)source[sourceOffset + i] << byteIndex * 8;
			if (++byteIndex == 4)
			{
				wordIndex += 1;
				byteIndex = 0;
			}
		}
	}

	/// <summary>
	/// Compares only the first length bytes; a length of 0 gives true.
	/// </summary>
	public static bool BytesEqual(byte[] first, byte[] second, uint length)
	{
		for (int i = 0; i < length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}
}
