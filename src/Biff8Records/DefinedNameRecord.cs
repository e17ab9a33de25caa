/*
 * Serializes a defined name in two passes: the constructor first adds up the byte size of each
 * part the name carries, then allocates recordData at that size. It then writes a 14-byte header,
 * followed by the name text, the token bytes and the optional custom menu, description, help topic
 * and status bar strings, in that order. Both passes must visit the same parts with the same size
 * rules, or the final offset will not land on Length.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
namespace Biff8Records
{
	internal class DefinedNameRecord : RecordBase
	{
		internal DefinedNameRecord(Name name)
		{
			SetCode(24);
			string text = name.Text;
			// Fourteen header bytes come first, and each part adds to this. Example: a
			// non-built-in compressible name "Total" with a nine-byte token array and no optional
			// strings gives 14 + 7 + 6 = 27.
			SetLength(14);
			if (name.GetParsedTokens() != null)
			{
				// The first two token bytes go into the header at offset 4, so only the rest of
				// the array is counted here.
				SetLength((short)(Length + (name.GetParsedTokens().Length - 2)));
			}
			if (name.Type == DefinedNameKind.BuiltIn)
			{
				SetLength((short)(Length + 2));
			}
			else
			{
				// One flag byte plus one byte per character when IsCompressible holds, otherwise
				// two per character; this relies on GetStoredBytes returning exactly text.Length
				// bytes in the first case, which is what the flag byte written later tests.
				SetLength((short)(Length + (NumberParser.IsCompressible(name.Text) ? (1 + name.Text.Length) : (1 + name.Text.Length * 2))));
			}
			if (name.GetCustomMenuText() != null)
			{
				SetLength((short)(Length + (NumberParser.IsCompressible(name.GetCustomMenuText()) ? (1 + name.GetCustomMenuText().Length) : (1 + name.GetCustomMenuText().Length * 2))));
			}
			if (name.GetDescriptionText() != null)
			{
				SetLength((short)(Length + (NumberParser.IsCompressible(name.GetDescriptionText()) ? (1 + name.GetDescriptionText().Length) : (1 + name.GetDescriptionText().Length * 2))));
			}
			if (name.GetHelpTopic() != null)
			{
				SetLength((short)(Length + (NumberParser.IsCompressible(name.GetHelpTopic()) ? (1 + name.GetHelpTopic().Length) : (1 + name.GetHelpTopic().Length * 2))));
			}
			if (name.GetStatusBarText() != null)
			{
				SetLength((short)(Length + (NumberParser.IsCompressible(name.GetStatusBarText()) ? (1 + name.GetStatusBarText().Length) : (1 + name.GetStatusBarText().Length * 2))));
			}
			recordData = new byte[(int)Length];
			Array.Copy(BitConverter.GetBytes(name.GetOptionFlags()), recordData, 2);
			recordData[2] = name.GetKeyboardShortcut();
			if (name.Type == DefinedNameKind.BuiltIn)
			{
				recordData[3] = 1;
			}
			else
			{
				recordData[3] = (byte)name.Text.Length;
			}
			if (name.GetParsedTokens() != null)
			{
				Array.Copy(name.GetParsedTokens(), 0, recordData, 4, 2);
			}
			// Bytes 6 and 7 stay zero, and bytes 10 to 13 hold the character counts of the four
			// optional strings, zero when a string is absent.
			Array.Copy(BitConverter.GetBytes(name.SheetIndex), 0, recordData, 8, 2);
			recordData[10] = (byte)((name.GetCustomMenuText() != null) ? name.GetCustomMenuText().Length : 0);
			recordData[11] = (byte)((name.GetDescriptionText() != null) ? name.GetDescriptionText().Length : 0);
			recordData[12] = (byte)((name.GetHelpTopic() != null) ? name.GetHelpTopic().Length : 0);
			recordData[13] = (byte)((name.GetStatusBarText() != null) ? name.GetStatusBarText().Length : 0);
			int offset = 14;
			// A built-in name takes two bytes: byte 14 stays zero as its flag and byte 15 holds
			// the built-in index.
			if (name.Type == DefinedNameKind.BuiltIn)
			{
				recordData[15] = name.GetBuiltInIndex();
				offset = 16;
			}
			else
			{
				text = name.Text;
				if (text != "")
				{
					byte[] array = NumberParser.GetStoredBytes(text);
					recordData[offset++] = (byte)((array.Length == text.Length) ? 0u : 1u);
					Array.Copy(array, 0, recordData, offset, array.Length);
					offset += array.Length;
				}
				else
				{
					// An empty name still gets its flag byte, matching the one byte counted for it
					// above.
					recordData[offset++] = 0;
				}
			}
			if (name.GetParsedTokens() != null)
			{
				Array.Copy(name.GetParsedTokens(), 2, recordData, offset, name.GetParsedTokens().Length - 2);
				offset += name.GetParsedTokens().Length - 2;
			}
			if (name.GetCustomMenuText() != null)
			{
				text = name.GetCustomMenuText();
				byte[] array2 = NumberParser.GetStoredBytes(text);
				recordData[offset++] = (byte)((array2.Length == text.Length) ? 0u : 1u);
				Array.Copy(array2, 0, recordData, offset, array2.Length);
				offset += array2.Length;
			}
			if (name.GetDescriptionText() != null)
			{
				text = name.GetDescriptionText();
				byte[] array3 = NumberParser.GetStoredBytes(text);
				recordData[offset++] = (byte)((array3.Length == text.Length) ? 0u : 1u);
				Array.Copy(array3, 0, recordData, offset, array3.Length);
				offset += array3.Length;
			}
			if (name.GetHelpTopic() != null)
			{
				text = name.GetHelpTopic();
				byte[] array4 = NumberParser.GetStoredBytes(text);
				recordData[offset++] = (byte)((array4.Length == text.Length) ? 0u : 1u);
				Array.Copy(array4, 0, recordData, offset, array4.Length);
				offset += array4.Length;
			}
			if (name.GetStatusBarText() != null)
			{
				text = name.GetStatusBarText();
				byte[] array5 = NumberParser.GetStoredBytes(text);
				recordData[offset++] = (byte)((array5.Length == text.Length) ? 0u : 1u);
				Array.Copy(array5, 0, recordData, offset, array5.Length);
				offset += array5.Length;
			}
		}
	}
}
