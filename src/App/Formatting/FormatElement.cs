using System;
using System.Globalization;
using System.Text;
using App.Formatting.Tokens;

namespace App.Formatting
{
	/// <summary>
	/// Base of the date and time sections and of their tokens. A value is shown as a date when its
	/// serial number lies from 0 up to the last day of year 9999; any other value gives the
	/// overflow text of the format arguments.
	/// </summary>
	internal abstract class FormatElement : INumberFormat
	{
		/// <summary>
		/// The serial number of 1 January 10000 in the 1900 date system.
		/// </summary>
		private const double MaxSerial = 2958466.0;

		protected FormatContext formatContext;

		protected FormatResult formatResult = new FormatResult();

		/// <summary>
		/// Which date parts the code holds: 1 year, 2 month, 4 day, 8 hour, 16 minute, 32 second,
		/// 64 month name, 128 AM/PM designator.
		/// </summary>
		private int parts;

		private FormatInfo info;

		internal FormatElement(FormatContext context, string format)
		{
			this.formatContext = context;
			this.info = new FormatInfo(format);
			if (format != null && format.Length > 0)
			{
				char[] chars = format.ToCharArray();
				this.ParseFormat(chars, 0, chars.Length);
			}
		}

		public FormatInfo GetInfo()
		{
			return this.info;
		}

		public virtual bool HasElapsed()
		{
			return false;
		}

		public virtual bool HasTimeField()
		{
			return false;
		}

		public virtual TokenKind GetKind()
		{
			return TokenKind.Date;
		}

		public Aspose.Cells.NumberCategoryType NumberCategoryType
		{
			get
			{
				return (this.parts & 7) == 0 ? Aspose.Cells.NumberCategoryType.Time : Aspose.Cells.NumberCategoryType.Date;
			}
		}

		protected virtual void ParseFormat(char[] format, int start, int end)
		{
		}

		/// <summary>
		/// Checks the range only: a value in range gives a Pending result for the caller to fill.
		/// </summary>
		internal virtual FormatResult Format(FormatArgs args, DateTime value, double number, bool round)
		{
			this.formatResult.Reset();
			if (number < 0.0 || number >= MaxSerial)
			{
				this.formatResult.SetError(TokenKind.Date, args.GetOverflowText());
			}
			else
			{
				this.formatResult.SetText(TokenKind.Pending, null);
			}
			return this.formatResult;
		}

		public FormatResult Format(FormatArgs args, TypeCode typeCode, object value)
		{
			bool date1904 = this.formatContext.GetSettings().Date1904;
			switch (typeCode)
			{
				case TypeCode.DateTime:
				{
					DateTime dateTime = (DateTime)value;
					return this.Format(args, dateTime, Aspose.Cells.CellsHelper.GetDoubleFromDateTime(dateTime, date1904), true);
				}
				case TypeCode.String:
					this.formatResult.Reset();
					this.formatResult.SetText(TokenKind.Literal, (string)value);
					return this.formatResult;
				case TypeCode.Boolean:
					this.formatResult.Reset();
					this.formatResult.SetText(TokenKind.Literal, (bool)value ? "TRUE" : "FALSE");
					return this.formatResult;
			}
			double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (number < 0.0 || number >= MaxSerial)
			{
				this.formatResult.Reset();
				this.formatResult.SetError(TokenKind.Date, args.GetOverflowText());
				return this.formatResult;
			}
			return this.Format(args, Aspose.Cells.CellsHelper.GetDateTimeFromDouble(number, date1904), number, true);
		}

		public FormatResult Format(FormatArgs args, double value)
		{
			return this.Format(args, TypeCode.Double, value);
		}

		/// <summary>
		/// The culture of the section's "[$-xxx]" bracket, else that of the options.
		/// </summary>
		protected CultureInfo GetCulture()
		{
			if (this.formatContext.GetCultureId() != 0)
			{
				return CultureProvider.GetCulture(this.formatContext.GetCultureId());
			}
			return this.formatContext.GetSettings().CultureInfo;
		}

		/// <summary>
		/// Records in result the fill character of a literal placed at position in its text.
		/// </summary>
		protected void CopyFill(FormatResult result, FormatResult literal, int position)
		{
			if (literal.HasFill)
			{
				result.SetFill(literal.FillChar, position + literal.FillPosition);
			}
		}

		internal bool HasPart(int part)
		{
			return (this.parts & part) != 0;
		}

		protected void SetPart(int part, bool value)
		{
			if (value)
			{
				this.parts |= part;
			}
			else
			{
				this.parts &= ~part;
			}
		}

		/// <summary>
		/// Rewrites a date code in the letters DateTime formatting reads: y, d and s in lower case,
		/// h for hours, M for months and m for minutes. An m run is minutes after an hour code or
		/// before a seconds code, else months. Quoted text, escapes, brackets and AM/PM markers are
		/// copied unchanged.
		/// </summary>
		protected void RewriteDateCode(char[] format, int start, int end, StringBuilder buffer)
		{
			char lastCode = '\0';
			int i = start;
			while (i < end)
			{
				char c = format[i];
				int run = i + 1;
				while (run < end && char.ToLowerInvariant(format[run]) == char.ToLowerInvariant(c))
				{
					run++;
				}
				int count = run - i;
				switch (c)
				{
					case '"':
					{
						int close = i + 1;
						while (close < end && format[close] != '"')
						{
							close++;
						}
						close = Math.Min(close + 1, end);
						buffer.Append(format, i, close - i);
						i = close;
						continue;
					}
					case '\\':
					case '_':
					case '*':
						buffer.Append(format, i, Math.Min(2, end - i));
						i += 2;
						continue;
					case '[':
					{
						int close = i + 1;
						while (close < end && format[close] != ']')
						{
							close++;
						}
						close = Math.Min(close + 1, end);
						if (i + 1 < end)
						{
							char unit = char.ToLowerInvariant(format[i + 1]);
							if (unit == 'h' || unit == 's')
							{
								lastCode = unit;
							}
							else if (unit == 'm')
							{
								lastCode = 'n';
							}
						}
						buffer.Append(format, i, close - i);
						i = close;
						continue;
					}
					case 'A':
					case 'a':
					{
						int length = NameResolver.AmPmTokenLength(format, i, end);
						if (length > 0)
						{
							buffer.Append(format, i, length);
							i += length;
						}
						else
						{
							buffer.Append(format, i, count);
							i = run;
						}
						continue;
					}
					case 'Y':
					case 'y':
						buffer.Append(count <= 2 ? "yy" : "yyyy");
						this.SetPart(1, true);
						lastCode = 'y';
						break;
					case 'D':
					case 'd':
						buffer.Append('d', Math.Min(count, 4));
						this.SetPart(4, true);
						lastCode = 'd';
						break;
					case 'H':
					case 'h':
						buffer.Append('h', Math.Min(count, 2));
						this.SetPart(8, true);
						lastCode = 'h';
						break;
					case 'S':
					case 's':
						buffer.Append('s', Math.Min(count, 2));
						this.SetPart(32, true);
						lastCode = 's';
						break;
					case 'M':
					case 'm':
						if (count <= 2 && (lastCode == 'h' || NextCodeIsSecond(format, run, end)))
						{
							buffer.Append('m', count);
							this.SetPart(16, true);
							lastCode = 'n';
						}
						else
						{
							buffer.Append('M', Math.Min(count, 5));
							this.SetPart(count >= 3 ? 66 : 2, true);
							lastCode = 'M';
						}
						break;
					default:
						buffer.Append(format, i, count);
						break;
				}
				i = run;
			}
		}

		/// <summary>
		/// Whether the next date letter after start, past separators and literal text, is s.
		/// </summary>
		private static bool NextCodeIsSecond(char[] format, int start, int end)
		{
			for (int i = start; i < end; i++)
			{
				char c = format[i];
				if (c == '"')
				{
					i++;
					while (i < end && format[i] != '"')
					{
						i++;
					}
				}
				else if (c == '\\')
				{
					i++;
				}
				else if (c == '[')
				{
					return i + 1 < end && char.ToLowerInvariant(format[i + 1]) == 's';
				}
				else if (char.IsLetter(c))
				{
					return c == 's' || c == 'S';
				}
			}
			return false;
		}

		/// <summary>
		/// Copies one character or quoted run that is no date code, escaping every letter and the
		/// characters DateTime formatting would read, so it prints as itself.
		/// </summary>
		protected virtual int CopyLiteralText(char[] format, int start, int end, StringBuilder buffer)
		{
			char c = format[start];
			if (c == '"')
			{
				int close = start + 1;
				while (close < end && format[close] != '"')
				{
					close++;
				}
				close = Math.Min(close + 1, end);
				buffer.Append(format, start, close - start);
				return close;
			}
			if (c == '\\')
			{
				buffer.Append(format, start, Math.Min(2, end - start));
				return start + 2;
			}
			if (char.IsLetter(c) || c == '%' || c == '\'')
			{
				buffer.Append('\\');
			}
			buffer.Append(c);
			return start + 1;
		}
	}
}
