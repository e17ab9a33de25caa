/*
 * Evaluates a set of worksheet functions for the partial FormulaEvaluator: SINH and COSH, a
 * ranked-value lookup, SUBTOTAL, SUBSTITUTE, a label-dispatched statistics group, depreciation and
 * accrued-interest calls, and complex-number and HEX2* functions. Most methods read their
 * FormulaNode's children in order and evaluate each one with EvaluateNode against the current
 * cell. They return the first ErrorType they meet as the result, so errors travel as values rather
 * than exceptions. Arguments are coerced through ValueConverter using the workbook's Date1904
 * setting, and the calculation is handed to StatisticsFunctions, FinancialFunctions, MathFunctions
 * or EngineeringFunctions. Several methods choose their callee from node.GetLabel() and return
 * null for a label they do not handle.
 */
namespace App.Formulas2
{
	using Aspose.Cells;
	using App.Formatting.Tokens;
	using App.Layout;
	using App.Calculation;
	using ns49;
	using System;
	using System.Collections;

	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Evaluates the single argument, normalizes it, and applies Math.Sinh only when the
		/// normalized value is a double.
		/// </summary>
		private object Sinh(FormulaNode node, Cell cell)
		{
			// Any argument count other than one is a malformed formula, so it raises
			// CellsException instead of returning an error value.
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = EvaluateNode(argument, cell);
			value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
			// A value that does not normalize to a double, such as an ErrorType, is returned
			// unchanged, so an error in the argument becomes the result.
			if (value is double)
			{
				return Math.Sinh((double)value);
			}
			return value;
		}

		/// <summary>
		/// Follows the same steps as Sinh but applies Math.Cosh, with the same one-argument check
		/// and the same pass-through of non-double values.
		/// </summary>
		private object Cosh(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object value = EvaluateNode(argument, cell);
			value = ValueConverter.NormalizeValue(value, workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Cosh((double)value);
			}
			return value;
		}

		/// <summary>
		/// Returns the value at a requested position among the numbers in the first argument, with
		/// the position taken from the second argument. When truncateRank is true the position is
		/// truncated, and otherwise it is rounded up: a rank of 2.3 gives position 2 or 3. The same
		/// flag, inverted, is passed to TopValueBuffer.
		/// </summary>
		private object EvaluateRankedValue(FormulaNode node, Cell cell, bool truncateRank)
		{
			// A node with no children list skips this whole block and falls through to the
			// CellsException at the end.
			if (node.GetChildren() != null)
			{
				if (node.GetChildren().Count != 2)
				{
					throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
				}
				FormulaNode valuesNode = (FormulaNode)node.GetChildren()[0];
				object values = EvaluateNode(valuesNode, cell);
				if (values != null)
				{
					if (values is ErrorType)
					{
						return values;
					}
					// A range reference is expanded by EvaluateArea into cell values before any
					// position is chosen.
					if (values is SheetArea)
					{
						SheetArea area = (SheetArea)values;
						values = EvaluateArea(node, area, cell);
					}
				}
				FormulaNode rankNode = (FormulaNode)node.GetChildren()[1];
				object rank = EvaluateNode(rankNode, cell);
				if (rank != null && rank is ErrorType)
				{
					return rank;
				}
				if (values is object[][])
				{
					object[][] rows = (object[][])values;
					// When the first element is itself a SheetArea, the rows hold references
					// rather than values, so CollectArguments resolves them first.
					if (rows[0][0] is SheetArea)
					{
						rows = (object[][])CollectArguments(node, cell, rows);
					}
					if (rank is double)
					{
						int position = (truncateRank ? ((int)App.Helpers.ValueConverter.ToDouble(rank)) : ((int)Math.Ceiling(App.Helpers.ValueConverter.ToDouble(rank))));
						// A position below 1 yields #NUM!, for example a truncated rank of 0.7,
						// which becomes 0.
						if (position <= 0)
						{
							return ErrorType.Number;
						}
						object[] firstRow = rows[0];
						// The buffer is built from the position, and every double in the range is
						// fed into it. The result is read back at index position - 1, so position
						// 1 reads index 0.
						TopValueBuffer buffer = new TopValueBuffer(position, !truncateRank);
						for (int i = 0; i < rows.Length; i++)
						{
							if (rows[i] == null)
							{
								continue;
							}
							// Every row is scanned to the width of the first row, and null rows
							// are skipped.
							for (int j = 0; j < firstRow.Length; j++)
							{
								object item = rows[i][j];
								// Only doubles are collected. Text and booleans are ignored, while
								// the first ErrorType found is returned at once.
								if (item is double)
								{
									buffer.Add((double)item);
									continue;
								}
								if (item is ErrorType)
								{
									return item;
								}
							}
						}
						// If the buffer's int_1 is below the requested position, the position
						// cannot be filled and the result is #NUM!.
						if (buffer.int_1 < position)
						{
							return ErrorType.Number;
						}
						return buffer[position - 1];
					}
					// An array with a non-numeric rank, such as text, gives #VALUE! rather than
					// #NUM!.
					return ErrorType.Value;
				}
				// For a single value instead of an array, only a double can qualify, and only a
				// position that resolves to exactly 1 returns it. A rank of 0.5 resolves to 1 when
				// rounded up, but to 0, and so to #NUM!, when truncated.
				if (!(values is double))
				{
					return ErrorType.Number;
				}
				if (rank is double)
				{
					int position = (truncateRank ? ((int)App.Helpers.ValueConverter.ToDouble(rank)) : ((int)Math.Ceiling(App.Helpers.ValueConverter.ToDouble(rank))));
					if (position == 1)
					{
						return values;
					}
				}
				return ErrorType.Number;
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
		}

		/// <summary>
		/// Rows are 4-byte integers at offsets 0 and 4; columns are 2-byte values at offsets 8 and
		/// 10.
		/// </summary>
		internal void ReadAreaToken(byte[] token, int offset, out int startRow, out int startColumn, out int endRow, out int endColumn)
		{
			// BitConverter reads in the platform's byte order. Rows are signed 32-bit values, and
			// columns are unsigned 16-bit values in the range 0 to 65535.
			startRow = BitConverter.ToInt32(token, offset);
			endRow = BitConverter.ToInt32(token, offset + 4);
			startColumn = BitConverter.ToUInt16(token, offset + 8);
			endColumn = BitConverter.ToUInt16(token, offset + 10);
		}

		/// <summary>
		/// Evaluates SUBTOTAL. The first child selects the operation, and every later child is
		/// either a range on some worksheet or a direct value. Function numbers 2 and 3 only count
		/// values, and the rest gather doubles into dvalues and pass them to a StatisticsFunctions
		/// method at the end.
		/// </summary>
		private object EvaluateSubtotal(FormulaNode node, Cell cell)
		{
			FormulaNode functionNode = (FormulaNode)node.GetChildren()[0];
			object result = EvaluateNode(functionNode, cell);
			result = ValueConverter.NormalizeValue(result, workbook.Settings.Date1904);
			if (result is ErrorType)
			{
				return result;
			}
			// The selector is truncated toward zero, so 9.8 selects 9.
			int functionNumber = (int)App.Helpers.ValueConverter.ToDouble(result);
			bool skipHidden = false;
			// Numbers from 100 to 111 set skipHidden and are reduced mod 100: 109 becomes 9, and
			// 100 becomes 0, which reaches the final default and returns #VALUE!. Numbers from 12
			// to 99 fail the check below, and anything outside 1 to 111 returns #VALUE! at the
			// end.
			if (functionNumber <= 111 && functionNumber >= 1)
			{
				if (functionNumber >= 100)
				{
					skipHidden = true;
				}
				functionNumber %= 100;
				if (functionNumber > 11)
				{
					return ErrorType.Value;
				}
				// dvalues collects doubles for the aggregating operations, while count is used
				// only by function numbers 2 and 3.
				ArrayList dvalues = new ArrayList();
				int count = 0;
				for (int i = 1; i < node.GetChildren().Count; i++)
				{
					int startRow = 0;
					int endRow = 0;
					int startColumn = 0;
					int endColumn = 0;
					Worksheet worksheet = null;
					object argument = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
					if (argument != null)
					{
						// Only a SheetArea sets worksheet. It is looked up by the area's int_1
						// index, and the area's bounds become the scan limits.
						if (argument is SheetArea)
						{
							SheetArea area = (SheetArea)argument;
							worksheet = workbook.Worksheets[area.int_1];
							startRow = area.cellArea_0.StartRow;
							startColumn = area.cellArea_0.StartColumn;
							endRow = area.cellArea_0.EndRow;
							endColumn = area.cellArea_0.EndColumn;
						}
						// With no worksheet, the argument is a direct value or an array, handled
						// here before the loop moves to the next argument.
						if (worksheet == null)
						{
							if (argument is ErrorType)
							{
								return argument;
							}
							switch (functionNumber)
							{
							default:
								switch (Type.GetTypeCode(argument.GetType()))
								{
								case TypeCode.Double:
									dvalues.Add(argument);
									break;
								case TypeCode.DateTime:
									// DateTime values are turned into serial numbers under the
									// workbook's Date1904 setting, so they take part like any
									// number.
									dvalues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)argument, workbook.Settings.Date1904));
									break;
								default:
									if (argument is double[][])
									{
										double[][] matrix = (double[][])argument;
										// The column count is taken from the first matrix row and
										// used for every row. Null rows are skipped.
										int columnCount = matrix[0].Length;
										for (int row = 0; row < matrix.Length; row++)
										{
											if (matrix[row] == null)
											{
												continue;
											}
											for (int column = 0; column < columnCount; column++)
											{
												switch (functionNumber)
												{
												default:
													dvalues.Add(matrix[row][column]);
													break;
												// For a double[][] argument, function numbers 2 and
												// 3 count every element alike, because every element
												// is already a double.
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
									// An object[][] array is scanned as well. Inside it, number 2
									// counts only doubles and DateTimes, number 3 counts every
									// non-null item, and the first ErrorType ends the evaluation.
									if (!(argument is object[][]))
									{
										break;
									}
									object[][] items = (object[][])argument;
									foreach (object[] itemRow in items)
									{
										foreach (object item in itemRow)
										{
											if (item == null)
											{
												continue;
											}
											if (item is ErrorType)
											{
												return item;
											}
											switch (functionNumber)
											{
											default:
												switch (Type.GetTypeCode(item.GetType()))
												{
												case TypeCode.Double:
													dvalues.Add(item);
													break;
												case TypeCode.DateTime:
													dvalues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)item, workbook.Settings.Date1904));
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
									break;
								}
								break;
							// For a single direct value, number 2 counts it only when it is a
							// double or a DateTime.
							case 2:
								switch (Type.GetTypeCode(argument.GetType()))
								{
								case TypeCode.Double:
								case TypeCode.DateTime:
									count++;
									break;
								}
								break;
							// Number 3 counts any non-null direct value, text included.
							case 3:
								count++;
								break;
							}
							continue;
						}
						RowCollection rowCollection = worksheet.Cells.Rows;
						// Only rows present in the row collection between startRow and endRow are
						// enumerated, because isFull is false.
						IRowEnumerator rowEnumerator = rowCollection.Accessor.GetRowEnumerator(startRow, endRow, isFull: false);
						while (rowEnumerator.MoveNext())
						{
							Row row = rowEnumerator.imethod_1();
							// Hidden rows are dropped only for the 101 to 111 forms.
							if (skipHidden && row.IsHidden)
							{
								continue;
							}
							// A null enumerator means the row has nothing to read in the column
							// span.
							ICellEnumerator cellEnumerator = row.RowData.vmethod_10(startColumn, endColumn, arrayEntries: false);
							if (cellEnumerator == null)
							{
								continue;
							}
							while (true)
							{
								int column = cellEnumerator.MoveNext();
								if (column < 0)
								{
									break;
								}
								Cell rangeCell = new Cell(row, column);
								// When method_10 holds for a cell and its formula text contains
								// "SUBTOTAL(", the cell is skipped, so one subtotal is not counted
								// again inside another.
								if (rangeCell.method_10() && rangeCell.Formula.IndexOf("SUBTOTAL(") != -1)
								{
									continue;
								}
								// The cell's value is fetched first. For a cell where method_10
								// holds, imethod_3 is then called on the row enumerator.
								object cellValue = method_210(rangeCell);
								if (rangeCell.method_10())
								{
									rowEnumerator.imethod_3();
								}
								if (cellValue != null)
								{
									if (cellValue is ErrorType)
									{
										return cellValue;
									}
									switch (functionNumber)
									{
									default:
										switch (Type.GetTypeCode(cellValue.GetType()))
										{
										case TypeCode.Double:
											dvalues.Add(cellValue);
											break;
										case TypeCode.DateTime:
											dvalues.Add(CellsHelper.GetDoubleFromDateTime((DateTime)cellValue, workbook.Settings.Date1904));
											break;
										}
										break;
									case 2:
										switch (Type.GetTypeCode(cellValue.GetType()))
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
				// The counting operations return the count as a double and never reach the
				// statistics call.
				if (functionNumber == 2 || functionNumber == 3)
				{
					return (double)count;
				}
				// The boxed doubles are unboxed into an array, and the reduced function number
				// selects the StatisticsFunctions method.
				double[] numbers = (double[])dvalues.ToArray(typeof(double));
				switch (functionNumber)
				{
				case 1:
					return StatisticsFunctions.smethod_24(numbers);
				case 4:
					return StatisticsFunctions.smethod_26(numbers);
				case 5:
					return StatisticsFunctions.smethod_25(numbers);
				case 6:
					return StatisticsFunctions.smethod_27(numbers);
				case 7:
					return StatisticsFunctions.smethod_28(numbers);
				case 8:
					return StatisticsFunctions.smethod_30(numbers);
				case 9:
					return StatisticsFunctions.smethod_23(numbers);
				case 10:
					return StatisticsFunctions.smethod_29(numbers);
				case 11:
					return StatisticsFunctions.smethod_31(numbers);
				default:
					return ErrorType.Value;
				}
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Evaluates SUBSTITUTE. Each of the first three arguments is converted with
		/// GetStringValue, and any ErrorType is returned. An optional fourth argument picks which
		/// occurrence to replace.
		/// </summary>
		private object EvaluateSubstitute(FormulaNode node, Cell cell)
		{
			FormulaNode argument = (FormulaNode)node.GetChildren()[0];
			object result = EvaluateNode(argument, cell);
			result = ValueConverter.GetStringValue(result);
			if (result is ErrorType)
			{
				return result;
			}
			string value = result.ToString();
			argument = (FormulaNode)node.GetChildren()[1];
			result = EvaluateNode(argument, cell);
			result = ValueConverter.GetStringValue(result);
			if (result is ErrorType)
			{
				return result;
			}
			string oldValue = result.ToString();
			argument = (FormulaNode)node.GetChildren()[2];
			result = EvaluateNode(argument, cell);
			result = ValueConverter.GetStringValue(result);
			if (result is ErrorType)
			{
				return result;
			}
			string newValue = result.ToString();
			if (node.GetChildren().Count == 3)
			{
				// With three arguments, an empty search string returns the text unchanged.
				// String.Replace would throw on an empty oldValue.
				if (oldValue == "")
				{
					return value;
				}
				return value.Replace(oldValue, newValue);
			}
			argument = (FormulaNode)node.GetChildren()[3];
			result = EvaluateNode(argument, cell);
			// A boolean occurrence number is rejected with #VALUE! before numeric conversion.
			if (result != null && result is bool)
			{
				return ErrorType.Value;
			}
			result = ValueConverter.NormalizeValue(result, workbook.Settings.Date1904);
			if (result is ErrorType)
			{
				return result;
			}
			// The occurrence number is truncated, and values below 1 give #VALUE!.
			int instance = (int)App.Helpers.ValueConverter.ToDouble(result);
			if (instance <= 0)
			{
				return ErrorType.Value;
			}
			int position = 0;
			// Each pass finds the next match after the previous one. For "a-b-c" with "-" and
			// instance 2, the first match is at index 1, giving position 2, and the second is at
			// index 3, giving position 4. If fewer matches exist than the instance asks for, the
			// text is returned unchanged.
			for (int i = 0; i < instance; i++)
			{
				int index = value.IndexOf(oldValue, position);
				if (index == -1)
				{
					return value;
				}
				position = index + oldValue.Length;
			}
			// Position points just past the chosen match, so the text before the match, the new
			// text and the rest are joined. In the example this is "a-b" + "+" + "c", giving
			// "a-b+c".
			return value.Substring(0, position - oldValue.Length) + newValue + value.Substring(position);
		}

		/// <summary>
		/// Gathers numbers from every argument into one list, then computes the function chosen by
		/// the node label. The four option flags are passed straight to ValueConverter.smethod_17,
		/// which decides what each argument adds.
		/// </summary>
		private object EvaluateStatistic(FormulaNode node, Cell cell, bool option1, bool option2, bool option3, bool option4)
		{
			ArrayList numbers = new ArrayList();
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode argument = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(argument, cell);
				// smethod_17 appends to numbers and returns a value that is checked only for
				// ErrorType.
				value = ValueConverter.smethod_17(numbers, value, cell, option1, option2, option3, option4, workbook.Settings.Date1904, false);
				if (value != null && value is ErrorType)
				{
					return value;
				}
			}
			double[] dvalues = new double[numbers.Count];
			for (int j = 0; j < numbers.Count; j++)
			{
				// Each list entry is cast to double, so the list must hold only boxed doubles.
				dvalues[j] = (double)numbers[j];
			}
			switch (node.GetLabel())
			{
			case "AVEDEV":
				return StatisticsFunctions.smethod_55(dvalues);
			case "DEVSQ":
				return StatisticsFunctions.smethod_56(dvalues);
			case "HARMEAN":
				return StatisticsFunctions.smethod_61(dvalues);
			case "KURT":
				return StatisticsFunctions.smethod_43(dvalues);
			case "MULTINOMIAL":
			{
				// For MULTINOMIAL, each value is truncated to an int, so 2.9 counts as 2.
				int[] counts = new int[dvalues.Length];
				for (int k = 0; k < counts.Length; k++)
				{
					counts[k] = (int)dvalues[k];
				}
				return MathFunctions.smethod_6(counts);
			}
			case "SKEW":
				return StatisticsFunctions.smethod_44(dvalues);
			case "STDEVA":
				return StatisticsFunctions.smethod_28(dvalues);
			case "STDEVPA":
				return StatisticsFunctions.smethod_30(dvalues);
			case "SUMSQ":
				return MathFunctions.smethod_4(dvalues);
			case "VAR":
			// VAR and VARA share one callee, as do VARP and VARPA, so they get the same result for
			// the same collected numbers.
			case "VARA":
				return StatisticsFunctions.smethod_29(dvalues);
			case "VARP":
			case "VARPA":
				return StatisticsFunctions.smethod_31(dvalues);
			default:
				// A label not listed here gives null rather than an error.
				return null;
			}
		}

		/// <summary>
		/// Reads five numeric arguments, with null becoming 0, then an optional factor and switch
		/// flag. It passes them all to FinancialFunctions.VariableDepreciationTotal. The indexing
		/// assumes at least five children.
		/// </summary>
		private object EvaluateSecurityPrice(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[5];
			for (int i = 0; i < 5; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value == null)
				{
					arguments[i] = 0.0;
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				object number = ValueConverter.ToNumber(workbook, value, false, workbook.Settings);
				if (number is ErrorType)
				{
					return number;
				}
				arguments[i] = (double)number;
			}
			// The factor defaults to 2.0 when no sixth argument is given. When one is present it
			// comes from method_55 and is cast to double.
			double factor = 2.0;
			if (node.GetChildren().Count > 5)
			{
				object factorValue = method_55((FormulaNode)node.GetChildren()[5], cell);
				if (factorValue is ErrorType)
				{
					return factorValue;
				}
				factor = (double)factorValue;
			}
			bool noSwitch = false;
			if (node.GetChildren().Count > 6)
			{
				object switchValue = EvaluateNode((FormulaNode)node.GetChildren()[6], cell);
				// The seventh argument goes through smethod_20 and is cast to bool. Without it,
				// noSwitch stays false.
				switchValue = ValueConverter.smethod_20(switchValue, workbook.Settings.Date1904);
				if (switchValue is ErrorType)
				{
					return switchValue;
				}
				noSwitch = (bool)switchValue;
			}
			return FinancialFunctions.VariableDepreciationTotal(arguments[0], arguments[1], arguments[2], arguments[3], arguments[4], factor, noSwitch);
		}

		/// <summary>
		/// Converts every argument to a number and passes the first four, plus an optional fifth,
		/// to FinancialFunctions.FixedDecliningDepreciation. Arguments after the fifth are
		/// converted but not used.
		/// </summary>
		private object EvaluateDepreciationByPeriod(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[node.GetChildren().Count];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value == null)
				{
					arguments[i] = 0.0;
					// A null fifth argument is given 12 rather than 0, the same value used when
					// only four arguments exist.
					if (i == 4)
					{
						arguments[4] = 12.0;
					}
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				object number = ValueConverter.ToNumber(workbook, value, false, workbook.Settings);
				if (number is ErrorType)
				{
					return number;
				}
				arguments[i] = (double)number;
			}
			return FinancialFunctions.FixedDecliningDepreciation(arguments[0], arguments[1], arguments[2], arguments[3], (arguments.Length > 4) ? arguments[4] : 12.0);
		}

		/// <summary>
		/// Builds a complex-number string from two numeric parts, with null parts becoming 0, and
		/// an optional suffix text.
		/// </summary>
		private object EvaluateComplex(FormulaNode node, Cell cell)
		{
			double[] parts = new double[2];
			for (int i = 0; i < 2; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value == null)
				{
					parts[i] = 0.0;
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				object number = ValueConverter.ToNumber(workbook, value, false, workbook.Settings);
				if (number is ErrorType)
				{
					return number;
				}
				parts[i] = (double)number;
			}
			// The suffix stays "i" when there is no third argument or it evaluates to null.
			// Otherwise its ToString text is used as given.
			string suffix = "i";
			if (node.GetChildren().Count > 2)
			{
				object suffixValue = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				if (suffixValue != null)
				{
					if (suffixValue is ErrorType)
					{
						return suffixValue;
					}
					suffix = suffixValue.ToString();
				}
			}
			return EngineeringFunctions.smethod_0(parts[0], parts[1], suffix);
		}

		/// <summary>
		/// Converts the first argument to a number and takes the next two as unit texts, then calls
		/// EngineeringFunctions.smethod_2.
		/// </summary>
		private object EvaluateBase(FormulaNode node, Cell cell)
		{
			object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			value = ValueConverter.ToNumber(workbook, value, false, workbook.Settings);
			if (value is ErrorType)
			{
				return value;
			}
			double number = (double)value;
			value = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			if (value is ErrorType)
			{
				return value;
			}
			// A null unit becomes an empty string, leaving smethod_2 to decide what to return for
			// it.
			string fromUnit = (value == null) ? "" : value.ToString();
			value = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
			if (value is ErrorType)
			{
				return value;
			}
			string toUnit = (value == null) ? "" : value.ToString();
			return EngineeringFunctions.smethod_2(number, fromUnit, toUnit);
		}

		/// <summary>
		/// Converts every argument to a number, filling nulls with 0 or a label-specific 1000, and
		/// calls the FinancialFunctions method for ACCRINT or ACCRINTM.
		/// </summary>
		private object EvaluateAccruedInterest(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[node.GetChildren().Count];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value == null)
				{
					arguments[i] = 0.0;
					string functionName = node.GetLabel();
					if (functionName != null)
					{
						// A null fifth argument of ACCRINT, or a null fourth argument of ACCRINTM,
						// becomes 1000 instead of 0.
						if (!(functionName == "ACCRINT"))
						{
							if (functionName == "ACCRINTM" && i == 3)
							{
								arguments[i] = 1000.0;
							}
						}
						else if (i == 4)
						{
							arguments[i] = 1000.0;
						}
					}
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				object number = ValueConverter.ToNumber(workbook, value, false, workbook.Settings);
				if (number is ErrorType)
				{
					return number;
				}
				arguments[i] = (double)number;
			}
			string name = node.GetLabel();
			if (name != null)
			{
				if (!(name == "ACCRINT"))
				{
					if (name == "ACCRINTM")
					{
						// ACCRINTM reads its first two numbers as dates. Its fourth argument
						// defaults to 1000 and its fifth, truncated, defaults to 0.
						return FinancialFunctions.DiscountAmount(CellsHelper.GetDateTimeFromDouble(arguments[0], workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[1], workbook.Settings.Date1904), arguments[2], (arguments.Length > 3) ? arguments[3] : 1000.0, (arguments.Length > 4) ? ((int)arguments[4]) : 0);
					}
				}
				else
				{
					// ACCRINT reads three dates, two numbers and a truncated sixth argument, so it
					// needs at least six arguments. The seventh defaults to 0.
					return FinancialFunctions.OddFirstCouponInterest(CellsHelper.GetDateTimeFromDouble(arguments[0], workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[1], workbook.Settings.Date1904), CellsHelper.GetDateTimeFromDouble(arguments[2], workbook.Settings.Date1904), arguments[3], arguments[4], (int)arguments[5], (int)((arguments.Length > 6) ? arguments[6] : 0.0));
				}
			}
			// Any other label gives null.
			return null;
		}

		/// <summary>
		/// Collects values from at most maxArguments children into a list of strings, then joins
		/// them with the callee chosen by label: IMPRODUCT or IMSUM. Any other label gives null.
		/// </summary>
		private object EvaluateComplexAggregate(FormulaNode node, Cell cell, int maxArguments)
		{
			ArrayList numbers = new ArrayList();
			for (int i = 0; i < node.GetChildren().Count && i < maxArguments; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					// smethod_31 adds entries for each non-null value, and they are cast to string
					// below, so every entry must be a string.
					ValueConverter.smethod_31(numbers, value);
				}
			}
			string[] values = new string[numbers.Count];
			for (int j = 0; j < values.Length; j++)
			{
				values[j] = (string)numbers[j];
			}
			string functionName = node.GetLabel();
			if (functionName != null && functionName == "IMPRODUCT")
			{
				return EngineeringFunctions.smethod_11(values);
			}
			if (functionName != null && functionName == "IMSUM")
			{
				return EngineeringFunctions.smethod_7(values);
			}
			return null;
		}

		/// <summary>
		/// Passes text and errors through as they are. Any other result, such as a number, a
		/// boolean or null, becomes an empty string, so 5 gives "".
		/// </summary>
		private object EvaluateText(FormulaNode node, Cell cell)
		{
			object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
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
		/// Turns the first argumentCount children into text, with null becoming "", then calls the
		/// EngineeringFunctions method matching the label. IMDIV and IMSUB read texts[1], so they
		/// need argumentCount of at least 2.
		/// </summary>
		private object EvaluateEngineeringFunction(FormulaNode node, Cell cell, int argumentCount)
		{
			string[] texts = new string[argumentCount];
			for (int i = 0; i < argumentCount; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				if (value == null)
				{
					texts[i] = "";
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				texts[i] = value.ToString();
			}
			switch (node.GetLabel())
			{
			case "HEX2BIN":
			{
				// When a second argument exists, HEX2BIN and HEX2OCT evaluate it again as a number
				// for the places form. A null value gives 0 places, and the number is truncated,
				// so 3.7 gives 3.
				if (node.GetChildren().Count > 1)
				{
					object places = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
					if (places != null)
					{
						places = ValueConverter.ToNumber(workbook, places, false, workbook.Settings);
						if (places is ErrorType)
						{
							return places;
						}
					}
					else
					{
						places = 0.0;
					}
					return EngineeringFunctions.smethod_40(texts[0], (int)App.Helpers.ValueConverter.ToDouble(places));
				}
				return EngineeringFunctions.smethod_39(texts[0]);
			}
			case "HEX2DEC":
				return EngineeringFunctions.smethod_41(texts[0]);
			case "HEX2OCT":
			{
				if (node.GetChildren().Count > 1)
				{
					object places = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
					if (places != null)
					{
						places = ValueConverter.ToNumber(workbook, places, false, workbook.Settings);
						if (places is ErrorType)
						{
							return places;
						}
					}
					else
					{
						places = 0.0;
					}
					return EngineeringFunctions.smethod_43(texts[0], (int)App.Helpers.ValueConverter.ToDouble(places));
				}
				return EngineeringFunctions.smethod_42(texts[0]);
			}
			case "IMABS":
				return EngineeringFunctions.smethod_13(texts[0]);
			case "IMAGINARY":
				return EngineeringFunctions.smethod_10(texts[0]);
			case "IMARGUMENT":
				return EngineeringFunctions.smethod_22(texts[0]);
			case "IMCONJUGATE":
				return EngineeringFunctions.smethod_23(texts[0]);
			case "IMCOS":
				return EngineeringFunctions.smethod_19(texts[0]);
			case "IMDIV":
				return EngineeringFunctions.smethod_12(texts[0], texts[1]);
			case "IMEXP":
				return EngineeringFunctions.smethod_21(texts[0]);
			case "IMLN":
				return EngineeringFunctions.smethod_14(texts[0]);
			case "IMLOG10":
				return EngineeringFunctions.smethod_16(texts[0]);
			case "IMLOG2":
				return EngineeringFunctions.smethod_15(texts[0]);
			case "IMPOWER":
			{
				// The power argument is evaluated separately as a number. Null becomes 0, and the
				// result is cast to double.
				object power = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				if (power != null)
				{
					power = ValueConverter.ToNumber(workbook, power, false, workbook.Settings);
					if (power is ErrorType)
					{
						return power;
					}
				}
				else
				{
					power = 0.0;
				}
				return EngineeringFunctions.smethod_20(texts[0], (double)power);
			}
			case "IMREAL":
				return EngineeringFunctions.smethod_9(texts[0]);
			case "IMSIN":
				return EngineeringFunctions.smethod_18(texts[0]);
			case "IMSQRT":
				return EngineeringFunctions.smethod_17(texts[0]);
			case "IMSUB":
				return EngineeringFunctions.smethod_8(texts[0], texts[1]);
			default:
				// Labels not handled here give null.
				return null;
			}
		}
	}
}
