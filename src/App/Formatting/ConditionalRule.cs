using System;
using System.Globalization;
using System.Text;

namespace App.Formatting
{
	/// <summary>
	/// A section without digit placeholders: literal text, with '@' standing for the value's text
	/// and "General" for a number in the General format. Text is shown as it is unless the section
	/// has an '@'.
	/// </summary>
	internal class ConditionalRule : DateTokenFallback
	{
		/// <summary>
		/// The section read into literal characters and the markers '@' (text), 'G' (General)
		/// and '*' (the fill character that follows); a literal is stored after a backslash.
		/// </summary>
		private string pattern;

		private bool hasText;

		private bool hasGeneral;

		internal ConditionalRule(FormatContext context, string format) : base(context, format)
		{
		}

		protected override void WriteChars(char[] chars, int start, int length)
		{
			StringBuilder builder = new StringBuilder();
			int i = start;
			while (i < length)
			{
				char c = chars[i];
				switch (c)
				{
					case '@':
						builder.Append('@');
						this.hasText = true;
						i++;
						continue;
					case '"':
						i++;
						while (i < length && chars[i] != '"')
						{
							builder.Append('\\').Append(chars[i]);
							i++;
						}
						i++;
						continue;
					case '\\':
						if (i + 1 < length)
						{
							builder.Append('\\').Append(chars[i + 1]);
						}
						i += 2;
						continue;
					case '_':
						builder.Append('\\').Append(' ');
						i += 2;
						continue;
					case '*':
						if (i + 1 < length)
						{
							builder.Append('*').Append(chars[i + 1]);
						}
						i += 2;
						continue;
					case '[':
						i = this.formatContext.ReadBracket(chars, i, length, builder, false);
						continue;
					case 'G':
					case 'g':
						if (Tokens.NameResolver.IsGeneralToken(chars, i, length))
						{
							builder.Append('G');
							this.hasGeneral = true;
							i += 7;
							continue;
						}
						break;
				}
				builder.Append('\\').Append(c);
				i++;
			}
			this.pattern = builder.ToString();
		}

		public override TokenKind GetKind()
		{
			return TokenKind.Literal;
		}

		public override Aspose.Cells.NumberCategoryType NumberCategoryType
		{
			get
			{
				return this.hasText ? Aspose.Cells.NumberCategoryType.Text : Aspose.Cells.NumberCategoryType.General;
			}
		}

		public override FormatResult Format(FormatArgs args, TypeCode typeCode, object value)
		{
			return this.Format(args, typeCode, value, false);
		}

		/// <summary>
		/// inSet tells that a set of sections chose this one and passed the value's sign on: a
		/// negative number then gets no minus sign before pure literal text, which a lone section
		/// puts there.
		/// </summary>
		internal FormatResult Format(FormatArgs args, TypeCode typeCode, object value, bool inSet)
		{
			this.formatResult.Reset();
			CultureInfo culture = this.formatContext.GetSettings().CultureInfo;
			string shown;
			bool negative = false;
			switch (typeCode)
			{
				case TypeCode.String:
					if (!this.hasText)
					{
						this.formatResult.SetText(TokenKind.Literal, (string)value);
						return this.formatResult;
					}
					shown = (string)value;
					break;
				case TypeCode.Boolean:
					shown = (bool)value ? "TRUE" : "FALSE";
					break;
				default:
				{
					double number = typeCode == TypeCode.DateTime ? this.ToDouble((DateTime)value) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
					shown = FormatGeneral(number, culture);
					negative = number < 0.0 && !inSet;
					break;
				}
			}
			StringBuilder text = new StringBuilder();
			bool placed = false;
			for (int i = 0; i < this.pattern.Length; i++)
			{
				char c = this.pattern[i];
				switch (c)
				{
					case '\\':
						text.Append(this.pattern[++i]);
						break;
					case '*':
						this.formatResult.SetFill(this.pattern[++i], text.Length);
						break;
					default:
						text.Append(shown);
						placed = true;
						break;
				}
			}
			if (negative && !placed)
			{
				text.Insert(0, culture.NumberFormat.NegativeSign);
			}
			this.formatResult.SetText(TokenKind.Literal, text.ToString());
			return this.formatResult;
		}

		/// <summary>
		/// The General format: at most ten significant digits, in scientific notation from
		/// 1E+11 up and below 1E-9.
		/// </summary>
		internal static string FormatGeneral(double value, CultureInfo culture)
		{
			double magnitude = Math.Abs(value);
			if (magnitude == 0.0)
			{
				return "0";
			}
			if (magnitude >= 1E+11 || magnitude < 1E-09)
			{
				return value.ToString("0.#####E+00", culture);
			}
			int integerDigits = (int)Math.Floor(Math.Log10(magnitude)) + 1;
			int decimals = Math.Max(0, 10 - Math.Max(integerDigits, 0));
			return Math.Round(value, Math.Min(decimals, 15), MidpointRounding.AwayFromZero).ToString("0.###############", culture);
		}
	}
}
