/*
 * A text formula value that also holds the shared literal strings and the error display texts.
 * Besides converting to numbers, booleans and quoted formula text, it supports pattern matching.
 * CompilePattern asks the context once for a match pattern, and MatchesPattern then compares
 * against another ResultKind using whichever side has a pattern. CompilePattern must therefore run
 * before matching for patterns to take effect.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Cells;
using App.Helpers;

namespace Formulas
{
	internal class ResultKind : ValueBase
	{
		internal static readonly ResultKind EmptyText = new ResultKind("");

		internal static readonly ResultKind TrueText = new ResultKind("TRUE");

		internal static readonly ResultKind FalseText = new ResultKind("FALSE");

		internal static readonly ResultKind DivZeroText = new ResultKind("#DIV/0!");

		internal static readonly ResultKind NotAvailableText = new ResultKind("#N/A");

		internal static readonly ResultKind NameErrorText = new ResultKind("#NAME?");

		internal static readonly ResultKind NullErrorText = new ResultKind("#NULL!");

		internal static readonly ResultKind NumErrorText = new ResultKind("#NUM!");

		internal static readonly ResultKind RefErrorText = new ResultKind("#REF!");

		internal static readonly ResultKind ValueErrorText = new ResultKind("#VALUE!");

		public ResultKind(string value)
		{
			this.value = value;
		}

		public string StringValue
		{
			get
			{
				return this.value;
			}
		}

		[SpecialName]
		public override CalcResultType GetValueCategory()
		{
			return CalcResultType.Text;
		}

		[SpecialName]
		public override object GetRawValue()
		{
			return this.value;
		}

		[SpecialName]
		public override byte GetTypeCode()
		{
			return 23;
		}

		public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
		{
			// Under transition evaluation, text always counts as 0. Otherwise it is parsed as a
			// number only when HasOptionBit1 accepts the mode, and null is returned when it does
			// not.
			return (!context.Sheet.IsTransitionEvaluation()) ? (FormulaOperations.HasOptionBit1(mode) ? FormulaOperations.ParseNumberNode(this.value, context) : null) : NumberValue.Zero;
		}

		public override ResultKind GetResultKind(CalcContext2 context)
		{
			return this;
		}

		public override BooleanValue GetBooleanValue(CalcContext2 context)
		{
			// ToUpper makes the comparison case-insensitive, so "true" and "False" both convert;
			// any other text yields null instead of a boolean.
			string text = this.value.ToUpper();
			bool flag = text.Equals("TRUE");
			BooleanValue result;
			if (flag)
			{
				result = TrueValue.Instance;
			}
			else
			{
				bool flag2 = text.Equals("FALSE");
				if (flag2)
				{
					result = FalseValue.Instance;
				}
				else
				{
					result = null;
				}
			}
			return result;
		}

		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append('"');
			// Embedded quotes are doubled, so ab"c is written as "ab""c".
			builder.Append(this.value.Replace("\"", "\"\""));
			builder.Append('"');
		}

		public void CompilePattern(CalcContext2 context)
		{
			// Null or empty text is skipped, which leaves any earlier pattern in place.
			bool flag = this.value == null || this.value == "";
			if (!flag)
			{
				this.pattern = context.GetMatchPattern(this.value);
			}
		}

		public bool MatchesPattern(ResultKind other)
		{
			// This side's pattern is used first; if neither side has been compiled, the texts are
			// compared ignoring case.
			bool flag = this.pattern != null;
			bool result;
			if (flag)
			{
				result = ResultKind.Matches(this.pattern, other.value);
			}
			else
			{
				bool flag2 = other.pattern != null;
				if (flag2)
				{
					result = ResultKind.Matches(other.pattern, this.value);
				}
				else
				{
					result = StringHelper.EqualsIgnoreCase(this.value, other.value);
				}
			}
			return result;
		}

		private static bool Matches(object pattern, string text)
		{
			// A pattern from GetMatchPattern is either a Regex or a plain string, and the string
			// form is compared with the text ignoring case.
			bool flag = pattern is Regex;
			bool result;
			if (flag)
			{
				result = ((Regex)pattern).IsMatch(text);
			}
			else
			{
				result = StringHelper.EqualsIgnoreCase((string)pattern, text);
			}
			return result;
		}

		private string value;

		/// <summary>
		/// Only CompilePattern sets this field; when both sides have null here, MatchesPattern
		/// falls back to a case-insensitive comparison of the texts.
		/// </summary>
		private object pattern;
	}
}
