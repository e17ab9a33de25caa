/*
 * Evaluates worksheet functions by first turning raw argument expressions into typed values and
 * then branching on a function identifier. Each public entry point gathers a fixed prefix of
 * strings, dates or numbers through the FormulaOperations collectors. It returns the first error
 * those collectors report, before any function-specific check runs. Failed checks map to shared
 * error singletons such as NumErrorNode, ValueError and RefErrorValue, while the numeric work goes
 * to BondFunctions, DistributionFunctions and BaseConversion. Branches that produce references
 * build AreaToken ranges with zero-based rows and columns, converting from and to the one-based
 * values users supply.
 */
using App.Formatting.Tokens;
using App.Helpers;
using TableReferences;
using Aspose.Cells;
using System;
using System.Text;

namespace Formulas
{
	/// <summary>
	/// Declares no fields, so all state lives in the arguments and the CalcContext2 passed in.
	/// EvaluateText changes that context's A1Style for a moment and then restores it.
	/// </summary>
	internal abstract class FunctionEvaluator
	{
		/// <summary>
		/// Handles functions whose leading arguments are all numeric. Only the first maxArgs
		/// arguments are converted here. Later arguments, such as booleans or a sheet name, are
		/// collected by the branch that needs them, starting at their own index.
		/// </summary>
		public static IExpression EvaluateNumeric(CompositeExpression call, IExpression[] args, CalcContext2 context, int maxArgs, CalculationMode mode)
		{
			// Because the array is sized with Math.Min, numbers.Length tells each branch how many
			// optional arguments were given, so defaults are chosen by comparing against
			// numbers.Length.
			double[] numbers = new double[Math.Min(args.Length, maxArgs)];
			ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, numbers, mode);
			if (error != null)
			{
				return error;
			}
			switch (call.Function.Index)
			{
			case FunctionId.const_13:
			case FunctionId.const_201:
			{
				// Two decimals by default. The int cast truncates toward zero, so 2.9 becomes 2,
				// and more than 127 is rejected with ValueError before formatting. Negative counts
				// are allowed and round to the left of the decimal point inside FormatCurrency.
				int decimals = 2;
				if (numbers.Length > 1)
				{
					decimals = (int)numbers[1];
					if (decimals > 127)
					{
						return ValueError.Instance;
					}
				}
				return new ResultKind(FunctionEvaluator.FormatCurrency(numbers[0], decimals, context));
			}
			// Logarithm with a default base of 10: 1000 gives 3, and 8 with base 2 gives 3. A
			// value or base that is not positive gives NumErrorNode.
			case FunctionId.const_108:
			{
				if (numbers[0] <= 0.0)
				{
					return NumErrorNode.Instance;
				}
				double logBase = 10.0;
				if (numbers.Length > 1)
				{
					logBase = numbers[1];
					if (logBase <= 0.0)
					{
						return NumErrorNode.Instance;
					}
					// Base 1 is rejected on its own because the natural log of 1 is zero, so the
					// change-of-base division would have a zero denominator. It reports
					// DivisionByZeroError rather than NumErrorNode.
					if (logBase == 1.0)
					{
						return DivisionByZeroError.Instance;
					}
				}
				return new NumberValue(Math.Log(numbers[0], logBase));
			}
			// Fixed-point text. The optional third argument is a boolean read through
			// CollectBooleans at index 2, since the numeric collection above stops at maxArgs.
			case FunctionId.const_14:
			{
				int decimals = 2;
				if (numbers.Length > 1)
				{
					decimals = (int)numbers[1];
				}
				bool noCommas = false;
				if (args.Length > 2)
				{
					bool[] flags = new bool[1];
					error = FormulaOperations.CollectBooleans(args, context, 2, flags);
					if (error != null)
					{
						return error;
					}
					noCommas = flags[0];
				}
				// The range checks run after the boolean is collected, so a bad boolean argument
				// is reported ahead of an out-of-range decimal count.
				if (decimals > 127)
				{
					return ValueError.Instance;
				}
				// For these counts the literal "0" is returned without calling FormatFixed. From
				// -324 down, Math.Pow(10, decimals) underflows to 0, and FormatFixed divides by
				// that scale.
				if (decimals < -323)
				{
					return new ResultKind("0");
				}
				return new ResultKind(FunctionEvaluator.FormatFixed(numbers[0], decimals, noCommas, context));
			}
			// Optional tail shared by five functions. The fourth number passes through as
			// extraValue (default 0), and any nonzero fifth number becomes paymentType 1, so 2 and
			// -1 both act like 1.
			case FunctionId.const_56:
			case FunctionId.const_57:
			case FunctionId.const_58:
			case FunctionId.const_59:
			case FunctionId.const_60:
			{
				double extraValue = 0.0;
				double paymentType = 0.0;
				if (numbers.Length > 3)
				{
					extraValue = numbers[3];
					if (numbers.Length > 4 && numbers[4] != 0.0)
					{
						paymentType = 1.0;
					}
				}
				switch (call.Function.Index)
				{
				case FunctionId.const_56:
					return new NumberValue(BondFunctions.FutureValue(numbers[0], numbers[1], numbers[2], extraValue, paymentType));
				case FunctionId.const_57:
					return new NumberValue(BondFunctions.PresentValue(numbers[0], numbers[1], numbers[2], extraValue, paymentType));
				case FunctionId.const_58:
					return new NumberValue(BondFunctions.PeriodCount(numbers[0], numbers[1], numbers[2], extraValue, paymentType));
				case FunctionId.const_59:
					return new NumberValue(BondFunctions.PaymentAmount(numbers[0], numbers[1], numbers[2], extraValue, paymentType));
				case FunctionId.const_60:
				{
					// The starting estimate defaults to 0.1, and an explicit 0 is also replaced
					// with 0.1. InternalRateOfReturn returns an IExpression, so it can report its
					// own error.
					double guess = 0.1;
					if (numbers.Length > 5)
					{
						guess = numbers[5];
						if (guess == 0.0)
						{
							guess = 0.1;
						}
					}
					return BondFunctions.InternalRateOfReturn(numbers[0], numbers[1], numbers[2], extraValue, paymentType, guess);
				}
				default:
					return null;
				}
			}
			// Both functions need numbers[0] non-negative, numbers[1] at least 1 and numbers[2] no
			// smaller than numbers[1]; otherwise NumErrorNode. Their optional tail sits one index
			// later than in the group above, at positions 4 and 5, with the same 0/1
			// normalisation. Results go through CreateNumberNodeSafe rather than the NumberValue
			// constructor.
			case FunctionId.const_166:
			case FunctionId.const_167:
			{
				if (numbers[0] >= 0.0 && numbers[1] >= 1.0 && numbers[2] >= numbers[1])
				{
					double extraValue = 0.0;
					double paymentType = 0.0;
					if (numbers.Length > 4)
					{
						extraValue = numbers[4];
						if (numbers.Length > 5 && numbers[5] != 0.0)
						{
							paymentType = 1.0;
						}
					}
					if (call.Function.Index == FunctionId.const_167)
					{
						return FormulaOperations.CreateNumberNodeSafe(BondFunctions.FutureValueAnnuity(numbers[0], numbers[1], numbers[2], numbers[3], extraValue, paymentType));
					}
					return FormulaOperations.CreateNumberNodeSafe(BondFunctions.FinalInterestAmount(numbers[0], numbers[1], numbers[2], numbers[3], extraValue, paymentType));
				}
				return NumErrorNode.Instance;
			}
			// The second argument is a digit count, truncated to int and defaulting to 0, passed
			// along with the flag false.
			case FunctionId.const_196:
				return new NumberValue(RoundingHelper.RoundTowardDirection(numbers[0], (numbers.Length > 1) ? ((int)numbers[1]) : 0, false));
			// Builds a cell address as text from a one-based row and column. For example, row 3
			// and column 2 become zero-based (2, 1) and are checked against the context's maximum
			// row and column before the AreaToken is made.
			case FunctionId.const_214:
			{
				if (numbers[0] < 1.0 || numbers[1] < 1.0)
				{
					return ValueError.Instance;
				}
				int row = (int)(numbers[0] - 1.0);
				int column = (int)(numbers[1] - 1.0);
				if (row > context.GetMaxRow() || column > context.GetMaxColumn())
				{
					return ValueError.Instance;
				}
				int absoluteMode = 1;
				bool a1Style = true;
				string sheetName = null;
				if (args.Length > 2)
				{
					// The third number must lie in [1, 9) and is truncated, so 8.5 is taken as 8
					// but 9 is rejected. Modes 2/6, 3/7 and 4/8 are handled in pairs below, while
					// 1 and 5 leave the token as constructed.
					if (numbers[2] < 1.0 || numbers[2] >= 9.0)
					{
						return ValueError.Instance;
					}
					absoluteMode = (int)numbers[2];
					if (args.Length > 3)
					{
						bool[] flags = new bool[1];
						error = FormulaOperations.CollectBooleans(args, context, 3, flags);
						if (error != null)
						{
							return error;
						}
						a1Style = flags[0];
						// The sheet name is read only when a fifth argument exists and is not
						// null. Otherwise sheetName stays null and no sheet prefix is written.
						if (args.Length > 4 && args[4] != null)
						{
							string[] names = new string[1];
							error = FormulaOperations.CollectStrings(args, context, 4, names);
							if (error != null)
							{
								return error;
							}
							sheetName = names[0];
						}
					}
				}
				AreaToken area = new AreaToken((CompositeKey)null, row, column, row, column);
				if (absoluteMode == 2 || absoluteMode == 6)
				{
					area.SetColumnAbsolute(false);
				}
				else if (absoluteMode == 3 || absoluteMode == 7)
				{
					area.SetRowAbsolute(false);
				}
				else if (absoluteMode == 4 || absoluteMode == 8)
				{
					area.SetRowAbsolute(false);
					area.SetColumnAbsolute(false);
				}
				RangeValue rangeValue = new RangeValue(call.GetValueMode(), area);
				// Style and position are changed on this separate CalcContext2, so the caller's
				// context keeps its own A1Style, Row and Column.
				CalcContext2 addressContext = new CalcContext2(context);
				addressContext.A1Style = a1Style;
				StringBuilder stringBuilder = new StringBuilder();
				if (sheetName != null)
				{
					if (SheetReferenceWriter.NeedsQuoting(sheetName, addressContext))
					{
						stringBuilder.Append('\'');
						// Inside the quotes each apostrophe is doubled, so a sheet named Q1'A is
						// written as 'Q1''A'!.
						stringBuilder.Append(sheetName.Replace("'", "''"));
						stringBuilder.Append('\'');
					}
					else
					{
						stringBuilder.Append(sheetName);
					}
					stringBuilder.Append('!');
				}
				// Row and Column are set to -1 just before rendering, after NeedsQuoting has used
				// the context. The range is then appended after the optional sheet prefix in the
				// same builder.
				addressContext.Row = -1;
				addressContext.Column = -1;
				rangeValue.ToString(stringBuilder, addressContext);
				return new ResultKind(stringBuilder.ToString());
			}
			// The lower and upper bounds default to 0 and 1. An upper bound is only read from
			// index 4 when index 3 exists, so it can only be given together with a lower bound.
			case FunctionId.const_263:
			case FunctionId.const_265:
			{
				double lowerBound = 0.0;
				double upperBound = 1.0;
				if (numbers.Length > 3)
				{
					lowerBound = numbers[3];
					if (numbers.Length > 4)
					{
						upperBound = numbers[4];
					}
				}
				if (call.Function.Index == FunctionId.const_263)
				{
					return DistributionFunctions.ScaledBeta(numbers[0], numbers[1], numbers[2], lowerBound, upperBound);
				}
				return DistributionFunctions.ScaledDistributionQuantile(numbers[0], numbers[1], numbers[2], lowerBound, upperBound);
			}
			// For all three functions, a zero third number is reported as DivisionByZeroError
			// before any other check.
			case FunctionId.const_143:
			case FunctionId.const_217:
			case FunctionId.const_242:
			{
				if (numbers[2] == 0.0)
				{
					return DivisionByZeroError.Instance;
				}
				if (call.Function.Index == FunctionId.const_242)
				{
					// Accepted when numbers[3] is at most numbers[2], or at most numbers[2] + 1
					// with a fifth number other than 12. With numbers[2] = 5, a numbers[3] of 6
					// passes only when a fifth value such as 7 is given; with the default of 12 it
					// gives NumErrorNode.
					if (numbers[3] <= numbers[2] + 1.0 && (numbers[3] <= numbers[2] || (numbers.Length >= 5 && numbers[4] != 12.0)))
					{
						// A zero numbers[0] returns the shared zero value without calling
						// DecliningBalanceDepreciation.
						if (numbers[0] == 0.0)
						{
							return NumberValue.Zero;
						}
						return new NumberValue(BondFunctions.DecliningBalanceDepreciation(numbers[0], numbers[1], numbers[2], numbers[3], (numbers.Length > 4) ? numbers[4] : 12.0));
					}
					return NumErrorNode.Instance;
				}
				// Here numbers[3] must be strictly below numbers[2] + 1: with numbers[2] = 5, 5.9
				// passes and 6 fails. The fifth number defaults to 2.
				if (call.Function.Index == FunctionId.const_143)
				{
					if (numbers[3] >= numbers[2] + 1.0)
					{
						return NumErrorNode.Instance;
					}
					return new NumberValue(BondFunctions.DoubleDecliningDepreciation(numbers[0], numbers[1], numbers[2], numbers[3], (numbers.Length > 4) ? numbers[4] : 2.0));
				}
				// For the remaining function, numbers[4] may not exceed numbers[2] + 1. The sixth
				// number defaults to 2, and a seventh argument is collected from index 6 as the
				// boolean noSwitch.
				if (numbers[4] > numbers[2] + 1.0)
				{
					return NumErrorNode.Instance;
				}
				double factor = 2.0;
				bool noSwitch = false;
				if (numbers.Length > 5)
				{
					factor = numbers[5];
					if (numbers.Length > 6)
					{
						bool[] flags = new bool[1];
						error = FormulaOperations.CollectBooleans(args, context, 6, flags);
						if (error != null)
						{
							return error;
						}
						noSwitch = flags[0];
					}
				}
				return new NumberValue(BondFunctions.AccumulatedDepreciation(numbers[0], numbers[1], numbers[2], numbers[3], numbers[4], factor, noSwitch));
			}
			// Converts a number to base-2 text. The open bounds are checked before truncation, so
			// a fractional value just inside them is accepted and then truncated toward zero by
			// the int cast.
			case FunctionId.const_379:
			{
				if (numbers[0] >= 512.0 || numbers[0] <= -513.0)
				{
					return NumErrorNode.Instance;
				}
				if (numbers.Length < 2)
				{
					// Convert.ToString writes a negative int as its 32-digit two's-complement
					// form, so only the last 10 digits are kept; for -1 that leaves ten 1s.
					string value = Convert.ToString((int)numbers[0], 2);
					if (value.Length > 10)
					{
						value = value.Substring(value.Length - 10, 10);
					}
					// ToUpper has no effect on binary or octal digits. It matters in the
					// hexadecimal branch, where Convert.ToString produces lowercase letters.
					return new ResultKind(value.ToUpper());
				}
				if (numbers[1] >= 1.0 && numbers[1] < 11.0)
				{
					// With a digit count, PadBaseResult pads with leading zeros or gives
					// NumErrorNode when the value needs more digits. Counts outside [1, 11) also
					// give NumErrorNode.
					return FunctionEvaluator.PadBaseResult(Convert.ToString((int)numbers[0], 2), (int)numbers[1]);
				}
				return NumErrorNode.Instance;
			}
			// Same shape as the binary branch, but in base 16 with a long cast. Negatives become
			// 16-digit two's-complement text before the last 10 digits are kept, so -1 gives
			// FFFFFFFFFF.
			case FunctionId.const_380:
			{
				if (numbers[0] >= 5.4975581388800005E+11 || numbers[0] <= -5.4975581388900005E+11)
				{
					return NumErrorNode.Instance;
				}
				if (numbers.Length < 2)
				{
					string value = Convert.ToString((long)numbers[0], 16);
					if (value.Length > 10)
					{
						value = value.Substring(value.Length - 10, 10);
					}
					return new ResultKind(value.ToUpper());
				}
				if (numbers[1] >= 1.0 && numbers[1] < 11.0)
				{
					// Unlike the path without a digit count, the padded result does not pass
					// through ToUpper.
					return FunctionEvaluator.PadBaseResult(Convert.ToString((long)numbers[0], 16), (int)numbers[1]);
				}
				return NumErrorNode.Instance;
			}
			// Base-8 version using an int cast. A negative value gives 11-digit two's-complement
			// octal, of which the last 10 digits are kept.
			case FunctionId.const_381:
			{
				if (numbers[0] >= 536870912.0 || numbers[0] <= -536870913.0)
				{
					return NumErrorNode.Instance;
				}
				if (numbers.Length < 2)
				{
					string value = Convert.ToString((int)numbers[0], 8);
					if (value.Length > 10)
					{
						value = value.Substring(value.Length - 10, 10);
					}
					return new ResultKind(value.ToUpper());
				}
				if (numbers[1] >= 1.0 && numbers[1] < 11.0)
				{
					return FunctionEvaluator.PadBaseResult(Convert.ToString((int)numbers[0], 8), (int)numbers[1]);
				}
				return NumErrorNode.Instance;
			}
			// Builds complex-number text from the real and imaginary parts. An optional third
			// argument must equal "i" or "j" exactly, compared case-sensitively, or the result is
			// ValueError; without it "i" is used.
			case FunctionId.const_403:
			{
				if (args.Length > 2)
				{
					string[] suffixes = new string[1];
					error = FormulaOperations.CollectStrings(args, context, 2, suffixes);
					if (error != null)
					{
						return error;
					}
					if (suffixes[0] != "i" && suffixes[0] != "j")
					{
						return ValueError.Instance;
					}
					return new ResultKind(new ComplexNumber(numbers[0], numbers[1], suffixes[0]).ToString());
				}
				return new ResultKind(new ComplexNumber(numbers[0], numbers[1], "i").ToString());
			}
			// With one argument it returns ErrorFunction of that value. With two it returns
			// ErrorFunction(upper) minus ErrorFunction(lower), so a smaller upper value gives a
			// negative result. Either argument below zero gives NumErrorNode.
			case FunctionId.const_415:
			{
				double lower = numbers[0];
				if (lower < 0.0)
				{
					return NumErrorNode.Instance;
				}
				if (numbers.Length < 2)
				{
					return new NumberValue(BaseConversion.ErrorFunction(lower));
				}
				double upper = numbers[1];
				if (upper < 0.0)
				{
					return NumErrorNode.Instance;
				}
				return new NumberValue(BaseConversion.ErrorFunction(upper) - BaseConversion.ErrorFunction(lower));
			}
			// Returns 1 when the two numbers are exactly equal and 0 otherwise, with the second
			// defaulting to 0. The next case uses >= with the same default.
			case FunctionId.const_410:
				return new NumberValue((numbers[0] == ((numbers.Length > 1) ? numbers[1] : 0.0)) ? 1.0 : 0.0);
			case FunctionId.const_411:
				return new NumberValue((numbers[0] >= ((numbers.Length > 1) ? numbers[1] : 0.0)) ? 1.0 : 0.0);
			}
			// Any identifier not listed in the switch yields null.
			return null;
		}

		/// <summary>
		/// Handles functions whose leading arguments are all text. One function picks between the
		/// collected texts; the other resolves its text into a reference, a defined name or an
		/// error.
		/// </summary>
		public static IExpression EvaluateText(FunctionId function, IExpression[] args, CalcContext2 context, int maxArgs)
		{
			string[] texts = new string[Math.Min(args.Length, maxArgs)];
			ErrorResult error = FormulaOperations.CollectStrings(args, context, 0, texts);
			if (error != null)
			{
				return error;
			}
			// Returns the second text when one was collected, otherwise the first.
			if (function == FunctionId.const_351)
			{
				if (texts.Length > 1)
				{
					return new ResultKind(texts[1]);
				}
				return new ResultKind(texts[0]);
			}
			// Resolves text into a reference. The optional second argument chooses A1 style and
			// defaults to true. In the other style the text must contain an uppercase R or C
			// somewhere, or RefErrorValue is returned before any lookup.
			if (function != FunctionId.const_147)
			{
				return null;
			}
			bool a1Style = true;
			if (args.Length > 1)
			{
				bool[] flags = new bool[1];
				error = FormulaOperations.CollectBooleans(args, context, 1, flags);
				if (error != null)
				{
					return error;
				}
				a1Style = flags[0];
				if (!a1Style && texts[0].IndexOf('R') == -1 && texts[0].IndexOf('C') == -1)
				{
					return RefErrorValue.Instance;
				}
			}
			string text = texts[0];
			// Trailing spaces are trimmed by hand, and empty or all-space text gives
			// RefErrorValue. The Trim comparison that follows rejects any other outer whitespace
			// still present, such as " A1" or "A1\t".
			int last = text.Length - 1;
			while (last > -1 && text[last] == ' ')
			{
				last--;
			}
			if (last < 0)
			{
				return RefErrorValue.Instance;
			}
			text = text.Substring(0, last + 1);
			if (!text.Equals(text.Trim()))
			{
				return RefErrorValue.Instance;
			}
			// A table name is tried first. When the table shows a header row, the range drops its
			// first and last rows: FirstRow 0 with RowCount 5 gives rows 1 to 3. Otherwise every
			// row is used.
			Range range = context.Worksheets.GetTableRange(text);
			if (range != null)
			{
				if (((Aspose.Cells.Tables.ListObject)range.Owner).ShowHeaderRow)
				{
					return new RangeValue(App.Calculation.ArgumentKind.const_2, new AreaToken(context.GetSheetKey(range.Worksheet.Index, range.Worksheet.Index), range.FirstRow + 1, range.FirstColumn, range.FirstRow + range.RowCount - 2, range.FirstColumn + range.ColumnCount - 1));
				}
				return new RangeValue(App.Calculation.ArgumentKind.const_2, new AreaToken(context.GetSheetKey(range.Worksheet.Index, range.Worksheet.Index), range.FirstRow, range.FirstColumn, range.FirstRow + range.RowCount - 1, range.FirstColumn + range.ColumnCount - 1));
			}
			// Text ending in ']' is treated as a structured reference. The resolver's five ints
			// are read as a sheet index into GetSheetKeys, then first row, first column, last row
			// and last column.
			if (text.EndsWith("]"))
			{
				int[] bounds = NamedRangeResolver.ResolveStructuredReference(context.Worksheets, context.SheetIndex, context.Row, context.Column, text);
				return new RangeValue(App.Calculation.ArgumentKind.const_2, new AreaToken(context.Worksheets.GetSheetKeys()[bounds[0]], bounds[1], bounds[2], bounds[3], bounds[4]));
			}
			// Defined names are looked up only after tables and structured references, so a table
			// name wins over a defined name with the same text.
			Name name = context.Worksheets.Names[text];
			if (name != null)
			{
				return new NameReference(App.Calculation.ArgumentKind.const_0, name, -1);
			}
			// As a last resort the text is parsed as a formula in the requested style. The
			// context's previous A1Style is then restored, so later evaluation with the same
			// context sees its old setting.
			bool previousStyle = context.A1Style;
			context.A1Style = a1Style;
			IExpression parsed = context.ParseFormula("=" + text);
			context.A1Style = previousStyle;
			// Only a result of Standard category, cast to RangeValue, is returned, and only when
			// its sheet key is null or its Minor is not 65534. Every other parse result becomes
			// RefErrorValue.
			if (parsed.GetValueCategory() == CalcResultType.Standard)
			{
				RangeValue rangeValue = (RangeValue)parsed;
				if (rangeValue.Area().GetSheetKey() == null || rangeValue.Area().GetSheetKey().Minor != 65534)
				{
					return parsed;
				}
			}
			return RefErrorValue.Instance;
		}

		/// <summary>
		/// Handles functions that take textCount leading strings followed by up to maxNumbers
		/// numbers. numbers stays null when no numeric argument was given, so branches test for
		/// null rather than reading a length.
		/// </summary>
		public static IExpression EvaluateStringSearch(FunctionId function, IExpression[] args, CalcContext2 context, int textCount, int maxNumbers, CalculationMode mode)
		{
			string[] texts = new string[textCount];
			ErrorResult error = FormulaOperations.CollectStrings(args, context, 0, texts);
			if (error != null)
			{
				return error;
			}
			double[] numbers = null;
			if (args.Length > textCount)
			{
				numbers = new double[Math.Min(args.Length - textCount, maxNumbers)];
				error = FormulaOperations.CollectNumbers(args, context, textCount, numbers, mode);
				if (error != null)
				{
					return error;
				}
			}
			switch (function)
			{
			// Case-insensitive search: both texts are upper-cased before comparing. An empty text
			// to search in gives ValueError. The start position is one-based, defaults to 1 and is
			// truncated.
			case FunctionId.const_82:
			case FunctionId.const_203:
			{
				if ("".Equals(texts[1]))
				{
					return ValueError.Instance;
				}
				int start = 1;
				if (numbers != null)
				{
					if (numbers[0] < 1.0)
					{
						return ValueError.Instance;
					}
					start = (int)numbers[0];
				}
				if (function == FunctionId.const_203)
				{
					// This variant delegates to FindTextFrom, and any result that is not a double
					// becomes ValueError.
					return App.Calculation.TextFunctions.FindTextFrom(texts[0].ToUpper(), texts[1].ToUpper(), start) is double upperPosition ? (IExpression)new NumberValue(upperPosition) : ValueError.Instance;
				}
				// A start one past the end is allowed. For "abc" with start 4, IndexOf runs from
				// index 3 and only matches an empty sought text, which returns 4. Searching for
				// "b" from start 1 finds index 1 and returns 2.
				if (start - 1 > texts[1].Length)
				{
					return ValueError.Instance;
				}
				int position = texts[1].ToUpper().IndexOf(texts[0].ToUpper(), start - 1);
				if (position < 0)
				{
					return ValueError.Instance;
				}
				return new NumberValue((double)(position + 1));
			}
			// Case-sensitive counterpart of the search above, with the same start rules. An empty
			// text to search in is not rejected here.
			case FunctionId.const_123:
			case FunctionId.const_202:
			{
				int start = 1;
				if (numbers != null)
				{
					if (numbers[0] < 1.0)
					{
						return ValueError.Instance;
					}
					start = (int)numbers[0];
				}
				if (function == FunctionId.const_202)
				{
					return App.Calculation.TextFunctions.FindTextFrom(texts[0], texts[1], start) is double bytePosition ? (IExpression)new NumberValue(bytePosition) : ValueError.Instance;
				}
				if (start - 1 > texts[1].Length)
				{
					return ValueError.Instance;
				}
				int position = texts[1].IndexOf(texts[0], start - 1);
				if (position < 0)
				{
					return ValueError.Instance;
				}
				return new NumberValue((double)(position + 1));
			}
			// Returns leading or trailing characters. The count defaults to 1, is truncated and
			// must not be negative, and 0 returns empty text at once. Two variants delegate to
			// byte-based helpers, and a result from them that is not a string becomes ValueError.
			case FunctionId.const_114:
			case FunctionId.const_115:
			case FunctionId.const_205:
			case FunctionId.const_206:
			{
				int count = 1;
				if (numbers != null)
				{
					if (numbers[0] < 0.0)
					{
						return ValueError.Instance;
					}
					count = (int)numbers[0];
					if (count == 0)
					{
						return new ResultKind("");
					}
				}
				if (function == FunctionId.const_205)
				{
					return App.Calculation.TextFunctions.SubstringByBytes(texts[0], 1, count) is string left ? (IExpression)new ResultKind(left) : ValueError.Instance;
				}
				if (function == FunctionId.const_206)
				{
					return App.Calculation.TextFunctions.RightBytes(texts[0], count) is string right ? (IExpression)new ResultKind(right) : ValueError.Instance;
				}
				// A count at or past the length returns the whole text, so Substring never gets an
				// out-of-range length. Count 5 on "abc" gives "abc", while count 2 gives "ab" from
				// the front or "bc" from the back.
				if (count >= texts[0].Length)
				{
					return new ResultKind(texts[0]);
				}
				if (function == FunctionId.const_114)
				{
					return new ResultKind(texts[0].Substring(0, count));
				}
				return new ResultKind(texts[0].Substring(texts[0].Length - count));
			}
			// Without a numeric argument, every occurrence of texts[1] is replaced; with one, only
			// that numbered occurrence is. An empty search text returns the original text in both
			// forms.
			case FunctionId.const_119:
			{
				if (numbers == null)
				{
					if (texts[1] == "")
					{
						return new ResultKind(texts[0]);
					}
					return new ResultKind(texts[0].Replace(texts[1], texts[2]));
				}
				if (numbers[0] < 1.0)
				{
					return ValueError.Instance;
				}
				if (texts[1] == "")
				{
					return new ResultKind(texts[0]);
				}
				int position = -1;
				string text = texts[0];
				string oldText = texts[1];
				// Each pass searches from just after the previous match start, so overlapping
				// matches count. Replacing the 2nd "X" in "aXbXc" finds 1 and then 3, giving "aXb"
				// + new + "c". With fewer occurrences than requested, the text comes back
				// unchanged.
				for (int i = 0; i < (int)numbers[0]; i++)
				{
					position = text.IndexOf(oldText, position + 1);
					if (position < 0)
					{
						return new ResultKind(text);
					}
				}
				return new ResultKind(text.Substring(0, position) + texts[2] + text.Substring(position + oldText.Length));
			}
			// Octal to binary. A null result from NormalizeOctal gives NumErrorNode. Normalised
			// forms longer than 3 digits are accepted only when they have 10 digits and start with
			// seven 7s.
			case FunctionId.const_382:
			{
				string octal = BaseConversion.NormalizeOctal(texts[0]);
				if (octal == null)
				{
					return NumErrorNode.Instance;
				}
				if (octal.Length > 3 && (octal.Length != 10 || !octal.StartsWith("7777777")))
				{
					return NumErrorNode.Instance;
				}
				return FunctionEvaluator.ConvertBaseResult(texts[0], 8, 2, numbers);
			}
			case FunctionId.const_383:
			{
				string octal = BaseConversion.NormalizeOctal(texts[0]);
				if (octal == null)
				{
					return NumErrorNode.Instance;
				}
				// This branch and the two binary branches below pass the normalised digits
				// straight to ConvertBaseResult, with no length limit of their own.
				return FunctionEvaluator.ConvertBaseResult(octal, 8, 16, numbers);
			}
			case FunctionId.const_386:
			{
				string binary = BaseConversion.NormalizeBinary(texts[0]);
				if (binary == null)
				{
					return NumErrorNode.Instance;
				}
				return FunctionEvaluator.ConvertBaseResult(binary, 2, 8, numbers);
			}
			case FunctionId.const_387:
			{
				string binary = BaseConversion.NormalizeBinary(texts[0]);
				if (binary == null)
				{
					return NumErrorNode.Instance;
				}
				return FunctionEvaluator.ConvertBaseResult(binary, 2, 16, numbers);
			}
			// Hex to binary accepts normalised lengths 1 to 3 and 10 only. Three digits must start
			// with a character no greater than '1'. Ten digits must start with seven F characters
			// followed by F or E.
			case FunctionId.const_376:
			{
				string hex = BaseConversion.NormalizeHex(texts[0]);
				if (hex == null)
				{
					return NumErrorNode.Instance;
				}
				switch (hex.Length)
				{
				case 10:
					if (!hex.StartsWith("FFFFFFF") || (hex[7] != 'F' && hex[7] != 'E'))
					{
						return NumErrorNode.Instance;
					}
					break;
				case 3:
					if (hex[0] > '1')
					{
						return NumErrorNode.Instance;
					}
					break;
				case 1:
				case 2:
					break;
				default:
					return NumErrorNode.Instance;
				}
				return FunctionEvaluator.ConvertBaseResult(texts[0], 16, 2, numbers);
			}
			// Hex to octal. Length 8 needs a first character no greater than '1', length 9 is
			// rejected, and length 10 must begin "FF" followed by F or E. Other lengths go on
			// without a check.
			case FunctionId.const_378:
			{
				string hex = BaseConversion.NormalizeHex(texts[0]);
				if (hex == null)
				{
					return NumErrorNode.Instance;
				}
				switch (hex.Length)
				{
				case 8:
					if (hex[0] > '1')
					{
						return NumErrorNode.Instance;
					}
					break;
				case 9:
					return NumErrorNode.Instance;
				case 10:
					if (!hex.StartsWith("FF") || (hex[2] != 'F' && hex[2] != 'E'))
					{
						return NumErrorNode.Instance;
					}
					break;
				}
				return FunctionEvaluator.ConvertBaseResult(texts[0], 16, 8, numbers);
			}
			}
			return null;
		}

		/// <summary>
		/// Handles functions that take dateCount leading dates followed by up to maxNumbers
		/// numbers. Each branch checks date order and signs, then an optional basis that must lie
		/// in [0, 5) and is truncated: 4.9 becomes 4, while 5 gives NumErrorNode. Failed checks
		/// give NumErrorNode.
		/// </summary>
		public static IExpression EvaluateDateBased(FunctionId function, IExpression[] args, CalcContext2 context, int dateCount, int maxNumbers, CalculationMode mode)
		{
			DateTime[] dates = new DateTime[dateCount];
			ErrorResult error = FormulaOperations.CollectDates(args, context, 0, dates, mode);
			if (error != null)
			{
				return error;
			}
			double[] numbers = null;
			if (args.Length > dateCount)
			{
				numbers = new double[Math.Min(args.Length - dateCount, maxNumbers)];
				error = FormulaOperations.CollectNumbers(args, context, dateCount, numbers, mode);
				if (error != null)
				{
					return error;
				}
			}
			switch (function)
			{
			// Needs dates[2] < dates[0] < dates[1] and two non-negative numbers. The next case is
			// the same, except its second number must be strictly positive.
			case FunctionId.const_423:
				if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] >= 0.0)
				{
					int basis = 0;
					if (numbers.Length > 2)
					{
						if (numbers[2] < 0.0 || numbers[2] >= 5.0)
						{
							return NumErrorNode.Instance;
						}
						basis = (int)numbers[2];
					}
					return new NumberValue(BondFunctions.OddPeriodPriceAdjusted(dates[0], dates[1], dates[2], numbers[0], numbers[1], basis));
				}
				return NumErrorNode.Instance;
			case FunctionId.const_424:
				if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] > 0.0)
				{
					int basis = 0;
					if (numbers.Length > 2)
					{
						if (numbers[2] < 0.0 || numbers[2] >= 5.0)
						{
							return NumErrorNode.Instance;
						}
						basis = (int)numbers[2];
					}
					return new NumberValue(BondFunctions.OddPeriodYieldAdjusted(dates[0], dates[1], dates[2], numbers[0], numbers[1], basis));
				}
				return NumErrorNode.Instance;
			case FunctionId.const_425:
			case FunctionId.const_426:
			case FunctionId.const_427:
			case FunctionId.const_428:
			case FunctionId.const_429:
				// These five functions share their checks: dates[0] before dates[1], and both
				// numbers strictly positive. The basis is read from numbers[2].
				if (dates[0] < dates[1] && numbers[0] > 0.0 && numbers[1] > 0.0)
				{
					int basis = 0;
					if (numbers.Length > 2)
					{
						if (numbers[2] < 0.0 || numbers[2] >= 5.0)
						{
							return NumErrorNode.Instance;
						}
						basis = (int)numbers[2];
					}
					switch (function)
					{
					case FunctionId.const_425:
						return new NumberValue(BondFunctions.DiscountYield(dates[0], dates[1], numbers[0], numbers[1], basis));
					case FunctionId.const_426:
						return new NumberValue(BondFunctions.DiscountedPrice(dates[0], dates[1], numbers[0], numbers[1], basis));
					case FunctionId.const_427:
						return new NumberValue(BondFunctions.DiscountRate(dates[0], dates[1], numbers[0], numbers[1], basis));
					case FunctionId.const_428:
						return new NumberValue(BondFunctions.ReceivedAtMaturity(dates[0], dates[1], numbers[0], numbers[1], basis));
					case FunctionId.const_429:
						return new NumberValue(BondFunctions.DiscountYieldRate(dates[0], dates[1], numbers[0], numbers[1], basis));
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_433:
				if (dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] >= 0.0 && numbers[2] > 0.0)
				{
					// The truncated fourth number must be 1, 2 or 4. Any other value, including 3,
					// leaves the switch and reaches the NumErrorNode below. Later branches repeat
					// this pattern with the value at other indexes.
					switch ((int)numbers[3])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 4)
						{
							if (numbers[4] < 0.0 || numbers[4] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[4];
						}
						return new NumberValue(BondFunctions.IrregularPeriodYield(dates[0], dates[1], numbers[0], numbers[1], (int)numbers[2], (int)numbers[3], basis));
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_434:
				if (dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] > 0.0 && numbers[2] > 0.0)
				{
					switch ((int)numbers[3])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 4)
						{
							if (numbers[4] < 0.0 || numbers[4] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[4];
						}
						return BondFunctions.OddLastCouponYield(dates[0], dates[1], numbers[0], numbers[1], (int)numbers[2], (int)numbers[3], basis);
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_444:
			case FunctionId.const_445:
			case FunctionId.const_446:
			case FunctionId.const_447:
			case FunctionId.const_448:
			case FunctionId.const_449:
				// Only the date order is checked before the switch. The first number is the 1/2/4
				// value and the second is the optional basis.
				if (dates[0] < dates[1])
				{
					switch ((int)numbers[0])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 1)
						{
							if (numbers[1] < 0.0 || numbers[1] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[1];
						}
						switch (function)
						{
						case FunctionId.const_444:
							return new NumberValue(BondFunctions.DaysSincePreviousCoupon(dates[0], dates[1], (int)numbers[0], basis));
						case FunctionId.const_445:
							return new NumberValue(BondFunctions.DaysInCouponPeriod(dates[0], dates[1], (int)numbers[0], basis));
						case FunctionId.const_446:
							return new NumberValue(BondFunctions.DaysToNextCoupon(dates[0], dates[1], (int)numbers[0], basis));
						case FunctionId.const_447:
							// Date results are converted through FormulaOperations.FromDateTime
							// with the context, rather than wrapped in NumberValue.
							return FormulaOperations.FromDateTime(BondFunctions.NextCouponDate(dates[0], dates[1], (int)numbers[0], basis), context);
						case FunctionId.const_448:
							return new NumberValue(BondFunctions.CouponPeriodsElapsed(dates[0], dates[1], (int)numbers[0], basis));
						case FunctionId.const_449:
							return FormulaOperations.FromDateTime(BondFunctions.PreviousCouponDate(dates[0], dates[1], (int)numbers[0], basis), context);
						default:
							return NumErrorNode.Instance;
						}
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_450:
			case FunctionId.const_451:
				if (dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] >= 0.0)
				{
					switch ((int)numbers[2])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 3)
						{
							if (numbers[3] < 0.0 || numbers[3] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[3];
						}
						return new NumberValue(BondFunctions.EffectiveInterestRate(dates[0], dates[1], numbers[0], numbers[1], (int)numbers[2], basis, function == FunctionId.const_451));
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_452:
			case FunctionId.const_453:
				// The last boolean passed to AccruedYieldRate is true for one identifier and false
				// for the other. The required date order here is dates[2] < dates[0] < dates[1].
				if (dates[2] < dates[0] && dates[0] < dates[1] && numbers[0] >= 0.0 && numbers[1] >= 0.0 && numbers[2] >= 0.0)
				{
					switch ((int)numbers[3])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 4)
						{
							if (numbers[4] < 0.0 || numbers[4] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[4];
						}
						return new NumberValue(BondFunctions.AccruedYieldRate(dates[0], dates[1], dates[2], numbers[0], numbers[1], numbers[2], (int)numbers[3], basis, function == FunctionId.const_452));
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_454:
				// The four dates must be strictly ordered as dates[2] < dates[0] < dates[3] <
				// dates[1].
				if (dates[2] < dates[0] && dates[0] < dates[3] && dates[3] < dates[1] && numbers[0] >= 0.0 && numbers[1] >= 0.0 && numbers[2] >= 0.0)
				{
					switch ((int)numbers[3])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 4)
						{
							if (numbers[4] < 0.0 || numbers[4] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[4];
						}
						return new NumberValue(BondFunctions.IrregularPeriodPrice(dates[0], dates[1], dates[2], dates[3], numbers[0], numbers[1], numbers[2], (int)numbers[3], basis));
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_455:
				if (dates[2] < dates[0] && dates[0] < dates[3] && dates[3] < dates[1] && numbers[0] >= 0.0 && numbers[1] > 0.0 && numbers[2] > 0.0)
				{
					switch ((int)numbers[3])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 4)
						{
							if (numbers[4] < 0.0 || numbers[4] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[4];
						}
						// A LoanCalculation is built with 0.05, Calculate is started from 0.05,
						// and its IExpression result is returned directly.
						return new LoanCalculation(dates[0], dates[1], dates[2], dates[3], numbers[0], numbers[1], (int)numbers[2], (int)numbers[3], basis, 0.05).Calculate(0.05);
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_461:
				if (dates[0] < dates[2] && numbers[0] > 0.0 && numbers[1] > 0.0)
				{
					switch ((int)numbers[2])
					{
					case 1:
					case 2:
					case 4:
					{
						int basis = 0;
						if (numbers.Length > 3)
						{
							if (numbers[3] < 0.0 || numbers[3] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[3];
							if (args.Length > 7)
							{
								bool[] flags = new bool[1];
								error = FormulaOperations.CollectBooleans(args, context, 2, flags);
								if (error != null)
								{
									return error;
								}
							}
						}
						return BondFunctions.OddFirstCouponPrice(dates[0], dates[1], dates[2], numbers[0], numbers[1], (int)numbers[2], basis);
					}
					}
				}
				return NumErrorNode.Instance;
			case FunctionId.const_462:
				// The optional par value defaults to 1000 and must be positive when given. The
				// basis is read only after par, from the third number.
				if (dates[0] < dates[1] && numbers[0] > 0.0)
				{
					double par = 1000.0;
					int basis = 0;
					if (numbers.Length > 1)
					{
						if (numbers[1] <= 0.0)
						{
							return NumErrorNode.Instance;
						}
						par = numbers[1];
						if (numbers.Length > 2)
						{
							if (numbers[2] < 0.0 || numbers[2] >= 5.0)
							{
								return NumErrorNode.Instance;
							}
							basis = (int)numbers[2];
						}
					}
					return new NumberValue(BondFunctions.AccruedInterest(dates[0], dates[1], numbers[0], par, basis));
				}
				return NumErrorNode.Instance;
			}
			return null;
		}

		/// <summary>
		/// Collects numberCount numbers, then dateCount dates, then the remaining numbers, each
		/// collector starting just past the previous group. An error in an earlier group stops
		/// collection before the later groups are read.
		/// </summary>
		public static IExpression EvaluateDateSchedule(FunctionId function, IExpression[] args, CalcContext2 context, int numberCount, int dateCount, int maxNumbers, CalculationMode mode)
		{
			double[] leadingNumbers = new double[numberCount];
			ErrorResult error = FormulaOperations.CollectNumbers(args, context, 0, leadingNumbers, mode);
			if (error != null)
			{
				return error;
			}
			DateTime[] dates = new DateTime[dateCount];
			error = FormulaOperations.CollectDates(args, context, numberCount, dates, mode);
			if (error != null)
			{
				return error;
			}
			double[] numbers = null;
			if (args.Length > numberCount + dateCount)
			{
				numbers = new double[Math.Min(args.Length - numberCount - dateCount, maxNumbers)];
				error = FormulaOperations.CollectNumbers(args, context, numberCount + dateCount, numbers, mode);
				if (error != null)
				{
					return error;
				}
			}
			switch (function)
			{
			case FunctionId.const_458:
				// Both functions take one leading number, two dates and three trailing numbers. An
				// optional fourth trailing number is truncated to int and defaults to 0.
				return BondFunctions.CouponBondDiscount(leadingNumbers[0], dates[0], dates[1], numbers[0], numbers[1], numbers[2], (numbers.Length > 3) ? ((int)numbers[3]) : 0);
			case FunctionId.const_459:
				return BondFunctions.CouponBondValue(leadingNumbers[0], dates[0], dates[1], numbers[0], numbers[1], numbers[2], (numbers.Length > 3) ? ((int)numbers[3]) : 0);
			default:
				return null;
			}
		}

		/// <summary>
		/// Shifts a reference by row and column offsets and can resize it. The reference is
		/// resolved first, and anything not of Standard category is returned unchanged, so errors
		/// pass through.
		/// </summary>
		internal static IExpression EvaluateOffset(App.Calculation.ArgumentKind kind, IExpression[] args, CalcContext2 context)
		{
			int height = 1;
			int width = 1;
			IExpression reference = FormulaOperations.ResolveUntilFinal(args[0], context);
			if (reference.GetValueCategory() != CalcResultType.Standard)
			{
				return reference;
			}
			AreaToken area = ((RangeValue)reference).Area();
			// The source's size becomes the default height and width, so leaving them out keeps
			// the original shape.
			height = area.EndRow - area.StartRow + 1;
			width = area.EndColumn - area.StartColumn + 1;
			double[] numbers = new double[Math.Min(args.Length - 1, 4)];
			ErrorResult error = FormulaOperations.CollectNumbers(args, context, 1, numbers, CalculationMode.const_5);
			if (error != null)
			{
				return error;
			}
			// Offsets are truncated toward zero and added to the zero-based start. The new corner
			// must stay between 0 and the context's maximum, or the result is RefErrorValue.
			int firstRow = area.StartRow + (int)numbers[0];
			if (firstRow < 0 || firstRow > context.GetMaxRow())
			{
				return RefErrorValue.Instance;
			}
			int firstColumn = area.StartColumn + (int)numbers[1];
			if (firstColumn < 0 || firstColumn > context.GetMaxColumn())
			{
				return RefErrorValue.Instance;
			}
			if (numbers.Length > 2)
			{
				// A size is applied only when its argument slot is not null, so an omitted middle
				// argument keeps the default. A zero size gives RefErrorValue; other sizes go
				// through NormalizeSpan.
				if (args[3] != null)
				{
					if (numbers[2] == 0.0)
					{
						return RefErrorValue.Instance;
					}
					height = FunctionEvaluator.NormalizeSpan(numbers[2]);
				}
				if (numbers.Length > 3 && args[4] != null)
				{
					if (numbers[3] == 0.0)
					{
						return RefErrorValue.Instance;
					}
					width = FunctionEvaluator.NormalizeSpan(numbers[3]);
				}
			}
			int lastRow;
			// A positive height extends down from firstRow. A negative height extends upward:
			// lastRow takes the old first row and firstRow moves by height + 1, so height -2 at
			// row 5 covers rows 4 to 5. Widths follow the same rule for columns.
			if (height > 0)
			{
				lastRow = firstRow + height - 1;
				if (lastRow < 0 || lastRow > context.GetMaxRow())
				{
					return RefErrorValue.Instance;
				}
			}
			else
			{
				lastRow = firstRow;
				firstRow += height + 1;
				if (firstRow < 0 || firstRow > context.GetMaxRow())
				{
					return RefErrorValue.Instance;
				}
			}
			int lastColumn;
			if (width > 0)
			{
				lastColumn = firstColumn + width - 1;
				if (lastColumn < 0 || lastColumn > context.GetMaxColumn())
				{
					return RefErrorValue.Instance;
				}
			}
			else
			{
				lastColumn = firstColumn;
				firstColumn += width + 1;
				if (firstColumn < 0 || firstColumn > context.GetMaxColumn())
				{
					return RefErrorValue.Instance;
				}
			}
			return new RangeValue(kind, new AreaToken(area.GetSheetKey(), firstRow, firstColumn, lastRow, lastColumn));
		}

		/// <summary>
		/// Picks a cell, row or column from a reference or array, using one-based row and column
		/// numbers and an optional one-based area number. The row is required; an omitted column
		/// stays -1, which is handled differently from an explicit 0 below.
		/// </summary>
		internal static IExpression EvaluateIndex(App.Calculation.ArgumentKind kind, IExpression[] args, CalcContext2 context)
		{
			IExpression source = args[0];
			if (source == null)
			{
				return ValueError.Instance;
			}
			// A source of category const_0 is returned before any numbers are collected. The same
			// check is repeated after the source is narrowed and calculated.
			if (source.GetValueCategory() == CalcResultType.const_0)
			{
				return source;
			}
			double[] numbers = new double[Math.Min(args.Length - 1, 3)];
			IExpression error = FormulaOperations.CollectNumbers(args, context, 1, numbers, CalculationMode.const_5);
			if (error != null)
			{
				return error;
			}
			int row = (int)numbers[0];
			if (row < 0)
			{
				return ValueError.Instance;
			}
			int column = -1;
			int areaNumber = 1;
			if (numbers.Length > 1)
			{
				column = (int)numbers[1];
				if (column < 0)
				{
					return ValueError.Instance;
				}
				if (numbers.Length > 2)
				{
					areaNumber = (int)numbers[2];
					if (areaNumber < 1)
					{
						return ValueError.Instance;
					}
				}
			}
			// While the source has category const_5 and type code 21, its left operand replaces
			// it. A null operand gives ValueError.
			while (source.GetValueCategory() == CalcResultType.const_5 && source.GetTypeCode() == 21)
			{
				source = ((OperatorBase)source).GetLeftOperand();
				if (source == null)
				{
					return ValueError.Instance;
				}
			}
			// For type code 16 the union is flattened and the area number picks an entry, so
			// areaNumber 2 takes areas[1]. A number past the end gives RefErrorValue.
			if (source.GetValueCategory() == CalcResultType.const_5 && source.GetTypeCode() == 16)
			{
				IExpression[] areas = FormulaOperations.FlattenUnion((CellReference)source);
				if (areaNumber > areas.Length)
				{
					return RefErrorValue.Instance;
				}
				source = areas[areaNumber - 1];
				if (source == null)
				{
					return ValueError.Instance;
				}
			}
			// The source is calculated to a value when its value mode calls for it. A null
			// calculation result becomes ValueError.
			switch (source.GetValueCategory())
			{
			case CalcResultType.const_5:
				if (source.GetValueMode() == App.Calculation.ArgumentKind.const_0 || source.GetValueModeIn(context) == App.Calculation.ArgumentKind.const_0)
				{
					source = source.Calculate(context);
					if (source == null)
					{
						return ValueError.Instance;
					}
				}
				break;
			case CalcResultType.const_7:
			case CalcResultType.const_8:
				if (source.GetValueMode() != App.Calculation.ArgumentKind.const_1 || source.GetValueModeIn(context) != App.Calculation.ArgumentKind.const_1)
				{
					source = source.Calculate(context);
					if (source == null)
					{
						return ValueError.Instance;
					}
				}
				break;
			}
			if (source.GetValueCategory() == CalcResultType.Standard)
			{
				AreaToken area = ((RangeValue)source).Area();
				// With the column omitted, a source more than one row high and more than one
				// column wide gives RefErrorValue.
				if (column < 0 && area.Height > 1 && area.Width > 1)
				{
					return RefErrorValue.Instance;
				}
			}
			if (source.GetValueCategory() == CalcResultType.const_0)
			{
				return source;
			}
			// For row 0: with column 0 or omitted, the whole source is returned. Otherwise
			// GetColumn gets the zero-based column in dims, and the check after the call reads
			// dims[0] as the number of columns available.
			if (row == 0)
			{
				if (column <= 0)
				{
					return source;
				}
				int[] dims = new int[]
				{
					column - 1
				};
				IExpression columnResult = source.GetColumn(dims, context);
				if (column > dims[0])
				{
					return RefErrorValue.Instance;
				}
				return columnResult;
			}
			else if (column <= 0)
			{
				// The row becomes zero-based before GetRow. If it is out of range, the column was
				// omitted and dims[0] reads 1 after the call, the same index is tried again as a
				// column. This lets a single-row source be indexed by its first number alone.
				row--;
				int[] dims = new int[]
				{
					row
				};
				IExpression rowResult = source.GetRow(dims, context);
				if (row < dims[0])
				{
					return rowResult;
				}
				if (column < 0 && dims[0] == 1)
				{
					dims[0] = row;
					IExpression columnResult = source.GetColumn(dims, context);
					if (row < dims[0])
					{
						return columnResult;
					}
				}
				return RefErrorValue.Instance;
			}
			else
			{
				// Both indexes go in zero-based. After MarkReferenceDims the array is read as the
				// source's height and width, and the one-based row and column must fit inside
				// them.
				int[] position = new int[2];
				position[0] = row - 1;
				position[1] = column - 1;
				IExpression cellResult = source.MarkReferenceDims(position, context, true);
				if (row <= position[0] && column <= position[1])
				{
					return cellResult;
				}
				return RefErrorValue.Instance;
			}
		}

		/// <summary>
		/// Returns one-based row or column numbers. With no arguments it uses the current cell, so
		/// a context Row of 4 gives 5.
		/// </summary>
		public static IExpression EvaluateRowOrColumn(IExpression[] args, CalcContext2 context, bool isRow)
		{
			if (args == null || args.Length < 1)
			{
				int position = (isRow ? context.Row : ((int)context.Column)) + 1;
				return new NumberValue((double)position);
			}
			IExpression reference = FormulaOperations.ResolveUntilFinal(args[0], context);
			if (reference.GetValueCategory() == CalcResultType.const_0)
			{
				return reference;
			}
			AreaToken area = ((RangeValue)reference).Area();
			// count is the number of rows or columns spanned. Only in an array context with more
			// than one does the result become an array; otherwise only the first row or column
			// number is returned.
			int count = isRow ? area.EndRow - area.StartRow + 1 : area.EndColumn - area.StartColumn + 1;
			if (context.InArrayContext && count > 1)
			{
				// In an array formula the numbers of all the area's rows (a column) or columns (a row).
				IExpression[][] numbers = new IExpression[isRow ? count : 1][];
				for (int i = 0; i < numbers.Length; i++)
				{
					numbers[i] = new IExpression[isRow ? 1 : count];
				}
				for (int i = 0; i < count; i++)
				{
					numbers[isRow ? i : 0][isRow ? 0 : i] = new NumberValue(1.0 + (double)((isRow ? area.StartRow : area.StartColumn) + i));
				}
				return new ArrayValue(numbers);
			}
			return new NumberValue(1.0 + (double)(isRow ? area.StartRow : area.StartColumn));
		}

		/// <summary>
		/// Reports information about a cell, chosen by a keyword in the first argument, with an
		/// optional reference as the second. A reference into another book, whose Major differs
		/// from GetBookIndex, gives NotAvailableError.
		/// </summary>
		public static IExpression EvaluateCellInfo(IExpression[] args, CalcContext2 context)
		{
			string[] texts = new string[1];
			IExpression result = FormulaOperations.CollectStrings(args, context, 0, texts);
			if (result != null)
			{
				return result;
			}
			// Upper-casing makes the keyword case-insensitive, so "col" and "Col" both select the
			// COL branch.
			texts[0] = texts[0].ToUpper();
			string infoType = texts[0];
			switch (infoType)
			{
			case "COL":
			{
				// Without a reference, the current cell's zero-based column is returned as a
				// one-based number.
				if (args.Length < 2)
				{
					return new NumberValue((double)context.Column + 1.0);
				}
				result = FormulaOperations.ResolveUntilFinal(args[1], context);
				if (result.GetValueCategory() != CalcResultType.Standard)
				{
					return result;
				}
				AreaToken area = ((RangeValue)result).Area();
				if (area.GetSheetKey() != null && area.GetSheetKey().Major != context.GetBookIndex())
				{
					return NotAvailableError.Instance;
				}
				return new NumberValue((double)area.StartColumn + 1.0);
			}
			case "ROW":
			{
				if (args.Length < 2)
				{
					return new NumberValue((double)context.Row + 1.0);
				}
				result = FormulaOperations.ResolveUntilFinal(args[1], context);
				if (result.GetValueCategory() != CalcResultType.Standard)
				{
					return result;
				}
				AreaToken area = ((RangeValue)result).Area();
				if (area.GetSheetKey() != null && area.GetSheetKey().Major != context.GetBookIndex())
				{
					return NotAvailableError.Instance;
				}
				return new NumberValue((double)area.StartRow + 1.0);
			}
			case "ADDRESS":
			{
				if (args.Length < 2)
				{
					// Without a reference, the current cell is written as an absolute A1 address;
					// Row 0 and Column 1 give "$B$1".
					return new ResultKind("$" + Aspose.Cells.CellsHelper.ColumnIndexToName(context.Column) + "$" + (context.Row + 1));
				}
				result = FormulaOperations.ResolveUntilFinal(args[1], context);
				if (result.GetValueCategory() != CalcResultType.Standard)
				{
					return result;
				}
				AreaToken area = ((RangeValue)result).Area();
				CompositeKey sheetKey = area.GetSheetKey();
				if (sheetKey != null)
				{
					if (sheetKey.Major != context.GetBookIndex())
					{
						return NotAvailableError.Instance;
					}
					if (sheetKey.Minor != sheetKey.Revision)
					{
						return ValueError.Instance;
					}
					// A reference on the current sheet drops its sheet key, so the address is
					// written without a prefix. Before that, a key whose Minor differs from its
					// Revision gives ValueError.
					if (sheetKey.Minor == context.SheetIndex)
					{
						sheetKey = null;
					}
					else if (sheetKey.Minor < context.Worksheets.Count)
					{
						// For another sheet the address is an optional opening quote, the file
						// name in brackets when one is set, the sheet name, an optional closing
						// quote, then "!$", the column, "$" and the row. For cell (0, 0) on a
						// sheet named Data in C:\x\Book.xlsx, with no quoting, this gives
						// "[Book.xlsx]Data!$A$1".
						string sheetName = context.Worksheets[(int)sheetKey.Minor].Name;
						StringBuilder address = new StringBuilder();
						bool quoted = SheetReferenceWriter.NeedsQuoting(sheetName, context);
						if (quoted)
						{
							address.Append('\'');
						}
						string fileName = context.Workbook.FileName;
						if (fileName != null && fileName != "")
						{
							// Forward slashes become backslashes so that LastIndexOf('\\') finds
							// the last separator in either kind of path.
							fileName = fileName.Replace('/', '\\');
							address.Append('[');
							address.Append(fileName.Substring(fileName.LastIndexOf('\\') + 1));
							address.Append(']');
						}
						address.Append(sheetName);
						if (quoted)
						{
							address.Append('\'');
						}
						address.Append("!$").Append(Aspose.Cells.CellsHelper.ColumnIndexToName(area.StartColumn)).Append('$').Append(area.StartRow + 1);
						return new ResultKind(address.ToString());
					}
				}
				// Same-sheet keys, and sheet indexes past the end of the collection, fall through
				// to the range's own rendering of its top-left cell with the context.
				return new ResultKind(new RangeValue(App.Calculation.ArgumentKind.const_0, new AreaToken(sheetKey, area.StartRow, area.StartColumn, area.StartRow, area.StartColumn)).ToString(context));
			}
			// Returns the folder, the file name in brackets and a sheet name, as in
			// "C:\x\[Book.xlsx]Sheet1". The sheet is the current one unless the reference points
			// at another sheet whose index is in range. An unset file name gives
			// ResultKind.EmptyText.
			case "FILENAME":
			{
				string sheetName = context.Sheet.Name;
				StringBuilder stringBuilder = new StringBuilder();
				if (args.Length > 1)
				{
					result = FormulaOperations.ResolveUntilFinal(args[1], context);
					if (result.GetValueCategory() != CalcResultType.Standard)
					{
						return result;
					}
					CompositeKey sheetKey = ((RangeValue)result).Area().GetSheetKey();
					if (sheetKey != null)
					{
						if (sheetKey.Major != context.GetBookIndex())
						{
							return NotAvailableError.Instance;
						}
						if ((int)sheetKey.Minor < context.Worksheets.Count)
						{
							sheetName = context.Worksheets[(int)sheetKey.Minor].Name;
						}
					}
				}
				string fileName = context.Workbook.FileName;
				if (fileName == null || fileName == "")
				{
					return ResultKind.EmptyText;
				}
				fileName = fileName.Replace('/', '\\');
				int separator = fileName.LastIndexOf('\\');
				stringBuilder.Append(fileName.Substring(0, separator + 1));
				stringBuilder.Append('[');
				stringBuilder.Append(fileName.Substring(separator + 1));
				stringBuilder.Append(']');
				stringBuilder.Append(sheetName);
				return new ResultKind(stringBuilder.ToString());
			}
			// These keywords resolve their target the same way: by default the current cell and
			// sheet, otherwise the reference's top-left cell. A sheet index past the worksheet
			// collection gives RefErrorValue, and a null sheet key keeps the current sheet's
			// cells.
			case "WIDTH":
			case "FORMAT":
			case "PREFIX":
			case "PROTECT":
			case "CONTENTS":
			case "TYPE":
			case "COLOR":
			case "PARENTHESES":
			{
				Aspose.Cells.Cells cells = null;
				int row = context.Row;
				int column = (int)context.Column;
				if (args.Length > 1)
				{
					result = FormulaOperations.ResolveUntilFinal(args[1], context);
					if (result.GetValueCategory() != CalcResultType.Standard)
					{
						return result;
					}
					AreaToken area = ((RangeValue)result).Area();
					row = area.StartRow;
					column = area.StartColumn;
					if (area.GetSheetKey() != null)
					{
						CompositeKey sheetKey = area.GetSheetKey();
						WorksheetCollection worksheets = context.Worksheets;
						if (sheetKey.Major != context.GetBookIndex())
						{
							return NotAvailableError.Instance;
						}
						if ((int)sheetKey.Minor < worksheets.Count)
						{
							cells = worksheets[(int)sheetKey.Minor].Cells;
						}
						else
						{
							return RefErrorValue.Instance;
						}
					}
				}
				if (cells == null)
				{
					cells = context.Sheet.Cells;
				}
				switch (infoType)
				{
				case "WIDTH":
					// The column width goes through Math.Round, which rounds halves to even, so
					// 8.5 gives 8.
					return new NumberValue(Math.Round(cells.GetColumnWidth(column)));
				case "FORMAT":
					return new ResultKind(CellFormatHelper.GetFormat(cells, row, column, context));
				case "COLOR":
					return new NumberValue(CellFormatHelper.GetColor(cells, row, column, context));
				case "PARENTHESES":
					return new NumberValue(CellFormatHelper.GetParenthesesFlag(cells, row, column, context));
				case "PROTECT":
					return new NumberValue(CellFormatHelper.GetLockedFlag(cells, row, column, context));
				case "PREFIX":
					return new ResultKind(CellFormatHelper.GetAlignmentMark(cells, row, column, context));
				case "CONTENTS":
				{
					// A cell for which GetCellNode returns null reads as zero.
					IExpression contents = FormulaOperations.GetCellNode(cells, row, column, true, context);
					if (contents == null)
					{
						return NumberValue.Zero;
					}
					return contents;
				}
				case "TYPE":
					return new ResultKind(CellFormatHelper.GetCellTypeMark(cells, row, column, context));
				}
				break;
			}
			}
			// An unrecognised keyword still resolves the reference, so a reference error or
			// another-book NotAvailableError is returned ahead of the final ValueError.
			if (args.Length > 1)
			{
				result = FormulaOperations.ResolveUntilFinal(args[1], context);
				if (result.GetValueCategory() != CalcResultType.Standard)
				{
					return result;
				}
				AreaToken area = ((RangeValue)result).Area();
				if (area.GetSheetKey() != null && area.GetSheetKey().Major != context.GetBookIndex())
				{
					return NotAvailableError.Instance;
				}
			}
			return ValueError.Instance;
		}

		/// <summary>
		/// Returns args[1] when the condition is true, otherwise args[2], or FalseValue when there
		/// is no third argument. The chosen branch is returned as given, without being evaluated
		/// here.
		/// </summary>
		internal static IExpression EvaluateChoose(IExpression[] args, CalcContext2 context)
		{
			IExpression condition = args[0];
			if (condition != null)
			{
				if (!condition.IsSingleValue())
				{
					// For a condition that is not a single value, ShareReferenceOwner is called
					// with each branch before the condition is dereferenced.
					FormulaOperations.ShareReferenceOwner(condition, args[1]);
					if (args.Length > 2)
					{
						FormulaOperations.ShareReferenceOwner(condition, args[2]);
					}
				}
				condition = condition.Dereference(context);
			}
			// A null condition counts as false. A dereferenced condition of category const_0 is
			// returned in place of either branch, and one with no boolean value gives ValueError.
			if (condition != null && condition.GetValueCategory() == CalcResultType.const_0)
			{
				return condition;
			}
			bool isTrue = false;
			if (condition != null)
			{
				BooleanValue value = condition.GetBooleanValue(context);
				if (value == null)
				{
					return ValueError.Instance;
				}
				isTrue = value.GetBoolean();
			}
			if (isTrue)
			{
				return args[1];
			}
			if (args.Length > 2)
			{
				return args[2];
			}
			return FalseValue.Instance;
		}

		/// <summary>
		/// Fits converted digits to a requested width. Text under 10 digits that is longer than
		/// places gives NumErrorNode; otherwise it is padded with zeros, so "101" with places 5
		/// gives "00101". Exactly 10 digits are kept whatever places is, and longer text keeps its
		/// last 10 digits, so two's-complement negatives ignore places.
		/// </summary>
		private static IExpression PadBaseResult(string digits, int places)
		{
			if (digits.Length < 10)
			{
				if (digits.Length > places)
				{
					return NumErrorNode.Instance;
				}
				digits = digits.PadLeft(places, '0');
			}
			else if (digits.Length > 10)
			{
				digits = digits.Substring(digits.Length - 10, 10);
			}
			return new ResultKind(digits);
		}

		/// <summary>
		/// Without a digit count, the converted text is cut to its last 10 characters. With one,
		/// the count must lie in [1, 11) and the text goes through PadBaseResult. Only places[0] is
		/// read.
		/// </summary>
		private static IExpression ConvertBaseResult(string digits, int fromBase, int toBase, double[] places)
		{
			if (places == null)
			{
				string text = BaseConversion.ConvertBase(digits, fromBase, toBase);
				if (text.Length > 10)
				{
					text = text.Substring(text.Length - 10, 10);
				}
				return new ResultKind(text);
			}
			if (places[0] >= 1.0 && places[0] < 11.0)
			{
				return FunctionEvaluator.PadBaseResult(BaseConversion.ConvertBase(digits, fromBase, toBase), (int)places[0]);
			}
			return NumErrorNode.Instance;
		}

		/// <summary>
		/// Formats a currency string. The sign is removed first and comes back as surrounding
		/// parentheses only if the value is still above zero after rounding. So -0.4 with decimals
		/// -1 rounds to 0 and prints without parentheses.
		/// </summary>
		private static string FormatCurrency(double value, int decimals, CalcContext2 context)
		{
			bool negative = false;
			if (value < 0.0)
			{
				negative = true;
				value = Math.Abs(value);
			}
			string text;
			if (decimals > 0)
			{
				text = "$#,##0." + new string('0', decimals);
			}
			else
			{
				if (decimals < 0)
				{
					// Negative decimals round to a power of ten by adding 0.5 and truncating
					// through an int cast. For 1234.5 with decimals -2: 12.345 + 0.5 = 12.845,
					// truncated to 12, times 100 gives 1200. The int cast limits the scaled value
					// to int range.
					value = (double)((int)(value / Math.Pow(10.0, (double)(-(double)decimals)) + 0.5)) * Math.Pow(10.0, (double)(-(double)decimals));
				}
				text = "$#,##0";
			}
			text = context.Format(text, TypeCode.Double, value).StringValue;
			if (negative && value > 0.0)
			{
				return "(" + text + ")";
			}
			return text;
		}

		/// <summary>
		/// Builds a number format with or without group separators plus a fixed count of decimals,
		/// then has the context format the value as a double.
		/// </summary>
		private static string FormatFixed(double value, int decimals, bool noCommas, CalcContext2 context)
		{
			string formatCode = null;
			if (noCommas)
			{
				formatCode = "0";
			}
			else
			{
				formatCode = "#,##0";
			}
			if (decimals > 0)
			{
				formatCode += "." + new string('0', decimals);
			}
			else if (decimals < 0)
			{
				// Negative decimals scale by a power below one and round half away from zero. With
				// decimals -1, 1234 becomes 123.4 + 0.5, truncated to 123, giving 1230; -1235
				// becomes -123.5 - 0.5 = -124, giving -1240.
				double scale = Math.Pow(10.0, (double)decimals);
				if (value > 0.0)
				{
					value = Math.Truncate(value * scale + 0.5) / scale;
				}
				else
				{
					value = Math.Truncate(value * scale - 0.5) / scale;
				}
			}
			return context.Format(formatCode, TypeCode.Double, value).StringValue;
		}

		/// <summary>
		/// Turns a nonzero size into a signed span for EvaluateOffset, where negative spans extend
		/// up or left. Values of 1 or more are truncated; (0, 1) gives -2, (-1, 0) gives 2 and (-2,
		/// -1] gives 1. Values of -2 or less are truncated, so -3.7 gives -3.
		/// </summary>
		private static int NormalizeSpan(double value)
		{
			if (value >= 1.0)
			{
				return (int)value;
			}
			if (value > 0.0)
			{
				return -2;
			}
			if (value > -1.0)
			{
				return 2;
			}
			if (value > -2.0)
			{
				return 1;
			}
			return (int)value;
		}
	}
}
