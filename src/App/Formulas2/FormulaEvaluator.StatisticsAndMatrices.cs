/*
 * Evaluates a set of date, financial, statistical and matrix spreadsheet functions from a parsed
 * formula tree. Each method receives the function's node and the cell being calculated, evaluates
 * the child argument nodes through EvaluateNode, and converts the results with ValueConverter
 * using the workbook's Date1904 setting. The converted values are validated here and then passed
 * to helper classes such as ArrayMath, FinancialFunctions and StatisticsFunctions. An ErrorType
 * coming from an argument is usually returned as the result straight away, so later arguments are
 * not evaluated, and a null return means the arguments gave no usable data. GCD, LCM, MEDIAN and
 * the matrix functions share one method each and pick their branch from the node's label.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace App.Formulas2
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Takes a start value, an end value and a unit string, and passes them to
		/// DateFunctions.smethod_1. When a cell is present and the condition on its owning
		/// collection holds, a string in either date position counts as 0.0 before conversion. A
		/// date that is still not a double after NormalizeValue is returned unchanged, so the end
		/// and unit arguments are only evaluated once the start is numeric.
		/// </summary>
		private object EvaluateDateArithmetic(FormulaNode node, Cell cell)
		{
			object startValue = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (cell != null && cell.cells_0.method_11().method_20() && startValue is string)
			{
				startValue = 0.0;
			}
			startValue = ValueConverter.NormalizeValue(startValue, workbook.Settings.Date1904);
			if (startValue is double)
			{
				double startDate = (double)startValue;
				object endValue = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				if (cell != null && cell.cells_0.method_11().method_20() && endValue is string)
				{
					endValue = 0.0;
				}
				endValue = ValueConverter.NormalizeValue(endValue, workbook.Settings.Date1904);
				if (endValue is double)
				{
					double endDate = (double)endValue;
					object unit = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
					// A missing unit and a non-string unit, such as the number 1, both give
					// ErrorType.Number, so only a string unit reaches the calculation.
					if (unit == null)
					{
						return ErrorType.Number;
					}
					if (unit is string)
					{
						return DateFunctions.smethod_1(startDate, endDate, (string)unit, workbook.Settings.Date1904);
					}
					return ErrorType.Number;
				}
				return endValue;
			}
			return startValue;
		}

		/// <summary>
		/// Evaluates exactly three children in order. An empty argument becomes 0.0, and the first
		/// ErrorType found is returned before the remaining children are evaluated.
		/// </summary>
		private object EvaluateThreeArgumentArrays(FormulaNode node, Cell cell)
		{
			object[] arguments = new object[3];
			int i;
			for (i = 0; i < 3; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				arguments[i] = EvaluateNode(child, cell);
				if (arguments[i] == null)
				{
					arguments[i] = 0.0;
				}
				else if (arguments[i] is ErrorType)
				{
					return arguments[i];
				}
			}
			// The smethod_15 path is taken only when a cell exists, cell.method_40() is true and
			// all three arguments evaluated to jagged object arrays. Every other combination,
			// including a null cell, goes to smethod_16.
			if (cell != null && cell.method_40() && arguments[0] is object[][] && arguments[1] is object[][] && arguments[2] is object[][])
			{
				return DateFunctions.smethod_15(arguments, workbook);
			}
			return DateFunctions.smethod_16(arguments, workbook);
		}

		/// <summary>
		/// Reads a start and an end date, plus an optional third argument that selects the method
		/// flag. The first argument that does not normalize to a double is returned as the result,
		/// so an error or text in any position ends the evaluation there.
		/// </summary>
		private object EvaluateDayCountFraction(FormulaNode node, Cell cell)
		{
			object startValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), workbook.Settings.Date1904);
			if (startValue is double)
			{
				double startDate = (double)startValue;
				object endValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), workbook.Settings.Date1904);
				if (endValue is double)
				{
					double endDate = (double)endValue;
					bool europeanMethod = false;
					if (node.GetChildren().Count > 2)
					{
						object methodValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
						if (!(methodValue is double))
						{
							return methodValue;
						}
						// Any non-zero number turns the flag on, so 1, -1 and 0.5 all pick the
						// European method and only exactly 0.0 keeps it off.
						if ((double)methodValue != 0.0)
						{
							europeanMethod = true;
						}
					}
					return DateCalculator.smethod_1(startDate, endDate, europeanMethod, workbook.Settings.Date1904);
				}
				return endValue;
			}
			return startValue;
		}

		/// <summary>
		/// Formats a number as dollar text, using two decimals unless a second argument is given.
		/// Negative numbers are written in parentheses instead of with a minus sign. For example,
		/// -1234.567 with 2 decimals gives "($1,234.57)". Group and decimal separators come from
		/// the current culture through double.ToString.
		/// </summary>
		private object FormatAsDollar(FormulaNode node, Cell cell)
		{
			int decimals = 2;
			object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			double number = (double)value;
			if (node.GetChildren().Count == 2)
			{
				value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), workbook.Settings.Date1904);
				if (value is ErrorType)
				{
					return value;
				}
				// The decimals argument is truncated toward zero, so 2.9 becomes 2 and -1.5
				// becomes -1.
				decimals = (int)App.Helpers.ValueConverter.ToDouble(value);
			}
			// Any decimals above 127 give ErrorType.Value. Negative counts are allowed and handled
			// by the rounding branch below.
			if (decimals > 127)
			{
				return ErrorType.Value;
			}
			// The sign is removed here so that rounding and formatting work on the absolute value,
			// and the parentheses are added back at the end.
			bool isNegative = false;
			if (number < 0.0)
			{
				isNegative = true;
				number = Math.Abs(number);
			}
			if (decimals >= 0)
			{
				string format;
				if (decimals == 0)
				{
					format = "#,##0";
				}
				else
				{
					format = "#,##0." + new string('0', decimals);
				}
				if (isNegative)
				{
					return "($" + number.ToString(format) + ")";
				}
				return "$" + number.ToString(format);
			}
			// A negative decimals count rounds to the left of the point by dividing by
			// 10^-decimals, adding 0.5, truncating, and multiplying back. For example, 1234.5 with
			// -2: 1234.5/100 = 12.345, plus 0.5 is 12.845, truncated to 12, times 100 gives 1200,
			// shown as "$1200" with no group separators.
			number = (double)(int)(number / Math.Pow(10.0, -decimals) + 0.5) * Math.Pow(10.0, -decimals);
			if (isNegative)
			{
				return "($" + number.ToString() + ")";
			}
			return "$" + number.ToString();
		}

		/// <summary>
		/// Evaluates a node into a jagged double matrix through ValueConverter.smethod_12. A null
		/// result or any non-array value, such as a single number or an error, gives null.
		/// </summary>
		private double[][] EvaluateMatrixArgument(FormulaNode node, Cell cell)
		{
			object value = EvaluateNode(node, cell);
			if (value == null)
			{
				return null;
			}
			if (value is Array)
			{
				double[][] matrix = ValueConverter.smethod_12(value, workbook.Settings.Date1904);
				return matrix;
			}
			return null;
		}

		/// <summary>
		/// Evaluates a node into a flat double array through smethod_15. Any result other than
		/// double[], including an ErrorType, becomes null, so callers see null and never the error
		/// itself.
		/// </summary>
		private double[] EvaluateNumericArray(FormulaNode node, Cell cell)
		{
			object value = EvaluateNode(node, cell);
			if (value == null)
			{
				return null;
			}
			value = ValueConverter.smethod_15(value, cell, workbook.Settings.Date1904, b_0: true);
			if (value is double[])
			{
				return (double[])value;
			}
			return null;
		}

		/// <summary>
		/// Converts the first argument's matrix with ArrayMath.smethod_8 and returns it through
		/// ValueConverter.smethod_9. A non-array argument returns null.
		/// </summary>
		private object EvaluateMatrixConvert(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			double[][] matrix = EvaluateMatrixArgument(child, cell);
			if (matrix == null)
			{
				return null;
			}
			return ValueConverter.smethod_9(ArrayMath.smethod_8(matrix));
		}

		/// <summary>
		/// Gathers numbers from every argument into one list and then chooses GCD, LCM or MEDIAN
		/// from the node label. Empty arguments are skipped. Each value is added to the list by
		/// smethod_16, and the first ErrorType it reports is returned.
		/// </summary>
		private object EvaluateMedianGcdLcm(FormulaNode node, Cell cell)
		{
			ArrayList values = new ArrayList();
			int i;
			for (i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(child, cell);
				if (value == null)
				{
					continue;
				}
				value = ValueConverter.smethod_16(values, value, cell, workbook.Settings.Date1904);
				if (value != null && value is ErrorType)
				{
					return value;
				}
			}
			// The numbers are copied out before the label is checked, and the ArrayList cast means
			// every collected entry must be a boxed double.
			double[] numbers = new double[values.Count];
			for (i = 0; i < numbers.Length; i++)
			{
				numbers[i] = (double)values[i];
			}
			string functionName;
			if ((functionName = node.GetLabel()) != null)
			{
				// A label that is null or matches none of the three names falls through to
				// ErrorType.Name.
				if (!(functionName == "GCD"))
				{
					if (!(functionName == "LCM"))
					{
						if (functionName == "MEDIAN")
						{
							int count = values.Count;
							// A MEDIAN with no numbers collected, for example one whose arguments
							// are all empty, gives ErrorType.Number.
							if (count == 0)
							{
								return ErrorType.Number;
							}
							values.Sort();
							// For an even count the two middle values are averaged. For example,
							// sorted {1, 2, 3, 4}: count 4, indexes 1 and 2 give (2 + 3) / 2 =
							// 2.5. For an odd count such as {1, 5, 9}, index 1 gives 5.
							if (count % 2 == 0)
							{
								double lower = (double)values[count / 2 - 1];
								double upper = (double)values[count / 2];
								return (lower + upper) / 2.0;
							}
							return values[count / 2];
						}
					}
					else
					{
						return MathFunctions.smethod_10(numbers);
					}
				}
				else
				{
					return MathFunctions.smethod_11(numbers);
				}
			}
			return ErrorType.Name;
		}

		/// <summary>
		/// Evaluates two arguments for a paired statistic. Either argument being empty gives
		/// ErrorType.Value. Only two arrays with the same shape reach ArrayMath.smethod_9, and any
		/// mix of array and single value gives ErrorType.NA.
		/// </summary>
		private object EvaluatePairwiseStatistic(FormulaNode node, Cell cell)
		{
			FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
			object first = EvaluateNode(firstNode, cell);
			if (first == null)
			{
				return ErrorType.Value;
			}
			FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
			object second = EvaluateNode(secondNode, cell);
			if (second == null)
			{
				return ErrorType.Value;
			}
			if (first is Array)
			{
				if (second is Array)
				{
					Array firstArray = (Array)first;
					Array secondArray = (Array)second;
					if (ArrayFormulaHelper.HaveSameShape(firstArray, secondArray))
					{
						ArrayList firstValues = new ArrayList();
						ArrayList secondValues = new ArrayList();
						// Fills the two lists with matching numeric entries and returns a non-null
						// value only when the scan met an error, which is then passed on as the
						// result.
						object error = ArrayFormulaHelper.CollectNumericPairs(workbook, firstArray, secondArray, firstValues, secondValues);
						if (error != null)
						{
							return error;
						}
						// Fewer than two numeric pairs, for example ranges that share just one
						// numeric row, give ErrorType.Div.
						if (firstValues.Count < 2)
						{
							return ErrorType.Div;
						}
						return ArrayMath.smethod_9(firstValues, secondValues);
					}
					return ErrorType.NA;
				}
				return ErrorType.NA;
			}
			// Two single values never produce a statistic. An ErrorType from either one is
			// returned, otherwise the result is ErrorType.Div.
			first = ValueConverter.NormalizeValue(first, workbook.Settings.Date1904);
			if (first is ErrorType)
			{
				return first;
			}
			if (second is Array)
			{
				return ErrorType.NA;
			}
			second = ValueConverter.NormalizeValue(second, workbook.Settings.Date1904);
			if (second is ErrorType)
			{
				return second;
			}
			return ErrorType.Div;
		}

		/// <summary>
		/// Both arguments must turn into flat double arrays of the same length. A null from either
		/// conversion returns null, and lengths such as 3 and 4 give ErrorType.NA before
		/// ArrayMath.smethod_11 runs.
		/// </summary>
		private object EvaluateSumProduct(FormulaNode node, Cell cell)
		{
			FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
			double[] first = EvaluateNumericArray(firstNode, cell);
			if (first == null)
			{
				return null;
			}
			FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
			double[] second = EvaluateNumericArray(secondNode, cell);
			if (second == null)
			{
				return null;
			}
			if (first.Length != second.Length)
			{
				return ErrorType.NA;
			}
			return ArrayMath.smethod_11(first, second);
		}

		/// <summary>
		/// Both operands are evaluated before the comparison, so an error on either side reaches
		/// smethod_17 unchanged together with the workbook settings and compatibility mode.
		/// </summary>
		private object EvaluateCompareOperands(FormulaNode node, Cell cell)
		{
			object left = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			object right = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			return AnnuityCalculator.smethod_17(left, right, workbook.Settings, CompatibilityMode);
		}

		/// <summary>
		/// Reads rate, period, period count and present value, plus an optional future value and
		/// payment type, and computes the result with FinancialFunctions.ComputeFutureValue. The
		/// first argument that does not normalize to a double is returned as the result.
		/// </summary>
		private object EvaluateDistributionFunction(FormulaNode node, Cell cell)
		{
			int count = node.GetChildren().Count;
			object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), workbook.Settings.Date1904);
			if (value is double)
			{
				double rate = (double)value;
				value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), workbook.Settings.Date1904);
				if (value is double)
				{
					double period = (double)value;
					value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
					if (value is double)
					{
						double periodCount = (double)value;
						// The period must lie between 1 and the period count. For example, period
						// 0, or period 5 of 4, gives ErrorType.Number, and the present value is
						// not evaluated in that case.
						if (!(period < 1.0) && period <= periodCount)
						{
							value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
							if (value is double)
							{
								double presentValue = (double)value;
								double futureValue = 0.0;
								double paymentType = 0.0;
								if (count > 4)
								{
									value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[4], cell), workbook.Settings.Date1904);
									if (!(value is double))
									{
										return value;
									}
									futureValue = (double)value;
									if (count > 5)
									{
										value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[5], cell), workbook.Settings.Date1904);
										if (!(value is double))
										{
											return value;
										}
										paymentType = (double)value;
										// Any non-zero payment type is treated as 1, so 2 and -1
										// both mean payment at the start of the period.
										if (paymentType != 0.0)
										{
											paymentType = 1.0;
										}
									}
								}
								return FinancialFunctions.ComputeFutureValue(rate, period, periodCount, presentValue, futureValue, paymentType);
							}
							return value;
						}
						return ErrorType.Number;
					}
					return value;
				}
				return value;
			}
			return value;
		}

		/// <summary>
		/// Multiplies numbers found in the arguments and inside array arguments. Empty values,
		/// decimals, booleans and non-numeric entries are ignored. If nothing numeric is found the
		/// result is 0.0 rather than 1.0.
		/// </summary>
		private object EvaluateProduct(FormulaNode node, Cell cell)
		{
			double product = 1.0;
			bool noValues = true;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(child, cell);
				if (value == null)
				{
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				// Only Decimal, Double, DateTime and String values are handled in this switch, and
				// each case goes on to the next argument. Other types, arrays among them, drop to
				// the array check below.
				switch (Type.GetTypeCode(value.GetType()))
				{
				case TypeCode.Decimal:
					continue;
				case TypeCode.Double:
				{
					double factor = (double)value;
					// A zero factor returns 0.0 at once, so later arguments are not evaluated and
					// any error they would give is never seen.
					if (factor == 0.0)
					{
						return 0.0;
					}
					product *= factor;
					if (noValues)
					{
						noValues = false;
					}
					continue;
				}
				case TypeCode.DateTime:
				{
					// Dates are multiplied by their serial number under the workbook's 1900 or
					// 1904 date system.
					double factor = CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904);
					if (factor == 0.0)
					{
						return 0.0;
					}
					product *= factor;
					if (noValues)
					{
						noValues = false;
					}
					continue;
				}
				case TypeCode.String:
					// Text is parsed only when the child's first token equals 23, and then a
					// non-empty number string is required. Other text arguments are skipped.
					if (child.GetTokens()[0] == 23)
					{
						if (NumberParser.IsNonEmpty((string)value))
						{
							try
							{
								// double.Parse uses the current culture, and text that fails to
								// parse gives ErrorType.Value through the catch block.
								product *= double.Parse((string)value);
								if (noValues)
								{
									noValues = false;
								}
							}
							catch
							{
								return ErrorType.Value;
							}
						}
						else
						{
							return ErrorType.Value;
						}
					}
					continue;
				}
				if (!(value is Array))
				{
					continue;
				}
				// Array values are read as rows of rows, so each element of the outer array must
				// itself be an Array. Inside the rows only doubles and dates count, and text and
				// booleans are skipped.
				Array rows = (Array)value;
				for (int j = 0; j < rows.Length; j++)
				{
					Array row = (Array)rows.GetValue(j);
					for (int k = 0; k < row.Length; k++)
					{
						value = row.GetValue(k);
						if (value == null)
						{
							continue;
						}
						if (value is ErrorType)
						{
							return value;
						}
						switch (Type.GetTypeCode(value.GetType()))
						{
						case TypeCode.Double:
						{
							double factor = (double)value;
							if (factor == 0.0)
							{
								return 0.0;
							}
							product *= factor;
							if (noValues)
							{
								noValues = false;
							}
							break;
						}
						case TypeCode.DateTime:
						{
							double factor = CellsHelper.GetDoubleFromDateTime((DateTime)value, workbook.Settings.Date1904);
							if (factor == 0.0)
							{
								return 0.0;
							}
							product *= factor;
							if (noValues)
							{
								noValues = false;
							}
							break;
						}
						}
					}
				}
			}
			if (noValues)
			{
				return 0.0;
			}
			return product;
		}

		/// <summary>
		/// Works like EvaluateSumProduct, then squares the value from ArrayMath.smethod_11. For
		/// example, a result of 3 is returned as 9. An ErrorType from that call is passed on
		/// without being squared.
		/// </summary>
		private object EvaluateSumOfSquaredProducts(FormulaNode node, Cell cell)
		{
			FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
			double[] first = EvaluateNumericArray(firstNode, cell);
			if (first == null)
			{
				return null;
			}
			FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
			double[] second = EvaluateNumericArray(secondNode, cell);
			if (second == null)
			{
				return null;
			}
			if (first.Length != second.Length)
			{
				return ErrorType.NA;
			}
			object result = ArrayMath.smethod_11(first, second);
			if (result is ErrorType)
			{
				return result;
			}
			return (double)result * (double)result;
		}

		/// <summary>
		/// Same operand handling as EvaluateCompareOperands, but the comparison is done by
		/// AnnuityCalculator.smethod_18.
		/// </summary>
		private object EvaluateCompareOperandsStrict(FormulaNode node, Cell cell)
		{
			object left = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			object right = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			return AnnuityCalculator.smethod_18(left, right, workbook.Settings, CompatibilityMode);
		}

		/// <summary>
		/// Ranks a number among the numeric entries of a reference. Two or three arguments are
		/// required, and any other count throws a CellsException naming the sheet and the cell.
		/// </summary>
		private object EvaluateRankOfValue(FormulaNode node, Cell cell)
		{
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count != 2 && node.GetChildren().Count != 3)
				{
					throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
				}
				FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
				object value = EvaluateNode(valueNode, cell);
				FormulaNode referenceNode = (FormulaNode)node.GetChildren()[1];
				object reference = EvaluateNode(referenceNode, cell);
				// A reference that does not evaluate to a jagged object array gives
				// ErrorType.Number. A value that is not a double gives ErrorType.Value.
				if (reference is object[][])
				{
					object[][] rows = (object[][])reference;
					if (value is double)
					{
						object[] firstRow = rows[0];
						ArrayList numbers = new ArrayList();
						int j;
						for (int i = 0; i < rows.Length; i++)
						{
							if (rows[i] == null)
							{
								continue;
							}
							// Every row is read with the width of the first row, and rows that are
							// null are skipped. Only entries that are doubles are collected, so
							// text and empty cells do not affect the rank.
							for (j = 0; j < firstRow.Length; j++)
							{
								object item = rows[i][j];
								if (item is double)
								{
									numbers.Add(item);
								}
							}
						}
						numbers.Sort();
						double target = (double)value;
						// The scan looks in the ascending list for the first entry equal to the
						// target. A target that is not present gives ErrorType.NA.
						for (j = 0; j < numbers.Count; j++)
						{
							double current = (double)numbers[j];
							if (current == target)
							{
								if (node.GetChildren().Count == 3)
								{
									FormulaNode orderNode = (FormulaNode)node.GetChildren()[2];
									object orderValue = EvaluateNode(orderNode, cell);
									if (orderValue is double)
									{
										int order = (int)App.Helpers.ValueConverter.ToDouble(orderValue);
										// Order 0 ranks from the largest value. The index moves
										// past every copy of the target, and the rank is count
										// minus that index plus 1. For example, in {1, 3, 3, 5}
										// with target 3 the index ends at 3, giving 4 - 3 + 1 = 2.
										if (order == 0)
										{
											j++;
											for (; j < numbers.Count; j++)
											{
												current = (double)numbers[j];
												if (current != target)
												{
													break;
												}
											}
											return (double)(numbers.Count - j + 1);
										}
										// A non-zero order ranks from the smallest value using the
										// first matching index. For example, 3 in {1, 3, 3, 5}
										// sits at index 1, giving rank 2.
										return (double)(j + 1);
									}
									// A third argument that is not a number gives ErrorType.Value.
									// An empty third argument falls through to the largest-first
									// ranking below, just like a call with only two arguments.
									if (orderValue != null)
									{
										return ErrorType.Value;
									}
								}
								j++;
								for (; j < numbers.Count; j++)
								{
									current = (double)numbers[j];
									if (current != target)
									{
										break;
									}
								}
								return (double)(numbers.Count - j + 1);
							}
						}
						return ErrorType.NA;
					}
					return ErrorType.Value;
				}
				return ErrorType.Number;
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
		}

		/// <summary>
		/// Accepts three to six arguments in this order: period count, payment, present value, then
		/// optional future value, payment type and guess. The values are checked and passed to
		/// FinancialFunctions.ComputeInternalRateOfReturn. Any other argument count throws a
		/// CellsException.
		/// </summary>
		private object EvaluateExtendedDistribution(FormulaNode node, Cell cell)
		{
			int count = node.GetChildren().Count;
			if (node.GetChildren() != null && count >= 3 && count <= 6)
			{
				object periodValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), workbook.Settings.Date1904);
				if (periodValue is double)
				{
					double periodCount = (double)periodValue;
					double payment = 0.0;
					double futureValue = 0.0;
					bool futureValueRead = false;
					object paymentValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), workbook.Settings.Date1904);
					if (paymentValue is double)
					{
						payment = (double)paymentValue;
						object optional;
						// When the payment is zero or positive, the future value is evaluated
						// before the present value, so an error in the fourth argument is returned
						// ahead of one in the third. The flag stops it from being read again
						// below.
						if (payment >= 0.0 && count > 3)
						{
							optional = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
							if (optional is double)
							{
								futureValue = (double)optional;
								futureValueRead = true;
							}
							else
							{
								return optional;
							}
						}
						double presentValue = 0.0;
						object presentValueObject = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
						if (presentValueObject is double)
						{
							presentValue = (double)presentValueObject;
							if (count > 3 && !futureValueRead)
							{
								optional = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
								if (optional is double)
								{
									futureValue = (double)optional;
								}
								else
								{
									return optional;
								}
							}
							double paymentType = 0.0;
							if (count > 4)
							{
								optional = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[4], cell), workbook.Settings.Date1904);
								if (optional is double)
								{
									paymentType = (double)optional;
									if (paymentType != 0.0)
									{
										paymentType = 1.0;
									}
								}
								else
								{
									return optional;
								}
							}
							// The guess defaults to 0.1, and an explicit 0 is also replaced with
							// 0.1.
							double guess = 0.1;
							if (count > 5)
							{
								optional = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[5], cell), workbook.Settings.Date1904);
								if (optional is double)
								{
									guess = (double)optional;
									if (guess == 0.0)
									{
										guess = 0.1;
									}
								}
								else
								{
									return optional;
								}
							}
							// These range checks run only after every argument has been evaluated:
							// a period count of zero gives ErrorType.Number, and a guess of -1 or
							// less gives ErrorType.Value.
							if (periodCount == 0.0)
							{
								return ErrorType.Number;
							}
							if (guess <= -1.0)
							{
								return ErrorType.Value;
							}
							return FinancialFunctions.ComputeInternalRateOfReturn(periodCount, payment, presentValue, futureValue, paymentType, guess);
						}
						return presentValueObject;
					}
					return paymentValue;
				}
				return periodValue;
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
		}

		/// <summary>
		/// The second argument is flattened row by row into one sample vector, and the first
		/// argument is read as a matrix. Both are passed to ArrayMath.smethod_0, and the statistics
		/// are laid out in a 7-row array as wide as the matrix has columns. A non-array second
		/// argument returns null.
		/// </summary>
		private object EvaluateLinearRegression(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[1];
			object argument = EvaluateNode(child, cell);
			if (argument == null)
			{
				return null;
			}
			if (argument is Array)
			{
				double[][] source = ValueConverter.smethod_12(argument, workbook.Settings.Date1904);
				double[] row = source[0];
				int rowCount = source.Length;
				int columnCount = row.Length;
				// Flattening is row-major, using the first row's width for every row. For example,
				// a 2x3 range fills indexes 0-2 from row 0 and 3-5 from row 1.
				double[] values = new double[rowCount * columnCount];
				for (int i = 0; i < rowCount; i++)
				{
					row = source[i];
					for (int j = 0; j < columnCount; j++)
					{
						values[i * columnCount + j] = row[j];
					}
				}
				child = (FormulaNode)node.GetChildren()[0];
				double[][] matrix = ValueConverter.smethod_12(EvaluateNode(child, cell), workbook.Settings.Date1904);
				object[][] statistics = ArrayMath.smethod_0(values, matrix);
				object[][] result = new object[7][];
				int resultColumns = matrix[0].Length;
				for (int k = 0; k < 7; k++)
				{
					result[k] = new object[resultColumns];
					// Rows 0, 1, 3 and 5 hold captions, rows 2, 4 and 6 hold figures, and any cell
					// not written stays null. Only case 6 breaks out of the switch, so the
					// assignment below it runs just for the last row.
					switch (k)
					{
					case 0:
						result[0][0] = "Regressn Array ... 7 Rows x " + resultColumns + " Columns";
						continue;
					case 1:
						for (int l = 0; l < resultColumns; l++)
						{
							result[1][l] = "X(" + (l + 1) + ") Coefficient";
						}
						continue;
					case 2:
						for (int m = 0; m < resultColumns; m++)
						{
							// Coefficients are copied in reverse order. For example, with two
							// columns row 2 receives statistics[0][1] followed by
							// statistics[0][0], and the entry just after them, statistics[0][2],
							// is used as the intercept in row 4.
							result[2][m] = statistics[0][resultColumns - m - 1];
						}
						continue;
					case 3:
						result[3][0] = "Intercept";
						continue;
					case 4:
						result[4][0] = statistics[0][resultColumns];
						continue;
					case 5:
						result[5][0] = "Std Error";
						continue;
					case 6:
						break;
					default:
						continue;
					}
					result[6][0] = statistics[2][1];
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Fits the natural log of the known values and then exponentiates the coefficients. Known
		/// x defaults to the sequence 1, 2, ..., n as a single column. A non-array first argument
		/// returns null.
		/// </summary>
		private object EvaluateExponentialGrowth(FormulaNode node, Cell cell)
		{
			double[][] knownX = null;
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object argument = EvaluateNode(child, cell);
			if (argument == null)
			{
				return null;
			}
			if (argument is Array)
			{
				double[][] source = ValueConverter.smethod_12(argument, workbook.Settings.Date1904);
				double[] row = source[0];
				int rowCount = source.Length;
				int columnCount = row.Length;
				double[] logValues = new double[rowCount * columnCount];
				int k;
				for (int i = 0; i < rowCount; i++)
				{
					row = source[i];
					for (int j = 0; j < columnCount; j++)
					{
						logValues[i * columnCount + j] = row[j];
					}
				}
				for (k = 0; k < logValues.Length; k++)
				{
					// Every known value must be above zero, because a log is taken of each one.
					// Zero, negative values and NaN all give ErrorType.Number.
					if (!(logValues[k] > 0.0))
					{
						return ErrorType.Number;
					}
					logValues[k] = Math.Log(logValues[k]);
				}
				if (node.GetChildren().Count > 1)
				{
					child = (FormulaNode)node.GetChildren()[1];
					knownX = ValueConverter.smethod_12(EvaluateNode(child, cell), workbook.Settings.Date1904);
				}
				if (knownX != null && knownX.Length != 0)
				{
					// A single row of x values whose length equals the number of known values is
					// reshaped with ArrayMath.smethod_4, the call EvaluateMatrixTranspose applies
					// to numeric arrays. Other shapes are passed on as they are.
					if (knownX.Length == 1 && knownX[0].Length == logValues.Length)
					{
						knownX = ArrayMath.smethod_4(knownX);
					}
				}
				else
				{
					knownX = new double[logValues.Length][];
					for (k = 0; k < logValues.Length; k++)
					{
						knownX[k] = new double[1];
						knownX[k][0] = k + 1;
					}
				}
				object[][] statistics = ArrayMath.smethod_0(logValues, knownX);
				for (int l = 0; l < statistics[0].Length; l++)
				{
					// Each entry in row 0 is raised with Math.Exp, so a fitted log coefficient of
					// 0.693 comes back as about 2.
					statistics[0][l] = Math.Exp((double)statistics[0][l]);
				}
				// In rows 2 to 4, every column from index 2 onward is overwritten with "#N/A"
				// text.
				for (int m = 2; m < 5; m++)
				{
					object[] statisticsRow = statistics[m];
					for (k = 2; k < statisticsRow.Length; k++)
					{
						statisticsRow[k] = "#N/A";
					}
				}
				return statistics;
			}
			return null;
		}

		/// <summary>
		/// Two arguments are turned into flat double arrays, and one or two numbers follow. Four
		/// arguments go to smethod_48 and three to smethod_49. An empty array argument returns
		/// null, and the first ErrorType from any conversion is returned.
		/// </summary>
		private object EvaluateWeightedStatistic(FormulaNode node, Cell cell)
		{
			object argument = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (argument == null)
			{
				return null;
			}
			object firstResult = ValueConverter.smethod_15(argument, cell, workbook.Settings.Date1904, b_0: true);
			if (firstResult is ErrorType)
			{
				return firstResult;
			}
			double[] first = (double[])firstResult;
			argument = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (argument == null)
			{
				return null;
			}
			object secondResult = ValueConverter.smethod_15(argument, cell, workbook.Settings.Date1904, b_0: true);
			if (secondResult is ErrorType)
			{
				return secondResult;
			}
			double[] second = (double[])secondResult;
			object thirdResult = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
			if (thirdResult is ErrorType)
			{
				return thirdResult;
			}
			double value = (double)thirdResult;
			if (node.GetChildren().Count > 3)
			{
				object fourthResult = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
				if (fourthResult is ErrorType)
				{
					return fourthResult;
				}
				double extra = (double)fourthResult;
				return StatisticsFunctions.smethod_48(first, second, value, extra);
			}
			return StatisticsFunctions.smethod_49(first, second, value);
		}

		/// <summary>
		/// Reads two samples, a tails count and a test type, and passes them to
		/// HypothesisTests.TTest. Tails and type are truncated to integers, so 2.9 tails counts as
		/// 2.
		/// </summary>
		private object EvaluateTestStatistic(FormulaNode node, Cell cell)
		{
			object argument = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (argument == null)
			{
				return null;
			}
			argument = ValueConverter.smethod_15(argument, cell, workbook.Settings.Date1904, b_0: true);
			if (argument is ErrorType)
			{
				return argument;
			}
			double[] first = (double[])argument;
			argument = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (argument == null)
			{
				return null;
			}
			argument = ValueConverter.smethod_15(argument, cell, workbook.Settings.Date1904, b_0: true);
			if (argument is ErrorType)
			{
				return argument;
			}
			double[] second = (double[])argument;
			object tailsValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), workbook.Settings.Date1904);
			if (tailsValue is ErrorType)
			{
				return tailsValue;
			}
			int tails = (int)App.Helpers.ValueConverter.ToDouble(tailsValue);
			// Only 1 or 2 tails and test types 1 to 3 are accepted, and anything else gives
			// ErrorType.Number. The type argument is evaluated only after the tails count passes.
			switch (tails)
			{
			default:
				return ErrorType.Number;
			case 1:
			case 2:
			{
				object typeValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), workbook.Settings.Date1904);
				if (typeValue is ErrorType)
				{
					return typeValue;
				}
				int testType = (int)App.Helpers.ValueConverter.ToDouble(typeValue);
				switch (testType)
				{
				default:
					return ErrorType.Number;
				case 1:
				case 2:
				case 3:
					return HypothesisTests.TTest(first, second, tails, testType);
				}
			}
			}
		}

		/// <summary>
		/// Evaluates the first argumentCount children, converts each with
		/// ValueConverter.smethod_13, and returns the first ErrorType. The first one or two results
		/// are then used as jagged double matrices by the branch chosen from the label. An unknown
		/// or null label returns null.
		/// </summary>
		private object EvaluateMatrixFunction(FormulaNode node, Cell cell, int argumentCount)
		{
			object[] arguments = new object[argumentCount];
			int i;
			for (i = 0; i < argumentCount; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(child, cell);
				value = ValueConverter.smethod_13(value, workbook.Settings.Date1904);
				if (value != null && value is ErrorType)
				{
					return value;
				}
				arguments[i] = value;
			}
			double[][] first = (double[][])arguments[0];
			double[][] second = null;
			if (argumentCount > 1)
			{
				second = (double[][])arguments[1];
			}
			string functionName;
			if ((functionName = node.GetLabel()) != null)
			{
				if (!(functionName == "CHITEST"))
				{
					if (!(functionName == "MDETERM"))
					{
						if (!(functionName == "MINVERSE"))
						{
							if (functionName == "MMULT")
							{
								if (first == null)
								{
									return ErrorType.Value;
								}
								// For matrix multiplication the first matrix must have as many
								// columns as the second has rows. For example, 2x3 by 3x4 is
								// accepted, while 2x3 by 2x3 gives ErrorType.Value.
								if (first[0].Length != second.Length)
								{
									return ErrorType.Value;
								}
								return ValueConverter.smethod_9(ArrayMath.smethod_6(first, second));
							}
						}
						else
						{
							return ValueConverter.smethod_9(ArrayMath.smethod_3(first));
						}
					}
					else
					{
						if (first == null)
						{
							return null;
						}
						// The determinant requires a square matrix, judged from the width of row
						// 0. A 2x3 input gives ErrorType.Value, and a null matrix returns null.
						if (first.Length != first[0].Length)
						{
							return ErrorType.Value;
						}
						return ArrayMath.smethod_12(first);
					}
				}
				else
				{
					return StatisticsFunctions.smethod_59(first, second);
				}
			}
			return null;
		}

		/// <summary>
		/// Fits known y against known x with ArrayMath.smethod_0 and returns either a column of
		/// coefficients or the full statistics array. Known x defaults to 1..n, and a single-row x
		/// whose length matches known y is reshaped with smethod_4.
		/// </summary>
		private object EvaluateTrendPrediction(FormulaNode node, Cell cell)
		{
			double[][] knownX = null;
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object argument = EvaluateNode(child, cell);
			if (argument == null)
			{
				return null;
			}
			if (argument is ErrorType)
			{
				return argument;
			}
			if (argument is Array)
			{
				double[][] source = ValueConverter.smethod_12(argument, workbook.Settings.Date1904);
				double[] row = source[0];
				int rowCount = source.Length;
				int columnCount = row.Length;
				double[] knownY = new double[rowCount * columnCount];
				int k;
				for (int i = 0; i < rowCount; i++)
				{
					row = source[i];
					for (int j = 0; j < columnCount; j++)
					{
						knownY[i * columnCount + j] = row[j];
					}
				}
				object knownXValue = null;
				if (node.GetChildren().Count > 1)
				{
					child = (FormulaNode)node.GetChildren()[1];
					knownXValue = EvaluateNode(child, cell);
					// An error in known x is returned before the flag argument is read. An error
					// or non-boolean in the fourth argument is ignored and leaves the flag false.
					if (knownXValue != null && knownXValue is ErrorType)
					{
						return knownXValue;
					}
				}
				bool fullStatistics = false;
				if (node.GetChildren().Count > 3)
				{
					child = (FormulaNode)node.GetChildren()[3];
					object flagValue = EvaluateNode(child, cell);
					if (flagValue != null && flagValue is bool)
					{
						fullStatistics = (bool)flagValue;
					}
				}
				if (knownXValue != null)
				{
					knownX = ValueConverter.smethod_12(knownXValue, workbook.Settings.Date1904);
				}
				if (knownX != null && knownX.Length != 0)
				{
					if (knownX.Length == 1 && knownX[0].Length == knownY.Length)
					{
						knownX = ArrayMath.smethod_4(knownX);
					}
					else if (knownX.Length != knownY.Length)
					{
						return ErrorType.Ref;
					}
				}
				else
				{
					knownX = new double[knownY.Length][];
					for (k = 0; k < knownY.Length; k++)
					{
						knownX[k] = new double[1];
						knownX[k][0] = k + 1;
					}
				}
				object[][] statistics = ArrayMath.smethod_0(knownY, knownX);
				// The result is reduced to coefficients only when a cell is present,
				// cell.method_40() is false, the flag is off, and the node is not the first
				// argument of an INDEX parent. In every other case, including a null cell, the
				// full array is returned.
				if (cell != null && !cell.method_40() && !fullStatistics && (node.GetParent() == null || !(node.GetParent().GetLabel() == "INDEX") || node.GetParent().GetChildren()[0] != (object)node))
				{
					object[] coefficients = statistics[0];
					statistics = new object[coefficients.Length][];
					// Each coefficient is given its own one-element row. For example, three
					// coefficients become a 3x1 array.
					for (int l = 0; l < coefficients.Length; l++)
					{
						statistics[l] = new object[] { coefficients[l] };
					}
					return statistics;
				}
				// Before the full array is returned, rows 2 to 4 from column 2 onward are filled
				// with "#N/A" text, as in EvaluateExponentialGrowth.
				for (int m = 2; m < 5; m++)
				{
					object[] statisticsRow = statistics[m];
					for (k = 2; k < statisticsRow.Length; k++)
					{
						statisticsRow[k] = "#N/A";
					}
				}
				return statistics;
			}
			return null;
		}

		/// <summary>
		/// A numeric jagged array goes to ArrayMath.smethod_4. Any other array is cast to
		/// object[][] for smethod_5. Values that are not arrays, including null and errors, are
		/// returned unchanged.
		/// </summary>
		private object EvaluateMatrixTranspose(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object argument = EvaluateNode(child, cell);
			if (argument is Array)
			{
				if (argument is double[][])
				{
					return ArrayMath.smethod_4((double[][])argument);
				}
				return ArrayMath.smethod_5((object[][])argument);
			}
			return argument;
		}
	}
}
