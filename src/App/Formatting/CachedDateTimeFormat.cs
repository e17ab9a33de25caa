/*
 * Parses a date/time number-format code into an ordered list of tokens and renders a DateTime with
 * them. ParseFormat rewrites the code and scans it once into parts: runs of date letters,
 * literals, and separate tokens for fractions, elapsed units, narrow months, AM/PM designators and
 * day names. It then turns those parts into the tokens array and sets the rounding step and the
 * flags. Format lets the base class try first and concatenates each token's output only when that
 * result is still Pending, so ParseFormat must have run before Format.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using App.Formatting.Tokens;

namespace App.Formatting
{
	internal class CachedDateTimeFormat : FormatElement
	{
		/// <summary>
		/// Pieces in display order; string parts become HourToken and the rest are kept as parsed.
		/// Stays null when parsing produced no parts.
		/// </summary>
		private IFormatToken[] tokens;

		/// <summary>
		/// Set when a bracketed [h], [m] or [s] elapsed unit is found.
		/// </summary>
		private bool hasElapsed;

		/// <summary>
		/// True when any date-letter run exists or a Date-kind token reports a time field; rounding
		/// in Format depends on it.
		/// </summary>
		private bool hasTimeField;

		/// <summary>
		/// Half of the smallest displayed time step: 500 for whole seconds, 50 for one fraction
		/// digit, 5 for two, and 0 for three or more, which turns rounding off.
		/// </summary>
		private int roundingMilliseconds;

		/// <summary>
		/// Largest value that can have roundingMilliseconds added without passing
		/// DateTime.MaxValue; assigned only when the step is positive.
		/// </summary>
		private DateTime roundingLimit;

		[System.Runtime.CompilerServices.SpecialName]
		public override bool HasElapsed()
		{
			return this.hasElapsed;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool HasTimeField()
		{
			return this.hasTimeField;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override TokenKind GetKind()
		{
			return TokenKind.Date;
		}

		internal CachedDateTimeFormat(FormatContext context, string format) : base(context, format)
		{
		}

		internal override FormatResult Format(FormatArgs args, DateTime value, double number, bool round)
		{
			// Rounding applies only when asked for, when the code shows no fraction of three or
			// more digits, and when it has a time field.
			if (round && this.roundingMilliseconds != 0 && this.HasTimeField())
			{
				// Values above the limit would overflow when the step is added, so they are
				// formatted unrounded instead.
				if (value.CompareTo(this.roundingLimit) > 0)
				{
					FormatResult unrounded = base.Format(args, value, number, round);
					if (unrounded.GetKind() == TokenKind.Pending)
					{
						// If the base class could not finish such a value, its text is replaced by
						// the overflow text from args.
						unrounded.ReplaceText(args.GetOverflowText());
					}
					return unrounded;
				}
				// Adds half a step: with whole seconds, 12:00:00.600 becomes 12:00:01.100, and
				// with "ss.0" 50 ms are added.
				value = value.AddMilliseconds((double)this.roundingMilliseconds);
			}
			// The value is already adjusted, so this call and every token call pass round as false
			// to avoid adding the step twice.
			FormatResult result = base.Format(args, value, number, false);
			if (result.GetKind() != TokenKind.Pending)
			{
				return result;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < this.tokens.Length; i++)
			{
				TokenKind kind = this.tokens[i].GetKind();
				if (kind == TokenKind.Literal)
				{
					FormatResult literal = ((LiteralToken)this.tokens[i]).Format(args, TypeCode.Double, 0.0);
					// Fill offsets are recorded at the current output length so they point into
					// the concatenated text.
					base.CopyFill(result, literal, sb.Length);
					if (literal.Value != null)
					{
						sb.Append(literal.Value);
					}
				}
				else
				{
					FormatResult part = ((FormatElement)this.tokens[i]).Format(args, value, number, false);
					if (part.Value != null)
					{
						sb.Append(part.Value);
					}
				}
			}
			// The assembled text replaces the pending result, which keeps the fill data set by
			// CopyFill.
			result.SetText(TokenKind.Date, sb.ToString());
			return result;
		}

		protected override void ParseFormat(char[] format, int start, int end)
		{
			this.hasElapsed = false;
			this.hasTimeField = false;
			// Whole-second rounding is the default until a fraction lowers it.
			this.roundingMilliseconds = 500;
			bool inDatePart = false;
			bool inLiteral = false;
			ArrayList parts = new ArrayList(3);
			StringBuilder buffer = new StringBuilder(end - start);
			// The scan runs over the rewritten copy, so the indices restart at zero.
			this.RewriteDateCode(format, start, end, buffer);
			format = buffer.ToString().ToCharArray();
			buffer.Length = 0;
			start = 0;
			end = format.Length;
			while (start < end)
			{
				char c = format[start];
				switch (c)
				{
				case '*':
				case '_':
					// A '*' or '_' ends any date-letter run, which is stored as a string part;
					// plain text already in the buffer stays and joins the literal.
					if (inDatePart)
					{
						parts.Add(buffer.ToString());
						buffer.Length = 0;
						inDatePart = false;
					}
					// A '*' or '_' takes the next character with it, when there is one, which is the
					// fill or padding character.
					inLiteral = true;
					buffer.Append(format[start]);
					start++;
					if (start < end)
					{
						buffer.Append(format[start]);
						start++;
					}
					break;

				case '.':
					// Only a dot right after 's' starts a fraction, and its zeros give the digit
					// count: "ss.00" gives 2 digits and a 5 ms step.
					if (start > 0 && format[start - 1] == 's')
					{
						start++;
						int digitsStart = start;
						while (start < end && format[start] == '0')
						{
							start++;
						}
						int digits = start - digitsStart;
						if (digits > 0)
						{
							this.AddToken(parts, buffer, inDatePart, inLiteral, new FractionToken(this.formatContext, null, null, digits));
							inDatePart = false;
							inLiteral = false;
							if (digits == 1)
							{
								// Math.Min keeps the finest step if the code has more than one
								// fraction.
								this.roundingMilliseconds = Math.Min(50, this.roundingMilliseconds);
							}
							else if (digits == 2)
							{
								this.roundingMilliseconds = Math.Min(5, this.roundingMilliseconds);
							}
							else
							{
								this.roundingMilliseconds = 0;
							}
							break;
						}
						// With no zeros after it, the dot stays literal; start is already past it.
						buffer.Append('.');
						break;
					}
					buffer.Append('.');
					start++;
					break;

				case '[':
				{
					// Unit codes are 0 for hours, 1 for minutes and 2 for seconds; any other
					// bracket goes to ReadBracket.
					int unit = -1;
					if (start + 1 < end)
					{
						switch (format[start + 1])
						{
						case 'H':
						case 'h':
							unit = 0;
							break;
						case 'M':
						case 'm':
							unit = 1;
							break;
						case 'S':
						case 's':
							unit = 2;
							break;
						}
					}
					if (unit > -1)
					{
						this.hasElapsed = true;
						start += 2;
						int unitStart = start;
						while (start < end && format[start] != ']')
						{
							start++;
						}
						start++;
						// The width counts the unit letters, so "[hh]" gives 2 and "[h]" gives 1;
						// the closing bracket is skipped.
						this.AddToken(parts, buffer, inDatePart, inLiteral, new ElapsedToken(this.formatContext, null, null, unit, start - unitStart));
						inDatePart = false;
						inLiteral = false;
					}
					else
					{
						start = this.formatContext.ReadBracket(format, start, end, buffer, false);
					}
					break;
				}

				case 'M':
				{
					int monthStart = start;
					start++;
					while (start < end && format[start] == 'M')
					{
						start++;
					}
					// Exactly five Ms make a narrow month; any other count stays in the
					// date-letter run.
					if (start - monthStart == 5)
					{
						this.AddToken(parts, buffer, inDatePart, inLiteral, new MonthNarrowToken(this.formatContext, null, null));
						inDatePart = false;
						inLiteral = false;
						break;
					}
					if (inLiteral)
					{
						this.AddLiteral(parts, buffer);
						inLiteral = false;
					}
					inDatePart = true;
					while (monthStart < start)
					{
						buffer.Append('M');
						monthStart++;
					}
					break;
				}

				case 'G':
				case 'H':
				case 'd':
				case 'g':
				case 'h':
				case 'm':
				case 's':
				case 'y':
					if (inLiteral)
					{
						this.AddLiteral(parts, buffer);
						inLiteral = false;
					}
					inDatePart = true;
					buffer.Append(format[start]);
					start++;
					break;

				case 'A':
				case 'a':
					if (start + 2 < end)
					{
						char next = format[start + 1];
						if (next == '/' && (format[start + 2] == 'p' || format[start + 2] == 'P'))
						{
							DesignatorToken designator = null;
							// When a culture is set, its designators replace the letters written
							// in the code.
							if (this.formatContext.GetCultureId() != 0)
							{
								DateTimeFormatInfo dateTimeFormat = CultureProvider.GetCulture(this.formatContext.GetCultureId()).DateTimeFormat;
								designator = new DesignatorToken(this.formatContext, null, null, dateTimeFormat.AMDesignator, dateTimeFormat.PMDesignator);
							}
							else
							{
								// Otherwise the code's own letters are used, so "a/p" gives "a"
								// and "p".
								designator = new DesignatorToken(this.formatContext, null, null, new string(format, start, 1), new string(format, start + 2, 1));
							}
							this.AddToken(parts, buffer, inDatePart, inLiteral, designator);
							inDatePart = false;
							inLiteral = false;
							start += 3;
							// Flag 128 marks a designator; the token build below checks it when
							// choosing between 'H' and 'h'.
							this.SetPart(128, true);
							break;
						}
						// Same handling for the five-character AM/PM form, which uses
						// two-character designators.
						if ((next == 'M' || next == 'm') && format[start + 2] == '/' && start + 4 < end && (format[start + 3] == 'p' || format[start + 3] == 'P') && (format[start + 4] == 'm' || format[start + 4] == 'M'))
						{
							DesignatorToken designator2 = null;
							if (this.formatContext.GetCultureId() != 0)
							{
								DateTimeFormatInfo dateTimeFormat2 = CultureProvider.GetCulture(this.formatContext.GetCultureId()).DateTimeFormat;
								designator2 = new DesignatorToken(this.formatContext, null, null, dateTimeFormat2.AMDesignator, dateTimeFormat2.PMDesignator);
							}
							else
							{
								designator2 = new DesignatorToken(this.formatContext, null, null, new string(format, start, 2), new string(format, start + 3, 2));
							}
							this.AddToken(parts, buffer, inDatePart, inLiteral, designator2);
							inDatePart = false;
							inLiteral = false;
							this.SetPart(128, true);
							start += 5;
							break;
						}
						// Three of these letters give a short day name and four or more give a
						// long one; two letters fall through to literal text.
						if (next == 'A' || next == 'a')
						{
							int dayEnd = start + 2;
							while (dayEnd < end && (format[dayEnd] == 'A' || format[dayEnd] == 'a'))
							{
								dayEnd++;
							}
							if (dayEnd - start > 2)
							{
								this.AddToken(parts, buffer, inDatePart, inLiteral, new DayNameToken(this.formatContext, null, null, dayEnd - start > 3));
								inDatePart = false;
								inLiteral = false;
								start = dayEnd;
								break;
							}
						}
					}
					start = this.CopyLiteralText(format, start, end, buffer);
					break;

				case '上':
					// A two-character morning marker, then '/', then the two-character afternoon
					// marker form a designator taken straight from the code.
					if (start + 4 < end && format[start + 1] == WorkbookDefaults.MorningMarker[1] && format[start + 2] == '/' && format[start + 3] == WorkbookDefaults.AfternoonMarker[0] && format[start + 4] == WorkbookDefaults.AfternoonMarker[1])
					{
						this.AddToken(parts, buffer, inDatePart, inLiteral, new DesignatorToken(this.formatContext, null, null, new string(format, start, 2), new string(format, start + 3, 2)));
						inDatePart = false;
						inLiteral = false;
						this.SetPart(128, true);
						start += 5;
						break;
					}
					buffer.Append(format[start]);
					start++;
					break;

				default:
					start = this.CopyLiteralText(format, start, end, buffer);
					break;
				}
			}
			// At the end the open buffer is flushed the way AddToken does it, except that trailing
			// plain text becomes the last piece's suffix.
			if (inDatePart)
			{
				parts.Add(buffer.ToString());
			}
			else
			{
				if (inLiteral)
				{
					this.AddLiteral(parts, buffer);
					inLiteral = false;
				}
				else
				{
					if (buffer.Length > 0)
					{
						if (parts.Count > 0)
						{
							((FormatPiece)parts[parts.Count - 1]).SetSuffix(this.Unquote(buffer));
						}
						else
						{
							parts.Add(buffer.ToString());
						}
					}
				}
			}
			if (parts.Count > 0)
			{
				this.tokens = new IFormatToken[parts.Count];
				for (int i = 0; i < this.tokens.Length; i++)
				{
					if (parts[i] is string)
					{
						string text = (string)parts[i];
						char[] array = text.ToCharArray();
						// Hour letters outside literals are switched one way or the other
						// depending on whether a designator was found.
						if (this.HasPart(128))
						{
							if (DateTokenFallback.ReplaceOutsideLiterals(array, 0, array.Length, 'H', 'h'))
							{
								text = new string(array);
							}
						}
						else
						{
							if (DateTokenFallback.ReplaceOutsideLiterals(array, 0, array.Length, 'h', 'H'))
							{
								text = new string(array);
							}
						}
						this.tokens[i] = new HourToken(this.formatContext, text, false);
						this.hasTimeField = true;
					}
					else
					{
						this.tokens[i] = (IFormatToken)parts[i];
						if (!this.hasTimeField && this.tokens[i].GetKind() == TokenKind.Date)
						{
							this.hasTimeField = ((FormatElement)this.tokens[i]).HasTimeField();
						}
					}
				}
			}
			if (this.roundingMilliseconds > 0)
			{
				// A 500 ms step, for example, sets the limit 500 ms below DateTime.MaxValue.
				this.roundingLimit = DateTime.MaxValue.AddMilliseconds((double)(-this.roundingMilliseconds));
			}
		}

		/// <summary>
		/// Closes whatever the buffer holds before the token: a date-letter run becomes a string
		/// part, literal text becomes a LiteralToken, and plain text becomes the token's unquoted
		/// prefix.
		/// </summary>
		private void AddToken(ArrayList parts, StringBuilder buffer, bool inDatePart, bool inLiteral, FormatPiece token)
		{
			if (inDatePart)
			{
				parts.Add(buffer.ToString());
				buffer.Length = 0;
			}
			else
			{
				if (inLiteral)
				{
					this.AddLiteral(parts, buffer);
				}
				else
				{
					if (buffer.Length > 0)
					{
						token.SetPrefix(this.Unquote(buffer));
					}
				}
			}
			parts.Add(token);
		}

		private void AddLiteral(ArrayList parts, StringBuilder buffer)
		{
			LiteralToken literal = new LiteralToken(this.formatContext, buffer.ToString());
			buffer.Length = 0;
			parts.Add(literal);
		}

		/// <summary>
		/// Strips quoting and clears the builder: quote marks are removed and the text between them
		/// is kept, and a backslash is dropped while the character after it is kept, so "ab"\c
		/// gives abc.
		/// </summary>
		private string Unquote(StringBuilder text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c != '"')
				{
					if (c == '\\')
					{
						text.Remove(i, 1);
					}
				}
				else
				{
					text.Remove(i, 1);
					while (i < text.Length)
					{
						if (text[i] == '"')
						{
							break;
						}
						i++;
					}
					if (i < text.Length)
					{
						text.Remove(i, 1);
						i--;
					}
				}
			}
			string result = text.ToString();
			text.Length = 0;
			return result;
		}
	}
}
