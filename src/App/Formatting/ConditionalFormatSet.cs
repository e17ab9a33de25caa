/*
 * Picks one number-format rule for a value by testing parallel condition entries in order, and
 * uses an optional default rule when none matches. Format dispatches on the type code: numbers and
 * dates are matched as doubles, with dates first converted to a serial number, and other types go
 * through GetRuleForValueType. Every result is written into the single inherited formatResult,
 * which is reset and returned on each call, so a caller must read one result before requesting the
 * next.
 */
using System;
using System.Security;
using System.Diagnostics;
using App.Formatting.Tokens;
namespace App.Formatting
{
	internal class ConditionalFormatSet : DateTokenFallback
	{
		internal ConditionalFormatSet(FormatContext context, INumberFormat[] rules, FormatCondition2[] conditions, INumberFormat defaultRule) : base(context, "")
		{
			this.rules = rules;
			this.conditions = conditions;
			this.defaultRule = defaultRule;
		}

		protected override void WriteChars(char[] chars, int start, int length)
		{
		}

		internal FormatCondition2[] GetConditions()
		{
			return this.conditions;
		}

		internal INumberFormat[] GetRules()
		{
			return this.rules;
		}

		internal INumberFormat GetDefaultRule()
		{
			return this.defaultRule;
		}

		/// <summary>
		/// Zero stays zero. With at least two rules, a positive value goes to the first rule and a
		/// negative one to the second. The call is delegated only when that rule is a number,
		/// fraction or scientific format; every other case returns the value unchanged.
		/// </summary>
		internal override double ResolveValue(double value)
		{
			if (value == 0.0)
			{
				return 0.0;
			}
			if (this.rules.Length >= 2)
			{
				INumberFormat rule = ((value > 0.0) ? this.rules[0] : this.rules[1]);
				switch (rule.GetKind())
				{
					case TokenKind.Number:
					case TokenKind.Fraction:
					case TokenKind.Scientific:
						{
							NumericFormat numericFormat = (NumericFormat)rule;
							return numericFormat.ResolveValue(value);
						}
				}
			}
			return value;
		}

		public override FormatResult Format(FormatArgs args, TypeCode typeCode, object value)
		{
			switch (typeCode)
			{
				case TypeCode.Double:
					return this.FormatNumber(args, (double)value);
				case TypeCode.DateTime:
					return this.FormatDate(args, (DateTime)value);
				// A string that passes IsPlainText is returned as literal text without consulting
				// any rule; other strings fall through to the rule search below.
				case TypeCode.String:
					if (!FormatValidator.IsPlainText((string)value))
					{
						break;
					}
					this.formatResult.Reset();
					this.formatResult.SetText(TokenKind.Literal, value.ToString());
					return this.formatResult;
				case TypeCode.Int32:
					return this.FormatNumber(args, (int)value);
			}
			INumberFormat rule = this.GetRuleForValueType(args, typeCode, value);
			if (rule != null)
			{
				// With three rules and a default, a literal rule gets the extra true flag, just as
				// FormatWith passes it for every literal rule.
				if (this.rules.Length == 3 && this.defaultRule != null && rule.GetKind() == TokenKind.Literal)
				{
					return ((ConditionalRule)rule).Format(args, typeCode, value, true);
				}
				return rule.Format(args, typeCode, value);
			}
			return this.EmptyResult();
		}

		internal INumberFormat GetRuleForValue(object value)
		{
			if (value == null)
			{
				return null;
			}
			return this.GetRuleForValueType(null, Type.GetTypeCode(value.GetType()), value);
		}

		/// <summary>
		/// Returns the first matching rule, so order decides overlaps, and returns the possibly
		/// null default when none matches. For example, conditions greater-than 0 and less-than 0
		/// leave 0 unmatched, so 0 gets the default.
		/// </summary>
		internal INumberFormat GetRuleForNumber(FormatArgs args, double value)
		{
			for (int i = 0; i < this.rules.Length; i++)
			{
				if (this.conditions[i].Matches(value))
				{
					return this.rules[i];
				}
			}
			return this.defaultRule;
		}

		internal INumberFormat GetRuleForDate(FormatArgs args, DateTime dateTime)
		{
			double num = ToDouble(dateTime);
			for (int i = 0; i < this.rules.Length; i++)
			{
				if (this.conditions[i].Matches(num))
				{
					return this.rules[i];
				}
			}
			return this.defaultRule;
		}

		/// <summary>
		/// For Boolean and String, a non-null default wins over every condition. For any other
		/// non-numeric type code, the conditions are tried first through MatchesValue, which also
		/// receives the 1904 date setting.
		/// </summary>
		internal INumberFormat GetRuleForValueType(FormatArgs args, TypeCode typeCode, object value)
		{
			switch (typeCode)
			{
				case TypeCode.Double:
					return this.GetRuleForNumber(args, (double)value);
				case TypeCode.DateTime:
					return this.GetRuleForDate(args, (DateTime)value);
				default:
					{
						for (int i = 0; i < this.rules.Length; i++)
						{
							if (this.conditions[i].MatchesValue(typeCode, value, this.formatContext.GetSettings().Date1904))
							{
								return this.rules[i];
							}
						}
						return this.defaultRule;
					}
				case TypeCode.Int32:
					return this.GetRuleForNumber(args, (int)value);
				case TypeCode.Boolean:
				case TypeCode.String:
					{
						if (this.defaultRule != null)
						{
							return this.defaultRule;
						}
						for (int i = 0; i < this.rules.Length; i++)
						{
							if (this.conditions[i].MatchesValue(typeCode, value, this.formatContext.GetSettings().Date1904))
							{
								return this.rules[i];
							}
						}
						return this.defaultRule;
					}
			}
		}

		internal Aspose.Cells.NumberCategoryType GetNumberCategory(object value)
		{
			if (value == null)
			{
				return Aspose.Cells.NumberCategoryType.General;
			}

			INumberFormat rule = this.GetRuleForValueType(null, Type.GetTypeCode(value.GetType()), value);
			if (rule == null)
			{
				return Aspose.Cells.NumberCategoryType.General;
			}
			return rule.NumberCategoryType;
		}

		private FormatResult FormatWith(INumberFormat rule, FormatArgs args, TypeCode typeCode, object value)
		{
			if (rule.GetKind() == TokenKind.Literal)
			{
				return ((ConditionalRule)rule).Format(args, typeCode, value, true);
			}
			return rule.Format(args, typeCode, value);
		}

		/// <summary>
		/// The rule is chosen by the date's serial number. A date rule formats with both the
		/// DateTime and that number; any other rule formats the number as a Double.
		/// </summary>
		private FormatResult FormatDate(FormatArgs args, DateTime dateTime)
		{
			double number = ToDouble(dateTime);
			INumberFormat rule = this.GetRuleForNumber(args, number);
			if (rule != null)
			{
				if (rule.GetKind() == TokenKind.Date)
				{
					return ((FormatElement)rule).Format(args, dateTime, number, true);
				}
				return this.FormatWith(rule, args, TypeCode.Double, number);
			}
			else
			{
				return this.EmptyResult();
			}
		}

		private FormatResult FormatNumber(FormatArgs args, double value)
		{
			for (int i = 0; i < this.rules.Length; i++)
			{
				if (this.conditions[i].Matches(value))
				{
					double shown;
					// A negative value matched by a condition that has an operator is passed as
					// its magnitude, so -3 becomes 3. With operator None it stays -3, and the
					// default rule below receives the value unchanged.
					if (value >= 0.0 || this.conditions[i].Operator == Aspose.Cells.OperatorType.None)
					{
						shown = value;
					}
					else
					{
						shown = -value;
					}
					return this.FormatWith(this.rules[i], args, TypeCode.Double, shown);
				}
			}
			if (this.defaultRule != null)
			{
				return this.FormatWith(this.defaultRule, args, TypeCode.Double, value);
			}
			return this.EmptyResult();
		}

		private FormatResult EmptyResult()
		{
			this.formatResult.Reset();
			this.formatResult.SetText(TokenKind.Literal, "");
			return this.formatResult;
		}

		public override TokenKind GetKind()
		{
			return TokenKind.Conditional;
		}

		public override Aspose.Cells.NumberCategoryType NumberCategoryType
		{
			get
			{
				return Aspose.Cells.NumberCategoryType.General;
			}
		}

		/// <summary>
		/// Parallel to conditions: rule i applies when conditions[i] matches, so each loop indexes
		/// conditions up to rules.Length and needs at least that many conditions.
		/// </summary>
		private INumberFormat[] rules;

		private FormatCondition2[] conditions;

		private INumberFormat defaultRule;
	}
}
