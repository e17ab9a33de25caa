/*
 * Implements spreadsheet-style text functions on plain strings and on jagged arrays of cell
 * values: proper casing, stripping control characters, collapsing spaces, byte-counted substrings
 * and text search. Byte counts come from GetByteWidth, which counts any char above 0x7F as two
 * bytes; CountBytes, SubstringByBytes and the search methods build on it. LeftBytes, RightBytes,
 * ReplaceMid and the byte modes of TruncateLeft and TruncateRight go through SubstringByBytes. The
 * array methods apply the single-value methods cell by cell. Failures come back as ErrorType
 * values in place of a string or number, which is why most results are typed object.
 */
using System;
using Aspose.Cells;
using System.Text.RegularExpressions;
using System.Text;

namespace App.Calculation
{
	internal class TextFunctions
	{
		/// <summary>
		/// Capitalises the first letter of each run of letters and lower-cases the rest; any
		/// non-letter, digits included, ends a word. For example "hELLO wORLD" becomes "Hello
		/// World", and "2nd" becomes "2Nd". Letters with no case are copied as they are and still
		/// count as part of the word.
		/// </summary>
		internal static string ToProperCase(string text)
		{
			StringBuilder builder = new StringBuilder();
			bool inWord = false;
			for (int index = 0; index < text.Length; index++)
			{
				char ch = text[index];
				if (char.IsLetter(ch))
				{
					if (char.IsUpper(ch))
					{
						if (inWord)
						{
							builder.Append(char.ToLower(ch));
						}
						else
						{
							builder.Append(ch);
						}
					}
					else if (char.IsLower(ch))
					{
						if (!inWord)
						{
							builder.Append(char.ToUpper(ch));
						}
						else
						{
							builder.Append(ch);
						}
					}
					else
					{
						builder.Append(ch);
					}
					inWord = true;
				}
				else
				{
					builder.Append(ch);
					inWord = false;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// The text without its control characters (codes 0 to 31), as CLEAN gives it.
		/// </summary>
		internal static string RemoveNonPrintable(string text)
		{
			StringBuilder builder = new StringBuilder(text.Length);
			foreach (char ch in text)
			{
				if (ch >= ' ')
				{
					builder.Append(ch);
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Drops leading and trailing spaces and shrinks each inner run of spaces to one. Only the
		/// ' ' char counts, so tabs are kept. For example "  a  b " becomes "a b".
		/// </summary>
		internal static string TrimExtraSpaces(string text)
		{
			StringBuilder builder = new StringBuilder(text.Length);
			char[] chars = text.ToCharArray();
			for (int index = 0; index < chars.Length; index++)
			{
				if (chars[index] == ' ')
				{
					// The whole run is skipped here; index then points at the first char after it,
					// which is appended below, and the for loop's increment moves past that char.
					int spaceStart = index;
					index++;
					while ((index < chars.Length) && (chars[index] == ' '))
					{
						index++;
					}
					// A run that reaches the end of the text is trailing and is dropped.
					if (index >= chars.Length)
					{
						continue;
					}
					// A run starting at index 0 is leading, so no space is written for it.
					if (spaceStart != 0)
					{
						builder.Append(' ');
					}
					builder.Append(chars[index]);
					continue;
				}
				builder.Append(chars[index]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Chars up to 0x7F count as one byte and all others as two; every byte-based method in the
		/// class uses this rule.
		/// </summary>
		internal static int GetByteWidth(char ch)
		{
			if (ch <= '\x007f')
			{
				return 1;
			}
			return 2;
		}

		internal static int CountBytes(string text)
		{
			char[] chars = text.ToCharArray();
			int total = 0;
			for (int index = 0; index < chars.Length; index++)
			{
				total += GetByteWidth(chars[index]);
			}
			return total;
		}

		/// <summary>
		/// Positions and counts are in bytes, where a char above 0x7F counts as two. start is
		/// 1-based. A start below 1 or a negative count gives #VALUE!. A start past the end of the
		/// text gives an empty string, because nothing is appended.
		/// </summary>
		internal static object SubstringByBytes(string text, int start, int byteCount)
		{
			if ((start >= 1) && (byteCount >= 0))
			{
				StringBuilder builder = new StringBuilder(byteCount);
				char[] chars = text.ToCharArray();
				int bytePosition = 0;
				// After this, start is a 0-based byte offset and bytePosition is the byte just
				// past the current char, so the first char with bytePosition > start is the one
				// holding that byte.
				start--;
				for (int index = 0; index < chars.Length; index++)
				{
					int width = GetByteWidth(chars[index]);
					bytePosition += width;
					if (bytePosition > start)
					{
						if (byteCount == 0)
						{
							return "";
						}
						// When start lands on the second half of a wide char, or the count ends
						// after its first half, a space stands in for that half char. For example,
						// with W a char above 0x7F, text "aWb", start 3 and count 2 give start 2;
						// W ends at byte 3, 3 - 2 = 1, so a space is written, then "b" uses the
						// last byte, giving " b".
						if (width == 2)
						{
							if ((bytePosition - start) == 1)
							{
								builder.Append(' ');
								byteCount--;
							}
							else
							{
								if (byteCount == 1)
								{
									builder.Append(' ');
									return builder.ToString();
								}
								builder.Append(chars[index]);
								byteCount -= 2;
							}
						}
						else
						{
							builder.Append(chars[index]);
							byteCount--;
						}
						// The remaining chars are taken in order; a wide char that would overrun
						// the count by one byte is written as a space and ends the result.
						if (byteCount > 0)
						{
							index++;
							while (index < chars.Length)
							{
								width = GetByteWidth(chars[index]);
								byteCount -= width;
								if (byteCount == 0)
								{
									builder.Append(chars[index]);
									return builder.ToString();
								}
								if (byteCount < 0)
								{
									builder.Append(' ');
									return builder.ToString();
								}
								builder.Append(chars[index]);
								index++;
							}
							return builder.ToString();
						}
						return builder.ToString();
					}
				}
				// Reached only when start lies past the last byte, so nothing was appended.
				if (builder.Length == 0)
				{
					return "";
				}
				return builder.ToString();
			}
			return ErrorType.Value;
		}

		internal static object LeftBytes(string text, int byteCount)
		{
			return SubstringByBytes(text, 1, byteCount);
		}

		/// <summary>
		/// Applies TruncateLeft, or TruncateRight when fromRight is set, to every cell and returns
		/// a new jagged array of the same shape. Null rows stay null, null cells become "", error
		/// cells pass through unchanged, booleans are cut as "TRUE" or "FALSE", and any other value
		/// is cut as its ToString text.
		/// </summary>
		internal static object TruncateArray(object[][] values, int length, bool fromRight, bool useBytes)
		{
			object[][] result = new object[values.Length][];
			if (fromRight)
			{
				for (int row = 0; row < values.Length; row++)
				{
					object[] rowValues = values[row];
					if (rowValues != null)
					{
						result[row] = new object[rowValues.Length];
						for (int column = 0; column < rowValues.Length; column++)
						{
							if (rowValues[column] == null)
							{
								result[row][column] = "";
								continue;
							}
							if (rowValues[column] is ErrorType)
							{
								result[row][column] = rowValues[column];
								continue;
							}
							if (rowValues[column] is bool)
							{
								result[row][column] = TruncateRight(((bool) rowValues[column]) ? "TRUE" : "FALSE", length, useBytes);
								continue;
							}
							result[row][column] = TruncateRight(rowValues[column].ToString(), length, useBytes);
						}
					}
				}
				return result;
			}
			for (int row = 0; row < values.Length; row++)
			{
				object[] rowValues = values[row];
				if (rowValues != null)
				{
					result[row] = new object[rowValues.Length];
					for (int column = 0; column < rowValues.Length; column++)
					{
						if (rowValues[column] == null)
						{
							result[row][column] = "";
							continue;
						}
						if (rowValues[column] is ErrorType)
						{
							result[row][column] = rowValues[column];
							continue;
						}
						if (rowValues[column] is bool)
						{
							result[row][column] = TruncateLeft(((bool) rowValues[column]) ? "TRUE" : "FALSE", length, useBytes);
							continue;
						}
						result[row][column] = TruncateLeft(rowValues[column].ToString(), length, useBytes);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Counts chars unless useBytes is set; the byte path leaves negative lengths to
		/// SubstringByBytes, which also returns #VALUE! for them. A length at or past the text's
		/// length returns the whole text.
		/// </summary>
		internal static object TruncateLeft(string text, int length, bool useBytes)
		{
			if (useBytes)
			{
				return LeftBytes(text, length);
			}
			if (length < 0)
			{
				return ErrorType.Value;
			}
			if (length >= text.Length)
			{
				return text;
			}
			return text.Substring(0, length);
		}

		/// <summary>
		/// Takes the last length chars; for "abcde" and 2, Substring(3, 2) gives "de".
		/// </summary>
		internal static object TruncateRight(string text, int length, bool useBytes)
		{
			if (useBytes)
			{
				return RightBytes(text, length);
			}
			if (length < 0)
			{
				return ErrorType.Value;
			}
			if (length >= text.Length)
			{
				return text;
			}
			return text.Substring(text.Length - length, length);
		}

		/// <summary>
		/// The slice starts at byte totalBytes - byteCount + 1; for "abc" and 2 that is byte 2,
		/// giving "bc". A count above the total returns the whole text. A negative count passes a
		/// start past the end along with that count, and SubstringByBytes returns #VALUE! for it. A
		/// start on the second half of a wide char yields a leading space.
		/// </summary>
		internal static object RightBytes(string text, int byteCount)
		{
			int totalBytes = CountBytes(text);
			if ((totalBytes - byteCount) < 0)
			{
				return SubstringByBytes(text, 1, totalBytes);
			}
			return SubstringByBytes(text, (totalBytes - byteCount) + 1, byteCount);
		}

		/// <summary>
		/// Searches withinText for the upper-cased text of each cell and returns a jagged array of
		/// the results. Null rows stay null, null cells give 1 as an empty search text does in
		/// FindPosition, and error cells pass through. The column count is read once from the first
		/// row and used for every row.
		/// </summary>
		internal static object FindInArray(object[][] values, string withinText, object startNum, bool ignoreCase, WorkbookSettings settings)
		{
			object[][] result = new object[values.Length][];
			int columnCount = values[0].Length;
			for (int row = 0; row < values.Length; row++)
			{
				object[] rowValues = values[row];
				if (rowValues != null)
				{
					result[row] = new object[rowValues.Length];
					for (int column = 0; column < columnCount; column++)
					{
						object value = rowValues[column];
						if (value == null)
						{
							result[row][column] = 1;
							continue;
						}
						if (value is ErrorType)
						{
							result[row][column] = value;
							continue;
						}
						result[row][column] = FindPosition(value.ToString().ToUpper(), withinText, startNum, ignoreCase, settings);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// An empty findText gives 1 before anything else is checked, even against an empty
		/// withinText. startNum is 1-based and is normalised with the workbook's 1904 date setting;
		/// an error from that is returned as it is, and the number is cut to an int.
		/// </summary>
		internal static object FindPosition(string findText, string withinText, object startNum, bool ignoreCase, WorkbookSettings settings)
		{
			if (findText == "")
			{
				return 1;
			}
			if (withinText == "")
			{
				return ErrorType.Value;
			}
			int start = 0;
			if (startNum != null)
			{
				startNum = ValueConverter.NormalizeValue(startNum, settings.Date1904);
				if (startNum is ErrorType)
				{
					return startNum;
				}
				start = ((int) App.Helpers.ValueConverter.ToDouble(startNum)) - 1;
			}
			// This case-insensitive path returns a byte position from FindFirstKmp; the paths
			// below count chars.
			if (ignoreCase)
			{
				return FindFirstKmp(findText, withinText, start + 1);
			}
			// A startNum below 1 or past the text's length gives #VALUE!.
			if ((start >= 0) && (start < withinText.Length))
			{
				int position = -1;
				if (findText.IndexOfAny(new char[] { '?', '*' }) != -1)
				{
					// Wildcards become a regex. Any other regex metacharacters in findText are
					// escaped. '?' is rewritten as ".", so it matches exactly one char.
					findText = Regex.Escape(findText);
					findText = findText.Replace("\\?", ".");
					findText = findText.Replace("\\*", ".*");
					if (start != 0)
					{
						withinText = withinText.Substring(start);
					}
					Match match = Regex.Match(withinText, findText);
					if (match.Success)
					{
						// match.Index is relative to the cut text, so start is added back; for
						// start 2 and a match at index 1 the 0-based position is 3, returned as 4
						// after the increment below.
						position = match.Index + start;
					}
				}
				else
				{
					position = withinText.IndexOf(findText, start);
				}
				if (position == -1)
				{
					return ErrorType.Value;
				}
				position++;
				return (double) position;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Case-insensitive Knuth-Morris-Pratt search in which a '?' in findText matches any one
		/// char. startNum is 1-based, and the pattern must fit between it and the end. The result
		/// is the 1-based byte position of the match, counted with GetByteWidth.
		/// </summary>
		internal static object FindFirstKmp(string findText, string withinText, int startNum)
		{
			string pattern = findText.ToUpper();
			string source = withinText.ToUpper();
			int sourceLength = source.Length;
			int patternLength = pattern.Length;
			if ((startNum + patternLength - 1) > sourceLength)
			{
				return ErrorType.Value;
			}
			if (startNum <= 0)
			{
				return ErrorType.Value;
			}
			if (patternLength == 0)
			{
				return (double) startNum;
			}
			// next[i] is the length of the longest proper prefix of pattern[0..i-1] that is also
			// its suffix, with -1 at 0 as the signal to advance the source; a '?' on the prefix
			// side is treated as equal to any char.
			int[] next = new int[patternLength];
			patternLength--;
			int patternIndex = 0;
			int prefixIndex = -1;
			next[0] = -1;
			while (patternIndex < patternLength)
			{
				if ((prefixIndex == -1) || (pattern[prefixIndex] == '?') || (pattern[patternIndex] == pattern[prefixIndex]))
				{
					patternIndex++;
					prefixIndex++;
					next[patternIndex] = prefixIndex;
					continue;
				}
				prefixIndex = next[prefixIndex];
			}
			patternLength++;
			int sourceIndex = startNum - 1;
			int matched = 0;
			// On a mismatch, matched falls back through next instead of rewinding sourceIndex; -1
			// means no prefix is left, so the source moves on by one char.
			while (sourceIndex < sourceLength)
			{
				if (matched >= patternLength)
				{
					break;
				}
				if ((matched == -1) || (pattern[matched] == '?') || (source[sourceIndex] == pattern[matched]))
				{
					sourceIndex++;
					matched++;
					continue;
				}
				matched = next[matched];
			}
			int matchStart = 0;
			// sourceIndex is one past the match, so matchStart is its 1-based char index, which is
			// then turned into bytes. For example, finding "ab" in "Wab", with W a char above
			// 0x7F, ends at sourceIndex 3, so matchStart is 2; the char before it counts 2 bytes,
			// giving 3.
			if (matched >= patternLength)
			{
				matchStart = (sourceIndex - patternLength) + 1;
				int bytePosition = CountBytes(withinText.Substring(0, matchStart - 1)) + 1;
				return (double) bytePosition;
			}
			return ErrorType.Value;
		}

		internal static object FindText(string findText, string withinText)
		{
			return FindTextFrom(findText, withinText, 1);
		}

		/// <summary>
		/// Same search as FindFirstKmp but case-sensitive and with no '?' wildcard; startNum must
		/// also lie within the text. The result is again a 1-based byte position.
		/// </summary>
		internal static object FindTextFrom(string findText, string withinText, int startNum)
		{
			int sourceLength = withinText.Length;
			int patternLength = findText.Length;
			// The check requires startNum + length - 1 <= text length, so the pattern must fit
			// between startNum and the end. For example, finding "c" in "abc" from 1 gives
			// 1 <= 3, which is allowed. Finding "bc" from 2 gives 3 <= 3, which is allowed.
			if ((startNum + patternLength - 1) > sourceLength)
			{
				return ErrorType.Value;
			}
			if ((startNum > 0) && (startNum <= sourceLength))
			{
				if (patternLength == 0)
				{
					return (double) startNum;
				}
				int[] next = new int[patternLength];
				patternLength--;
				int patternIndex = 0;
				int prefixIndex = -1;
				next[0] = -1;
				while (patternIndex < patternLength)
				{
					if ((prefixIndex == -1) || (findText[patternIndex] == findText[prefixIndex]))
					{
						patternIndex++;
						prefixIndex++;
						next[patternIndex] = prefixIndex;
						continue;
					}
					prefixIndex = next[prefixIndex];
				}
				patternLength++;
				int sourceIndex = startNum - 1;
				int matched = 0;
				while (sourceIndex < sourceLength)
				{
					if (matched >= patternLength)
					{
						break;
					}
					if ((matched == -1) || (withinText[sourceIndex] == findText[matched]))
					{
						sourceIndex++;
						matched++;
						continue;
					}
					matched = next[matched];
				}
				int matchStart = 0;
				if (matched >= patternLength)
				{
					matchStart = (sourceIndex - patternLength) + 1;
					int bytePosition = CountBytes(withinText.Substring(0, matchStart - 1)) + 1;
					return (double) bytePosition;
				}
				return ErrorType.Value;
			}
			return ErrorType.Value;
		}

		internal static object ReplaceMid(string text, int start, int byteCount, string newText)
		{
			// The byte slice is located first, and the chars it covers at start are then
			// replaced. A padding space from a split wide char stands for that whole char.
			object part = SubstringByBytes(text, start, byteCount);
			// SubstringByBytes gives #VALUE! for a start below 1 or a negative count, and that is
			// passed on.
			if (!part.Equals(ErrorType.Value))
			{
				string oldText = (string) part;
				int charStart = 0;
				int bytes = 0;
				// Finds the char holding byte start by skipping chars while the bytes before them
				// plus their own width stay below start. For "abcdef", start 3 and count 2, the
				// slice is "cd", charStart stops at 2, and the result is "ab" + newText + "ef". A
				// start past the end leaves charStart at the text length, so newText is appended.
				while ((charStart < text.Length) && ((bytes + GetByteWidth(text[charStart])) < start))
				{
					bytes += GetByteWidth(text[charStart]);
					charStart++;
				}
				return text.Substring(0, charStart) + newText + text.Substring(Math.Min(charStart + oldText.Length, text.Length));
			}
			return ErrorType.Value;
		}
	}
}
