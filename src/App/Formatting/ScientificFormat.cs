using System;
using System.Globalization;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// A scientific section such as "0.00E+00": the mantissa shown like a number section, then E,
	/// the exponent's sign ('+' shows it always, '-' only when negative) and its digits. With more
	/// than one integer place and a '#' among them, as in "##0.0E+0", the exponent is a multiple of
	/// the integer place count.
	/// </summary>
	internal class ScientificFormat : SeparatorToken
	{
		private bool alwaysSign;

		private string exponentPattern;

		private string suffix;

		internal ScientificFormat(FormatContext context, string format) : base(context, format)
		{
		}

		public override TokenKind GetKind()
		{
			return TokenKind.Scientific;
		}

		protected override void ReadDigits(char[] chars, int start, int end, ParseOutput output)
		{
			this.numberOptions.SetSeparatorPosition(-1);
			while (start < end && !IsExponent(chars, start, end))
			{
				start = this.ReadUnit(chars, start, end, output);
			}
			if (this.numberOptions.GetSeparatorPosition() < 0)
			{
				output.SetIntegerPart(true, output.GetPattern().Length);
			}
			else
			{
				output.SetIntegerPart(false, this.numberOptions.GetSeparatorPosition() + 1);
			}
			StringBuilder exponent = new StringBuilder();
			StringBuilder rest = new StringBuilder();
			if (start < end)
			{
				this.alwaysSign = chars[start + 1] == '+';
				start += 2;
				while (start < end && (chars[start] == '0' || chars[start] == '#'))
				{
					exponent.Append(chars[start++]);
				}
				// What follows the exponent digits is literal text.
				ConditionalRule literal = new ConditionalRule(this.formatContext, new string(chars, start, end - start));
				rest.Append(literal.Format(null, TypeCode.String, "", true).StringValue);
			}
			this.exponentPattern = exponent.ToString();
			this.suffix = rest.ToString();
		}

		private static bool IsExponent(char[] chars, int start, int end)
		{
			return (chars[start] == 'E' || chars[start] == 'e') && start + 1 < end && (chars[start + 1] == '+' || chars[start + 1] == '-');
		}

		protected override void FormatNumber(double value)
		{
			double magnitude = Math.Abs(value);
			int places = 0;
			bool hash = false;
			string integerPattern = this.noSeparator ? this.pattern : this.pattern.Substring(0, this.integerLength - 1);
			for (int i = 0; i < integerPattern.Length; i++)
			{
				if (integerPattern[i] == '\\' || integerPattern[i] == '*')
				{
					i++;
				}
				else
				{
					places++;
					hash |= integerPattern[i] == '#';
				}
			}
			int step = places > 1 && hash ? places : 1;
			int exponent = 0;
			double mantissa = magnitude;
			if (magnitude != 0.0)
			{
				exponent = (int)Math.Floor(Math.Log10(magnitude));
				exponent = (int)Math.Floor((double)exponent / step) * step;
				mantissa = this.Scale(magnitude / Math.Pow(10.0, exponent));
				if (mantissa >= Math.Pow(10.0, step))
				{
					exponent += step;
					mantissa = this.Scale(magnitude / Math.Pow(10.0, exponent));
				}
			}
			base.FormatNumber(value < 0.0 ? -mantissa : mantissa);
			StringBuilder text = new StringBuilder(this.formatResult.StringValue);
			text.Append('E');
			if (exponent < 0)
			{
				text.Append('-');
			}
			else if (this.alwaysSign)
			{
				text.Append('+');
			}
			int zeros = this.exponentPattern.Replace("#", "").Length;
			text.Append(Math.Abs(exponent).ToString(CultureInfo.InvariantCulture).PadLeft(zeros, '0'));
			text.Append(this.suffix);
			this.formatResult.SetText(TokenKind.Scientific, text.ToString());
		}
	}
}
