using System;
using System.Collections;
using System.Globalization;
using App.Formatting.Tokens;

namespace App.Formatting
{
	/// <summary>
	/// Reads format codes into sections, gives the codes of the built-in format numbers, and
	/// matches language ids.
	/// </summary>
	internal class FormatCodeUtil
	{
		/// <summary>
		/// Whether languageId is language itself or one of its sublanguages (same low 10 bits).
		/// </summary>
		internal static bool IsLanguage(int language, int languageId)
		{
			return language == languageId || language == (languageId & 0x3FF);
		}

		/// <summary>
		/// The code of a built-in format number under the given culture settings, or null for a
		/// number that has none. Number 14 follows the culture's short date order.
		/// </summary>
		internal static string GetBuiltinFormat(int index, CultureFormatSettings settings)
		{
			switch (index)
			{
				case 0:
					return "General";
				case 1:
					return "0";
				case 2:
					return "0.00";
				case 3:
					return "#,##0";
				case 4:
					return "#,##0.00";
				case 5:
					return "\"$\"#,##0_);\\(\"$\"#,##0\\)";
				case 6:
					return "\"$\"#,##0_);[Red]\\(\"$\"#,##0\\)";
				case 7:
					return "\"$\"#,##0.00_);\\(\"$\"#,##0.00\\)";
				case 8:
					return "\"$\"#,##0.00_);[Red]\\(\"$\"#,##0.00\\)";
				case 9:
					return "0%";
				case 10:
					return "0.00%";
				case 11:
					return "0.00E+00";
				case 12:
					return "# ?/?";
				case 13:
					return "# ??/??";
				case 14:
					return ShortDateCode(settings);
				case 15:
					return "d-mmm-yy";
				case 16:
					return "d-mmm";
				case 17:
					return "mmm-yy";
				case 18:
					return "h:mm AM/PM";
				case 19:
					return "h:mm:ss AM/PM";
				case 20:
					return "h:mm";
				case 21:
					return "h:mm:ss";
				case 22:
					return ShortDateCode(settings) + " h:mm";
				case 37:
					return "#,##0_);\\(#,##0\\)";
				case 38:
					return "#,##0_);[Red]\\(#,##0\\)";
				case 39:
					return "#,##0.00_);\\(#,##0.00\\)";
				case 40:
					return "#,##0.00_);[Red]\\(#,##0.00\\)";
				case 41:
					return "_(* #,##0_);_(* \\(#,##0\\);_(* \"-\"_);_(@_)";
				case 42:
					return "_(\"$\"* #,##0_);_(\"$\"* \\(#,##0\\);_(\"$\"* \"-\"_);_(@_)";
				case 43:
					return "_(* #,##0.00_);_(* \\(#,##0.00\\);_(* \"-\"??_);_(@_)";
				case 44:
					return "_(\"$\"* #,##0.00_);_(\"$\"* \\(#,##0.00\\);_(\"$\"* \"-\"??_);_(@_)";
				case 45:
					return "mm:ss";
				case 46:
					return "[h]:mm:ss";
				case 47:
					return "mm:ss.0";
				case 48:
					return "##0.0E+0";
				case 49:
					return "@";
			}
			return null;
		}

		private static string ShortDateCode(CultureFormatSettings settings)
		{
			string day = settings.DayPattern().ToLowerInvariant();
			string month = settings.MonthPattern().ToLowerInvariant();
			switch (settings.DateOrder())
			{
				case DateElementOrder.DayMonth:
				case DateElementOrder.DayYear:
					return day + "/" + month + "/yyyy";
				case DateElementOrder.YearMonth:
				case DateElementOrder.YearDay:
					return "yyyy/" + month + "/" + day;
				default:
					return month + "/" + day + "/yyyy";
			}
		}

		/// <summary>
		/// Reads a code of up to four sections separated by ';'. One section without condition is
		/// returned itself. Without conditions two sections are for values from 0 up and below 0;
		/// three for above, below and at 0; a fourth is for text. Sections with a condition such
		/// as "[&gt;100]" keep it and the first section without one takes the other values.
		/// </summary>
		internal static INumberFormat Parse(string code, CalculationOptions options)
		{
			if (code == null || code.Length == 0)
			{
				code = "General";
			}
			ArrayList sections = SplitSections(code);
			int count = Math.Min(sections.Count, 4);
			INumberFormat[] formats = new INumberFormat[count];
			FormatCondition2[] given = new FormatCondition2[count];
			bool anyCondition = false;
			for (int i = 0; i < count; i++)
			{
				string section = (string)sections[i];
				given[i] = ReadCondition(ref section);
				anyCondition |= given[i] != null;
				formats[i] = CreateSection(section, options);
			}
			if (count == 1 && !anyCondition)
			{
				return formats[0];
			}
			ArrayList rules = new ArrayList();
			ArrayList conditions = new ArrayList();
			INumberFormat defaultRule = null;
			if (anyCondition)
			{
				for (int i = 0; i < count; i++)
				{
					if (given[i] != null)
					{
						rules.Add(formats[i]);
						conditions.Add(given[i]);
					}
					else if (defaultRule == null)
					{
						defaultRule = formats[i];
					}
				}
			}
			else
			{
				rules.Add(formats[0]);
				rules.Add(formats[1]);
				conditions.Add(new FormatCondition2(count == 2 ? Aspose.Cells.OperatorType.GreaterOrEqual : Aspose.Cells.OperatorType.GreaterThan, 0.0));
				conditions.Add(new FormatCondition2(Aspose.Cells.OperatorType.LessThan, 0.0));
				if (count == 4)
				{
					rules.Add(formats[2]);
					conditions.Add(new FormatCondition2(Aspose.Cells.OperatorType.Equal, 0.0));
				}
				defaultRule = formats[count == 2 ? 0 : count - 1];
			}
			return new ConditionalFormatSet(new FormatContext(options), (INumberFormat[])rules.ToArray(typeof(INumberFormat)), (FormatCondition2[])conditions.ToArray(typeof(FormatCondition2)), defaultRule);
		}

		/// <summary>
		/// Splits at each ';' outside quotes, escapes and brackets.
		/// </summary>
		private static ArrayList SplitSections(string code)
		{
			ArrayList sections = new ArrayList(4);
			char[] chars = code.ToCharArray();
			int start = 0;
			int i = 0;
			while (i < chars.Length)
			{
				char c = chars[i];
				if (c == ';')
				{
					sections.Add(code.Substring(start, i - start));
					start = ++i;
				}
				else if (c == '_' || c == '*')
				{
					i += 2;
				}
				else
				{
					i = DateTokenFallback.CopyLiteral(chars, i, chars.Length, new System.Text.StringBuilder());
				}
			}
			sections.Add(code.Substring(Math.Min(start, code.Length)));
			return sections;
		}

		/// <summary>
		/// Takes a condition bracket such as "[&gt;=100]" out of the brackets that lead the
		/// section, or returns null when there is none.
		/// </summary>
		private static FormatCondition2 ReadCondition(ref string section)
		{
			int i = 0;
			while (i < section.Length && section[i] == '[')
			{
				int close = section.IndexOf(']', i);
				if (close < 0)
				{
					break;
				}
				string content = section.Substring(i + 1, close - i - 1);
				if (content.Length > 0 && "<>=".IndexOf(content[0]) >= 0)
				{
					Aspose.Cells.OperatorType op;
					int length = 2;
					if (content.StartsWith("<=", StringComparison.Ordinal))
					{
						op = Aspose.Cells.OperatorType.LessOrEqual;
					}
					else if (content.StartsWith(">=", StringComparison.Ordinal))
					{
						op = Aspose.Cells.OperatorType.GreaterOrEqual;
					}
					else if (content.StartsWith("<>", StringComparison.Ordinal))
					{
						op = Aspose.Cells.OperatorType.NotEqual;
					}
					else
					{
						length = 1;
						op = content[0] == '<' ? Aspose.Cells.OperatorType.LessThan : (content[0] == '>' ? Aspose.Cells.OperatorType.GreaterThan : Aspose.Cells.OperatorType.Equal);
					}
					double operand;
					if (double.TryParse(content.Substring(length), NumberStyles.Float, CultureInfo.InvariantCulture, out operand))
					{
						section = section.Remove(i, close - i + 1);
						return new FormatCondition2(op, operand);
					}
				}
				i = close + 1;
			}
			return null;
		}

		private static INumberFormat CreateSection(string section, CalculationOptions options)
		{
			FormatContext context = new FormatContext(options);
			if (IsDateSection(section))
			{
				return new CachedDateTimeFormat(context, section);
			}
			bool placeholder = false;
			bool slash = false;
			bool exponent = false;
			char[] chars = section.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				switch (chars[i])
				{
					case '@':
						return new ConditionalRule(context, section);
					case 'G':
					case 'g':
						if (NameResolver.IsGeneralToken(chars, i, chars.Length))
						{
							return new ConditionalRule(context, section);
						}
						break;
					case '0':
					case '#':
					case '?':
						placeholder = true;
						break;
					case '/':
						slash = true;
						break;
					case 'E':
					case 'e':
						exponent |= i + 1 < chars.Length && (chars[i + 1] == '+' || chars[i + 1] == '-');
						break;
					case '"':
					case '[':
						i = DateTokenFallback.CopyLiteral(chars, i, chars.Length, new System.Text.StringBuilder()) - 1;
						break;
					case '\\':
					case '_':
					case '*':
						i++;
						break;
				}
			}
			if (!placeholder)
			{
				return new ConditionalRule(context, section);
			}
			if (exponent)
			{
				return new ScientificFormat(context, section);
			}
			if (slash)
			{
				return new FractionFormat(context, section);
			}
			return new SeparatorToken(context, section);
		}

		/// <summary>
		/// A section is a date or time when a date letter (y, m, d, h, s), an AM/PM marker, a day
		/// name or an elapsed-time bracket stands outside its literal text.
		/// </summary>
		private static bool IsDateSection(string section)
		{
			char[] chars = section.ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				char c = chars[i];
				switch (c)
				{
					case '"':
						i = DateTokenFallback.CopyLiteral(chars, i, chars.Length, new System.Text.StringBuilder()) - 1;
						break;
					case '[':
						if (i + 1 < chars.Length && "hHmMsS".IndexOf(chars[i + 1]) >= 0)
						{
							return true;
						}
						i = DateTokenFallback.CopyLiteral(chars, i, chars.Length, new System.Text.StringBuilder()) - 1;
						break;
					case '\\':
					case '_':
					case '*':
						i++;
						break;
					case 'A':
					case 'a':
						// "AM/PM", "A/P", or "aaa" and "aaaa" for the day name.
						if (NameResolver.AmPmTokenLength(chars, i, chars.Length) > 0 || (i + 2 < chars.Length && (chars[i + 1] | ' ') == 'a' && (chars[i + 2] | ' ') == 'a'))
						{
							return true;
						}
						break;
					default:
						if ("yYmMdDhHsS".IndexOf(c) >= 0)
						{
							return true;
						}
						break;
				}
			}
			return false;
		}
	}
}
