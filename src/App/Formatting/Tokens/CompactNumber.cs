/*
 * Packs numbers into a 32-bit code whose low two bits are flags, and decodes such codes back. Bit
 * 1 set means the upper 30 bits are a signed integer. Bit 1 clear means the code is the high word
 * of an IEEE double whose low 32 bits and two flag bits are zero. Bit 0 set means the stored
 * number is 100 times the real value. The Encode methods try the integer form, then the high-word
 * form, then each again scaled by 100; if none fits they set Type to const_1 with a full double,
 * while packed results use const_6. Text is scaled by moving the decimal point in its digits
 * rather than by multiplying, so 1.1 scales to an exact 110.
 */
using System;
using App.Helpers;
using App.Layout;

namespace App.Formatting.Tokens
{
	internal class CompactNumber
	{
		/// <summary>
		/// Reads four bytes at offset with BitConverter, in the machine's byte order, and decodes
		/// them as a packed code.
		/// </summary>
		internal static double ToDouble(byte[] data, int offset)
		{
			return ToDouble(BitConverter.ToInt32(data, offset));
		}

		internal static double ToDouble(int encoded)
		{
			// Example: 443 has flags 3, so 443 >> 2 = 110 and the result is 1.10; code 42 has
			// flags 2 and gives 42 >> 2 = 10.
			switch (encoded & 3)
			{
			default:
				// The code becomes the high 32 bits of a double; shifting left by 32 pushes out
				// the sign extension from the cast.
				return BitConverter.Int64BitsToDouble((long)encoded << 32);
			case 1:
				// The uint mask clears both flag bits and keeps only the low 32 bits before the
				// shift, so a negative code is not sign-extended into the double.
				return (double)BitConverter.Int64BitsToDouble((encoded & 0xFFFFFFFCu) << 32) / 100.0;
			case 2:
				// The arithmetic shift keeps the sign, giving the range -536870912 to 536870911.
				return encoded >> 2;
			case 3:
				return (double)(encoded >> 2) / 100.0;
			}
		}

		internal static string ToString(int encoded)
		{
			switch (encoded & 3)
			{
			default:
				return NumberFormatter.DoubleToInvariantString(BitConverter.Int64BitsToDouble((long)encoded << 32));
			case 1:
			{
				string text = NumberFormatter.DoubleToInvariantString(BitConverter.Int64BitsToDouble((encoded & 0xFFFFFFFCu) << 32));
				int num = text.IndexOf('.');
				if (num < 0)
				{
					return InsertDecimalPoint(text);
				}
				if (num == 1)
				{
					if (text[0] == '-')
					{
						return "-0.00" + text.Substring(2);
					}
					return "0.0" + text[0] + text.Substring(2);
				}
				// "-5.25" lands here: InsertDecimalPoint("-5") gives "-0.05", then "25" is
				// appended for "-0.0525".
				return InsertDecimalPoint(text.Substring(0, num)) + text.Substring(num + 1);
			}
			case 2:
				return (encoded >> 2).ToString();
			case 3:
			{
				string text = (encoded >> 2).ToString();
				// Trailing zeros stay: a code holding 120 with flags 3 prints as "1.20".
				return InsertDecimalPoint(text);
			}
			}
		}

		/// <summary>
		/// Divides an integer digit string, optionally starting with '-', by 100 in text form:
		/// "12345" gives "123.45", "-42" gives "-0.42", "7" gives "0.07", and a lone "0" stays "0".
		/// </summary>
		private static string InsertDecimalPoint(string digits)
		{
			switch (digits.Length)
			{
			default:
			{
				int num = digits.Length - 2;
				return digits.Substring(0, num) + "." + digits.Substring(num, 2);
			}
			case 0:
				return "0.00";
			case 1:
				if (digits[0] != '0')
				{
					return "0.0" + digits;
				}
				return "0";
			case 2:
				if (digits[0] == '-')
				{
					return "-0.0" + digits[1];
				}
				return "0." + digits;
			case 3:
				if (digits[0] == '-')
				{
					return "-0." + digits.Substring(1);
				}
				return digits[0] + "." + digits.Substring(1);
			}
		}

		/// <summary>
		/// Example: 1000 lies in the 30-bit range and packs as 1000 &lt;&lt; 2 | 2 = 4002;
		/// 536870912 does not, but as a double its low 34 bits are zero, so its high word is stored
		/// with flags 0.
		/// </summary>
		internal static void EncodeLong(long value, CellValue cellValue)
		{
			if (value <= 536870911 && value >= -536870912)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)value << 2 | 2;
				return;
			}

			// The mask covers the low 32 bits plus the two flag bits of the high word; all must be
			// zero for the high word alone to hold the double exactly.
			long num = BitConverter.DoubleToInt64Bits(value);
			if ((num & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)num >> 32);
				return;
			}
			// Tries 100 times the value, stored with bit 0 set so that decoding divides by 100
			// again.
			num = BitConverter.DoubleToInt64Bits((double)value * 100.0);
			if ((num & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)num >> 32) | 1;
				return;
			}
			cellValue.Type = CellValueType2.const_1;
			cellValue.Value = (double)value;
		}

		internal static void EncodeDouble(double value, CellValue cellValue)
		{
			// The two range ends are tested on their own because the range test below is strict.
			if (value == 536870911.0 || value == -536870912.0)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)value << 2 | 2;
				return;
			}
			if (value < 536870911.0 && value > -536870912.0)
			{
				int num = (int)value;
				// double.Epsilon is the smallest positive double, so this passes only when value
				// has no fractional part; the cast truncates toward zero, so 5.5 fails here and
				// falls through.
				if (Math.Abs(value - (double)num) < double.Epsilon)
				{
					num <<= 2;
					num |= 2;
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = num;
					return;
				}
			}
			long bits = BitConverter.DoubleToInt64Bits(value);
			if ((bits & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)bits >> 32);
				return;
			}
			// The limit keeps the value times 100 below double.MaxValue.
			if (value <= 1.7976931348623156E+306 && value >= -1.7976931348623156E+306)
			{
				// The invariant text is multiplied by 100 by editing it: an exponent is raised by
				// 2, otherwise the point moves two places right, e.g. "12" to "1200", "1.1" to
				// "110", "12.34" to "1234", "12.3456" to "1234.56".
				string text = NumberFormatter.DoubleToInvariantString(value);
				int pos = text.IndexOf('E') + 1;
				if (pos > 0)
				{
					text = text.Substring(0, pos) + (int.Parse(text.Substring(pos), System.Globalization.CultureInfo.InvariantCulture) + 2);
				}
				else
				{
					pos = text.IndexOf('.');
					if (pos < 0)
					{
						text += "00";
					}
					else
					{
						switch (text.Length - pos)
						{
						default:
							text = text.Substring(0, pos) + text.Substring(pos + 1, 2) + "." + text.Substring(pos + 3);
							break;
						case 1:
							text = text.Substring(0, pos) + "00";
							break;
						case 2:
							text = text.Substring(0, pos) + text[pos + 1] + "0";
							break;
						case 3:
							text = text.Substring(0, pos) + text.Substring(pos + 1);
							break;
						}
					}
				}
				double scaled = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
				// A whole scaled value in the 30-bit range packs with flags 3, e.g. 1.1 becomes
				// 110 and then 110 << 2 | 3 = 443.
				if (scaled == 536870911.0 || scaled == -536870912.0)
				{
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = (int)scaled << 2 | 3;
					return;
				}
				if (scaled < 536870911.0 && scaled > -536870912.0)
				{
					int scaledInt = (int)scaled;
					if (Math.Abs(scaled - (double)scaledInt) < double.Epsilon)
					{
						scaledInt <<= 2;
						scaledInt |= 3;
						cellValue.Type = CellValueType2.const_6;
						cellValue.Value = scaledInt;
						return;
					}
				}
				// Otherwise the scaled double is tried in high-word form with bit 0 set.
				bits = BitConverter.DoubleToInt64Bits(scaled);
				if ((bits & 0x3FFFFFFFFL) == 0L)
				{
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = (int)((ulong)bits >> 32) | 1;
					return;
				}
			}
			cellValue.Type = CellValueType2.const_1;
			cellValue.Value = value;
		}

		/// <summary>
		/// Up to two fraction digits, the value times 100 is formed by padding the fraction to two
		/// digits and joining the parts, e.g. "3" and "5" give "350" for EncodeScaledInteger.
		/// </summary>
		internal static void EncodeDecimalParts(string integerPart, string fractionPart, CellValue cellValue)
		{
			if (fractionPart.Length < 3)
			{
				if (fractionPart.Length == 1)
				{
					EncodeScaledInteger(integerPart + fractionPart + "0", cellValue);
				}
				else
				{
					EncodeScaledInteger(integerPart + fractionPart, cellValue);
				}
				return;
			}
			// Three or more fraction digits: the value itself is tried in high-word form, then
			// with the point moved two places right, e.g. "1.2345" read as "123.45" with bit 0
			// set.
			double num = double.Parse(integerPart + "." + fractionPart, System.Globalization.CultureInfo.InvariantCulture);
			long bits = BitConverter.DoubleToInt64Bits(num);
			if ((bits & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)bits >> 32);
				return;
			}
			if (fractionPart.Length > 2)
			{
				bits = BitConverter.DoubleToInt64Bits(double.Parse(integerPart + fractionPart.Substring(0, 2) + "." + fractionPart.Substring(2), System.Globalization.CultureInfo.InvariantCulture));
				if ((bits & 0x3FFFFFFFFL) == 0L)
				{
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = (int)((ulong)bits >> 32) | 1;
					return;
				}
			}
			cellValue.Type = CellValueType2.const_1;
			cellValue.Value = num;
		}

		/// <summary>
		/// Handles invariant number text with an optional point and an 'E' or 'e' exponent by
		/// shifting the point inside the digit string, so each case reaches EncodeIntegerText or
		/// EncodeDecimalParts with exact digits; only exponents outside -19 to 19 are parsed
		/// directly as a double.
		/// </summary>
		internal static void EncodeNumberText(string text, CellValue cellValue)
		{
			int num = text.IndexOf('E');
			if (num < 0)
			{
				num = text.IndexOf('e');
			}
			if (num < 0)
			{
				num = text.IndexOf('.');
				if (num < 0)
				{
					EncodeIntegerText(text, cellValue);
					return;
				}
				int last = text.Length - 1;
				// Trailing fraction zeros are dropped, so "12.500" splits into "12" and "5", and
				// "12.00" takes the integer path as "12".
				while (last > num && text[last] == '0')
				{
					last--;
				}
				if (last == num)
				{
					EncodeIntegerText(text.Substring(0, num), cellValue);
				}
				else
				{
					EncodeDecimalParts(text.Substring(0, num), text.Substring(num + 1, last - num), cellValue);
				}
				return;
			}
			// A leading '+' is skipped before int.Parse, while a '-' is parsed together with the
			// digits.
			int exponent = int.Parse((text[num + 1] == '+') ? text.Substring(num + 2) : text.Substring(num + 1), System.Globalization.CultureInfo.InvariantCulture);
			if (exponent == 0)
			{
				int dotPos = text.IndexOf('.');
				if (dotPos > -1 && dotPos < num)
				{
					// Scans back from just before the exponent for the last nonzero fraction
					// digit; if every fraction digit is zero, num ends at the point and only the
					// integer digits are encoded.
					for (num--; num > dotPos; num--)
					{
						if (text[num] != '0')
						{
							EncodeDecimalParts(text.Substring(0, dotPos), text.Substring(dotPos + 1, num - dotPos), cellValue);
							return;
						}
					}
				}
				EncodeIntegerText(text.Substring(0, num), cellValue);
				return;
			}
			// The point moves -exponent places left: "123.45E-2" splits into "1" and "2345",
			// "12.5E-2" into "0" and "125", and "1.5E-3" into "0" and "0015"; for negative text,
			// dot includes the '-', hence the 1 - exponent bounds.
			if (exponent < 0 && exponent > -20)
			{
				int dot = text.IndexOf('.');
				if (dot > -1 && dot < num)
				{
					for (num--; num > dot; num--)
					{
						if (text[num] != '0')
						{
							if (text[0] == '-')
							{
								if ((long)dot > 1 - exponent)
								{
									EncodeDecimalParts(text.Substring(0, dot + exponent), text.Substring(dot + exponent, -exponent) + text.Substring(dot + 1, num - dot), cellValue);
								}
								else if (dot == 1 - exponent)
								{
									EncodeDecimalParts("-0", text.Substring(1, dot - 1) + text.Substring(dot + 1, num - dot), cellValue);
								}
								else
								{
									EncodeDecimalParts("-0", new string('0', 1 - exponent - dot) + text.Substring(1, dot - 1) + text.Substring(dot + 1, num - dot), cellValue);
								}
							}
							else if ((long)dot > -exponent)
							{
								EncodeDecimalParts(text.Substring(0, dot + exponent), text.Substring(dot + exponent, -exponent) + text.Substring(dot + 1, num - dot), cellValue);
							}
							else if (dot == -exponent)
							{
								EncodeDecimalParts("0", text.Substring(0, dot) + text.Substring(dot + 1, num - dot), cellValue);
							}
							else
							{
								EncodeDecimalParts("0", new string('0', -exponent - dot) + text.Substring(0, dot) + text.Substring(dot + 1, num - dot), cellValue);
							}
							return;
						}
					}
				}
				// With no nonzero fraction digit, num steps to the last integer digit and each
				// trailing zero absorbs one unit of exponent: "1200E-2" becomes "12", while
				// "15E-3" becomes "0" and "015".
				num--;
				if (text[0] == '-')
				{
					for (; num > 0; num--)
					{
						if (text[num] != '0')
						{
							num++;
							if ((long)num > 1 - exponent)
							{
								EncodeDecimalParts(text.Substring(0, num + exponent), text.Substring(num + exponent, -exponent), cellValue);
							}
							else if (num == 1 - exponent)
							{
								EncodeDecimalParts("-0", text.Substring(1, num - 1), cellValue);
							}
							else
							{
								EncodeDecimalParts("-0", new string('0', 1 - exponent - num) + text.Substring(1, num - 1), cellValue);
							}
							return;
						}
						exponent++;
						if (exponent == 0)
						{
							EncodeIntegerText(text.Substring(0, num), cellValue);
							return;
						}
					}
				}
				else
				{
					for (; num > -1; num--)
					{
						if (text[num] != '0')
						{
							num++;
							if ((long)num > -exponent)
							{
								EncodeDecimalParts(text.Substring(0, num + exponent), text.Substring(num + exponent, -exponent), cellValue);
							}
							else if (num == -exponent)
							{
								EncodeDecimalParts("0", text.Substring(0, num), cellValue);
							}
							else
							{
								EncodeDecimalParts("0", new string('0', -exponent - num) + text.Substring(0, num), cellValue);
							}
							return;
						}
						exponent++;
						if (exponent == 0)
						{
							EncodeIntegerText(text.Substring(0, num), cellValue);
							return;
						}
					}
				}
				// Every digit was zero, so the packed integer 0 (0 << 2 | 2) is stored.
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = 2;
				return;
			}
			// Positive exponent: "1.5E3" pads to "1500", "1.25E2" gives "125", "1.2345E2" splits
			// into "123" and "45", and "15E2" gives "1500".
			if (exponent > 0 && exponent < 20)
			{
				int dotIndex = text.IndexOf('.');
				if (dotIndex >= 0 && dotIndex <= num)
				{
					int fractionLength = num - dotIndex - 1;
					if (exponent > fractionLength)
					{
						EncodeIntegerText(text.Substring(0, dotIndex) + text.Substring(dotIndex + 1, fractionLength) + new string('0', exponent - fractionLength), cellValue);
					}
					else if (exponent == fractionLength)
					{
						EncodeIntegerText(text.Substring(0, dotIndex) + text.Substring(dotIndex + 1, fractionLength), cellValue);
					}
					else
					{
						EncodeDecimalParts(text.Substring(0, dotIndex) + text.Substring(dotIndex + 1, exponent), text.Substring(dotIndex + 1 + exponent, fractionLength - exponent), cellValue);
					}
				}
				else
				{
					EncodeIntegerText(text.Substring(0, num) + new string('0', exponent), cellValue);
				}
				return;
			}
			// Larger exponents: the parsed double is first tried in high-word form.
			double parsed = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			long bits = BitConverter.DoubleToInt64Bits(parsed);
			if ((bits & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)bits >> 32);
				return;
			}
			if (exponent < 306)
			{
				double.Parse(text.Substring(0, num) + "E" + (exponent + 2), System.Globalization.CultureInfo.InvariantCulture);
				bits = BitConverter.DoubleToInt64Bits(parsed);
				if ((bits & 0x3FFFFFFFFL) == 0L)
				{
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = (int)((ulong)bits >> 32) | 1;
					return;
				}
			}
			cellValue.Type = CellValueType2.const_1;
			cellValue.Value = parsed;
		}

		/// <summary>
		/// text holds the value times 100 as digits; the value is tried as a 30-bit integer with
		/// flags 3, then as the scaled double's high word with bit 0 set, and then unscaled with
		/// the point inserted two digits from the end.
		/// </summary>
		private static void EncodeScaledInteger(string text, CellValue cellValue)
		{
			long num;
			if (FitsInLong(text))
			{
				num = long.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
				if (num <= 536870911 && num >= -536870912)
				{
					cellValue.Type = CellValueType2.const_6;
					cellValue.Value = (int)num << 2 | 3;
					return;
				}
				// A long outside the 30-bit range is turned into a double so the same high-word
				// test applies.
				num = BitConverter.DoubleToInt64Bits(num);
			}
			else
			{
				num = BitConverter.DoubleToInt64Bits(double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
			}
			if ((num & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)num >> 32) | 1;
				return;
			}
			double value = double.Parse(text.Substring(0, text.Length - 2) + "." + text.Substring(text.Length - 2), System.Globalization.CultureInfo.InvariantCulture);
			long bits = BitConverter.DoubleToInt64Bits(value);
			if ((bits & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)bits >> 32);
			}
			else
			{
				cellValue.Type = CellValueType2.const_1;
				cellValue.Value = value;
			}
		}

		/// <summary>
		/// Text that passes FitsInLong goes to EncodeLong; longer text is parsed as a double and
		/// tried unscaled, then with "00" appended as the scaled form, and otherwise kept as a full
		/// double.
		/// </summary>
		private static void EncodeIntegerText(string text, CellValue cellValue)
		{
			if (FitsInLong(text))
			{
				EncodeLong(long.Parse(text, System.Globalization.CultureInfo.InvariantCulture), cellValue);
				return;
			}
			double value = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			long num = BitConverter.DoubleToInt64Bits(value);
			if ((num & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)num >> 32);
				return;
			}
			num = BitConverter.DoubleToInt64Bits(double.Parse(text + "00", System.Globalization.CultureInfo.InvariantCulture));
			if ((num & 0x3FFFFFFFFL) == 0L)
			{
				cellValue.Type = CellValueType2.const_6;
				cellValue.Value = (int)((ulong)num >> 32) | 1;
			}
			else
			{
				cellValue.Type = CellValueType2.const_1;
				cellValue.Value = value;
			}
		}

		/// <summary>
		/// A conservative check that long.Parse cannot overflow: after an optional '-' and any
		/// leading zeros, up to 19 significant digits pass, or only 18 when the first is '9',
		/// because long.MaxValue is 9223372036854775807.
		/// </summary>
		private static bool FitsInLong(string text)
		{
			if (text.Length < 19)
			{
				return true;
			}
			int pos = 0;
			if (text[0] == '-')
			{
				pos = 1;
			}
			while (pos < text.Length && text[pos] == '0')
			{
				pos++;
			}
			if (pos < text.Length)
			{
				char c = text[pos];
				if (c == '9')
				{
					return text.Length - pos < 19;
				}
				return text.Length - pos < 20;
			}
			return true;
		}
	}
}
