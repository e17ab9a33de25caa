/*
 * Measures and slices text by display width, where any character above U+007F counts as two
 * columns and every other character as one, and also provides wildcard search, word
 * capitalisation, space collapsing, control-character removal and Roman numeral formatting. Width
 * positions are 1-based columns, and CharWidth alone decides every width, so all width methods
 * agree on where a wide character begins and ends. SubstringByWidth and TakeRightByWidth go
 * through SubstringByWidthChars, while ReplaceWidthRange and FindWildcardPattern walk the
 * character array themselves. When a requested column boundary cuts a wide character, the slicing
 * and replacing methods emit a space for the cut character.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace Formulas
{
	internal class TextWidth
	{
		/// <summary>
		/// Sums CharWidth over every character; an empty array gives 0.
		/// </summary>
		internal static int CalculateWidth(char[] chars)
		{
			int width = 0;
			for (int i = 0; i < chars.Length; i++)
			{
				width += TextWidth.CharWidth(chars[i]);
			}
			return width;
		}

		/// <summary>
		/// Width of chars[start] up to but not including chars[end]; gives 0 when start is not
		/// below end.
		/// </summary>
		internal static int CalculateWidthRange(char[] chars, int start, int end)
		{
			int width = 0;
			while (start < end)
			{
				width += TextWidth.CharWidth(chars[start]);
				start++;
			}
			return width;
		}

		/// <summary>
		/// Returns up to width columns of text starting at 1-based column start, or "" for empty
		/// text or a width below 1.
		/// </summary>
		internal static string SubstringByWidth(string text, int start, int width)
		{
			if (text.Length >= 1 && width >= 1)
			{
				return TextWidth.SubstringByWidthChars(text.ToCharArray(), start, width);
			}
			return "";
		}

		internal static string SubstringByWidthChars(char[] chars, int start, int width)
		{
			if (chars.Length >= 1 && width >= 1)
			{
				// offset counts down the columns before start, so the loop stops on the character
				// whose span holds column start, leaving offset -1 on its last column or -2 on the
				// first column of a wide character. Example: "aあb" with start 3 goes 2, 1 after
				// 'a', then -1 at あ, so the slice begins on the second half of あ.
				int offset = start - 1;
				int charWidth = 0;
				int i;
				for (i = 0; i < chars.Length; i++)
				{
					charWidth = TextWidth.CharWidth(chars[i]);
					offset -= charWidth;
					if (offset < 0)
					{
						break;
					}
				}
				// start lies past the total width of the text.
				if (i >= chars.Length)
				{
					return "";
				}
				char first = chars[i];
				if (charWidth == 1)
				{
					if (width == 1)
					{
						return chars[i].ToString();
					}
					width--;
				}
				else if (width == 1)
				{
					// One column cannot hold a wide character, so a space takes its place.
					return " ";
				}
				else if (offset == -2)
				{
					if (width == 2)
					{
						return chars[i].ToString();
					}
					width -= 2;
				}
				else
				{
					// start falls on the second half of a wide character, so that half becomes a
					// space and uses one column.
					first = ' ';
					width--;
				}
				StringBuilder stringBuilder = new StringBuilder(width);
				stringBuilder.Append(first);
				i++;
				for (; i < chars.Length; i++)
				{
					width -= TextWidth.CharWidth(chars[i]);
					// A wide character that would overrun the last remaining column is written as
					// one space instead, so the result fills exactly the requested width.
					if (width < 0)
					{
						stringBuilder.Append(' ');
						return stringBuilder.ToString();
					}
					stringBuilder.Append(chars[i]);
					if (width == 0)
					{
						break;
					}
				}
				return stringBuilder.ToString();
			}
			return "";
		}

		/// <summary>
		/// Returns the last width columns; with total width 5 and width 3 this is
		/// SubstringByWidth(text, 3, 3). Text narrower than width comes back unchanged.
		/// </summary>
		internal static string TakeRightByWidth(string text, int width)
		{
			char[] chars = text.ToCharArray();
			int totalWidth = TextWidth.CalculateWidth(chars);
			if (totalWidth < width)
			{
				return text;
			}
			return TextWidth.SubstringByWidth(text, totalWidth - width + 1, width);
		}

		/// <summary>
		/// Replaces columns start through start+width-1 with replacement, copying the characters
		/// before start as they are; if start lies past the end, the replacement is appended.
		/// </summary>
		internal static string ReplaceWidthRange(string text, int start, int width, string replacement)
		{
			StringBuilder stringBuilder = new StringBuilder(text.Length + replacement.Length);
			char[] chars = text.ToCharArray();
			int offset = start - 1;
			int i;
			for (i = 0; i < chars.Length; i++)
			{
				int charWidth = TextWidth.CharWidth(chars[i]);
				offset -= charWidth;
				if (offset < 0)
				{
					// The character holding column start uses one or two columns of width;
					// starting on the second half of a wide character writes a space for its first
					// half and uses one.
					if (charWidth == 1)
					{
						width--;
					}
					else if (offset == -2)
					{
						width -= 2;
					}
					else
					{
						stringBuilder.Append(' ');
						width--;
					}
					// Skips further characters until the range is covered, leaving i on the last
					// covered one; running out of text means everything from start on is replaced.
					if (width > 0)
					{
						i++;
						while (i < chars.Length)
						{
							width -= TextWidth.CharWidth(chars[i]);
							if (width <= 0)
							{
								break;
							}
							i++;
						}
						if (i >= chars.Length)
						{
							stringBuilder.Append(replacement);
							return stringBuilder.ToString();
						}
					}
					// A negative width means the range ended partway into a wide character, and
					// one space is written ahead of the replacement.
					if (width < 0)
					{
						stringBuilder.Append(' ');
					}
					stringBuilder.Append(replacement);
					// Copies whatever follows the last covered character.
					stringBuilder.Append(chars, i + 1, chars.Length - i - 1);
					return stringBuilder.ToString();
				}
				stringBuilder.Append(chars[i]);
			}
			stringBuilder.Append(replacement);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Searches for pattern from start, where '?' matches any single character, and returns the
		/// 1-based column of the first match or ValueError.
		/// </summary>
		internal static IExpression FindWildcardPattern(string pattern, string text, int start)
		{
			char[] patternChars = pattern.ToCharArray();
			char[] textChars = text.ToCharArray();
			// Fails early when the pattern's width placed at column start would end past the
			// text's width; an empty pattern then returns start.
			if (start + TextWidth.CalculateWidth(patternChars) - 1 > TextWidth.CalculateWidth(textChars))
			{
				return ValueError.Instance;
			}
			if (patternChars.Length == 0)
			{
				return new NumberValue(start);
			}
			int textLength = textChars.Length;
			int last = patternChars.Length;
			// fallback[k] is the pattern index to resume from after a mismatch at k, in the manner
			// of Knuth-Morris-Pratt, and -1 means move on in the text; a '?' at the prefix
			// position counts as a match.
			int[] fallback = new int[last];
			last--;
			int position = 0;
			int prefix = -1;
			fallback[0] = -1;
			while (position < last)
			{
				if (prefix == -1 || patternChars[prefix] == '?' || patternChars[position] == patternChars[prefix])
				{
					position++;
					prefix++;
					fallback[position] = prefix;
				}
				else
				{
					prefix = fallback[prefix];
				}
			}
			// start is used here as a character index, not a column.
			int textIndex = start - 1;
			int patternIndex = 0;
			while (textIndex < textLength)
			{
				if (patternIndex >= last + 1)
				{
					break;
				}
				if (patternIndex == -1 || patternChars[patternIndex] == '?' || textChars[textIndex] == patternChars[patternIndex])
				{
					textIndex++;
					patternIndex++;
				}
				else
				{
					patternIndex = fallback[patternIndex];
				}
			}
			if (patternIndex >= last + 1)
			{
				// Example: pattern "b?", text "abc", start 1 gives fallback [-1, 0]; 'a' fails and
				// resets to -1, then 'b' and 'c' match, ending at textIndex 3, so the match begins
				// at index 1 and the width 1 before it gives column 2.
				return new NumberValue(TextWidth.CalculateWidthRange(textChars, 0, textIndex - (last + 1)) + 1);
			}
			return ValueError.Instance;
		}

		/// <summary>
		/// Makes the first letter of each run of letters upper case and the rest lower case, and
		/// any non-letter ends a run, so "hELLO wORLD" becomes "Hello World". Letters that are
		/// neither upper nor lower case are kept as they are but still count as part of the run.
		/// </summary>
		internal static string SwapWordInitialCase(string text)
		{
			char[] chars = text.ToCharArray();
			bool inWord = false;
			for (int i = 0; i < chars.Length; i++)
			{
				char c = chars[i];
				if (char.IsLetter(c))
				{
					if (char.IsUpper(c))
					{
						if (inWord)
						{
							chars[i] = char.ToLower(c);
						}
						else
						{
							chars[i] = c;
						}
					}
					else if (char.IsLower(c))
					{
						if (inWord)
						{
							chars[i] = c;
						}
						else
						{
							chars[i] = char.ToUpper(c);
						}
					}
					inWord = true;
				}
				else
				{
					inWord = false;
				}
			}
			return new string(chars);
		}

		/// <summary>
		/// Drops leading and trailing ' ' characters and shrinks inner runs of them to one; other
		/// whitespace is untouched, and the same instance is returned when nothing changes.
		/// </summary>
		internal static string CollapseSpaces(string text)
		{
			if (text.Equals(""))
			{
				return text;
			}
			// Skips the leading spaces and moves the first other character to index 0, then
			// compacts in place; a pending space is written only before a later non-space, so
			// trailing spaces vanish.
			if (text[0] == ' ')
			{
				char[] chars = text.ToCharArray();
				int read = 1;
				while (read < chars.Length && chars[read] == ' ')
				{
					read++;
				}
				if (read >= chars.Length)
				{
					return "";
				}
				chars[0] = chars[read];
				int write = 1;
				read++;
				bool pendingSpace = false;
				while (read < chars.Length)
				{
					if (chars[read] == ' ')
					{
						pendingSpace = true;
					}
					else
					{
						if (pendingSpace)
						{
							chars[write++] = ' ';
							pendingSpace = false;
						}
						chars[write++] = chars[read];
					}
					read++;
				}
				if (write == chars.Length)
				{
					return text;
				}
				return new string(chars, 0, write);
			}
			else if (text[text.Length - 1] == ' ')
			{
				char[] chars2 = text.ToCharArray();
				// With no leading space but a trailing one, a space exists at index 1 or later,
				// and copying starts there with a space pending.
				int read2 = 1;
				while (chars2[read2] != ' ')
				{
					read2++;
				}
				int write2 = read2;
				read2++;
				bool pendingSpace2 = true;
				while (read2 < chars2.Length)
				{
					if (chars2[read2] == ' ')
					{
						pendingSpace2 = true;
					}
					else
					{
						if (pendingSpace2)
						{
							chars2[write2++] = ' ';
							pendingSpace2 = false;
						}
						chars2[write2++] = chars2[read2];
					}
					read2++;
				}
				if (write2 == chars2.Length)
				{
					return text;
				}
				return new string(chars2, 0, write2);
			}
			else
			{
				// With spaces at neither end, only a double space can change anything, and
				// compaction starts at its first space.
				int write3 = text.IndexOf("  ");
				if (write3 < 0)
				{
					return text;
				}
				int read3 = write3 + 2;
				bool pendingSpace3 = true;
				char[] chars3 = text.ToCharArray();
				while (read3 < chars3.Length)
				{
					if (chars3[read3] == ' ')
					{
						pendingSpace3 = true;
					}
					else
					{
						if (pendingSpace3)
						{
							chars3[write3++] = ' ';
							pendingSpace3 = false;
						}
						chars3[write3++] = chars3[read3];
					}
					read3++;
				}
				if (write3 == chars3.Length)
				{
					return text;
				}
				return new string(chars3, 0, write3);
			}
		}

		/// <summary>
		/// Drops characters up to U+001F and the listed ones; characters shift left only after the
		/// first removal, and the original string is returned when none is removed.
		/// </summary>
		internal static string RemoveControlChars(string text)
		{
			char[] chars = text.ToCharArray();
			int count = 0;
			bool removed = false;
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] > '\u001f')
				{
					switch (chars[i])
					{
					case '\u007f':
					case '\u0081':
					case '\u008d':
					case '\u008f':
					case '\u0090':
					case '\u009d':
						break;
					default:
						if (removed)
						{
							chars[count] = chars[i];
						}
						count++;
						continue;
					}
				}
				removed = true;
			}
			if (removed)
			{
				return new string(chars, 0, count);
			}
			return text;
		}

		internal static string ToRomanNumeral(int value, int form)
		{
			char[] numerals = new char[]
			{
				'M',
				'D',
				'C',
				'L',
				'X',
				'V',
				'I'
			};
			char[] buffer = new char[256];
			int unit = 1000;
			int index = 0;
			int position = 0;
			// unit walks 1000, 100 and 10 with index on its letter (M, C, X), index+1 on its half
			// and index+2 on its tenth; ones are written during the unit 10 pass by the last
			// branch. Example 1994 gives M, CM, XC, then IV.
			while (unit > 1)
			{
				while (value > 0)
				{
					if (value >= unit)
					{
						buffer[position] = numerals[index];
						value -= unit;
					}
					else if (value >= unit - unit / 10)
					{
						buffer[position++] = numerals[index + 2];
						buffer[position] = numerals[index];
						value -= unit - unit / 10;
					}
					else if (value >= unit / 2)
					{
						buffer[position] = numerals[index + 1];
						value -= unit / 2;
					}
					else if (value >= unit / 2 - unit / 10)
					{
						buffer[position++] = numerals[index + 2];
						buffer[position] = numerals[index + 1];
						value -= unit / 2 - unit / 10;
					}
					else
					{
						if (unit != 10)
						{
							break;
						}
						buffer[position] = numerals[index + 2];
						value--;
					}
					position++;
				}
				unit /= 10;
				index += 2;
			}
			StringBuilder stringBuilder = new StringBuilder(position + 1);
			stringBuilder.Append(buffer, 0, position);
			// Replacements run in order, and later ones match text made by earlier ones. Example
			// 499: form 0 gives CDXCIX, 1 gives LDVLIV, 2 gives XDIX (XCIX to IC, then CDIC to
			// XDIX), 3 gives VDIV and 4 gives ID. Forms above 4 act as form 3; a value of 0 or
			// less gives "".
			if (form > 0)
			{
				stringBuilder.Replace("XLV", "VL");
				stringBuilder.Replace("XCV", "VC");
				stringBuilder.Replace("CDL", "LD");
				stringBuilder.Replace("CML", "LM");
				stringBuilder.Replace("CMVC", "LMVL");
			}
			if (form == 1)
			{
				stringBuilder.Replace("CDXC", "LDXL");
				stringBuilder.Replace("CDVC", "LDVL");
				stringBuilder.Replace("CMXC", "LMXL");
				stringBuilder.Replace("XCIX", "VCIV");
				stringBuilder.Replace("XLIX", "VLIV");
			}
			if (form > 1)
			{
				stringBuilder.Replace("XLIX", "IL");
				stringBuilder.Replace("XCIX", "IC");
				stringBuilder.Replace("CDXC", "XD");
				stringBuilder.Replace("CDVC", "XDV");
				stringBuilder.Replace("CDIC", "XDIX");
				stringBuilder.Replace("LMVL", "XMV");
				stringBuilder.Replace("CMIC", "XMIX");
				stringBuilder.Replace("CMXC", "XM");
			}
			if (form > 2)
			{
				stringBuilder.Replace("XDV", "VD");
				stringBuilder.Replace("XDIX", "VDIV");
				stringBuilder.Replace("XMV", "VM");
				stringBuilder.Replace("XMIX", "VMIV");
			}
			if (form == 4)
			{
				stringBuilder.Replace("VDIV", "ID");
				stringBuilder.Replace("VMIV", "IM");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Any character above U+007F counts as two columns, including accented Latin letters.
		/// </summary>
		private static int CharWidth(char c)
		{
			if (c > '\u007f')
			{
				return 2;
			}
			return 1;
		}
	}
}
