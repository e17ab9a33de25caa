/*
 * Turns cell contents and plain .NET objects into expression nodes, builds and applies comparison
 * criteria parsed from text such as ">=10", and orders or equates values of different kinds by one
 * cross-type rule set. Functions use the Collect* and AggregateNumbers helpers to dereference
 * their arguments and fill caller-allocated arrays or matrices. Those helpers return null on
 * success or the first ErrorResult met, so a caller must check the return before reading the
 * arrays. Most decisions switch on GetValueCategory: const_0 nodes are cast to ErrorResult,
 * const_1 to BooleanValue, const_2 to ResultKind text and const_3 to NumberValue. Behaviour across
 * kinds also changes with the worksheet's IsTransitionEvaluation setting and the CalculationMode
 * bits.
 */
using System;
using System.Collections;
using System.Text;
using Aspose.Cells;
using App.Formatting;
using App.Formatting.Tokens;
using App.Helpers;
using App.Layout;

namespace Formulas
{
	/// <summary>
	/// Abstract holder for static helpers only; it keeps no state of its own, though
	/// MatchesOperands writes the tested value into the criteria node it receives.
	/// </summary>
	internal abstract class FormulaOperations
	{
		/// <summary>
		/// Keeps only bits 0x20 and 0x40 of the code, so 0x7F gives 0x60 and 0x25 gives 0x20; every
		/// other bit is dropped before the cast.
		/// </summary>
		public static App.Calculation.ArgumentKind GetReferenceKind(byte code)
		{
			return (App.Calculation.ArgumentKind)(code & 0x60);
		}

		/// <summary>
		/// Picks one cell of a range for a given row and column, broadcasting a single row or
		/// single column. For a 1x3 range and (row 5, column 2) the row falls back to 0 and
		/// GetCell(0, 2) is returned. For a 3x3 range and row 5, #N/A is returned. A null range
		/// gives null, and a cell that GetCell returns as null is passed through as null.
		/// </summary>
		public static IExpression GetRangeNode(ICellIterator range, CalcContext2 context, App.Calculation.ArgumentKind kind, int row, int column)
		{
			if (range == null)
				return null;
			int rowCount = range.RowCount;
			int columnCount = range.ColumnCount;
			IExpression value = null;
			// An index inside the range is used directly; an index past the end is replaced by 0
			// only when that dimension has size 1.
			if (row < rowCount)
			{
				if (column < columnCount)
				{
					value = range.GetCell(row, column);
				}
				else if (columnCount == 1)
				{
					value = range.GetCell(row, 0);
				}
				else
				{
					return NotAvailableError.Instance;
				}
			}
			else if (rowCount == 1)
			{
				if (column < columnCount)
				{
					value = range.GetCell(0, column);
				}
				else if (columnCount == 1)
				{
					value = range.GetCell(0, 0);
				}
				else
				{
					return NotAvailableError.Instance;
				}
			}
			else
			{
				return NotAvailableError.Instance;
			}
			return value;
		}

		/// <summary>
		/// Parses text with the context's options and returns a number for numeric text or a date
		/// serial for date text, so "12" and a date string both give a NumberValue. Any other
		/// parsed type, or unparsable text, returns null.
		/// </summary>
		public static NumberValue ParseNumberNode(string text, CalcContext2 context)
		{
			ParsedNumber parsed = NameResolver.TryParseCellValue(text, context.GetOptions());
			if (parsed == null)
				return null;
			switch (parsed.GetValueType())
			{
			case CellValueType.IsNumeric:
				return new NumberValue((double)parsed.Value);
			case CellValueType.IsDateTime:
				return context.ToDateSerial((DateTime)parsed.Value);
			}
			return null;
		}

		/// <summary>
		/// Same parse as ParseNumberNode, but only date text yields a value; plain numeric text
		/// such as "12" returns null, so callers can tell a typed date from a number.
		/// </summary>
		public static NumberValue ParseDateNode(string text, CalcContext2 context)
		{
			ParsedNumber parsed = NameResolver.TryParseCellValue(text, context.GetOptions());
			if (parsed == null)
				return null;
			switch (parsed.GetValueType())
			{
			case CellValueType.IsNumeric:
				return null;
			case CellValueType.IsDateTime:
				return context.ToDateSerial((DateTime)parsed.Value);
			}
			return null;
		}

		/// <summary>
		/// Builds an operator node from a criteria value as used by conditional functions. Text is
		/// split into a leading operator (&lt;=, &lt;&gt;, &lt;, =, &gt;=, &gt;, or an implied "="
		/// when none is present) and an operand. "&gt;=10" yields a GreaterOrEqualOperator with the
		/// number 10 as right operand, and "abc" yields an EqualOperator with text "abc". A
		/// non-text criterion, such as a number, becomes an EqualOperator whose right operand is
		/// the dereferenced value itself. A null criterion, or one that dereferences to null,
		/// returns null.
		/// </summary>
		public static BranchNode BuildCriteria(IExpression criteria, CalcContext2 context)
		{
			if (criteria == null)
				return null;
			// Dereferencing first lets a reference to a cell holding text be parsed as that text
			// rather than compared as a reference.
			criteria = criteria.Dereference(context);
			if (criteria == null)
				return null;
			if (criteria.GetValueCategory() == CalcResultType.const_2)
			{
				string text = ((ResultKind)criteria).StringValue;
				// Empty criteria text matches only when equal to the operand held in
				// ResultKind.EmptyText.
				if (text.Equals(""))
				{
					BranchNode emptyNode = new EqualOperator();
					emptyNode.SetRightOperand(ResultKind.EmptyText);
					return emptyNode;
				}
				BranchNode operatorNode;
				int operandStart;
				// text[0] is always available here because empty text returned above;
				// two-character operators also check Length before reading text[1].
				switch (text[0])
				{
				default:
					operatorNode = new EqualOperator();
					operandStart = 0;
					break;
				case '<':
					if (text.Length > 1 && text[1] == '=')
					{
						operatorNode = new LessOrEqualOperator();
						operandStart = 2;
					}
					else if (text.Length > 1 && text[1] == '>')
					{
						operatorNode = new NotEqualOperator();
						operandStart = 2;
					}
					else
					{
						operatorNode = new LessThanOperator();
						operandStart = 1;
					}
					break;
				case '=':
					operatorNode = new EqualOperator();
					operandStart = 1;
					break;
				case '>':
					if (text.Length > 1 && text[1] == '=')
					{
						operatorNode = new GreaterOrEqualOperator();
						operandStart = 2;
					}
					else
					{
						operatorNode = new GreaterThanOperator();
						operandStart = 1;
					}
					break;
				}
				// Text that is only an operator, such as "<>" or "=", leaves the node without a
				// right operand; MatchesCriteria treats that null operand as a blank test.
				if (operandStart < text.Length)
				{
					string operandText = text.Substring(operandStart);
					// Operands are tried in a fixed order: number or date, then TRUE/FALSE
					// ignoring case, then an exact error literal, and only then plain text. So
					// "=#N/A" matches errors, not the text "#N/A".
					IExpression operand = ParseNumberNode(operandText, context);
					if (operand == null)
					{
						string upperText = operandText.ToUpper();
						if (upperText.Equals("TRUE"))
						{
							operand = TrueValue.Instance;
						}
						else
						{
							if (upperText.Equals("FALSE"))
							{
								operand = FalseValue.Instance;
							}
							else
							{
								ErrorResult error = ParseErrorLiteral(operandText);
								if (error == null)
								{
									ResultKind textNode = new ResultKind(operandText);
									byte typeCode = operatorNode.GetTypeCode();
									// Only type codes 11 and 14 get a compiled pattern, matching
									// the codes for which MatchesOperands compares text through
									// MatchesPattern.
									if (typeCode == 11 || typeCode == 14)
									{
										textNode.CompilePattern(context);
									}
									operand = textNode;
								}
								else
								{
									operand = error;
								}
							}
						}
					}
					operatorNode.SetRightOperand(operand);
				}
				return operatorNode;
			}
			// Non-text criteria skip all parsing, so a numeric criterion 5 compares by equality
			// against the value 5 itself.
			BranchNode equalNode = new EqualOperator();
			equalNode.SetRightOperand(criteria);
			return equalNode;
		}

		/// <summary>
		/// Looks up the stored cell at (row, column) and resolves it through ResolveCellNode; a
		/// cell that GetCellAt does not return gives null, which callers treat as blank.
		/// </summary>
		public static IExpression GetCellNode(Cells cells, int row, int column, bool asReference, CalcContext2 context)
		{
			CellValue cell = cells.Rows.Accessor.GetCellAt(row, new CellValue(column), 4);
			if (cell == null)
				return null;
			return ResolveCellNode(cells.GetWorksheet(), cell, asReference, context);
		}

		/// <summary>
		/// Produces the node a formula sees for a worksheet cell. Formula cells go through their
		/// calculation state and end in GetCalcResult unless returned earlier. Every other cell
		/// type is converted by ToValueNodeFromObject.
		/// </summary>
		public static IExpression ResolveCellNode(Worksheet worksheet, CellValue cell, bool asReference, CalcContext2 context)
		{
			// Formula cells are resolved according to the context. Without recursive calculation,
			// a formula whose value is still blank gives 0, and a log entry is written when
			// IsLogEnabled allows it.
			if (cell.Type == CellValueType2.const_5)
			{
				CellFormula formula = (CellFormula)cell.Value;
				if (!context.CalculateOnDemand)
				{
					if (formula.ValueType == CellValueType2.Blank)
					{
						if (context.IsLogEnabled())
						{
							ExceptionHelper.Log(new StringBuilder(64).Append("Null value of cell formula was used without recursive calculation, take it as 0: ").Append(worksheet.Name).Append("!")
								.Append(CellsHelper.CellIndexToName(formula.Row, formula.Column))
								.ToString());
						}
						return NumberValue.Zero;
					}
				}
				else
				{
					// When a reference is requested, a SheetCellReference is returned only for a
					// formula that is not shared; otherwise the code falls through to the
					// formula's stored result.
					if (asReference)
					{
						if (formula.IsNotShared(context))
						{
							return new SheetCellReference(worksheet.Index, formula);
						}
					}
					else
					{
						if (formula.ResolveValue(context))
						{
							// The formula is calculated on a copy of the context, reset to the
							// cell's own worksheet when it differs, so the caller's context keeps
							// its current sheet.
							CalcContext2 formulaContext = new CalcContext2(context);
							if (formulaContext.Sheet != worksheet)
							{
								formulaContext.Reset(worksheet);
							}
							formula.Calculate(formulaContext);
						}
					}
				}
				return formula.GetCalcResult(context);
			}
			return ToValueNodeFromObject(cell.Type, cell.Value, context);
		}

		/// <summary>
		/// Converts a CellValue to a constant node: blank gives null, zero numbers reuse
		/// NumberValue.Zero, booleans give the shared TRUE/FALSE instances, an error code goes
		/// through ErrorResult.FromCode, and formulas return their calculated result. Unlisted
		/// types fall back to text from ToString.
		/// </summary>
		public static IExpression ToValueNode(CellValue cell, CalcContext2 context)
		{
			switch (cell.Type)
			{
			default:
				// The shared NumberValue.Zero returned for 0 lets NodesEqual and EqualsNull test
				// zero by reference before reading DoubleValue.
				return new ResultKind(cell.Value.ToString());
			case CellValueType2.Blank:
				return null;
			case CellValueType2.const_1:
			{
				double number = (double)cell.Value;
				if (number == 0.0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			case CellValueType2.const_2:
				if (!(bool)cell.Value)
					return FalseValue.Instance;
				return TrueValue.Instance;
			case CellValueType2.const_3:
				return ErrorResult.FromCode((byte)cell.Value);
			case CellValueType2.const_4:
				return new ResultKind((string)cell.Value);
			case CellValueType2.const_5:
				return ((CellFormula)cell.Value).GetCalcResult(context);
			case CellValueType2.const_6:
			{
				int number = (int)cell.Value;
				if (number == 0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			}
		}

		public static IExpression ToValueNodeFromObject(CellValueType2 type, object value, CalcContext2 context)
		{
			switch (type)
			{
			default:
				return new ResultKind(value.ToString());
			case CellValueType2.Blank:
				return null;
			case CellValueType2.const_1:
			{
				double number = (double)value;
				if (number == 0.0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			case CellValueType2.const_2:
				if (!(bool)value)
					return FalseValue.Instance;
				return TrueValue.Instance;
			case CellValueType2.const_3:
				return ErrorResult.FromCode((byte)value);
			case CellValueType2.const_4:
				return new ResultKind(((App.Formatting.Tokens.TextValue)value).Text);
			case CellValueType2.const_5:
				return ((CellFormula)value).GetCalcResult(context);
			case CellValueType2.const_6:
			{
				double number = CompactNumber.ToDouble((int)value);
				if (number == 0.0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			}
		}

		/// <summary>
		/// Returns the context's date serial for the date.
		/// </summary>
		public static IExpression FromDateTime(DateTime date, CalcContext2 context)
		{
			return context.ToDateSerial(date);
		}

		/// <summary>
		/// Maps a boxed .NET value to a node by its TypeCode. Doubles and Int32 give numbers (zero
		/// reusing NumberValue.Zero), DateTime gives a date serial, Boolean gives the TRUE/FALSE
		/// instances, and a string that exactly matches an error literal such as "#DIV/0!" becomes
		/// that error. Other strings and all remaining types become text; null stays null.
		/// </summary>
		public static IExpression FromObject(object value, CalcContext2 context)
		{
			if (value == null)
				return null;
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Double:
			{
				double number = (double)value;
				if (number == 0.0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			case TypeCode.DateTime:
				return FromDateTime((DateTime)value, context);
			default:
				return new ResultKind(value.ToString());
			case TypeCode.String:
			{
				ErrorResult error = ParseErrorLiteral((string)value);
				if (error == null)
					return new ResultKind((string)value);
				return error;
			}
			case TypeCode.Int32:
			{
				int number = (int)value;
				if (number == 0)
					return NumberValue.Zero;
				return new NumberValue(number);
			}
			case TypeCode.Boolean:
				if (!(bool)value)
					return FalseValue.Instance;
				return TrueValue.Instance;
			}
		}

		/// <summary>
		/// Dereferences both sides, so references compare by their current values, then defers to
		/// CompareNodes; a null side means blank.
		/// </summary>
		public static int Compare(IExpression left, IExpression right, CalcContext2 context)
		{
			if (left != null)
			{
				left = left.Dereference(context);
			}
			if (right != null)
			{
				right = right.Dereference(context);
			}
			return CompareNodes(left, right, context);
		}

		/// <summary>
		/// Three-way comparison returning -1, 0 or 1. Blanks compare through CompareWithNull,
		/// negated when the blank is on the left. Unless IsTransitionEvaluation holds, kinds sort
		/// number &lt; text &lt; boolean regardless of value, so 1000 sorts before "a". Categories
		/// outside boolean, text and number are logged and give -1.
		/// </summary>
		public static int CompareNodes(IExpression left, IExpression right, CalcContext2 context)
		{
			if (left == null)
			{
				if (right == null)
					return 0;
				return -CompareWithNull(right, context);
			}
			if (right == null)
				return CompareWithNull(left, context);
			// Dispatch is on the right operand's category; each branch then switches on the left's
			// category.
			switch (right.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type: " + right.GetValueCategory());
				}
				return -1;
			case CalcResultType.const_1:
				return CompareWithBoolean(left, ((BooleanValue)right).GetBoolean(), context);
			case CalcResultType.const_2:
				switch (left.GetValueCategory())
				{
				default:
					if (context.IsLogEnabled())
					{
						ExceptionHelper.Log("Unsupported compared node type with String: " + left.GetValueCategory());
					}
					return -1;
				case CalcResultType.const_1:
					// A boolean against text: when worksheet IsTransitionEvaluation holds, the text counts as
					// FALSE, and otherwise the boolean sorts above the text.
					if (context.Sheet.IsTransitionEvaluation())
					{
						return CompareBooleans(((BooleanValue)left).GetBoolean(), false);
					}
					return 1;
				case CalcResultType.const_2:
					// Text against text is compared ignoring case, using string.Compare's
					// culture-sensitive rules, so "abc" and "ABC" give 0.
					return string.Compare((string)left.GetRawValue(), (string)right.GetRawValue(), true);
				case CalcResultType.const_3:
					// A number against text: when IsTransitionEvaluation holds, the text counts as 0, and
					// otherwise the number sorts below the text.
					if (context.Sheet.IsTransitionEvaluation())
					{
						return CompareDoubles(((NumberValue)left).DoubleValue, 0.0);
					}
					return -1;
				}
			case CalcResultType.const_3:
				return CompareWithNumber(left, ((NumberValue)right).DoubleValue, context);
			}
		}

		/// <summary>
		/// Equality counterpart of CompareNodes with the same blank and cross-kind rules, returning
		/// false instead of -1 for unsupported categories. Two blanks are equal.
		/// </summary>
		public static bool NodesEqual(IExpression left, IExpression right, CalcContext2 context)
		{
			if (left == null)
			{
				if (right == null)
					return true;
				return EqualsNull(right, context);
			}
			if (right == null)
				return EqualsNull(left, context);
			switch (right.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type: " + right.GetValueCategory());
				}
				return false;
			case CalcResultType.const_1:
				return EqualsBoolean(left, ((BooleanValue)right).GetBoolean(), context);
			case CalcResultType.const_2:
				switch (left.GetValueCategory())
				{
				default:
					if (context.IsLogEnabled())
					{
						ExceptionHelper.Log("Unsupported compared node type with String: " + left.GetValueCategory());
					}
					return false;
				case CalcResultType.const_1:
					if (context.Sheet.IsTransitionEvaluation())
					{
						return !((BooleanValue)left).GetBoolean();
					}
					return false;
				case CalcResultType.const_2:
					// Text equality goes through the left node's MatchesPattern against the right,
					// not an ordinal string comparison.
					return ((ResultKind)left).MatchesPattern((ResultKind)right);
				case CalcResultType.const_3:
					if (context.Sheet.IsTransitionEvaluation())
					{
						// The reference check short-circuits the shared zero instance before
						// casting and reading its value.
						if (left == NumberValue.Zero)
						{
							return true;
						}
						return ((NumberValue)left).DoubleValue == 0.0;
					}
					return false;
				}
			case CalcResultType.const_3:
				return EqualsNumber(left, ((NumberValue)right).DoubleValue, context);
			}
		}

		/// <summary>
		/// Compares a node against a number, giving the node's sign. Without IsTransitionEvaluation
		/// both booleans and text sort above any number. With it, TRUE counts as 1, FALSE as 0, and
		/// text as 0, so "x" against 5 gives -1.
		/// </summary>
		private static int CompareWithNumber(IExpression node, double number, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with Number: " + node.GetValueCategory());
				}
				return -1;
			case CalcResultType.const_1:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return CompareDoubles(((BooleanValue)node).GetBoolean() ? 1.0 : 0.0, number);
				}
				return 1;
			case CalcResultType.const_2:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return CompareDoubles(0.0, number);
				}
				return 1;
			case CalcResultType.const_3:
				return CompareDoubles(((NumberValue)node).DoubleValue, number);
			}
		}

		/// <summary>
		/// Equality with a number under the same rules as CompareWithNumber. Numbers use the
		/// tolerant CompareDoubles, while the boolean-as-1/0 case uses exact ==.
		/// </summary>
		private static bool EqualsNumber(IExpression node, double number, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with Number: " + node.GetValueCategory());
				}
				return false;
			case CalcResultType.const_1:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return (((BooleanValue)node).GetBoolean() ? 1.0 : 0.0) == number;
				}
				return false;
			case CalcResultType.const_2:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return number == 0.0;
				}
				return false;
			case CalcResultType.const_3:
				return CompareDoubles(((NumberValue)node).DoubleValue, number) == 0;
			}
		}

		/// <summary>
		/// Tolerant three-way comparison: values AreApproximatelyEqual judges equal give 0 before
		/// the ordering tests, so tiny rounding differences do not split equal numbers.
		/// </summary>
		private static int CompareDoubles(double first, double second)
		{
			if (App.Calculation.FloatingPointUtil.AreApproximatelyEqual(first, second))
				return 0;
			if (first > second)
				return 1;
			return -1;
		}

		/// <summary>
		/// Compares a node against a boolean. Booleans order FALSE &lt; TRUE. Text and numbers sort
		/// below any boolean unless IsTransitionEvaluation holds, when text counts as FALSE and a
		/// number is compared with 1 or 0.
		/// </summary>
		private static int CompareWithBoolean(IExpression node, bool value, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with Boolean: " + node.GetValueCategory());
				}
				return -1;
			case CalcResultType.const_1:
				return CompareBooleans(((BooleanValue)node).GetBoolean(), value);
			case CalcResultType.const_2:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return CompareBooleans(false, value);
				}
				return -1;
			case CalcResultType.const_3:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return CompareDoubles(((NumberValue)node).DoubleValue, value ? 1.0 : 0.0);
				}
				return -1;
			}
		}

		/// <summary>
		/// Equality with a boolean. Under IsTransitionEvaluation, text equals FALSE only, and a
		/// number equals TRUE only when exactly 1 and FALSE only when exactly 0.
		/// </summary>
		private static bool EqualsBoolean(IExpression node, bool value, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with Boolean: " + node.GetValueCategory());
				}
				return false;
			case CalcResultType.const_1:
				return ((BooleanValue)node).GetBoolean() == value;
			case CalcResultType.const_2:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return !value;
				}
				return false;
			case CalcResultType.const_3:
				if (context.Sheet.IsTransitionEvaluation())
				{
					return ((NumberValue)node).DoubleValue == (value ? 1.0 : 0.0);
				}
				return false;
			}
		}

		/// <summary>
		/// Orders FALSE below TRUE; equal values give 0.
		/// </summary>
		private static int CompareBooleans(bool first, bool second)
		{
			if (first == second)
				return 0;
			if (first)
				return 1;
			return -1;
		}

		/// <summary>
		/// Compares a node against a blank, reading the blank as FALSE, 0 or empty text by the
		/// node's kind. FALSE gives 0 and TRUE gives 1. A number gives its sign against 0, so -3
		/// gives -1. Unsupported categories are logged and sort above the blank.
		/// </summary>
		private static int CompareWithNull(IExpression node, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with NULL: " + node.GetValueCategory());
				}
				return 1;
			case CalcResultType.const_1:
				if (!((BooleanValue)node).GetBoolean())
					return 0;
				return 1;
			case CalcResultType.const_2:
				// Empty text equals a blank. Non-empty text also equals a blank when IsTransitionEvaluation
				// holds, and otherwise it sorts above it.
				if (!((ResultKind)node).StringValue.Equals("") && !context.Sheet.IsTransitionEvaluation())
					return 1;
				return 0;
			case CalcResultType.const_3:
				return CompareDoubles(((NumberValue)node).DoubleValue, 0.0);
			}
		}

		/// <summary>
		/// Equality with a blank: FALSE, the number 0 and empty text equal it. Non-empty text
		/// equals it only under IsTransitionEvaluation.
		/// </summary>
		private static bool EqualsNull(IExpression node, CalcContext2 context)
		{
			switch (node.GetValueCategory())
			{
			default:
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported compared node type with NULL: " + node.GetValueCategory());
				}
				return false;
			case CalcResultType.const_1:
				return !((BooleanValue)node).GetBoolean();
			case CalcResultType.const_2:
				if (!((ResultKind)node).StringValue.Equals(""))
					return context.Sheet.IsTransitionEvaluation();
				return true;
			case CalcResultType.const_3:
				if (node != NumberValue.Zero)
				{
					return ((NumberValue)node).DoubleValue == 0.0;
				}
				return true;
			}
		}

		/// <summary>
		/// Tests one value against a criteria node built by BuildCriteria. The criterion's right
		/// operand is read before the value is dereferenced. A blank value and a missing operand
		/// get special rules, and all other cases go to MatchesOperands.
		/// </summary>
		public static bool MatchesCriteria(IExpression value, OperatorBase criteria, CalcContext2 context)
		{
			IExpression operand = criteria.GetRightOperand();
			if (value != null)
			{
				value = value.Dereference(context);
			}
			// A blank value matches type code 11 when the operand is missing or is empty text, so
			// criterion "=" selects blanks. Type code 14 is the reverse: "<>" rejects blanks,
			// while "<>x" and a non-text operand accept them. Every other operator rejects a
			// blank.
			if (value == null)
			{
				if (criteria.GetTypeCode() == 11)
				{
					if (operand != null)
					{
						if (operand.GetValueCategory() == CalcResultType.const_2)
							return "".Equals(((ResultKind)operand).StringValue);
						return false;
					}
					return true;
				}
				if (criteria.GetTypeCode() == 14)
				{
					if (operand != null)
					{
						if (operand.GetValueCategory() == CalcResultType.const_2)
							return !"".Equals(((ResultKind)operand).StringValue);
						return true;
					}
					return false;
				}
				return false;
			}
			// A non-blank value against an operator with no operand matches only type code 14, so
			// "<>" selects every non-blank cell.
			if (operand == null)
				return criteria.GetTypeCode() == 14;
			return MatchesOperands(value, operand, criteria, context);
		}

		/// <summary>
		/// Applies the criterion to a value (left) and the criterion's operand (right). Mismatched
		/// kinds never satisfy code 11 and always satisfy code 14. Errors compare by error type for
		/// codes 11 and 14 only. Text is compared by pattern for those two codes. Remaining
		/// same-kind pairs are evaluated by the operator node itself.
		/// </summary>
		public static bool MatchesOperands(IExpression left, IExpression right, OperatorBase criteria, CalcContext2 context)
		{
			switch (left.GetValueCategory())
			{
			case CalcResultType.const_0:
				if (right.GetValueCategory() == CalcResultType.const_0)
				{
					if (criteria.GetTypeCode() == 11)
					{
						return ((ErrorResult)right).GetErrorType() == ((ErrorResult)left).GetErrorType();
					}
					if (criteria.GetTypeCode() == 14)
					{
						return ((ErrorResult)right).GetErrorType() != ((ErrorResult)left).GetErrorType();
					}
				}
				return criteria.GetTypeCode() == 14;
			case CalcResultType.const_1:
				switch (right.GetValueCategory())
				{
				case CalcResultType.const_1:
					break;
				default:
					return criteria.GetTypeCode() == 14;
				case CalcResultType.const_2:
					// A boolean tested against text is replaced by the TRUE or FALSE text node, so
					// its category becomes text and the operator evaluates it as text below.
					left = ((BooleanValue)left).GetBoolean() ? ResultKind.TrueText : ResultKind.FalseText;
					break;
				}
				break;
			case CalcResultType.const_2:
				switch (right.GetValueCategory())
				{
				case CalcResultType.const_2:
					break;
				case CalcResultType.const_3:
					// For code 11, text that parses as a number can still equal a numeric
					// criterion: a cell holding the text "5" matches criterion 5 by approximate
					// equality. Text that does not parse fails.
					if (criteria.GetTypeCode() == 11)
					{
						NumberValue number = ParseNumberNode(((ResultKind)left).StringValue, context);
						if (number != null)
						{
							return App.Calculation.FloatingPointUtil.AreApproximatelyEqual(number.DoubleValue, ((NumberValue)right).DoubleValue);
						}
						return false;
					}
					return criteria.GetTypeCode() == 14;
				default:
					return criteria.GetTypeCode() == 14;
				}
				// The operand's MatchesPattern is applied to the value text, so a pattern compiled
				// in BuildCriteria is used for codes 11 and 14. Other operators drop to the
				// evaluation below.
				switch (criteria.GetTypeCode())
				{
				case 11:
					return ((ResultKind)right).MatchesPattern((ResultKind)left);
				case 14:
					return !((ResultKind)right).MatchesPattern((ResultKind)left);
				}
				break;
			}
			if (left.GetValueCategory() == right.GetValueCategory())
			{
				// The value is written into the shared criteria node as its left operand, so the
				// same node is overwritten on every call. A non-boolean evaluation result counts
				// as no match.
				criteria.SetLeftOperand(left);
				IExpression result = criteria.Dereference(context);
				if (result.GetValueCategory() == CalcResultType.const_1)
					return ((BooleanValue)result).GetBoolean();
				return false;
			}
			return criteria.GetTypeCode() == 14;
		}

		/// <summary>
		/// Each HasOptionBit helper tests one bit of the mode's byte value; the Collect and
		/// Aggregate helpers use bit 4 to decide how blanks are treated.
		/// </summary>
		public static bool HasOptionBit1(CalculationMode mode)
		{
			return ((byte)mode & 1) != 0;
		}

		public static bool HasOptionBit2(CalculationMode mode)
		{
			return ((byte)mode & 2) != 0;
		}

		public static bool HasOptionBit4(CalculationMode mode)
		{
			return ((byte)mode & 4) != 0;
		}

		/// <summary>
		/// Converts values.Length arguments, starting at arguments[offset], into doubles; with
		/// offset 1 and two slots it reads arguments[1] and arguments[2]. A blank becomes 0 only
		/// when mode has bit 4, otherwise #VALUE!. An error argument is returned as is, and a
		/// failed conversion gives #VALUE!. On an early return, slots before the failing one are
		/// already filled.
		/// </summary>
		public static ErrorResult CollectNumbers(IExpression[] arguments, CalcContext2 context, int offset, double[] values, CalculationMode mode)
		{
			for (int i = 0; i < values.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument != null)
				{
					argument = argument.Dereference(context);
				}
				if (argument == null)
				{
					if (!HasOptionBit4(mode))
						return ValueError.Instance;
					values[i] = 0.0;
				}
				else
				{
					if (argument.GetValueCategory() == CalcResultType.const_0)
						return (ErrorResult)argument;
					NumberValue number = argument.GetNumberValue(context, mode);
					if (number == null)
						return ValueError.Instance;
					values[i] = number.DoubleValue;
				}
			}
			return null;
		}

		/// <summary>
		/// Like CollectNumbers for booleans, except a blank always becomes false; a failed
		/// conversion gives #VALUE! and an error argument is returned unchanged.
		/// </summary>
		public static ErrorResult CollectBooleans(IExpression[] arguments, CalcContext2 context, int offset, bool[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument != null)
				{
					argument = argument.Dereference(context);
				}
				if (argument == null)
				{
					values[i] = false;
				}
				else
				{
					if (argument.GetValueCategory() == CalcResultType.const_0)
						return (ErrorResult)argument;
					BooleanValue flag = argument.GetBooleanValue(context);
					if (flag == null)
						return ValueError.Instance;
					values[i] = flag.GetBoolean();
				}
			}
			return null;
		}

		/// <summary>
		/// Like CollectNumbers for text; a blank always becomes the empty string.
		/// </summary>
		public static ErrorResult CollectStrings(IExpression[] arguments, CalcContext2 context, int offset, string[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument != null)
				{
					argument = argument.Dereference(context);
				}
				if (argument == null)
				{
					values[i] = "";
				}
				else
				{
					if (argument.GetValueCategory() == CalcResultType.const_0)
						return (ErrorResult)argument;
					ResultKind text = argument.GetResultKind(context);
					if (text == null)
						return ValueError.Instance;
					values[i] = text.StringValue;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts arguments to dates through their numeric value, always using
		/// CalculationMode.const_5 whatever mode is passed. A blank becomes the date for serial 0
		/// when mode has bit 4, otherwise #N/A.
		/// </summary>
		public static ErrorResult CollectDates(IExpression[] arguments, CalcContext2 context, int offset, DateTime[] values, CalculationMode mode)
		{
			for (int i = 0; i < values.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument != null)
				{
					argument = argument.Dereference(context);
				}
				if (argument == null)
				{
					if (!HasOptionBit4(mode))
						return NotAvailableError.Instance;
					values[i] = context.ToDateTime(0.0);
				}
				else
				{
					if (argument.GetValueCategory() == CalcResultType.const_0)
						return (ErrorResult)argument;
					NumberValue number = argument.GetNumberValue(context, CalculationMode.const_5);
					if (number == null)
						return ValueError.Instance;
					// A number outside IsDateSerial's accepted range gives #NUM!.
					if (!context.IsDateSerial(number.DoubleValue))
						return NumErrorNode.Instance;
					values[i] = context.ToDateTime(number.DoubleValue);
				}
			}
			return null;
		}

		/// <summary>
		/// Converts arguments to complex numbers. Numbers become values with imaginary part 0. Text
		/// is parsed, and any parse exception is turned into #NUM!. A blank or other category also
		/// gives #NUM!. All text arguments must use the imaginary unit of the first text argument;
		/// mixing units gives #NUM!.
		/// </summary>
		public static ErrorResult CollectComplexNumbers(IExpression[] arguments, CalcContext2 context, int offset, ComplexNumber[] values)
		{
			string imaginaryUnit = null;
			int index;
			for (index = 0; index < values.Length; index++)
			{
				IExpression argument = arguments[index + offset];
				if (argument != null)
				{
					argument = argument.Dereference(context);
				}
				if (argument == null)
				{
					return NumErrorNode.Instance;
				}
				switch (argument.GetValueCategory())
				{
				case CalcResultType.const_0:
					return (ErrorResult)argument;
				case CalcResultType.const_2:
					try
					{
						values[index] = new ComplexNumber(((ResultKind)argument).StringValue);
						// Only text arguments set the reference unit, so numbers before or after
						// never conflict with it.
						if (imaginaryUnit == null)
						{
							imaginaryUnit = values[index].GetImaginaryUnit();
						}
						if (imaginaryUnit.Equals(values[index].GetImaginaryUnit()))
						{
							continue;
						}
					}
					catch
					{
					}
					return NumErrorNode.Instance;
				case CalcResultType.const_3:
					break;
				default:
					return NumErrorNode.Instance;
				}
				values[index] = new ComplexNumber(((NumberValue)argument).DoubleValue, 0.0);
			}
			return null;
		}

		/// <summary>
		/// Turns each argument into a cell iterator stored in ranges[i]. A blank argument returns
		/// missingError when one is given, and otherwise leaves ranges[i] as it was. An argument
		/// whose reference is an error range returns the error held in its first cell.
		/// </summary>
		public static ErrorResult CollectArrays(IExpression[] arguments, CalcContext2 context, int offset, ICellIterator[] ranges, ErrorResult missingError)
		{
			for (int i = 0; i < ranges.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument == null)
				{
					if (missingError != null)
						return missingError;
				}
				else
				{
					if (argument.GetValueCategory() == CalcResultType.const_0)
						return (ErrorResult)argument;
					ranges[i] = argument.CreateReference(context, false);
					if (ranges[i].Kind() == CalcResultType.const_0)
						return (ErrorResult)ranges[i].GetCell(0, 0);
				}
			}
			return null;
		}

		/// <summary>
		/// Flattens each argument into a row of doubles in rows[i], trimmed to the count
		/// AggregateNumbers reports. The flags word is passed unchanged except as noted below, and
		/// every argument must be non-null because its category is read directly.
		/// </summary>
		public static ErrorResult CollectMatrixRows(IExpression[] arguments, CalcContext2 context, int offset, double[][] rows, int flags, double defaultValue)
		{
			for (int i = 0; i < rows.Length; i++)
			{
				IExpression argument = arguments[i + offset];
				if (argument.GetValueCategory() == CalcResultType.const_0)
					return (ErrorResult)argument;
				ICellIterator range = argument.CreateReference(context, false);
				if (range.Kind() == CalcResultType.const_0)
					return (ErrorResult)range.GetCell(0, 0);
				double[] values = new double[range.CellCount()];
				// Unless packing is requested, the row is prefilled with defaultValue. Flag 65536
				// is then turned off, so AggregateNumbers keeps that prefill in the gaps rather
				// than overwriting them with 0.
				if ((flags & 0x8000) == 0 && defaultValue != 0.0)
				{
					ArrayDimensionHelper.Fill(values, 0, values.Length, defaultValue);
					flags &= ~65536;
				}
				// The iterator is reset before aggregation, and SetTransposed(true) is applied
				// after it, before the count is read.
				range.Reset();
				argument = AggregateNumbers(range, values, context, flags);
				range.SetTransposed(true);
				if (argument.GetValueCategory() == CalcResultType.const_0)
					return (ErrorResult)argument;
				// A count below the cell count, as when packing skips cells, trims the row; with 5
				// cells and 3 kept values the row becomes the first 3 entries.
				int count = (int)((NumberValue)argument).DoubleValue;
				if (count < values.Length)
				{
					double[] trimmed = new double[count];
					Array.Copy(values, 0, trimmed, 0, count);
					values = trimmed;
				}
				rows[i] = values;
			}
			return null;
		}

		/// <summary>
		/// Reads numbers from an iterator into values and returns the element count as a
		/// NumberValue, or an ErrorResult. Flags: the low 4 bits are the CalculationMode; bits 4 to
		/// 11 hold the error code used for failures (flags &gt;&gt; 4 &amp; 255); 4096 fails on
		/// blanks, gaps or unconvertible items; 8192 stops at error items; 16384 returns the item's
		/// own error instead of the coded one; 32768 packs kept values to the front; 65536
		/// zero-fills; 131072 counts iterator.CellCount() rather than values.Length.
		/// </summary>
		public static IExpression AggregateNumbers(ICellIterator iterator, double[] values, CalcContext2 context, int flags)
		{
			CalculationMode mode = (CalculationMode)(flags & 15);
			bool failOnInvalid = (flags & 4096) != 0;
			bool stopOnError = (flags & 8192) != 0;
			bool returnOriginalError = (flags & 16384) != 0;
			bool compact = (flags & 32768) != 0;
			// With mode bit 4, blanks are numbers (0) and are never skipped; without it, blanks
			// are gaps handled by the compact or fill rules further down.
			if (HasOptionBit4(mode))
			{
				if ((flags & 65536) != 0)
				{
					int nextIndex = 0;
					int count;
					if (compact)
					{
						int skipped = 0;
						while (iterator.MoveNext())
						{
							// Packed index: each skipped error or unconvertible item shifts later
							// values one slot left. If index 1 is an error and stopping is off,
							// skipped becomes 1 and the value at index 2 lands in values[1].
							int index = iterator.CurrentIndex() - skipped;
							if (index > nextIndex)
							{
								ArrayDimensionHelper.Fill(values, nextIndex, index, 0.0);
							}
							nextIndex = index + 1;
							IExpression item = iterator.Current.Dereference(context);
							if (item == null)
							{
								values[index] = 0.0;
							}
							else if (item.GetValueCategory() == CalcResultType.const_0)
							{
								if (stopOnError)
								{
									if (!returnOriginalError)
										return ErrorResult.FromCode((byte)(flags >> 4 & 255));
									return item;
								}
								skipped++;
							}
							else
							{
								NumberValue number = item.GetNumberValue(context, mode);
								if (number != null)
								{
									values[index] = number.DoubleValue;
								}
								else
								{
									if (failOnInvalid)
										return ErrorResult.FromCode((byte)(flags >> 4 & 255));
									skipped++;
								}
							}
						}
						// The packed count is the full length minus skipped items, and the tail
						// from nextIndex up to that count is zero-filled below.
						count = (((flags & 131072) != 0) ? iterator.CellCount() : values.Length) - skipped;
					}
					else
					{
						while (iterator.MoveNext())
						{
							int index = iterator.CurrentIndex();
							if (index > nextIndex)
							{
								ArrayDimensionHelper.Fill(values, nextIndex, index, 0.0);
							}
							nextIndex = index + 1;
							IExpression item = iterator.Current.Dereference(context);
							if (item == null)
							{
								values[index] = 0.0;
							}
							else if (item.GetValueCategory() == CalcResultType.const_0)
							{
								if (stopOnError)
								{
									if (!returnOriginalError)
										return ErrorResult.FromCode((byte)(flags >> 4 & 255));
									return item;
								}
							}
							else
							{
								NumberValue number = item.GetNumberValue(context, mode);
								if (number != null)
								{
									values[index] = number.DoubleValue;
								}
								else if (failOnInvalid)
								{
									return ErrorResult.FromCode((byte)(flags >> 4 & 255));
								}
							}
						}
						count = ((flags & 131072) != 0) ? iterator.CellCount() : values.Length;
					}
					// Indexes the iterator never produced, between the last visited one and count,
					// are zero-filled so the reported count has no unset slots.
					if (count > nextIndex)
					{
						ArrayDimensionHelper.Fill(values, nextIndex, count, 0.0);
					}
					return new NumberValue(count);
				}
				// Without zero-fill, only produced numbers are written and gaps keep whatever the
				// caller prefilled, which CollectMatrixRows relies on for its defaultValue.
				if (compact)
				{
					int skipped = 0;
					while (iterator.MoveNext())
					{
						IExpression item = iterator.Current.Dereference(context);
						if (item != null)
						{
							if (item.GetValueCategory() == CalcResultType.const_0)
							{
								if (stopOnError)
								{
									if (!returnOriginalError)
										return ErrorResult.FromCode((byte)(flags >> 4 & 255));
									return item;
								}
								skipped++;
							}
							else
							{
								NumberValue number = item.GetNumberValue(context, mode);
								if (number != null)
								{
									values[iterator.CurrentIndex() - skipped] = number.DoubleValue;
								}
								else
								{
									if (failOnInvalid)
										return ErrorResult.FromCode((byte)(flags >> 4 & 255));
									skipped++;
								}
							}
						}
					}
					return new NumberValue((((flags & 131072) != 0) ? iterator.CellCount() : values.Length) - skipped);
				}
				// Unpacked, non-filling path: numbers land at their own index, errors and invalid
				// items are ignored unless the flags ask to fail.
				while (iterator.MoveNext())
				{
					IExpression item = iterator.Current.Dereference(context);
					if (item != null)
					{
						if (item.GetValueCategory() == CalcResultType.const_0)
						{
							if (stopOnError)
							{
								if (!returnOriginalError)
									return ErrorResult.FromCode((byte)(flags >> 4 & 255));
								return item;
							}
						}
						else
						{
							NumberValue number = item.GetNumberValue(context, mode);
							if (number != null)
							{
								values[iterator.CurrentIndex()] = number.DoubleValue;
							}
							else if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
						}
					}
				}
				return new NumberValue(((flags & 131072) != 0) ? iterator.CellCount() : values.Length);
			}
			// Without mode bit 4, packing treats blanks and index gaps like invalid items: each is
			// skipped, or fails when 4096 is set. Errors are skipped or stop processing under
			// 8192.
			if (compact)
			{
				int nextIndex = 0;
				int index = -1;
				int skipped = 0;
				while (iterator.MoveNext())
				{
					index = iterator.CurrentIndex();
					// A jump from nextIndex to a later index means cells the iterator passed over;
					// from 0 to 3 adds 3 to skipped.
					if (index > nextIndex)
					{
						if (failOnInvalid)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						skipped += index - nextIndex;
					}
					nextIndex = index + 1;
					IExpression item = iterator.Current.Dereference(context);
					if (item == null)
					{
						if (failOnInvalid)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						skipped++;
					}
					else if (item.GetValueCategory() == CalcResultType.const_0)
					{
						if (stopOnError)
						{
							if (!returnOriginalError)
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							return item;
						}
						skipped++;
					}
					else
					{
						NumberValue number = item.GetNumberValue(context, mode);
						if (number != null)
						{
							values[index - skipped] = number.DoubleValue;
						}
						else
						{
							if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
							skipped++;
						}
					}
				}
				// With 4096, any missing trailing cell is an error, and the count is the full
				// length minus skipped errors. Without it, the count is the last produced index +
				// 1 minus skipped: indexes 0 and 3 give 4 - 2 = 2, and no items at all give 0.
				if (failOnInvalid)
				{
					index = (((flags & 131072) != 0) ? iterator.CellCount() : values.Length);
					if (index > nextIndex)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
				}
				else
				{
					index++;
				}
				return new NumberValue(index - skipped);
			}
			// Unpacked path without mode bit 4: values keep their positions, and gaps, blanks,
			// errors and unconvertible items are zeroed only when 65536 is set; the count is
			// always the full length.
			bool fillGaps = (flags & 65536) != 0;
			int expectedIndex = 0;
			int lastIndex = -1;
			while (iterator.MoveNext())
			{
				lastIndex = iterator.CurrentIndex();
				if (lastIndex > expectedIndex)
				{
					if (failOnInvalid)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					if (fillGaps)
					{
						ArrayDimensionHelper.Fill(values, expectedIndex, lastIndex, 0.0);
					}
				}
				expectedIndex = lastIndex + 1;
				IExpression item = iterator.Current.Dereference(context);
				if (item == null)
				{
					if (failOnInvalid)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					if (fillGaps)
					{
						values[lastIndex] = 0.0;
					}
				}
				else if (item.GetValueCategory() == CalcResultType.const_0)
				{
					if (stopOnError)
					{
						if (!returnOriginalError)
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						return item;
					}
					if (fillGaps)
					{
						values[lastIndex] = 0.0;
					}
				}
				else
				{
					NumberValue number = item.GetNumberValue(context, mode);
					if (number != null)
					{
						values[lastIndex] = number.DoubleValue;
					}
					else
					{
						if (failOnInvalid)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						if (fillGaps)
						{
							values[lastIndex] = 0.0;
						}
					}
				}
			}
			// Cells after the last produced index are treated as one more gap before the full
			// length is returned.
			lastIndex = (((flags & 131072) != 0) ? iterator.CellCount() : values.Length);
			if (lastIndex > expectedIndex)
			{
				if (failOnInvalid)
				{
					return ErrorResult.FromCode((byte)(flags >> 4 & 255));
				}
				if (fillGaps)
				{
					ArrayDimensionHelper.Fill(values, expectedIndex, lastIndex, 0.0);
				}
			}
			return new NumberValue(lastIndex);
		}

		/// <summary>
		/// Two-dimensional form of AggregateNumbers with the same flag bits, writing
		/// rows[row][column] from the iterator's row and column and returning null on success. It
		/// has no packing mode, so every value keeps its position.
		/// </summary>
		public static ErrorResult CollectMatrixNumbers(ICellIterator iterator, double[][] rows, CalcContext2 context, int flags)
		{
			CalculationMode mode = (CalculationMode)(flags & 15);
			bool failOnInvalid = (flags & 4096) != 0;
			bool stopOnError = (flags & 8192) != 0;
			bool returnOriginalError = (flags & 16384) != 0;
			if (HasOptionBit4(mode))
			{
				// With zero-fill, the iterator is walked in row-major order and every cell it
				// skips is set to 0: the rest of the current row, whole skipped rows, and columns
				// before the current one. Whole rows are filled to the current row's length, so
				// rows are expected to share one width.
				if ((flags & 65536) != 0)
				{
					int rowIndex = 0;
					int columnIndex = 0;
					double[] currentRow = rows[0];
					while (iterator.MoveNext())
					{
						int row = iterator.CurrentRow();
						int column = iterator.CurrentColumn();
						if (row > rowIndex)
						{
							if (columnIndex < currentRow.Length)
							{
								ArrayDimensionHelper.Fill(currentRow, columnIndex, currentRow.Length, 0.0);
							}
							rowIndex++;
							if (rowIndex < row)
							{
								while (rowIndex < row)
								{
									ArrayDimensionHelper.Fill(rows[rowIndex], 0, currentRow.Length, 0.0);
									rowIndex++;
								}
							}
							currentRow = rows[rowIndex];
							columnIndex = 0;
						}
						if (column > columnIndex)
						{
							ArrayDimensionHelper.Fill(currentRow, columnIndex, column, 0.0);
						}
						columnIndex = column + 1;
						IExpression item = iterator.Current.Dereference(context);
						if (item == null)
						{
							currentRow[column] = 0.0;
						}
						else if (item.GetValueCategory() == CalcResultType.const_0)
						{
							// An error item with stopping off is passed over without zeroing, so
							// that cell keeps its previous contents.
							if (!stopOnError)
							{
								continue;
							}
							if (!returnOriginalError)
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							return (ErrorResult)item;
						}
						else
						{
							NumberValue number = item.GetNumberValue(context, mode);
							if (number != null)
							{
								rows[row][column] = number.DoubleValue;
							}
							else if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
						}
					}
					if (columnIndex < currentRow.Length)
					{
						ArrayDimensionHelper.Fill(currentRow, columnIndex, currentRow.Length, 0.0);
					}
					rowIndex++;
					if (rowIndex < rows.Length)
					{
						while (rowIndex < rows.Length)
						{
							ArrayDimensionHelper.Fill(rows[rowIndex], 0, currentRow.Length, 0.0);
							rowIndex++;
						}
					}
					return null;
				}
				// Without zero-fill, only convertible numbers are written; blanks are skipped
				// because mode bit 4 makes them neither errors nor gaps.
				while (iterator.MoveNext())
				{
					IExpression item = iterator.Current.Dereference(context);
					if (item != null)
					{
						if (item.GetValueCategory() == CalcResultType.const_0)
						{
							if (stopOnError)
							{
								if (!returnOriginalError)
									return ErrorResult.FromCode((byte)(flags >> 4 & 255));
								return (ErrorResult)item;
							}
						}
						else
						{
							NumberValue number = item.GetNumberValue(context, mode);
							if (number != null)
							{
								rows[iterator.CurrentRow()][iterator.CurrentColumn()] = number.DoubleValue;
							}
							else if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
						}
					}
				}
				return null;
			}
			// Without mode bit 4 and with 4096, the iterator must cover each row fully and in
			// order. A short row, a skipped row or column, a blank or an unconvertible item gives
			// the coded error.
			if (failOnInvalid)
			{
				int rowIndex = 0;
				int columnIndex = 0;
				double[] currentRow = rows[0];
				while (iterator.MoveNext())
				{
					int row = iterator.CurrentRow();
					int column = iterator.CurrentColumn();
					if (row > rowIndex)
					{
						if (columnIndex < currentRow.Length)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						rowIndex++;
						if (row > rowIndex)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						currentRow = rows[row];
						columnIndex = 0;
					}
					if (column > columnIndex)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					columnIndex = column + 1;
					IExpression item = iterator.Current.Dereference(context);
					if (item == null)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					if (item.GetValueCategory() == CalcResultType.const_0)
					{
						if (!stopOnError)
						{
							continue;
						}
						if (!returnOriginalError)
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						return (ErrorResult)item;
					}
					NumberValue number = item.GetNumberValue(context, mode);
					if (number == null)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					rows[row][column] = number.DoubleValue;
				}
				return null;
			}
			// Last path: convertible numbers are written at their position and all other items are
			// ignored, apart from errors under 8192.
			while (iterator.MoveNext())
			{
				IExpression item = iterator.Current.Dereference(context);
				if (item != null)
				{
					if (item.GetValueCategory() == CalcResultType.const_0)
					{
						if (stopOnError)
						{
							if (!returnOriginalError)
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							return (ErrorResult)item;
						}
					}
					else
					{
						NumberValue number = item.GetNumberValue(context, mode);
						if (number != null)
						{
							rows[iterator.CurrentRow()][iterator.CurrentColumn()] = number.DoubleValue;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Same walk as CollectMatrixNumbers but stores NumberValue nodes instead of doubles;
		/// zero-filled cells all hold the shared NumberValue.Zero instance.
		/// </summary>
		public static ErrorResult CollectMatrixNodes(ICellIterator iterator, IExpression[][] rows, CalcContext2 context, int flags)
		{
			CalculationMode mode = (CalculationMode)(flags & 15);
			bool failOnInvalid = (flags & 4096) != 0;
			bool stopOnError = (flags & 8192) != 0;
			bool returnOriginalError = (flags & 16384) != 0;
			if (HasOptionBit4(mode))
			{
				if ((flags & 65536) != 0)
				{
					int rowIndex = 0;
					int columnIndex = 0;
					IExpression[] currentRow = rows[0];
					while (iterator.MoveNext())
					{
						int row = iterator.CurrentRow();
						int column = iterator.CurrentColumn();
						if (row > rowIndex)
						{
							if (columnIndex < currentRow.Length)
							{
								ArrayDimensionHelper.Fill(currentRow, columnIndex, currentRow.Length, NumberValue.Zero);
							}
							rowIndex++;
							if (rowIndex < row)
							{
								while (rowIndex < row)
								{
									ArrayDimensionHelper.Fill(rows[rowIndex], 0, currentRow.Length, NumberValue.Zero);
									rowIndex++;
								}
							}
							currentRow = rows[rowIndex];
							columnIndex = 0;
						}
						if (column > columnIndex)
						{
							ArrayDimensionHelper.Fill(currentRow, columnIndex, column, NumberValue.Zero);
						}
						columnIndex = column + 1;
						IExpression item = iterator.Current.Dereference(context);
						if (item == null)
						{
							currentRow[column] = NumberValue.Zero;
						}
						else if (item.GetValueCategory() == CalcResultType.const_0)
						{
							if (!stopOnError)
							{
								continue;
							}
							if (!returnOriginalError)
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							return (ErrorResult)item;
						}
						else
						{
							NumberValue number = item.GetNumberValue(context, mode);
							if (number != null)
							{
								rows[row][column] = number;
							}
							else if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
						}
					}
					if (columnIndex < currentRow.Length)
					{
						ArrayDimensionHelper.Fill(currentRow, columnIndex, currentRow.Length, NumberValue.Zero);
					}
					rowIndex++;
					if (rowIndex < rows.Length)
					{
						while (rowIndex < rows.Length)
						{
							ArrayDimensionHelper.Fill(rows[rowIndex], 0, currentRow.Length, NumberValue.Zero);
							rowIndex++;
						}
					}
					return null;
				}
				while (iterator.MoveNext())
				{
					IExpression item = iterator.Current.Dereference(context);
					if (item != null)
					{
						if (item.GetValueCategory() == CalcResultType.const_0)
						{
							if (stopOnError)
							{
								if (!returnOriginalError)
									return ErrorResult.FromCode((byte)(flags >> 4 & 255));
								return (ErrorResult)item;
							}
						}
						else
						{
							NumberValue number = item.GetNumberValue(context, mode);
							if (number != null)
							{
								rows[iterator.CurrentRow()][iterator.CurrentColumn()] = number;
							}
							else if (failOnInvalid)
							{
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							}
						}
					}
				}
				return null;
			}
			if (failOnInvalid)
			{
				int rowIndex = 0;
				int columnIndex = 0;
				IExpression[] currentRow = rows[0];
				while (iterator.MoveNext())
				{
					int row = iterator.CurrentRow();
					int column = iterator.CurrentColumn();
					if (row > rowIndex)
					{
						if (columnIndex < currentRow.Length)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						rowIndex++;
						if (row > rowIndex)
						{
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						}
						currentRow = rows[row];
						columnIndex = 0;
					}
					if (column > columnIndex)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					columnIndex = column + 1;
					IExpression item = iterator.Current.Dereference(context);
					if (item == null)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					if (item.GetValueCategory() == CalcResultType.const_0)
					{
						if (!stopOnError)
						{
							continue;
						}
						if (!returnOriginalError)
							return ErrorResult.FromCode((byte)(flags >> 4 & 255));
						return (ErrorResult)item;
					}
					NumberValue number = item.GetNumberValue(context, mode);
					if (number == null)
					{
						return ErrorResult.FromCode((byte)(flags >> 4 & 255));
					}
					rows[row][column] = number;
				}
				return null;
			}
			while (iterator.MoveNext())
			{
				IExpression item = iterator.Current.Dereference(context);
				if (item != null)
				{
					if (item.GetValueCategory() == CalcResultType.const_0)
					{
						if (stopOnError)
						{
							if (!returnOriginalError)
								return ErrorResult.FromCode((byte)(flags >> 4 & 255));
							return (ErrorResult)item;
						}
					}
					else
					{
						NumberValue number = item.GetNumberValue(context, mode);
						if (number != null)
						{
							rows[iterator.CurrentRow()][iterator.CurrentColumn()] = number;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the dereferenced node when it is a number, and #VALUE! for null, blank or any
		/// other category.
		/// </summary>
		public static IExpression EnsureNumberNode(IExpression node, CalcContext2 context)
		{
			if (node != null)
			{
				node = node.Dereference(context);
				if (node != null)
				{
					CalcResultType category = node.GetValueCategory();
					if (category == CalcResultType.const_3)
						return node;
				}
			}
			return ValueError.Instance;
		}

		/// <summary>
		/// Calculates a node repeatedly until its category is Standard. A null input, a null step,
		/// or a step that returns the same node gives #REF!, which keeps a non-advancing Calculate
		/// from looping forever.
		/// </summary>
		public static IExpression ResolveUntilFinal(IExpression node, CalcContext2 context)
		{
			if (node == null)
				return RefErrorValue.Instance;
			if (node.GetValueCategory() != CalcResultType.Standard)
			{
				while (true)
				{
					if (node.GetValueCategory() != CalcResultType.Standard)
					{
						IExpression next = node.Calculate(context);
						if (next == null)
						{
							return RefErrorValue.Instance;
						}
						if (next == node)
						{
							return RefErrorValue.Instance;
						}
						node = next;
					}
					if (node.GetValueCategory() == CalcResultType.Standard)
						break;
				}
			}
			return node;
		}

		/// <summary>
		/// Like ResolveUntilFinal, but a null input or a null calculation step is returned as null
		/// instead of #REF!; only a step returning the same node gives #REF!.
		/// </summary>
		public static IExpression ResolveUntilNonNull(IExpression node, CalcContext2 context)
		{
			if (node != null)
			{
				if (node.GetValueCategory() != CalcResultType.Standard)
				{
					while (node.GetValueCategory() != CalcResultType.Standard)
					{
						IExpression next = node.Calculate(context);
						if (next == node)
						{
							return RefErrorValue.Instance;
						}
						node = next;
						if (node == null)
							break;
					}
				}
			}
			return node;
		}

		/// <summary>
		/// Wraps each double in its own NumberValue, row by row, keeping each row's length. Zeros
		/// become new instances, not NumberValue.Zero, so equality code reads their value.
		/// </summary>
		public static IExpression[][] ToNodeMatrix(double[][] values)
		{
			IExpression[][] matrix = new IExpression[values.Length][];
			for (int i = 0; i < values.Length; i++)
			{
				double[] sourceRow = values[i];
				IExpression[] nodeRow = new IExpression[sourceRow.Length];
				matrix[i] = nodeRow;
				for (int j = 0; j < sourceRow.Length; j++)
				{
					nodeRow[j] = new NumberValue(sourceRow[j]);
				}
			}
			return matrix;
		}

		/// <summary>
		/// Compares two node arrays element by element with IsEqualTo. Null and empty arrays count
		/// as equal to each other, a null element matches only a null element, and different
		/// lengths are unequal.
		/// </summary>
		public static bool NodeArraysEqual(IExpression[] first, IExpression[] second)
		{
			if (first != null && first.Length >= 1)
			{
				if (second == null || second.Length < 1)
					return false;
				if (first.Length != second.Length)
					return false;
				for (int i = 0; i < first.Length; i++)
				{
					if (first[i] == null)
					{
						if (second[i] == null)
						{
							continue;
						}
						return false;
					}
					if (!first[i].IsEqualTo(second[i]))
					{
						return false;
					}
				}
				return true;
			}
			if (second != null && second.Length > 0)
				return false;
			return true;
		}

		/// <summary>
		/// Guards arithmetic results: NaN or either infinity becomes #NUM!, every finite value a
		/// NumberValue.
		/// </summary>
		public static IExpression CreateNumberNodeSafe(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return NumErrorNode.Instance;
			return new NumberValue(value);
		}

		/// <summary>
		/// Returns the leaves of a union node in left-to-right order, so a union shaped (A, (B, C))
		/// yields [A, B, C].
		/// </summary>
		public static IExpression[] FlattenUnion(CellReference union)
		{
			ArrayList list = new ArrayList();
			AddFlattenedNodes(list, union.GetLeftOperand());
			AddFlattenedNodes(list, union.GetRightOperand());
			IExpression[] nodes = new IExpression[list.Count];
			for (int i = 0; i < nodes.Length; i++)
			{
				nodes[i] = (IExpression)list[i];
			}
			return nodes;
		}

		/// <summary>
		/// Descends into nodes with type code 16 as nested unions and appends every other node,
		/// including a null operand, as a single entry.
		/// </summary>
		public static void AddFlattenedNodes(ArrayList list, IExpression node)
		{
			if (node != null && node.GetTypeCode() == 16)
			{
				CellReference union = (CellReference)node;
				AddFlattenedNodes(list, union.GetLeftOperand());
				AddFlattenedNodes(list, union.GetRightOperand());
			}
			else
			{
				list.Add(node);
			}
		}

		/// <summary>
		/// Maps exact, case-sensitive error text to the shared error instances, so "#n/a" or "#N/A
		/// " return null. The leading '#' check skips the switch for ordinary text.
		/// </summary>
		internal static ErrorResult ParseErrorLiteral(string text)
		{
			if (text.Length == 0)
				return null;
			if (text[0] != '#')
				return null;
			switch (text)
			{
			case "#DIV/0!":
				return DivisionByZeroError.Instance;
			case "#N/A":
				return NotAvailableError.Instance;
			case "#NAME?":
				return NameErrorNode.Instance;
			case "#NULL!":
				return EmptyIntersectionError.Instance;
			case "#NUM!":
				return NumErrorNode.Instance;
			case "#REF!":
				return RefErrorValue.Instance;
			case "#VALUE!":
				return ValueError.Instance;
			default:
				return null;
			}
		}

		/// <summary>
		/// Builds a cell iterator for a node. When the reference is degenerate and the node is not
		/// const_1 under both GetValueMode and GetValueModeIn, its single cell is calculated and
		/// re-wrapped. A cell that is or calculates to null becomes a SingleValueReference over
		/// null.
		/// </summary>
		public static ICellIterator GetNodeAsRange(IExpression node, CalcContext2 context)
		{
			ICellIterator range = node.CreateReference(context, false);
			if (range.IsDegenerate() && (node.GetValueMode() != App.Calculation.ArgumentKind.const_1 || node.GetValueModeIn(context) != App.Calculation.ArgumentKind.const_1))
			{
				node = range.GetCell(0, 0);
				range.SetTransposed(true);
				if (node != null)
				{
					node = node.Calculate(context);
				}
				if (node == null)
				{
					range = new SingleValueReference((IExpression)null);
				}
				else
				{
					range = node.CreateReference(context, false);
				}
			}
			return range;
		}

		/// <summary>
		/// Makes a reference source and the node MatchValue finds in target share one ValueHolder.
		/// The target's holder wins if it has one; otherwise the source's is reused, or a new
		/// holder is created and given to both. A non-reference source or no match leaves both
		/// untouched.
		/// </summary>
		public static void ShareReferenceOwner(IExpression target, IExpression source)
		{
			if (source != null && source.IsReference())
			{
				target = target.MatchValue(source);
				if (target == null)
					return;
				ValueHolder holder = target.GetValueHolder();
				if (holder == null)
				{
					holder = source.GetValueHolder();
					if (holder == null)
					{
						holder = new ValueHolder();
						source.SetValueHolder(holder);
					}
					target.SetValueHolder(holder);
				}
				else
				{
					source.SetValueHolder(holder);
				}
			}
		}

		/// <summary>
		/// Reads a cell from the external link at sheetIndex. A blockIndex not below the link's
		/// sheet-name count, or a missing row list, gives #REF!, and a missing cell gives null
		/// (blank). A present cell is converted by ToValueNode.
		/// </summary>
		public static IExpression GetWorksheetCellNode(CalcContext2 context, int sheetIndex, int blockIndex, int row, int column)
		{
			SheetData sheetData = context.Worksheets.GetExternalLinks()[sheetIndex];
			if (sheetData.GetSheetNames() != null && blockIndex < sheetData.GetSheetNames().Length)
			{
				RowList rowList = sheetData.GetSheetRows(blockIndex);
				if (rowList == null)
				{
					return RefErrorValue.Instance;
				}
				CellValue cell = rowList.GetCell(row, column);
				if (cell == null)
				{
					return null;
				}
				return ToValueNode(cell, context);
			}
			return RefErrorValue.Instance;
		}
	}
}
