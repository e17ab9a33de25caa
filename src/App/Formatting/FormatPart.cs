using System;
using System.Globalization;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// A number section read into a pattern of digit placeholders (see ParseOutput). Digits fill
	/// the integer placeholders from the right, the first one taking any surplus; '0' shows an
	/// unused place as 0, '?' as a space and '#' not at all. Fraction places past the last
	/// significant digit follow the same rule.
	/// </summary>
	internal abstract class FormatPart : NumericFormat
	{
		protected string pattern;

		protected bool noSeparator;

		protected int integerLength;

		internal FormatPart(FormatContext context, string format) : base(context, format)
		{
		}

		protected override void WriteChars(char[] chars, int start, int length)
		{
			ParseOutput output = new ParseOutput();
			this.ReadDigits(chars, start, length, output);
			this.pattern = output.GetPattern().ToString();
			this.noSeparator = output.NoSeparator;
			this.integerLength = output.IntegerLength;
		}

		/// <summary>
		/// Reads the whole code from start up to end into output and records the integer part.
		/// </summary>
		protected abstract void ReadDigits(char[] chars, int start, int end, ParseOutput output);

		/// <summary>
		/// Finds the decimal separator in the digit text of a value: its index goes to starts[1]
		/// and its length to lengths[1]; both stay as given when there is none.
		/// </summary>
		protected abstract char[] FindSeparator(char[] chars, int[] starts, int[] lengths);

		/// <summary>
		/// The decimal separator of the invariant digit text that values are written in first.
		/// </summary>
		protected char GetInvariantSeparator()
		{
			return '.';
		}

		/// <summary>
		/// Reads one unit of the code at start into output and returns the index after it.
		/// </summary>
		protected int ReadUnit(char[] chars, int start, int end, ParseOutput output)
		{
			StringBuilder builder = output.GetPattern();
			char c = chars[start];
			switch (c)
			{
				case '0':
				case '#':
				case '?':
					builder.Append(c);
					if (this.numberOptions.GetSeparatorPosition() >= 0)
					{
						this.numberOptions.Decimals++;
					}
					return start + 1;
				case '.':
					if (this.numberOptions.GetSeparatorPosition() < 0)
					{
						this.numberOptions.SetSeparatorPosition(builder.Length);
						builder.Append('.');
						return start + 1;
					}
					break;
				case ',':
				{
					// Between placeholders a comma asks for grouping; after the last placeholder
					// each comma divides by 1000.
					int next = start;
					while (next < end && chars[next] == ',')
					{
						next++;
					}
					if (HasPlaceholder(builder))
					{
						if (next < end && IsPlaceholder(chars[next]))
						{
							this.numberOptions.ThousandsSeparator = true;
						}
						else
						{
							this.numberOptions.Scale /= Math.Pow(1000.0, next - start);
						}
						return next;
					}
					break;
				}
				case '%':
					this.numberOptions.Scale *= 100.0;
					break;
				case '"':
				{
					int i = start + 1;
					while (i < end && chars[i] != '"')
					{
						builder.Append('\\').Append(chars[i]);
						i++;
					}
					return Math.Min(i + 1, end);
				}
				case '\\':
					if (start + 1 < end)
					{
						builder.Append('\\').Append(chars[start + 1]);
					}
					return start + 2;
				case '_':
					builder.Append('\\').Append(' ');
					return start + 2;
				case '*':
					if (start + 1 < end)
					{
						builder.Append('*').Append(chars[start + 1]);
					}
					return start + 2;
				case '[':
					return this.formatContext.ReadBracket(chars, start, end, builder, false);
			}
			builder.Append('\\').Append(c);
			return start + 1;
		}

		private static bool IsPlaceholder(char c)
		{
			return c == '0' || c == '#' || c == '?';
		}

		private static bool HasPlaceholder(StringBuilder builder)
		{
			for (int i = 0; i < builder.Length; i++)
			{
				if (builder[i] == '\\' || builder[i] == '*')
				{
					i++;
				}
				else if (IsPlaceholder(builder[i]))
				{
					return true;
				}
			}
			return false;
		}

		protected override void FormatNumber(double value)
		{
			NumberFormatInfo info = this.formatContext.GetSettings().CultureInfo.NumberFormat;
			double shown = this.Scale(Math.Abs(value) * this.numberOptions.GetScale());
			char[] digits = shown.ToString("F" + this.numberOptions.GetDecimals(), CultureInfo.InvariantCulture).ToCharArray();
			int[] starts = new int[] { 0, digits.Length };
			int[] lengths = new int[] { digits.Length, 0 };
			digits = this.FindSeparator(digits, starts, lengths);
			string integerDigits = new string(digits, 0, starts[1]).TrimStart('0');
			int fractionStart = starts[1] + lengths[1];
			string fractionDigits = new string(digits, fractionStart, digits.Length - fractionStart);
			StringBuilder text = new StringBuilder();
			if (value < 0.0)
			{
				text.Append(info.NegativeSign);
			}
			string integerPattern = this.noSeparator ? this.pattern : this.pattern.Substring(0, this.integerLength - 1);
			this.AppendInteger(text, integerPattern, integerDigits, info.NumberGroupSeparator);
			if (!this.noSeparator)
			{
				text.Append(info.NumberDecimalSeparator);
				this.AppendFraction(text, this.pattern.Substring(this.integerLength), fractionDigits);
			}
			this.formatResult.SetText(TokenKind.Number, text.ToString());
		}

		private void AppendInteger(StringBuilder text, string part, string digits, string groupSeparator)
		{
			int placeholders = 0;
			for (int i = 0; i < part.Length; i++)
			{
				if (part[i] == '\\' || part[i] == '*')
				{
					i++;
				}
				else
				{
					placeholders++;
				}
			}
			// missing counts the leading placeholders with no digit; below 0 it counts the
			// surplus digits the first placeholder takes.
			int missing = placeholders - digits.Length;
			int remaining = digits.Length + (missing > 0 ? CountZeros(part, missing) : 0);
			int index = 0;
			for (int i = 0; i < part.Length; i++)
			{
				char c = part[i];
				if (c == '\\')
				{
					i++;
					text.Append(part[i]);
					continue;
				}
				if (c == '*')
				{
					i++;
					this.formatResult.SetFill(part[i], text.Length);
					continue;
				}
				string shown;
				if (index < missing)
				{
					shown = c == '0' ? "0" : (c == '?' ? " " : "");
				}
				else if (index == 0 && missing < 0)
				{
					shown = digits.Substring(0, 1 - missing);
				}
				else
				{
					shown = digits.Substring(index - missing, 1);
				}
				index++;
				foreach (char s in shown)
				{
					text.Append(s);
					if (s != ' ')
					{
						remaining--;
						if (this.numberOptions.HasThousandsSeparator() && remaining > 0 && remaining % 3 == 0)
						{
							text.Append(groupSeparator);
						}
					}
				}
			}
			if (placeholders == 0)
			{
				text.Append(digits);
			}
		}

		/// <summary>
		/// The '0' placeholders among the first count placeholders of part.
		/// </summary>
		private static int CountZeros(string part, int count)
		{
			int zeros = 0;
			for (int i = 0; i < part.Length && count > 0; i++)
			{
				if (part[i] == '\\' || part[i] == '*')
				{
					i++;
					continue;
				}
				if (part[i] == '0')
				{
					zeros++;
				}
				count--;
			}
			return zeros;
		}

		private void AppendFraction(StringBuilder text, string part, string digits)
		{
			int lastSignificant = digits.Length - 1;
			while (lastSignificant >= 0 && digits[lastSignificant] == '0')
			{
				lastSignificant--;
			}
			int index = 0;
			for (int i = 0; i < part.Length; i++)
			{
				char c = part[i];
				if (c == '\\')
				{
					i++;
					text.Append(part[i]);
				}
				else if (c == '*')
				{
					i++;
					this.formatResult.SetFill(part[i], text.Length);
				}
				else
				{
					if (index <= lastSignificant)
					{
						text.Append(digits[index]);
					}
					else if (c != '#')
					{
						text.Append(c == '0' ? '0' : ' ');
					}
					index++;
				}
			}
		}
	}
}
