using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Content sniffers used by file format detection; and, per instance, a reader of numbers as a
	/// culture writes them: a sign or parentheses for negatives, the currency symbol before or
	/// after, group separators between groups of three digits, one decimal separator, an exponent,
	/// and a percent sign that divides by 100.
	/// </summary>
	internal class NumberParser
	{
		private readonly NumberFormatInfo info;

		private ParsedNumber result;

		internal NumberParser(CultureInfo culture)
		{
			this.info = culture.NumberFormat;
		}

		/// <summary>
		/// The number as a double, or null when text is no number.
		/// </summary>
		internal object ParseObject(string text)
		{
			this.result = null;
			if (text == null)
			{
				return null;
			}
			string s = text.Trim();
			bool negative = false;
			bool percent = false;
			if (s.Length > 1 && s[0] == '(' && s[s.Length - 1] == ')')
			{
				negative = true;
				s = s.Substring(1, s.Length - 2).Trim();
			}
			if (s.Length > 0 && (s[0] == '-' || s[0] == '+'))
			{
				if (negative)
				{
					return null;
				}
				negative = s[0] == '-';
				s = s.Substring(1).TrimStart();
			}
			string currency = this.info.CurrencySymbol;
			if (currency.Length > 0)
			{
				if (s.StartsWith(currency, StringComparison.Ordinal))
				{
					s = s.Substring(currency.Length).TrimStart();
				}
				else if (s.EndsWith(currency, StringComparison.Ordinal))
				{
					s = s.Substring(0, s.Length - currency.Length).TrimEnd();
				}
			}
			if (s.Length > 0 && s[s.Length - 1] == '%')
			{
				percent = true;
				s = s.Substring(0, s.Length - 1).TrimEnd();
			}
			else if (s.Length > 0 && s[0] == '%')
			{
				percent = true;
				s = s.Substring(1).TrimStart();
			}
			string invariant = this.ToInvariant(s);
			if (invariant == null)
			{
				return null;
			}
			double value;
			if (!double.TryParse(invariant, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				// Beyond the range of a double: no number.
				return null;
			}
			if (percent)
			{
				value /= 100.0;
			}
			if (negative)
			{
				value = -value;
			}
			// A percentage with decimals implies "0.00%" (10), one without "0%" (9).
			int formatIndex = percent ? (invariant.IndexOf('.') >= 0 ? 10 : 9) : 0;
			this.result = new ParsedNumber(value, Aspose.Cells.CellValueType.IsNumeric, formatIndex);
			return value;
		}

		internal ParsedNumber GetResult()
		{
			return this.result;
		}

		/// <summary>
		/// The number text reads as in the current culture, as a double, or null.
		/// </summary>
		internal static object ParseNumber(string text)
		{
			return new NumberParser(CultureInfo.CurrentCulture).ParseObject(text);
		}

		/// <summary>
		/// Whether every character of text fits one byte, so the text can be stored compressed.
		/// </summary>
		internal static bool IsCompressible(string text)
		{
			foreach (char c in text)
			{
				if (c > 255)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The text one byte a character when every character fits one byte, else its UTF-16
		/// bytes.
		/// </summary>
		internal static byte[] GetStoredBytes(string text)
		{
			if (!IsCompressible(text))
			{
				return Encoding.Unicode.GetBytes(text);
			}
			byte[] bytes = new byte[text.Length];
			for (int i = 0; i < text.Length; i++)
			{
				bytes[i] = (byte)text[i];
			}
			return bytes;
		}

		/// <summary>
		/// The bytes text takes stored with its option byte: one a character when it can be
		/// compressed, else two; none for null.
		/// </summary>
		internal static int GetStoredLength(string text)
		{
			if (text == null)
			{
				return 0;
			}
			return 1 + (IsCompressible(text) ? text.Length : text.Length * 2);
		}

		/// <summary>
		/// Whether double.Parse reads text in the current culture.
		/// </summary>
		internal static bool IsNonEmpty(string text)
		{
			double value;
			return double.TryParse(text, out value);
		}

		/// <summary>
		/// Whether DateTime.Parse reads text in the current culture.
		/// </summary>
		internal static bool IsDateText(string text)
		{
			DateTime value;
			return DateTime.TryParse(text, out value);
		}

		/// <summary>
		/// Whether text is a whole number that int.Parse reads: an optional minus sign and up to
		/// ten digits within the range of an int.
		/// </summary>
		internal static bool IsWholeNumber(string text)
		{
			int value;
			return text != null && text.Length > 0 && (char.IsDigit(text[0]) || text[0] == '-') && int.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Rewrites the digits in invariant notation, or returns null when they break the rules.
		/// </summary>
		private string ToInvariant(string s)
		{
			string decimalSeparator = this.info.NumberDecimalSeparator;
			string groupSeparator = this.info.NumberGroupSeparator;
			StringBuilder builder = new StringBuilder(s.Length);
			int digits = 0;
			int groupDigits = -1;
			bool fraction = false;
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				if (c >= '0' && c <= '9')
				{
					builder.Append(c);
					digits++;
					if (groupDigits >= 0 && !fraction)
					{
						groupDigits++;
					}
					i++;
				}
				else if (!fraction && string.CompareOrdinal(s, i, decimalSeparator, 0, decimalSeparator.Length) == 0)
				{
					if (groupDigits >= 0 && groupDigits != 3)
					{
						return null;
					}
					fraction = true;
					builder.Append('.');
					i += decimalSeparator.Length;
				}
				else if (!fraction && digits > 0 && groupSeparator.Length > 0 && string.CompareOrdinal(s, i, groupSeparator, 0, groupSeparator.Length) == 0)
				{
					// Each group after the first holds exactly three digits.
					if (groupDigits >= 0 && groupDigits != 3)
					{
						return null;
					}
					groupDigits = 0;
					i += groupSeparator.Length;
				}
				else if ((c == 'E' || c == 'e') && digits > 0)
				{
					if (groupDigits >= 0 && groupDigits != 3 && !fraction)
					{
						return null;
					}
					string exponent = s.Substring(i + 1);
					int power;
					if (!int.TryParse(exponent, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out power))
					{
						return null;
					}
					builder.Append('E').Append(exponent);
					return builder.ToString();
				}
				else
				{
					return null;
				}
			}
			if (digits == 0 || (groupDigits >= 0 && !fraction && groupDigits != 3))
			{
				return null;
			}
			return builder.ToString();
		}

		/// <summary>
		/// Copies the rest of source, from its position, into destination.
		/// </summary>
		internal static void CopyStream(Stream source, Stream destination)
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
		internal static int GetMarkupKind(Stream stream, BinaryReader reader, long signature)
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
		internal static bool IsCompoundFile(byte[] data)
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
