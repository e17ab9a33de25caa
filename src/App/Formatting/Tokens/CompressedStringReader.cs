using System;
using System.Text;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Text stored compressed: one byte a character, the low byte of its UTF-16 code.
	/// </summary>
	internal class CompressedStringReader
	{
		/// <summary>
		/// Writes text at offset behind its option byte, compressed (0) when every character fits
		/// one byte, else as UTF-16 (1); gives the bytes written.
		/// </summary>
		internal static int WriteString(byte[] buffer, int offset, string text)
		{
			if (NumberParser.IsCompressible(text))
			{
				buffer[offset] = 0;
				for (int i = 0; i < text.Length; i++)
				{
					buffer[offset + 1 + i] = (byte)text[i];
				}
				return 1 + text.Length;
			}
			buffer[offset] = 1;
			byte[] bytes = Encoding.Unicode.GetBytes(text);
			Array.Copy(bytes, 0, buffer, offset + 1, bytes.Length);
			return 1 + bytes.Length;
		}

		/// <summary>
		/// The characters of count compressed bytes from offset.
		/// </summary>
		internal static string ReadCompressed(byte[] data, int offset, int count)
		{
			StringBuilder builder = new StringBuilder(count);
			for (int i = 0; i < count; i++)
			{
				builder.Append((char)data[offset + i]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// The text at offset: its length in two bytes, an option byte (0 compressed, 1 UTF-16),
		/// then its characters.
		/// </summary>
		internal static string ReadString(byte[] data, int offset)
		{
			int length = BitConverter.ToUInt16(data, offset);
			if (length == 0)
			{
				return "";
			}
			if (data[offset + 2] == 0)
			{
				return ReadCompressed(data, offset + 3, length);
			}
			return Encoding.Unicode.GetString(data, offset + 3, length * 2);
		}
	}
}
