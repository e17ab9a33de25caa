/*
 * Handles one font code at the start of header/footer text, where the first character is the code
 * prefix and the second picks the action. A quoted name sets the font through the shared state.
 * Letter codes toggle bold, italic, strikeout, superscript, subscript and single or double
 * underline on the state's current font. K sets a theme or RGB color, and any other character
 * starts a point size. The code is then cut from the text and control returns to the line-break
 * handler.
 */
using System;
using System.Drawing;
using System.Globalization;
using Aspose.Cells;

namespace ArabicShaping
{
	internal class FontCodeToken : HeaderFooterCode
	{
		public FontCodeToken(HeaderFooterState state)
		{
			this.State = state;
		}

		public override ParseResult Parse(ref string text)
		{
			// Index 0 holds the prefix, so parsing starts at the second character; text must have
			// at least two characters or text[1] throws.
			int index = 1;
			switch (text[1])
			{
			case '"':
			{
				index++;
				int start = index;
				// E.g. "&\"Arial\"rest" gives start 2 and stops on the closing quote at 7, so the
				// font name is Arial and "rest" remains.
				while (index < text.Length && text[index] != '"')
				{
					index++;
				}
				if (index - start >= 0)
				{
					string fontName = text.Substring(start, index - start);
					this.State.SetFont(fontName);
				}
				// Without a closing quote the scan stops at text.Length; stepping back one keeps
				// Substring(index + 1) in range and leaves an empty remainder.
				if (index == text.Length)
				{
					index--;
				}
				break;
			}
			case 'B':
				if (this.State.currentFont.IsBold)
				{
					this.State.currentFont.IsBold = false;
				}
				else
				{
					this.State.currentFont.IsBold = true;
				}
				break;
			case 'E':
				if (this.State.currentFont.Underline == FontUnderlineType.Double)
				{
					this.State.currentFont.Underline = FontUnderlineType.None;
				}
				else
				{
					this.State.currentFont.Underline = FontUnderlineType.Double;
				}
				break;
			case 'I':
				if (this.State.currentFont.IsItalic)
				{
					this.State.currentFont.IsItalic = false;
				}
				else
				{
					this.State.currentFont.IsItalic = true;
				}
				break;
			case 'K':
				// K needs six characters after it: a two-digit theme index with a signed
				// four-character tint, or three two-digit hex pairs.
				if (index + 6 >= text.Length)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid font color of the page header/footer");
				}
				try
				{
					int red;
					int green;
					int blue;
					// A sign in the third character after K selects the theme form; e.g.
					// "&K03+050" gives theme 3 and tint 0.5 (50 / 100).
					if (text[index + 3] == '+' || text[index + 3] == '-')
					{
						int themeIndex = int.Parse(text.Substring(index + 1, 2));
						double tint = int.Parse(text.Substring(index + 3, 4)) / 100f;
						InternalColor internalColor = new InternalColor(false);
						internalColor.SetColor(ColorType.Theme, themeIndex);
						internalColor.Tint = tint;
						this.State.currentFont.InternalColor = internalColor;
					}
					else
					{
						// E.g. "&KFF0000" parses red 255, green 0, blue 0.
						red = int.Parse(text.Substring(index + 1, 2), NumberStyles.HexNumber);
						green = int.Parse(text.Substring(index + 3, 2), NumberStyles.HexNumber);
						blue = int.Parse(text.Substring(index + 5, 2), NumberStyles.HexNumber);
						this.State.currentFont.Color = Color.FromArgb(red, green, blue);
					}
				}
				catch
				{
					// Any parse failure sets the color to black instead of propagating.
					this.State.currentFont.Color = Color.FromArgb(0, 0, 0);
				}
				// The six color characters are skipped whether or not parsing succeeded.
				index += 6;
				break;
			case 'S':
				if (this.State.currentFont.IsStrikeout)
				{
					this.State.currentFont.IsStrikeout = false;
				}
				else
				{
					this.State.currentFont.IsStrikeout = true;
				}
				break;
			case 'U':
				if (this.State.currentFont.Underline == FontUnderlineType.Single)
				{
					this.State.currentFont.Underline = FontUnderlineType.None;
				}
				else
				{
					this.State.currentFont.Underline = FontUnderlineType.Single;
				}
				break;
			case 'X':
				if (this.State.currentFont.IsSuperscript)
				{
					this.State.currentFont.IsSuperscript = false;
				}
				else
				{
					this.State.currentFont.IsSuperscript = true;
				}
				break;
			case 'Y':
				if (this.State.currentFont.IsSubscript)
				{
					this.State.currentFont.IsSubscript = false;
				}
				else
				{
					this.State.currentFont.IsSubscript = true;
				}
				break;
			default:
			{
				// E.g. "&12abc" reads size 12, and index steps back so the final cut leaves "abc";
				// a non-numeric run makes int.Parse throw.
				int start = index;
				index++;
				while (index < text.Length && char.IsDigit(text[index]))
				{
					index++;
				}
				this.State.currentFont.Size = int.Parse(text.Substring(start, index - start));
				index--;
				break;
			}
			}
			// Each branch leaves index on the last consumed character, so this removes the whole
			// code.
			text = text.Substring(index + 1);
			this.State.currentToken = this.State.lineBreakToken;
			return ParseResult.Continue;
		}
	}
}
