using System;
using Aspose.Cells;

namespace Biff8Records
{
	/// <summary>
	/// The formatting of a conditional format rule as a DXFN: the flags of the parts it leaves
	/// alone, then the font block (colour, bold, italic, strikeout, underline) and the pattern
	/// block (a solid fill) for the parts the rule's style sets.
	/// </summary>
	internal class DifferentialFormat
	{
		private byte[] data;

		/// <summary>
		/// Builds the DXFN of style; a null style sets nothing.
		/// </summary>
		internal DifferentialFormat(Style style, Workbook workbook)
		{
			// Bits 0-21 say a part is left alone; bit 26 marks the font block, 29 the pattern block.
			uint flags = 0x003FFFFF;
			byte[] font = (style == null) ? null : GetFontBlock(style.Font);
			byte[] pattern = null;
			if (style != null && style.Pattern == BackgroundType.Solid)
			{
				// A solid fill gives its colour as the background colour; the pattern and that
				// colour are set.
				flags = flags & ~0x50000u | 0x20000000;
				pattern = new byte[4];
				pattern[1] = 1 << 2;
				int color = CellWriting.WorkbookWriter.GetColorIndex(workbook, style.ForegroundColor, 65);
				Array.Copy(BitConverter.GetBytes((ushort)(64 | color << 7)), 0, pattern, 2, 2);
			}
			if (font != null)
			{
				flags |= 0x04000000;
			}
			data = new byte[6 + (font == null ? 0 : font.Length) + (pattern == null ? 0 : pattern.Length)];
			Array.Copy(BitConverter.GetBytes(flags), 0, data, 0, 4);
			Array.Copy(BitConverter.GetBytes((ushort)0x8002), 0, data, 4, 2);
			int offset = 6;
			if (font != null)
			{
				font.CopyTo(data, offset);
				offset += font.Length;
			}
			if (pattern != null)
			{
				pattern.CopyTo(data, offset);
			}
		}

		internal int Length
		{
			get
			{
				return data.Length;
			}
		}

		internal byte[] Data
		{
			get
			{
				return data;
			}
		}

		/// <summary>
		/// The 118-byte font block, from the font's FONT record: no name or height, the style bits
		/// at 68, weight at 72, underline at 76, colour at 80, then whether the font style (italic
		/// and weight, set together as the font style of a rule is) and strikeout (88), underline
		/// (96) and weight (100) are left alone. Null when the font sets nothing.
		/// </summary>
		private static byte[] GetFontBlock(Font font)
		{
			FontRecord record = new FontRecord();
			record.WriteFont(font, FileFormatType.Default);
			byte[] source = record.Data;
			int style = source[2] & 2 | ((source[2] & 8) != 0 ? 0x80 : 0);
			int color = BitConverter.ToUInt16(source, 4);
			int weight = BitConverter.ToUInt16(source, 6);
			byte underline = source[10];
			bool styleSet = (style & 2) != 0 || weight != 400;
			if (style == 0 && weight == 400 && color == 32767 && underline == 0)
			{
				return null;
			}
			byte[] block = new byte[118];
			Array.Copy(BitConverter.GetBytes(-1), 0, block, 64, 4);
			block[68] = (byte)style;
			Array.Copy(BitConverter.GetBytes((ushort)weight), 0, block, 72, 2);
			block[76] = underline;
			Array.Copy(BitConverter.GetBytes(color == 32767 ? -1 : color), 0, block, 80, 4);
			block[88] = (byte)((styleSet ? 0 : 2) | (style & 0x80) ^ 0x80);
			block[92] = 1;
			block[96] = (byte)(underline == 0 ? 1 : 0);
			block[100] = (byte)(styleSet ? 0 : 1);
			block[104] = 1;
			Array.Copy(BitConverter.GetBytes(0x7FFFFFFF), 0, block, 112, 4);
			block[116] = 1;
			return block;
		}
	}
}
