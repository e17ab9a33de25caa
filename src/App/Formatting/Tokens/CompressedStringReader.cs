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
		/// The characters of count compressed bytes from offset.
		/// </summary>
		internal static string smethod_4(byte[] data, int offset, int count)
		{
			StringBuilder builder = new StringBuilder(count);
			for (int i = 0; i < count; i++)
			{
				builder.Append((char)data[offset + i]);
			}
			return builder.ToString();
		}
	}
}
