/*
 * Serializes an Aspose.Cells.Font into the payload of a record with code 49. WriteFont sizes the
 * buffer from the name, then writes the size in twips, style flags, color index, weight, script
 * kind, underline, family and charset at fixed offsets. GetColorIndex maps the font color to a
 * palette index. When the palette has no match, WriteFont returns a RowMetadata holding the exact
 * color under FontColor, and otherwise it returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Text;
using System.Runtime.Remoting;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Web.SessionState;
using Microsoft.CSharp;
using Microsoft.VisualBasic;


namespace Biff8Records
{
	internal class FontRecord : RecordBase
	{
		internal FontRecord() => SetCode(49);
	
		private int GetColorIndex(Aspose.Cells.Font font, out bool found)
		{
			found = true;
			if (font.InternalColor.IsAutomatic())
			{
				// Automatic colors skip the palette search and report found as true.
				return 32767;
			}
			return font.InternalColor.GetNearestPaletteIndex(font.Sheets, 32767, out found);
		}
	
		[App.Helpers.EnabledAttribute(true)]
		internal App.Formatting.Tokens.RowMetadata WriteFont(Aspose.Cells.Font font, Aspose.Cells.FileFormatType fileFormat)
		{
			App.Formatting.Tokens.RowMetadata properties = null;
			// Convert the font name to an array of bytes.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(font.Name);
			int nameLength = font.Name.Length;
			// The payload is a 16-byte fixed header followed by the UTF-16 name, so "Arial" gives
			// 16+10=26 bytes with the name at offsets 16-25.
			SetLength((short)(16 + 2 * nameLength));
			recordData = new byte[Length];
			recordData[14] = (byte)nameLength;
			recordData[15] = 1;
			// Copy an array to another array.
			System.Array.Copy( bytes, 0, recordData, 16, 2 * nameLength);
			// Copy an array to another array.
			System.Array.Copy( System.BitConverter.GetBytes((short)font.GetSizeInTwips()), 0, recordData, 0, 2);
			// Bold sets bit value 1, italic sets 2 and strikeout sets 8, so a bold italic font
			// stores 3.
			ushort flags = 0;
			if (font.IsBold)
			{
				flags |= 1;
			}
			if (font.IsItalic)
			{
				flags |= 2;
			}
			if (font.IsStrikeout)
			{
				flags |= 8;
			}
			// Copy an array to another array.
			System.Array.Copy( System.BitConverter.GetBytes(flags), 0, recordData, 2, 2);
			bool colorFound = true;
			int colorIndex = GetColorIndex(font, out colorFound);
			// Bytes 255 and 127 read little-endian give 32767, the same value GetColorIndex
			// returns for an automatic color.
			if (colorIndex == -1)
			{
				recordData[4] = 255;
				recordData[5] = 127;
			}
			else
			{
				// Copy an array to another array.
				System.Array.Copy( System.BitConverter.GetBytes((ushort)colorIndex), 0, recordData, 4, 2);
			}
			if (!colorFound)
			{
				if (properties == null)
				{
					properties = new App.Formatting.Tokens.RowMetadata();
				}
				properties.Add(App.Formatting.Tokens.FontPropertyKey.FontColor, font.InternalColor);
			}
			// Copy an array to another array.
			System.Array.Copy( System.BitConverter.GetBytes((short)font.Weight), 0, recordData, 6, 2);
			// Copy an array to another array.
			System.Array.Copy( System.BitConverter.GetBytes((short)font.GetScriptKind()), 0, recordData, 8, 2);
			// Any other underline value leaves byte 10 at 0.
			switch (font.Underline)
			{
				case Aspose.Cells.FontUnderlineType.Single:
				{
					recordData[10] = 1;
					break;
				}
				case Aspose.Cells.FontUnderlineType.Double:
				{
					recordData[10] = 2;
					break;
				}
				case Aspose.Cells.FontUnderlineType.Accounting:
				{
					recordData[10] = 33;
					break;
				}
				case Aspose.Cells.FontUnderlineType.DoubleAccounting:
				{
					recordData[10] = 34;
					break;
				}
			}
			recordData[11] = font.GetFamily();
			// Store the charset.
			recordData[12] = (byte)font.Charset;
			recordData[13] = 0;
			return properties;
		}
	}
}
