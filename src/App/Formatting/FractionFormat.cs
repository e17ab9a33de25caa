using System;
using System.Globalization;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// A fraction section such as "# ?/?" or "# ?/8": an optional integer part, then the
	/// numerator, '/' and the denominator. Placeholder denominators allow up to as many digits as
	/// they have places and take the closest fraction; a written denominator is fixed.
	/// </summary>
	internal class FractionFormat : FormatPart
	{
		internal FractionFormat(FormatContext context, string format) : base(context, format)
		{
		}

		public override TokenKind GetKind()
		{
			return TokenKind.Fraction;
		}

		public override Aspose.Cells.NumberCategoryType NumberCategoryType
		{
			get
			{
				return Aspose.Cells.NumberCategoryType.Fraction;
			}
		}

		protected override void ReadDigits(char[] chars, int start, int end, ParseOutput output)
		{
			while (start < end)
			{
				start = this.ReadUnit(chars, start, end, output);
			}
			output.SetIntegerPart(true, output.GetPattern().Length);
		}

		protected override char[] FindSeparator(char[] chars, int[] starts, int[] lengths)
		{
			return chars;
		}

		protected override void FormatNumber(double value)
		{
			// Units: a placeholder is one character, a literal or fill two; kinds[i] is 'd' for a
			// placeholder and the marker otherwise.
			int count = 0;
			char[] kinds = new char[this.pattern.Length];
			char[] values = new char[this.pattern.Length];
			for (int i = 0; i < this.pattern.Length; i++)
			{
				char c = this.pattern[i];
				if (c == '\\' || c == '*')
				{
					kinds[count] = c;
					values[count++] = this.pattern[++i];
				}
				else
				{
					kinds[count] = 'd';
					values[count++] = c;
				}
			}
			int slash = 0;
			while (slash < count && !(kinds[slash] == '\\' && values[slash] == '/'))
			{
				slash++;
			}
			int numeratorStart = slash;
			while (numeratorStart > 0 && kinds[numeratorStart - 1] == 'd')
			{
				numeratorStart--;
			}
			int integerEnd = numeratorStart;
			while (integerEnd > 0 && kinds[integerEnd - 1] != 'd')
			{
				integerEnd--;
			}
			int denominatorEnd = slash + 1;
			bool fixedDenominator = false;
			StringBuilder denominatorText = new StringBuilder();
			while (denominatorEnd < count && (kinds[denominatorEnd] == 'd' || (kinds[denominatorEnd] == '\\' && char.IsDigit(values[denominatorEnd]))))
			{
				if (kinds[denominatorEnd] == '\\' && values[denominatorEnd] != '0')
				{
					fixedDenominator = true;
				}
				denominatorText.Append(values[denominatorEnd]);
				denominatorEnd++;
			}
			bool hasInteger = integerEnd > 0;
			double magnitude = Math.Abs(value);
			double whole = hasInteger ? Math.Floor(magnitude) : 0.0;
			double fraction = magnitude - whole;
			long denominator;
			long numerator;
			if (fixedDenominator)
			{
				denominator = long.Parse(denominatorText.ToString(), CultureInfo.InvariantCulture);
				numerator = (long)Math.Round(fraction * denominator, MidpointRounding.AwayFromZero);
			}
			else
			{
				long maxDenominator = (long)Math.Pow(10.0, Math.Max(1, denominatorEnd - slash - 1)) - 1;
				denominator = 1;
				numerator = (long)Math.Round(fraction, MidpointRounding.AwayFromZero);
				double best = Math.Abs(fraction - numerator);
				for (long d = 2; d <= maxDenominator && best > 0.0; d++)
				{
					long n = (long)Math.Round(fraction * d, MidpointRounding.AwayFromZero);
					double error = Math.Abs(fraction - (double)n / d);
					if (error < best)
					{
						best = error;
						denominator = d;
						numerator = n;
					}
				}
			}
			if (hasInteger && numerator == denominator)
			{
				whole += 1.0;
				numerator = 0;
			}
			StringBuilder text = new StringBuilder();
			if (value < 0.0 && (whole > 0.0 || numerator > 0))
			{
				text.Append(this.formatContext.GetSettings().CultureInfo.NumberFormat.NegativeSign);
			}
			string integerText = whole > 0.0 ? whole.ToString("0", CultureInfo.InvariantCulture) : "";
			bool hideFraction = hasInteger && numerator == 0;
			if (hideFraction && integerText.Length == 0)
			{
				integerText = "0";
			}
			bool integerWritten = false;
			for (int i = 0; i < count; i++)
			{
				if (i >= numeratorStart && i < denominatorEnd)
				{
					string part;
					if (i == numeratorStart)
					{
						part = Pad(numerator.ToString(CultureInfo.InvariantCulture), values, numeratorStart, slash, true);
					}
					else if (i == slash)
					{
						part = "/";
					}
					else if (i == slash + 1)
					{
						part = fixedDenominator ? denominatorText.ToString() : Pad(denominator.ToString(CultureInfo.InvariantCulture), values, slash + 1, denominatorEnd, false);
					}
					else
					{
						continue;
					}
					text.Append(hideFraction ? new string(' ', part.Length) : part);
					continue;
				}
				if (kinds[i] == 'd')
				{
					if (i < integerEnd && !integerWritten)
					{
						text.Append(integerText);
						integerWritten = true;
					}
				}
				else if (kinds[i] == '*')
				{
					this.formatResult.SetFill(values[i], text.Length);
				}
				else
				{
					text.Append(values[i]);
				}
			}
			this.formatResult.SetText(TokenKind.Fraction, text.ToString());
		}

		/// <summary>
		/// Pads digits to the count of places from start to end: numerators on the left,
		/// denominators on the right, with spaces for '?' and zeros for '0'.
		/// </summary>
		private static string Pad(string digits, char[] places, int start, int end, bool left)
		{
			int width = end - start;
			if (digits.Length >= width)
			{
				return digits;
			}
			char place = places[left ? start : end - 1];
			if (place == '#')
			{
				return digits;
			}
			char pad = place == '0' ? '0' : ' ';
			return left ? digits.PadLeft(width, pad) : digits.PadRight(width, pad);
		}
	}
}
