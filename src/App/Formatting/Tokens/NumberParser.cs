using System;
using System.IO;
using System.Text;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Content sniffers used by file format detection.
	/// </summary>
	internal class NumberParser
	{
		/// <summary>
		/// Copies the rest of source, from its position, into destination.
		/// </summary>
		internal static void smethod_3(Stream source, Stream destination)
		{
			byte[] buffer = new byte[4096];
			int count;
			while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				destination.Write(buffer, 0, count);
			}
		}

		/// <summary>
		/// Tells markup text from its first 4096 bytes, read from the stream's position: 1 for an
		/// XML spreadsheet (a Workbook element or the office spreadsheet namespace), 2 for HTML (an
		/// html, table or doctype html tag), 0 for anything else. A byte order mark picks UTF-8 or
		/// UTF-16; without one, UTF-16 is taken when the second byte is zero. signature holds the
		/// first 8 bytes, reader is the reader they were read with.
		/// </summary>
		internal static int smethod_6(Stream stream, BinaryReader reader, long signature)
		{
			byte[] head = new byte[4096];
			int length = 0;
			int count;
			while (length < head.Length && (count = stream.Read(head, length, head.Length - length)) > 0)
			{
				length += count;
			}
			Encoding encoding = Encoding.UTF8;
			int start = 0;
			if (length >= 3 && head[0] == 0xEF && head[1] == 0xBB && head[2] == 0xBF)
			{
				start = 3;
			}
			else if (length >= 2 && head[0] == 0xFF && head[1] == 0xFE)
			{
				encoding = Encoding.Unicode;
				start = 2;
			}
			else if (length >= 2 && head[0] == 0xFE && head[1] == 0xFF)
			{
				encoding = Encoding.BigEndianUnicode;
				start = 2;
			}
			else if (length >= 2 && head[1] == 0)
			{
				encoding = Encoding.Unicode;
			}
			string text = encoding.GetString(head, start, length - start).TrimStart().ToLowerInvariant();
			if (!text.StartsWith("<"))
			{
				return 0;
			}
			if (text.IndexOf("urn:schemas-microsoft-com:office:spreadsheet", StringComparison.Ordinal) != -1 || text.IndexOf("<workbook", StringComparison.Ordinal) != -1 || text.IndexOf("<ss:workbook", StringComparison.Ordinal) != -1)
			{
				return 1;
			}
			if (text.IndexOf("<html", StringComparison.Ordinal) != -1 || text.IndexOf("<table", StringComparison.Ordinal) != -1 || text.IndexOf("<!doctype html", StringComparison.Ordinal) != -1)
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// True when the data starts with the compound file signature D0 CF 11 E0 A1 B1 1A E1.
		/// </summary>
		internal static bool smethod_7(byte[] data)
		{
			byte[] signature = new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
			if (data == null || data.Length < signature.Length)
			{
				return false;
			}
			for (int i = 0; i < signature.Length; i++)
			{
				if (data[i] != signature[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
