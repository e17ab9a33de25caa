/*
 * Evaluates a group of spreadsheet functions for the formula evaluator: AVERAGE and AVERAGEA,
 * trigonometric and hyperbolic functions, SUBTOTAL, SUBSTITUTE, several descriptive statistics,
 * depreciation and accrued interest, complex-number, unit and hex conversions. Each method takes a
 * function node and the cell being calculated, evaluates its child nodes through EvaluateNode, and
 * converts the results with ValueConverter. It then passes plain numbers or strings to
 * StatisticsFunctions, FinancialFunctions, EngineeringFunctions, MathFunctions or
 * AnnuityCalculator. In most methods an error value from an argument becomes the result at once,
 * so later arguments are not evaluated. The workbook's Date1904 setting governs every
 * date-to-serial conversion, and EvaluateAverage shares the averageDivisor field with the rest of
 * the evaluator.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Calculation;
using App.Formatting.Tokens;
using App.Layout;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Averages every numeric argument and array element. It keeps a running total and a count,
		/// and divides only once at the end, so the argument order does not change the result.
		/// </summary>
		private object EvaluateAverage(FormulaNode node, Cell cell)
		{
			// At least one argument is required, and a call with none is a formula error rather
			// than a #DIV/0 result.
			if (node.GetChildren().Count == 0)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			// Example: AVERAGE(2, 4, A1) where A1 holds text adds 2 and 4 and skips the text,
			// giving 6 / 2 = 3. AVERAGEA counts the text as 0, giving 6 / 3 = 2.
			double total = 0.0;
			int count = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = this.EvaluateNode(child, cell);
				if (value != null)
				{
					// Array arguments count numbers and dates, with dates turned into serial
					// numbers. Text and logicals inside the array are skipped by AVERAGE and counted
					// by AVERAGEA (TRUE 1, text 0); nulls are skipped, and an error value stops the
					// whole average.
					if (value is Array)
					{
						Array rows = (Array)value;
						for (int j = 0; j < rows.Length; j++)
						{
							Array row = (Array)rows.GetValue(j);
							if (row != null)
							{
								for (int k = 0; k < row.Length; k++)
								{
									// Only AVERAGEA normalises array items, and only non-null
									// ones, so plain AVERAGE sees array text and booleans
									// unchanged and the type switch below drops them.
									object item = node.GetLabel() == "AVERAGEA" && row.GetValue(k) != null ? ValueConverter.NormalizeValueTextAsZero(row.GetValue(k), this.Workbook.Settings.Date1904) : row.GetValue(k);
									if (item != null)
									{
										if (item is ErrorType)
										{
											return item;
										}
										// Any type other than double or DateTime falls through the
										// switch without touching total or count.
										switch (Type.GetTypeCode(item.GetType()))
										{
										case TypeCode.Double:
											total += (double)item;
											count++;
											break;
										case TypeCode.DateTime:
											total += CellsHelper.GetDoubleFromDateTime((DateTime)item, this.Workbook.Settings.Date1904);
											count++;
											break;
										}
									}
								}
							}
						}
					}
					else
					{
						if (value is ErrorType)
						{
							return value;
						}
						// A typed argument (an operator, or one of the listed first tokens) counts as
						// its number. A boolean or text from a cell is passed over by AVERAGE and
						// counted by AVERAGEA (TRUE 1, text 0).
						bool convertText = true;
						if (child.GetTokens() != null)
						{
							byte token = child.GetTokens()[0];
							if (child.Type == FormulaNodeType.const_2 || token == 11 || token == 23 || token == 29 || token == 33 || token == 34)
							{
								convertText = false;
							}
						}
						if (convertText && (value is bool || value is string))
						{
							if (node.GetLabel() != "AVERAGEA")
							{
								continue;
							}
							value = ValueConverter.NormalizeValueTextAsZero(value, this.Workbook.Settings.Date1904);
						}
						// After the text handling above, the value goes through ToNumber. Its
						// result may be an error, which is checked before the cast to double.
						value = ValueConverter.ToNumber(this.Workbook, value, convertText, this.Workbook.Settings);
						if (value is ErrorType)
						{
							return value;
						}
						total += (double)value;
						// A scalar argument adds one plus the current averageDivisor to the count.
						// For example, a divisor of 2 makes a single value weigh as three entries
						// in the denominator.
						count += this.averageDivisor + 1;
					}
					// The divisor is reset after every non-null argument, so it applies only to
					// the argument that was just evaluated.
					this.averageDivisor = 0;
				}
			}
			// If nothing was counted, for instance when every argument was text under AVERAGE, the
			// result is the #DIV/0 error and not 0.
			if (count == 0)
			{
				return ErrorType.Div;
			}
			total /= (double)count;
			this.averageDivisor = 0;
			return total;
		}

		/// <summary>
		/// Exactly one argument is accepted, and any other count throws. The argument is normalised
		/// first so that dates and similar values become doubles before the cosine is taken.
		/// </summary>
		private object EvaluateCosine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			// A value that is not a double after normalisation, such as an error, is returned
			// unchanged as the result.
			if (value is double)
			{
				return Math.Cos((double)value);
			}
			return value;
		}

		private object EvaluateSine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Sin((double)value);
			}
			return value;
		}

		/// <summary>
		/// Exactly one argument is accepted. Inputs outside [-1, 1] give the #NUM error, because
		/// Math.Acos would return NaN for them.
		/// </summary>
		private object EvaluateArcCosine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				// Example: 1.5 gives #NUM, while -1 gives Math.Acos(-1), which is pi.
				if (Math.Abs(number) > 1.0)
				{
					return ErrorType.Number;
				}
				return Math.Acos(number);
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// Same contract as the arc cosine: a single argument, a domain of [-1, 1], and #NUM
		/// outside that range, for example for 2.
		/// </summary>
		private object EvaluateArcSine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double)value;
				if (number > 1.0 || number < -1.0)
				{
					return ErrorType.Number;
				}
				return Math.Asin((double)value);
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// A single argument is normalised and passed to Math.Sinh. A non-double value passes
		/// through unchanged.
		/// </summary>
		private object EvaluateHyperbolicSine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Sinh((double)value);
			}
			return value;
		}

		private object EvaluateHyperbolicCosine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Cosh((double)value);
			}
			return value;
		}

		/// <summary>
		/// Needs exactly two arguments, otherwise it throws. The first may be a 2-D array and the
		/// second a scalar or array, and both are handed to AnnuityCalculator with the truncate
		/// flag. For two scalars, the result is the first value only when the second rounds to 1.
		/// </summary>
		private object EvaluateBinaryOperationWithMode(FormulaNode node, Cell cell, bool truncate)
		{
			if (node.GetChildren() != null && node.GetChildren().Count == 2)
			{
				FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
				object first = this.EvaluateNode(firstNode, cell);
				// The first argument is checked for an error before the second is evaluated, so an
				// error in the first wins and the second is never computed.
				if (first != null && first is ErrorType)
				{
					return first;
				}
				FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
				object second = this.EvaluateNode(secondNode, cell);
				if (second != null && second is ErrorType)
				{
					return second;
				}
				// For array input, any second argument that is neither a double nor a 2-D array
				// gives #VALUE.
				if (first is object[][])
				{
					object[][] values = (object[][])first;
					if (second is double)
					{
						return AnnuityCalculator.CalculateWithScalar(values, second, truncate);
					}
					if (second is object[][])
					{
						return AnnuityCalculator.CalculateWithArray(values, (object[][])second, truncate);
					}
					return ErrorType.Value;
				}
				else
				{
					// A non-double scalar first argument gives #NUM, and so does a non-double
					// second argument.
					if (!(first is double))
					{
						return ErrorType.Number;
					}
					if (second is double)
					{
						// When truncate is true the second value is cut toward zero, otherwise it
						// is rounded up. Example: 1.7 becomes 1 when truncating and returns the
						// first value, but becomes 2 with Math.Ceiling and gives #NUM. Likewise
						// 0.3 rounds up to 1 without truncation.
						int number = (int)(truncate ? App.Helpers.ValueConverter.ToDouble(second) : Math.Ceiling(App.Helpers.ValueConverter.ToDouble(second)));
						if (number == 1)
						{
							return first;
						}
					}
				}
				return ErrorType.Number;
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}

		/// <summary>
		/// The first argument selects the aggregate. Each further argument is gathered either as a
		/// scalar, an in-memory array, or a sheet range read cell by cell through CalculateCell.
		/// Codes 2 and 3 only count entries, while the other codes collect doubles for a
		/// StatisticsFunctions call.
		/// </summary>
		private object EvaluateSubtotal(FormulaNode node, Cell cell)
		{
			FormulaNode functionNode = (FormulaNode)node.GetChildren()[0];
			object result = this.EvaluateNode(functionNode, cell);
			result = ValueConverter.NormalizeValue(result, this.Workbook.Settings.Date1904);
			if (result is ErrorType)
			{
				return result;
			}
			// The function code is truncated toward zero, so 9.8 acts as 9.
			int function = (int)App.Helpers.ValueConverter.ToDouble(result);
			bool skipHidden = false;
			// Codes from 100 to 111 set skipHidden and are then reduced by the modulo below.
			// Example: 109 means SUM without hidden rows, 50 gives #VALUE, and 0 or a negative
			// code reaches the final #VALUE return.
			if (function <= 111 && function >= 1)
			{
				if (function >= 100)
				{
					skipHidden = true;
				}
				// Code 100 reduces to 0. It passes the greater-than-11 check, collects values, and
				// then hits the default case of the final switch, which returns #VALUE.
				function %= 100;
				if (function > 11)
				{
					return ErrorType.Value;
				}
				ArrayList values = new ArrayList();
				int count = 0;
				// The loop starts at 1 because child 0 was the function code.
				for (int i = 1; i < node.GetChildren().Count; i++)
				{
					int startRow = 0;
					int endRow = 0;
					int startColumn = 0;
					int endColumn = 0;
					Worksheet worksheet = null;
					object argument = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
					if (argument != null)
					{
						// A SheetArea argument sets worksheet and the area bounds, which sends it
						// to the range branch below instead of the scalar handling.
						if (argument is SheetArea)
						{
							SheetArea area = (SheetArea)argument;
							worksheet = this.Workbook.Worksheets[area.SheetIndex];
							startRow = area.Area.StartRow;
							startColumn = area.Area.StartColumn;
							endRow = area.Area.EndRow;
							endColumn = area.Area.EndColumn;
						}
						if (worksheet == null)
						{
							if (argument is ErrorType)
							{
								return argument;
							}
							// Non-range arguments: code 2 counts only numbers and dates, code 3
							// counts any non-null value, and every other code collects doubles,
							// with dates turned into serial numbers.
							switch (function)
							{
							default:
								switch (Type.GetTypeCode(argument.GetType()))
								{
								case TypeCode.Double:
									values.Add(argument);
									break;
								case TypeCode.DateTime:
									values.Add(CellsHelper.GetDoubleFromDateTime((DateTime)argument, this.Workbook.Settings.Date1904));
									break;
								default:
									// A numeric 2-D array adds each element for the collecting
									// codes. For codes 2 and 3 every element counts, since all of
									// them are doubles.
									if (argument is double[][])
									{
										double[][] numbers = (double[][])argument;
										// The column count comes from the first row and is used
										// for every non-null row.
										int columnCount = numbers[0].Length;
										for (int j = 0; j < numbers.Length; j++)
										{
											if (numbers[j] != null)
											{
												for (int k = 0; k < columnCount; k++)
												{
													switch (function)
													{
													default:
														values.Add(numbers[j][k]);
														break;
													case 2:
														count++;
														break;
													case 3:
														count++;
														break;
													}
												}
											}
										}
									}
									// Other array arguments are walked item by item here.
									else if (argument is Array)
									{
										Array rows = (Array)argument;
										for (int l = 0; l < rows.Length; l++)
										{
											Array row = (Array)rows.GetValue(l);
											if (row != null)
											{
												for (int m = 0; m < row.Length; m++)
												{
													object item = row.GetValue(m);
													if (item != null)
													{
														if (item is ErrorType)
														{
															return item;
														}
														switch (function)
														{
														default:
															switch (Type.GetTypeCode(item.GetType()))
															{
															case TypeCode.Double:
																values.Add(item);
																break;
															case TypeCode.DateTime:
																values.Add(CellsHelper.GetDoubleFromDateTime((DateTime)item, this.Workbook.Settings.Date1904));
																break;
															}
															break;
														case 2:
															switch (Type.GetTypeCode(item.GetType()))
															{
															case TypeCode.Double:
															case TypeCode.DateTime:
																count++;
																break;
															}
															break;
														case 3:
															count++;
															break;
														}
													}
												}
											}
										}
									}
									break;
								}
								break;
							// Code 2 counts a lone number or date argument, and ignores text and
							// booleans.
							case 2:
								switch (Type.GetTypeCode(argument.GetType()))
								{
								case TypeCode.Double:
								case TypeCode.DateTime:
									count++;
									break;
								}
								break;
							// Code 3 counts any non-null scalar, including text and booleans.
							case 3:
								count++;
								break;
							}
						}
						else
						{
							// Rows are walked from startRow to endRow through the row accessor.
							IRowEnumerator rowEnumerator = worksheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
							while (rowEnumerator.MoveNext())
							{
								Aspose.Cells.Row row = rowEnumerator.CurrentRow();
								// Hidden rows are skipped only for the 100-based codes. Column
								// visibility is not checked.
								if (!skipHidden || !row.IsHidden)
								{
									ICellEnumerator cellEnumerator = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
									if (cellEnumerator != null)
									{
										int column;
										while ((column = cellEnumerator.MoveNext()) >= 0)
										{
											Cell current = new Cell(row, column);
											// Cells whose formula text contains "SUBTOTAL(" are
											// left out, so totals already produced by another
											// SUBTOTAL in the range are not aggregated again.
											if (!current.IsFormula() || current.Formula.IndexOf("SUBTOTAL(") == -1)
											{
												result = this.CalculateCell(current);
												// Calculating a formula cell can run further
												// evaluation over the sheet, so the row enumerator
												// is resynchronised before it advances.
												if (current.IsFormula())
												{
													rowEnumerator.Resync();
												}
												if (result != null)
												{
													if (result is ErrorType)
													{
														return result;
													}
													switch (function)
													{
													default:
														switch (Type.GetTypeCode(result.GetType()))
														{
														case TypeCode.Double:
															values.Add(result);
															break;
														case TypeCode.DateTime:
															values.Add(CellsHelper.GetDoubleFromDateTime((DateTime)result, this.Workbook.Settings.Date1904));
															break;
														}
														break;
													case 2:
														switch (Type.GetTypeCode(result.GetType()))
														{
														case TypeCode.Double:
														case TypeCode.DateTime:
															count++;
															break;
														}
														break;
													case 3:
														count++;
														break;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// Codes 2 and 3 return their count. The other codes turn the collected values into
				// a double array, which may be empty, before dispatching.
				if (function != 2)
				{
					if (function == 3)
					{
						return (double)count;
					}
					double[] numbers = (double[])values.ToArray(typeof(double));
					switch (function)
					{
					case 1:
						return StatisticsFunctions.Average(numbers);
					// Only code 0, reached from 100, can arrive here, because 2 and 3 returned
					// earlier and 1 to 11 have their own cases.
					default:
						return ErrorType.Value;
					case 4:
						return StatisticsFunctions.Max(numbers);
					case 5:
						return StatisticsFunctions.Min(numbers);
					case 6:
						return StatisticsFunctions.Product(numbers);
					case 7:
						return StatisticsFunctions.StandardDeviation(numbers);
					case 8:
						return StatisticsFunctions.StandardDeviationPopulation(numbers);
					case 9:
						return StatisticsFunctions.Sum(numbers);
					case 10:
						return StatisticsFunctions.Variance(numbers);
					case 11:
						return StatisticsFunctions.VariancePopulation(numbers);
					}
				}
				return (double)count;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Needs at least three arguments: the text, the text to find, and its replacement, each
		/// converted to a string with errors returned. A fourth argument picks which single
		/// occurrence to replace, and without it every occurrence is replaced.
		/// </summary>
		private object EvaluateSubstitute(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			value = ValueConverter.GetStringValue(value);
			if (value is ErrorType)
			{
				return value;
			}
			string text = value.ToString();
			child = (FormulaNode)node.GetChildren()[1];
			value = this.EvaluateNode(child, cell);
			value = ValueConverter.GetStringValue(value);
			if (value is ErrorType)
			{
				return value;
			}
			string oldText = value.ToString();
			child = (FormulaNode)node.GetChildren()[2];
			value = this.EvaluateNode(child, cell);
			value = ValueConverter.GetStringValue(value);
			if (value is ErrorType)
			{
				return value;
			}
			string newText = value.ToString();
			// With three arguments, an empty search text returns the original text unchanged, so
			// no replacement happens.
			if (node.GetChildren().Count == 3)
			{
				if (oldText == "")
				{
					return text;
				}
				return text.Replace(oldText, newText);
			}
			child = (FormulaNode)node.GetChildren()[3];
			value = this.EvaluateNode(child, cell);
			// A boolean occurrence number is rejected with #VALUE before any numeric conversion.
			if (value != null && value is bool)
			{
				return ErrorType.Value;
			}
			value = ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			// The occurrence number is truncated, and zero or a negative value gives #VALUE.
			int instance = (int)App.Helpers.ValueConverter.ToDouble(value);
			if (instance <= 0)
			{
				return ErrorType.Value;
			}
			int position = 0;
			// Searches resume just past each match, so matches never overlap. If fewer matches
			// exist than requested, the text comes back unchanged.
			for (int i = 0; i < instance; i++)
			{
				int found = text.IndexOf(oldText, position);
				if (found == -1)
				{
					return text;
				}
				position = found + oldText.Length;
			}
			// Example: "a-b-c" with "-" replaced by "+" at occurrence 2 finds "-" at 1 and then at
			// 3, leaving position at 4. The result is "a-b" + "+" + "c", which is "a-b+c".
			return text.Substring(0, position - oldText.Length) + newText + text.Substring(position);
		}

		/// <summary>
		/// The caller's flags decide whether text, logicals, empty cells and hidden rows enter the
		/// sample. All arguments are first collected into one list of doubles, and the function
		/// label then chooses the statistic.
		/// </summary>
		private object EvaluateDescriptiveStatistic(FormulaNode node, Cell cell, bool includeText, bool includeLogical, bool includeEmpty, bool skipHidden)
		{
			ArrayList collected = new ArrayList();
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = ValueConverter.ToTypedNumber(this.EvaluateNode(child, cell), child, this.Workbook.Settings.Date1904);
				// CollectNumbers adds the accepted values to collected according to the include
				// and skip flags, and returns an error value if one was found, which stops the
				// evaluation.
				// Typed arguments came converted; a boolean or text still here came from a cell and
				// goes in as a range's value would (MULTINOMIAL converts it as a typed one).
				value = ValueConverter.CollectNumbers(collected, (value is bool || value is string) && node.GetLabel() != "MULTINOMIAL" ? new object[][] { new object[] { value } } : value, cell, includeText, includeLogical, includeEmpty, skipHidden, this.Workbook.Settings.Date1904, false);
				if (value != null && value is ErrorType)
				{
					return value;
				}
			}
			// The collected list holds only doubles at this point, so each entry is cast directly.
			double[] numbers = new double[collected.Count];
			for (int j = 0; j < collected.Count; j++)
			{
				numbers[j] = (double)collected[j];
			}
			switch (node.GetLabel())
			{
			case "AVEDEV":
				return StatisticsFunctions.AverageDeviation(numbers);
			case "DEVSQ":
				return StatisticsFunctions.SumOfSquaredDeviations(numbers);
			case "HARMEAN":
				return StatisticsFunctions.HarmonicMean(numbers);
			case "KURT":
				return StatisticsFunctions.Kurtosis(numbers);
			case "MULTINOMIAL":
			{
				// MULTINOMIAL truncates each value toward zero, so 2.9 is used as 2.
				int[] integers = new int[numbers.Length];
				for (int k = 0; k < integers.Length; k++)
				{
					integers[k] = (int)numbers[k];
				}
				return MathFunctions.Multinomial(integers);
			}
			case "SKEW":
				return StatisticsFunctions.Skewness(numbers);
			case "STDEVA":
				return StatisticsFunctions.StandardDeviation(numbers);
			case "STDEVPA":
				return StatisticsFunctions.StandardDeviationPopulation(numbers);
			case "SUMSQ":
				return MathFunctions.SumOfSquares(numbers);
			case "VAR":
			case "VARA":
				return StatisticsFunctions.Variance(numbers);
			case "VARP":
			case "VARPA":
				return StatisticsFunctions.VariancePopulation(numbers);
			// A label with no case here gives null.
			default:
				return null;
			}
		}

		/// <summary>
		/// Reads five numeric arguments, treating a null argument as 0. An optional factor and an
		/// optional boolean switch follow, and the result comes from
		/// FinancialFunctions.VariableDepreciationTotal. At least five children are expected.
		/// </summary>
		private object EvaluateCouponFinance(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[5];
			for (int i = 0; i < 5; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					object number = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
					if (number is ErrorType)
					{
						return number;
					}
					arguments[i] = (double)number;
				}
				else
				{
					arguments[i] = 0.0;
				}
			}
			// The factor defaults to 2 when the sixth argument is absent. When present, it goes
			// through ToNumberValue and an error is returned.
			double factor = 2.0;
			if (node.GetChildren().Count > 5)
			{
				object factorValue = this.ToNumberValue((FormulaNode)node.GetChildren()[5], cell);
				if (factorValue is ErrorType)
				{
					return factorValue;
				}
				factor = (double)factorValue;
			}
			// The switch defaults to false. A seventh argument is converted with ToBoolean, and an
			// error is returned.
			bool noSwitch = false;
			if (node.GetChildren().Count > 6)
			{
				object switchValue = this.EvaluateNode((FormulaNode)node.GetChildren()[6], cell);
				switchValue = ValueConverter.ToBoolean(switchValue, this.Workbook.Settings.Date1904);
				if (switchValue is ErrorType)
				{
					return switchValue;
				}
				noSwitch = (bool)switchValue;
			}
			return FinancialFunctions.VariableDepreciationTotal(arguments[0], arguments[1], arguments[2], arguments[3], arguments[4], factor, noSwitch);
		}

		/// <summary>
		/// Converts every argument to a number and passes the first five to
		/// FinancialFunctions.FixedDecliningDepreciation. At least four children are expected.
		/// </summary>
		private object EvaluateDepreciation(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[node.GetChildren().Count];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					object number = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
					if (number is ErrorType)
					{
						return number;
					}
					arguments[i] = (double)number;
				}
				else
				{
					arguments[i] = 0.0;
					// A null fifth argument counts as 12 rather than 0.
					if (i == 4)
					{
						arguments[4] = 12.0;
					}
				}
			}
			// When only four arguments are present, 12 is passed as the fifth. Example: arguments
			// (1000, 100, 5, 1) are passed with 12 as the fifth value.
			return FinancialFunctions.FixedDecliningDepreciation(arguments[0], arguments[1], arguments[2], arguments[3], (arguments.Length > 4) ? arguments[4] : 12.0);
		}

		/// <summary>
		/// Two numeric parts, each 0 when null, and an optional suffix are passed to
		/// EngineeringFunctions.Complex.
		/// </summary>
		private object EvaluateComplex(FormulaNode node, Cell cell)
		{
			double[] parts = new double[2];
			for (int i = 0; i < 2; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					object number = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
					if (number is ErrorType)
					{
						return number;
					}
					parts[i] = (double)number;
				}
				else
				{
					parts[i] = 0.0;
				}
			}
			// The suffix is "i" unless a non-null third argument is given. Its ToString is used as
			// is, without any check here.
			string suffix = "i";
			if (node.GetChildren().Count > 2)
			{
				object suffixValue = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				if (suffixValue != null)
				{
					if (suffixValue is ErrorType)
					{
						return suffixValue;
					}
					suffix = suffixValue.ToString();
				}
			}
			return EngineeringFunctions.Complex(parts[0], parts[1], suffix);
		}

		/// <summary>
		/// The first argument must convert to a number. The two unit arguments are used as their
		/// ToString text.
		/// </summary>
		private object EvaluateConvert(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			value = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
			if (value is ErrorType)
			{
				return value;
			}
			double number = (double)value;
			value = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (value is ErrorType)
			{
				return value;
			}
			// A null unit becomes an empty string, which is then given to ConvertUnit.
			string fromUnit = (value == null) ? "" : value.ToString();
			value = this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
			if (value is ErrorType)
			{
				return value;
			}
			string toUnit = (value == null) ? "" : value.ToString();
			return EngineeringFunctions.ConvertUnit(number, fromUnit, toUnit);
		}

		/// <summary>
		/// Handles ACCRINT and ACCRINTM. Every argument is converted to a number, with a null
		/// argument taken as 0 except for the par position, which defaults to 1000. The leading
		/// date arguments are turned from serial numbers into DateTime values using Date1904.
		/// </summary>
		private object EvaluateAccruedInterest(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[node.GetChildren().Count];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					object number = ValueConverter.ToNumber(this.Workbook, value, false, this.Workbook.Settings);
					if (number is ErrorType)
					{
						return number;
					}
					arguments[i] = (double)number;
				}
				else
				{
					arguments[i] = 0.0;
					// For null arguments, ACCRINT defaults position 4 to 1000, and ACCRINTM
					// defaults position 3 to 1000.
					string label;
					if ((label = node.GetLabel()) != null)
					{
						if (label == "ACCRINT")
						{
							if (i == 4)
							{
								arguments[i] = 1000.0;
							}
						}
						else if (label == "ACCRINTM")
						{
							if (i == 3)
							{
								arguments[i] = 1000.0;
							}
						}
					}
				}
			}
			string functionName;
			if ((functionName = node.GetLabel()) != null)
			{
				if (!(functionName == "ACCRINT"))
				{
					if (functionName == "ACCRINTM")
					{
						// ACCRINTM uses two dates and a rate. The par defaults to 1000 when there
						// are only three arguments, and the basis is truncated to int and defaults
						// to 0.
						return FinancialFunctions.DiscountAmount(CellsHelper.GetDateTimeFromDouble(arguments[0], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[1], this.Workbook.Settings.Date1904), arguments[2], (arguments.Length > 3) ? arguments[3] : 1000.0, (arguments.Length > 4) ? ((int)arguments[4]) : 0);
					}
				}
				else
				{
					// ACCRINT reads positions 4 and 5 without a length check, so at least six
					// arguments are expected. The basis at position 6 defaults to 0.
					double par = arguments[4];
					int frequency = (int)arguments[5];
					return FinancialFunctions.OddFirstCouponInterest(CellsHelper.GetDateTimeFromDouble(arguments[0], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[1], this.Workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[2], this.Workbook.Settings.Date1904), arguments[3], par, frequency, (int)((arguments.Length > 6) ? arguments[6] : 0.0));
				}
			}
			// Any other label, or a null label, gives null.
			return null;
		}

		/// <summary>
		/// Collects string forms of up to argumentCount arguments, skipping nulls and returning the
		/// first error. It then applies EngineeringFunctions.ImProduct or ImSum according to the
		/// label, and any other label gives null.
		/// </summary>
		private object EvaluateComplexAggregate(FormulaNode node, Cell cell, int argumentCount)
		{
			ArrayList collected = new ArrayList();
			// Extra arguments beyond argumentCount are ignored, and fewer are allowed.
			for (int i = 0; i < argumentCount && i < node.GetChildren().Count; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					ValueConverter.CollectStrings(collected, value);
				}
			}
			string[] numbers = new string[collected.Count];
			for (int j = 0; j < numbers.Length; j++)
			{
				numbers[j] = (string)collected[j];
			}
			string label;
			if ((label = node.GetLabel()) != null)
			{
				if (!(label == "IMPRODUCT"))
				{
					if (label == "IMSUM")
					{
						return EngineeringFunctions.ImSum(numbers);
					}
				}
				else
				{
					return EngineeringFunctions.ImProduct(numbers);
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first argument when it is text or an error. Numbers, booleans, null and
		/// anything else give an empty string.
		/// </summary>
		private object EvaluateText(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (value != null)
			{
				if (value is ErrorType)
				{
					return value;
				}
				if (value is string)
				{
					return value;
				}
			}
			return "";
		}

		/// <summary>
		/// Turns the first argumentCount arguments into strings, with null as "" and errors
		/// returned, then dispatches by label. It reads that many children without a bounds check,
		/// so argumentCount must not exceed the argument count.
		/// </summary>
		private object EvaluateEngineeringFunction(FormulaNode node, Cell cell, int argumentCount)
		{
			string[] arguments = new string[argumentCount];
			for (int i = 0; i < argumentCount; i++)
			{
				object value = this.EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					arguments[i] = value.ToString();
				}
				else
				{
					arguments[i] = "";
				}
			}
			string label;
			if ((label = node.GetLabel()) != null)
			{
				if (!(label == "HEX2BIN"))
				{
					if (!(label == "HEX2DEC"))
					{
						if (!(label == "HEX2OCT"))
						{
							if (label == "IMABS")
							{
								return EngineeringFunctions.ImAbs(arguments[0]);
							}
							if (label == "IMAGINARY")
							{
								return EngineeringFunctions.Imaginary(arguments[0]);
							}
							if (label == "IMARGUMENT")
							{
								return EngineeringFunctions.ImArgument(arguments[0]);
							}
							if (label == "IMCONJUGATE")
							{
								return EngineeringFunctions.ImConjugate(arguments[0]);
							}
							if (label == "IMCOS")
							{
								return EngineeringFunctions.ImCos(arguments[0]);
							}
							if (label == "IMDIV")
							{
								return EngineeringFunctions.ImDiv(arguments[0], arguments[1]);
							}
							if (label == "IMEXP")
							{
								return EngineeringFunctions.ImExp(arguments[0]);
							}
							if (label == "IMLN")
							{
								return EngineeringFunctions.ImLn(arguments[0]);
							}
							if (label == "IMLOG10")
							{
								return EngineeringFunctions.ImLog10(arguments[0]);
							}
							if (label == "IMLOG2")
							{
								return EngineeringFunctions.ImLog2(arguments[0]);
							}
							if (label == "IMPOWER")
							{
								// IMPOWER evaluates its second child again as a number, where null
								// becomes 0. The string form already held in arguments[1] is not
								// used.
								object power = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
								if (power != null)
								{
									power = ValueConverter.ToNumber(this.Workbook, power, false, this.Workbook.Settings);
									if (power is ErrorType)
									{
										return power;
									}
								}
								else
								{
									power = 0.0;
								}
								return EngineeringFunctions.ImPower(arguments[0], (double)power);
							}
							if (label == "IMREAL")
							{
								return EngineeringFunctions.ImReal(arguments[0]);
							}
							if (label == "IMSIN")
							{
								return EngineeringFunctions.ImSin(arguments[0]);
							}
							if (label == "IMSQRT")
							{
								return EngineeringFunctions.ImSqrt(arguments[0]);
							}
							if (label == "IMSUB")
							{
								return EngineeringFunctions.ImSub(arguments[0], arguments[1]);
							}
						}
						else
						{
							// The places argument is optional. A null value becomes 0, and the
							// number is truncated to int before HexToOctal is called, just as in
							// the HEX2BIN branch below.
							if (node.GetChildren().Count > 1)
							{
								object places = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
								if (places != null)
								{
									places = ValueConverter.ToNumber(this.Workbook, places, false, this.Workbook.Settings);
									if (places is ErrorType)
									{
										return places;
									}
								}
								else
								{
									places = 0.0;
								}
								return EngineeringFunctions.HexToOctal(arguments[0], (int)App.Helpers.ValueConverter.ToDouble(places));
							}
							return EngineeringFunctions.HexToOctal(arguments[0]);
						}
					}
					else
					{
						return EngineeringFunctions.HexToDecimal(arguments[0]);
					}
				}
				else
				{
					if (node.GetChildren().Count > 1)
					{
						object places = this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
						if (places != null)
						{
							places = ValueConverter.ToNumber(this.Workbook, places, false, this.Workbook.Settings);
							if (places is ErrorType)
							{
								return places;
							}
						}
						else
						{
							places = 0.0;
						}
						return EngineeringFunctions.HexToBinary(arguments[0], (int)App.Helpers.ValueConverter.ToDouble(places));
					}
					return EngineeringFunctions.HexToBinary(arguments[0]);
				}
			}
			// A label matched by no branch, or a null label, gives null.
			return null;
		}
	}
}
