using System.Globalization;

namespace App.Records
{
	internal class StringIdResolver
	{
		/// <summary>
		/// A number written in invariant form, e.g. 3.5 or 1E-3.
		/// </summary>
		internal static double ParseDouble(string text)
		{
			return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// True while parts are written in the strict SpreadsheetML namespace (string_0) rather
		/// than the transitional one (string_1).
		/// </summary>
		internal static bool bool_0;

		internal const string string_0 = "http://purl.oclc.org/ooxml/spreadsheetml/main";

		internal const string string_1 = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

		internal static string UIntToString(uint value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static string IntToString(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static string DoubleToString(double value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static string FloatToString(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static string ShortToString(short value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static string ByteToString(byte value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		internal static int ParseInt(string text)
		{
			return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		internal static uint ParseUInt(string text)
		{
			return uint.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The number a relationship id such as "rId12" ends in (12), so that rId2 orders before
		/// rId10; 0 when it ends in no digit.
		/// </summary>
		internal static int TrailingNumber(string id)
		{
			int start = id.Length;
			while (start > 0 && char.IsDigit(id[start - 1]))
			{
				start--;
			}
			return (start < id.Length) ? ParseInt(id.Substring(start)) : 0;
		}

		internal static double ToDouble(string text)
		{
			return ParseDouble(text);
		}

		/// <summary>
		/// True when the text starts or ends with white space, which a reader keeps only under
		/// xml:space="preserve".
		/// </summary>
		internal static bool HasEdgeWhiteSpace(string text)
		{
			return text.Length > 0 && (char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1]));
		}

		/// <summary>
		/// The little-endian 16-bit number at offset.
		/// </summary>
		internal static int ReadUInt16(byte[] data, int offset)
		{
			return data[offset] | (data[offset + 1] << 8);
		}
	}
}
