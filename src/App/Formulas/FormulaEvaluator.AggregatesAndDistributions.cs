/*
 * Evaluates a group of spreadsheet functions over a parsed formula tree. Each method takes a
 * FormulaNode and the Cell being calculated, evaluates the node's children through EvaluateNode
 * and converts the results with ValueConverter. It then either computes the answer inline or hands
 * arrays of doubles, parsed criteria or scalars to helpers such as ArrayMath, StatisticsFunctions,
 * CriteriaEvaluator and FinancialMath. An ErrorType met in an argument is usually returned as the
 * result rather than wrapped, and dates become serial numbers under the workbook's Date1904
 * setting. SumValues forces the cell's array-formula flag on while its arguments evaluate and
 * restores it before returning.
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;
using App.Web;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Takes the known y values from the first argument as a number matrix flattened row by row
		/// and replaces each with its natural log. It fits a line against the known x values
		/// through ArrayMath.FitLineCoefficients and returns exp(coefficients[0]·x +
		/// coefficients[1]) for each new x, as a jagged object array shaped like the new x matrix.
		/// A null or non-array first argument gives null rather than an error.
		/// </summary>
		private object GrowthTrend(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value = EvaluateNode(child, cell);
			if (value == null)
			{
				return null;
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (!(value is Array))
			{
				return null;
			}
			// Only the first row's length sets the column count, so rows are taken to be equal in
			// width; a 2×3 range becomes six values in reading order.
			double[][] knownRows = ValueConverter.ToNumberMatrix(value, Workbook.Settings.Date1904);
			double[] row = knownRows[0];
			int rowCount = knownRows.Length;
			int columnCount = row.Length;
			double[] knownY = new double[rowCount * columnCount];
			for (int i = 0; i < rowCount; i++)
			{
				row = knownRows[i];
				for (int j = 0; j < columnCount; j++)
				{
					knownY[i * columnCount + j] = row[j];
				}
			}
			// The second argument, known x, is optional; an error from it is returned at once, but
			// its conversion to numbers waits until the remaining arguments have been read.
			object knownXValue = null;
			if (node.GetChildren().Count > 1)
			{
				child = (FormulaNode)node.GetChildren()[1];
				knownXValue = EvaluateNode(child, cell);
				if (knownXValue != null && knownXValue is ErrorType)
				{
					return knownXValue;
				}
			}
			double[][] newX = null;
			if (node.GetChildren().Count > 2)
			{
				child = (FormulaNode)node.GetChildren()[2];
				object newXValue = EvaluateNode(child, cell);
				if (newXValue != null && newXValue is ErrorType)
				{
					return newXValue;
				}
				newX = ValueConverter.ToNumberMatrix(newXValue, Workbook.Settings.Date1904);
			}
			// Only a boolean fourth argument changes the constant flag; a number or text there
			// leaves it true.
			bool useConstant = true;
			if (node.GetChildren().Count > 3)
			{
				child = (FormulaNode)node.GetChildren()[3];
				object constantValue = EvaluateNode(child, cell);
				if (constantValue != null && constantValue is bool)
				{
					useConstant = (bool)constantValue;
				}
			}
			double[][] knownXRows = null;
			if (knownXValue != null)
			{
				knownXRows = ValueConverter.ToNumberMatrix(knownXValue, Workbook.Settings.Date1904);
			}
			double[] knownX = null;
			if (knownXRows != null && knownXRows.Length != 0)
			{
				// A single column whose height matches the count of y values is turned into one
				// row, so a 3×1 x range against three y values becomes {x1, x2, x3}. After this
				// step only the first row of known x is used.
				if (knownXRows.Length == knownY.Length && knownXRows[0].Length == 1)
				{
					knownXRows = ArrayMath.TransposeMatrix(knownXRows);
				}
				knownX = knownXRows[0];
				if (knownX == null || knownX.Length == 0)
				{
					knownX = new double[knownY.Length];
					for (int k = 0; k < knownY.Length; k++)
					{
						knownX[k] = (double)(k + 1);
					}
				}
			}
			else
			{
				// Without known x the defaults are 1, 2, 3 and so on, one per y value.
				knownX = new double[knownY.Length];
				for (int l = 0; l < knownY.Length; l++)
				{
					knownX[l] = (double)(l + 1);
				}
			}
			// Mismatched lengths give a Ref error, for example three y values against a two-column
			// x row.
			if (knownX.Length != knownY.Length)
			{
				return ErrorType.Ref;
			}
			// Every y value must be strictly positive because its logarithm is taken; zero,
			// negatives and NaN give a Number error. The logs overwrite the values in place, so
			// knownY holds ln y from here on.
			for (int m = 0; m < knownY.Length; m++)
			{
				if (!(knownY[m] > 0))
				{
					return ErrorType.Number;
				}
				knownY[m] = Math.Log(knownY[m]);
			}
			// Worked example: y = 2, 4, 8 against default x = 1, 2, 3 give logs ln2, 2·ln2, 3·ln2;
			// if the fit yields 0.693 for coefficients[0] and 0 for coefficients[1], then x = 4
			// gives exp(4·0.693) = 16.
			double[] coefficients = ArrayMath.FitLineCoefficients(knownY, knownX, useConstant);
			// Without new x the known x matrix is reused, the transposed one when that step
			// applied, and failing that a default 1..n row, so the result then has one value per
			// known y.
			if (newX == null)
			{
				newX = knownXRows;
				if (newX == null)
				{
					newX = new double[1][];
					newX[0] = new double[knownY.Length];
					for (int n = 0; n < knownY.Length; n++)
					{
						newX[0][n] = (double)(n + 1);
					}
				}
			}
			// Each output row takes the width of the matching new x row, so ragged input gives
			// ragged output.
			object[][] result = new object[newX.Length][];
			for (int o = 0; o < newX.Length; o++)
			{
				if (newX != null && newX.Length != 0)
				{
					result[o] = new object[newX[o].Length];
					for (int p = 0; p < newX[o].Length; p++)
					{
						result[o][p] = Math.Exp(coefficients[0] * newX[o][p] + coefficients[1]);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// With one argument, sums every number, date serial and TRUE found in its array result.
		/// With several, it turns each argument into a matrix of doubles, checks that their row
		/// counts agree and passes them to ArrayMath.SumProduct.
		/// </summary>
		private object SumValues(FormulaNode node, Cell cell)
		{
			// The array-formula flag is saved before it is forced on, so the arguments evaluate as
			// whole arrays. It is put back on every return path, error returns included. The null
			// check here does not cover the next line, which dereferences the cell.
			bool previousState = (cell == null ? false : cell.IsCalculatedAsArray());
			cell.GetFormulaData().SetInArray(true);
			double[][][] matrices = new double[node.GetChildren().Count][][];
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell);
				// The single-argument case returns from inside the loop on its first pass,
				// restoring the flag first. In an object[][] text and other types add nothing, a
				// double[][] is summed directly, and any other value, errors and scalars included,
				// is returned as it is.
				if (node.GetChildren().Count == 1)
				{
					cell.GetFormulaData().SetInArray(previousState);
					if (value is object[][])
					{
						object[][] rows = (object[][])value;
						double sum = 0;
						for (int j = 0; j < rows.Length; j++)
						{
							object[] row = rows[j];
							if (row != null)
							{
								for (int k = 0; k < row.Length; k++)
								{
									if (row[k] != null)
									{
										object item = row[k];
										switch (Type.GetTypeCode(item.GetType()))
										{
											case TypeCode.DateTime:
											{
												sum += CellsHelper.GetDoubleFromDateTime((DateTime)item, Workbook.Settings.Date1904);
												break;
											}
											case TypeCode.Boolean:
											{
												if ((bool)item)
												{
													sum++;
												}
												break;
											}
											case TypeCode.Double:
											{
												sum += (double)item;
												break;
											}
											default:
											{
												break;
											}
										}
									}
								}
							}
						}
						return sum;
					}
					if (!(value is double[][]))
					{
						return value;
					}
					double[][] numberRows = (double[][])value;
					double total = 0;
					for (int l = 0; l < numberRows.Length; l++)
					{
						double[] numberRow = numberRows[l];
						if (numberRow != null)
						{
							for (int m = 0; m < numberRow.Length; m++)
							{
								total += numberRow[m];
							}
						}
					}
					return total;
				}
				// A flat array becomes a one-row matrix, and the cast requires it to be a double[]
				// already. A nested array becomes one matrix row per inner array: empty cells,
				// text and other types count 0, TRUE counts 1, dates become serial numbers, and
				// the first error found ends the whole evaluation.
				if (value is Array)
				{
					Array array = (Array)value;
					object first = array.GetValue(0);
					if (!(first is Array))
					{
						matrices[i] = new double[1][];
						matrices[i][0] = (double[])array;
					}
					else
					{
						Array rowArray = (Array)first;
						matrices[i] = new double[array.Length][];
						for (int n = 0; n < array.Length; n++)
						{
							matrices[i][n] = new double[rowArray.Length];
							rowArray = (Array)array.GetValue(n);
							for (int o = 0; o < rowArray.Length; o++)
							{
								object element = rowArray.GetValue(o);
								if (element == null)
								{
									matrices[i][n][o] = 0;
								}
								else
								{
									if (element is ErrorType)
									{
										cell.GetFormulaData().SetInArray(previousState);
										return element;
									}
									switch (Type.GetTypeCode(element.GetType()))
									{
										case TypeCode.DateTime:
										{
											matrices[i][n][o] = CellsHelper.GetDoubleFromDateTime((DateTime)element, Workbook.Settings.Date1904);
											break;
										}
										case TypeCode.Boolean:
										{
											if ((bool)element)
											{
												matrices[i][n][o] = 1;
												break;
											}
											else
											{
												matrices[i][n][o] = 0;
												break;
											}
										}
										case TypeCode.Double:
										{
											matrices[i][n][o] = (double)element;
											break;
										}
										default:
										{
											matrices[i][n][o] = 0;
											break;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// A scalar argument must be a double and becomes a 1×1 matrix; a text or
					// boolean scalar gives a Value error.
					if (value is ErrorType)
					{
						cell.GetFormulaData().SetInArray(previousState);
						return value;
					}
					if (!(value is double))
					{
						cell.GetFormulaData().SetInArray(previousState);
						return ErrorType.Value;
					}
					matrices[i] = new double[1][];
					double[][] matrix = matrices[i];
					double[] single = new double[1];
					single[0] = (double)value;
					matrix[0] = single;
				}
			}
			cell.GetFormulaData().SetInArray(previousState);
			// Only row counts are compared, each against the first matrix; column widths are not
			// checked here. A 3×2 and a 3×1 argument pass, while a 3×1 and a 2×1 argument give a
			// Value error.
			int expectedRows = -1;
			for (int q = 0; q < matrices.Length; q++)
			{
				double[][] current = matrices[q];
				if (q == 0)
				{
					expectedRows = current.Length;
				}
				else if (expectedRows != current.Length)
				{
					return ErrorType.Value;
				}
			}
			return ArrayMath.SumProduct(matrices);
		}

		/// <summary>
		/// Collects numbers from the first two arguments through CollectNumbers with the same flags
		/// for both and returns null if either gives null. Otherwise it returns
		/// StatisticsFunctions.Frequency of the two arrays, shaped as a column by
		/// ValueConverter.ToColumnArray; the out flag from Frequency is not read.
		/// </summary>
		private object LeastSquaresFit(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			double[] knownY = CollectNumbers(child, cell, true, true, true, true, Workbook.Settings.Date1904, true);
			if (knownY == null)
			{
				return null;
			}
			child = (FormulaNode)node.GetChildren()[1];
			double[] knownX = CollectNumbers(child, cell, true, true, true, true, Workbook.Settings.Date1904, true);
			if (knownX == null)
			{
				return null;
			}
			bool flag = false;
			return ValueConverter.ToColumnArray(StatisticsFunctions.Frequency(knownY, knownX, out flag));
		}

		/// <summary>
		/// Multiplies every accepted number into one running product, counts them, and returns the
		/// count-th root of the product. For arguments 2 and 8 the product is 16 and the count 2,
		/// giving 16^(1/2) = 4.
		/// </summary>
		private object GeometricMean(FormulaNode node, Cell cell)
		{
			double product = 1;
			double count = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object value = ValueConverter.ToTypedNumber(EvaluateNode(child, cell), child, Workbook.Settings.Date1904);
				if (value is bool || value is string)
				{
					// Typed arguments came converted; a boolean or text from a cell is passed over.
					continue;
				}
				if (!(value is Array))
				{
					if (value == null)
					{
						// An empty scalar argument counts as 0, and any zero is a number error at
						// once. Negative values, and NaN, which fails the >= 0 test, are number
						// errors.
						value = 0d;
					}
					else
					{
						value = ValueConverter.ToNumber(Workbook, value, false, Workbook.Settings);
					}
					if (value is ErrorType)
					{
						return value;
					}
					else if ((double)value == 0)
					{
						return ErrorType.Number;
					}
					else if (!((double)value >= 0))
					{
						return ErrorType.Number;
					}
					else
					{
						product *= (double)value;
						count++;
					}
				}
				else
				{
					// Array arguments go through ValueConverter.CollectNumbersInto, which fills
					// the list with doubles and can hand back an error that is returned at once.
					ArrayList numbers = new ArrayList();
					value = ValueConverter.CollectNumbersInto(numbers, value, cell, false, false, false, false, Workbook.Settings.Date1904, false);
					if (value is ErrorType)
					{
						return value;
					}
					for (int j = 0; j < numbers.Count; j++)
					{
						// Array members get the same zero and sign checks as scalar arguments.
						if (!((double)numbers[j] > 0))
						{
							return ErrorType.Number;
						}
						product *= (double)numbers[j];
					}
					// count is a double, so the exponent 1 / count at the end is floating-point
					// division rather than integer division.
					count = count + (double)numbers.Count;
				}
			}
			// Finding no numbers at all, for example only text or boolean cell values, gives a
			// Number error instead of a zero-count root.
			if (count == 0)
			{
				return ErrorType.Number;
			}
			return Math.Pow(product, 1 / count);
		}

		/// <summary>
		/// Evaluates x from the first argument, with an empty value counting as 0. It pairs the
		/// second and third arguments through ValueConverter.ToProbabilityPairs and passes x and
		/// the two resulting double arrays to StatisticsFunctions.Forecast.
		/// </summary>
		private object ProbabilityDistribution(FormulaNode node, Cell cell)
		{
			object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			object x = ValueConverter.NormalizeValue(value, Workbook.Settings.Date1904);
			if (x == null)
			{
				x = 0d;
			}
			else if (x is ErrorType)
			{
				return x;
			}
			object values = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			object probabilities = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
			// The pair helper returns either an error or an object[] holding two double[] values,
			// which the casts below rely on.
			object pairs = ValueConverter.ToProbabilityPairs(values, probabilities, Workbook.Settings);
			if (pairs is ErrorType)
			{
				return pairs;
			}
			object[] arrays = (object[])pairs;
			return StatisticsFunctions.Forecast((double)x, (double[])arrays[0], (double[])arrays[1]);
		}

		/// <summary>
		/// Accumulates count, sum and sum of squares over scalar doubles and over doubles inside
		/// nested arrays, then applies sqrt((n·Σx² − (Σx)²) / n / (n − 1)). Members of an outer
		/// array that are not themselves arrays are skipped, and so is any non-double inside a row.
		/// </summary>
		private object SampleStandardDeviation(FormulaNode node, Cell cell)
		{
			double deviation = 0;
			double sumOfSquares = 0;
			double sum = 0;
			int count = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = ValueConverter.ToTypedNumber(EvaluateNode((FormulaNode)node.GetChildren()[i], cell), (FormulaNode)node.GetChildren()[i], Workbook.Settings.Date1904);
				if (value is ErrorType)
				{
					return value;
				}
				if (value is double)
				{
					double number = (double)value;
					sum += number;
					sumOfSquares += number * number;
					count++;
				}
				else if (value is Array)
				{
					Array array = (Array)value;
					IEnumerator enumerator = array.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is Array)
						{
							Array row = (Array)current;
							IEnumerator rowEnumerator = row.GetEnumerator();
							while (rowEnumerator.MoveNext())
							{
								object item = rowEnumerator.Current;
								if (item is double)
								{
									double element = (double)item;
									sum += element;
									sumOfSquares += element * element;
									count++;
								}
							}
						}
					}
				}
			}
			// Fewer than two numbers gives a Div error because n − 1 would be zero.
			if (count < 2)
			{
				return ErrorType.Div;
			}
			// Example: 2, 4, 4, 4, 5, 5, 7, 9 give n = 8, Σx = 40 and Σx² = 232, so (1856 − 1600)
			// / 8 / 7 ≈ 4.571 and the result is about 2.138.
			deviation = Math.Sqrt(((double)count * sumOfSquares - sum * sum) / (double)count / (double)(count - 1));
			return deviation;
		}

		/// <summary>
		/// Uses the same accumulation as the sample version but divides by n twice, so a single
		/// number is enough.
		/// </summary>
		private object PopulationStandardDeviation(FormulaNode node, Cell cell)
		{
			double deviation = 0;
			double sumOfSquares = 0;
			double sum = 0;
			int count = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				object value = ValueConverter.ToTypedNumber(EvaluateNode((FormulaNode)node.GetChildren()[i], cell), (FormulaNode)node.GetChildren()[i], Workbook.Settings.Date1904);
				if (value is ErrorType)
				{
					return value;
				}
				if (value is double)
				{
					double number = (double)value;
					sum += number;
					sumOfSquares += number * number;
					count++;
				}
				else if (value is Array)
				{
					Array array = (Array)value;
					IEnumerator enumerator = array.GetEnumerator();
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is Array)
						{
							Array row = (Array)current;
							IEnumerator rowEnumerator = row.GetEnumerator();
							while (rowEnumerator.MoveNext())
							{
								object item = rowEnumerator.Current;
								if (item is double)
								{
									double element = (double)item;
									sum += element;
									sumOfSquares += element * element;
									count++;
								}
							}
						}
					}
				}
			}
			// No numbers gives a Div error; a single number gives 0.
			if (count < 1)
			{
				return ErrorType.Div;
			}
			// With the same eight values as above, 256 / 8 / 8 = 4 and the result is 2.
			deviation = Math.Sqrt(((double)count * sumOfSquares - sum * sum) / (double)count / (double)count);
			return deviation;
		}

		/// <summary>
		/// Adds up every argument after converting each value with ValueConverter.ToNumber, whose
		/// third argument carries the literal flag. An object[][] is walked cell by cell with the
		/// same flag, and empty cells add nothing. The first error ends the sum, whether it comes
		/// from an argument, an element or a conversion.
		/// </summary>
		private object SumVisible(FormulaNode node, Cell cell)
		{
			double sum = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				// Values typed as literals and operator results, marked by the node type or their
				// leading token, convert: a typed boolean counts 1 or 0. Other arguments come from
				// references (OFFSET among them), whose booleans and text SUM passes over.
				bool isLiteral = true;
				FormulaNode item = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(item, cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					// Nodes without tokens keep the literal flag true.
					if (item.GetTokens() != null)
					{
						FormulaNodeType type = item.Type;
						if (type == FormulaNodeType.const_2)
						{
							isLiteral = false;
						}
						else
						{
							// Only the node's first token is inspected. The first group of listed
							// values clears the flag, and for the second group only a node
							// labelled OFFSET keeps it.
							byte token = item.GetTokens()[0];
							switch (token)
							{
								case 11:
								case 23:
								case 29:
								{
									isLiteral = false;
									break;
								}
								case 33:
								case 34:
								{
									string label = item.GetLabel();
									if (label != null && label == "OFFSET")
									{
										break;
									}
									isLiteral = false;
									break;
								}
								default:
								{
									break;
								}
							}
						}
					}
					if (!(value is object[][]))
					{
						value = ValueConverter.ToNumber(Workbook, value, isLiteral, Workbook.Settings);
						if (value is ErrorType)
						{
							return value;
						}
						else
						{
							sum = sum + (double)value;
						}
					}
					else
					{
						object[][] rows = (object[][])value;
						for (int j = 0; j < rows.Length; j++)
						{
							object[] row = rows[j];
							if (row != null)
							{
								for (int k = 0; k < row.Length; k++)
								{
									if (row[k] != null)
									{
										if (row[k] is ErrorType)
										{
											return row[k];
										}
										object number = ValueConverter.ToNumber(Workbook, row[k], isLiteral, Workbook.Settings);
										if (number is ErrorType)
										{
											return number;
										}
										else
										{
											sum = sum + (double)number;
										}
									}
								}
							}
						}
					}
				}
			}
			return sum;
		}

		/// <summary>
		/// Serves the single-criterion functions by label: mode 0 for SUMIF, 1 for AVERAGEIF and 2
		/// for COUNTIF, passed on to CriteriaEvaluator; any other label keeps mode 0. The first
		/// child is the range tested, and the optional third child is the range whose values are
		/// aggregated, defaulting to the tested range.
		/// </summary>
		private object ConditionalAggregate(FormulaNode node, Cell cell)
		{
			int mode = 0;
			string name = node.GetLabel();
			switch (name)
			{
				case "SUMIF":
				case "_xlfn.SUMIF":
				{
					mode = 0;
					break;
				}
				case "AVERAGEIF":
				case "_xlfn.AVERAGEIF":
				{
					mode = 1;
					break;
				}
				case "COUNTIF":
				case "_xlfn.COUNTIF":
				{
					mode = 2;
					break;
				}
			}
			// Array criteria are parsed element by element when the cell calculates as an array
			// formula. Otherwise this happens only when ArgumentChecker.IsWithinSumProduct reports
			// true for a node that has a parent.
			bool isArrayFormula = (cell == null ? false : cell.IsCalculatedAsArray());
			bool useArrayCriteria = isArrayFormula;
			if (!isArrayFormula)
			{
				if (node.GetParent() != null)
				{
					useArrayCriteria = ArgumentChecker.IsWithinSumProduct(node);
				}
			}
			object range = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (range is ErrorType)
			{
				return range;
			}
			object resultRange = range;
			if (node.GetChildren().Count == 3)
			{
				resultRange = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				if (resultRange is ErrorType)
				{
					return resultRange;
				}
			}
			object[] ranges = new object[] { range };
			string[] operators = new string[1];
			object[] criteria = new object[1];
			object criterion = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
			// An empty criterion returns 0 before any range is scanned, in all three modes.
			if (criterion == null)
			{
				return 0d;
			}
			if (criterion is ErrorType)
			{
				criterion = ErrorConverter.ToErrorString((ErrorType)criterion);
			}
			else if (useArrayCriteria && criterion is Array)
			{
				// Each criterion row, whether a lone value or an inner array, gets an operator and
				// operand from CriteriaComparer.ParseCriterion, whose result holds the operator at
				// index 0 and the operand at index 1. A null row leaves both row slots null, and
				// the whole grid goes to CalculateArrayCriteria instead of the scalar path.
				Array array = (Array)criterion;
				string[][] operatorRows = new string[array.Length][];
				object[][] criteriaRows = new object[array.Length][];
				for (int i = 0; i < array.Length; i++)
				{
					object rowValue = array.GetValue(i);
					if (rowValue != null)
					{
						if (!(rowValue is Array))
						{
							operatorRows[i] = new string[1];
							criteriaRows[i] = new object[1];
							rowValue = ValueConverter.GetStringValue(rowValue);
							if (rowValue is ErrorType)
							{
								return rowValue;
							}
							object[] parsed = CriteriaComparer.ParseCriterion((string)rowValue, Workbook.Settings);
							operatorRows[i][0] = (string)parsed[0];
							criteriaRows[i][0] = parsed[1];
						}
						else
						{
							Array row = (Array)rowValue;
							operatorRows[i] = new string[row.Length];
							criteriaRows[i] = new object[row.Length];
							for (int j = 0; j < row.Length; j++)
							{
								object element = row.GetValue(j);
								element = ValueConverter.GetStringValue(element);
								if (element is ErrorType)
								{
									return element;
								}
								string text = (string)element;
								object[] parsedElement = CriteriaComparer.ParseCriterion(text, Workbook.Settings);
								operatorRows[i][j] = (string)parsedElement[0];
								criteriaRows[i][j] = parsedElement[1];
							}
						}
					}
				}
				return CriteriaEvaluator.CalculateArrayCriteria(this, Workbook.Worksheets, cell, resultRange, ranges, operatorRows, criteriaRows, mode);
			}
			else if (criterion == null || !(criterion is double))
			{
				// Criteria that are not numbers are converted to text and parsed into an operator
				// and an operand; an error from the conversion is returned.
				object stringValue = ValueConverter.GetStringValue(criterion);
				if (stringValue is ErrorType)
				{
					return stringValue;
				}
				string criterionText = (string)stringValue;
				object[] parsedCriterion = CriteriaComparer.ParseCriterion(criterionText, Workbook.Settings);
				operators[0] = (string)parsedCriterion[0];
				criteria[0] = parsedCriterion[1];
			}
			else
			{
				// A number criterion skips parsing and means equality with that number.
				operators[0] = "=";
				criteria[0] = criterion;
			}
			return CriteriaEvaluator.Calculate(node, this, Workbook.Worksheets, cell, resultRange, ranges, operators, criteria, mode);
		}

		/// <summary>
		/// The sum range is the first child, and criteria follow in range/criterion pairs with
		/// pairCount = (children − 1) / 2. Five children give two pairs, at children 1–2 and 3–4,
		/// and integer division drops an unpaired trailing child. Every criterion, numbers
		/// included, is converted to text and parsed, and mode 0 is passed.
		/// </summary>
		private object SumIfs(FormulaNode node, Cell cell)
		{
			int offset = 1;
			object sumRange = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (sumRange is ErrorType)
			{
				return sumRange;
			}
			int pairCount = (node.GetChildren().Count - 1) / 2;
			object[] ranges = new object[pairCount];
			string[] operators = new string[pairCount];
			object[] criteria = new object[pairCount];
			for (int i = 0; i < pairCount; i++)
			{
				ranges[i] = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset], cell);
				object stringValue = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset + 1], cell);
				stringValue = ValueConverter.GetStringValue(stringValue);
				if (stringValue is ErrorType)
				{
					return stringValue;
				}
				string text = (string)stringValue;
				object[] parsed = CriteriaComparer.ParseCriterion(text, Workbook.Settings);
				operators[i] = (string)parsed[0];
				criteria[i] = parsed[1];
			}
			return CriteriaEvaluator.Calculate(node, this, Workbook.Worksheets, cell, sumRange, ranges, operators, criteria, 0);
		}

		/// <summary>
		/// Pairs start at child 0, so four children give pairs at 0–1 and 2–3. The first criteria
		/// range also serves as the result range, and mode 2 is passed.
		/// </summary>
		private object CountIfs(FormulaNode node, Cell cell)
		{
			int offset = 0;
			int pairCount = node.GetChildren().Count / 2;
			object[] ranges = new object[pairCount];
			string[] operators = new string[pairCount];
			object[] criteria = new object[pairCount];
			for (int i = 0; i < pairCount; i++)
			{
				ranges[i] = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset], cell);
				object stringValue = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset + 1], cell);
				stringValue = ValueConverter.GetStringValue(stringValue);
				if (stringValue is ErrorType)
				{
					return stringValue;
				}
				string text = (string)stringValue;
				object[] parsed = CriteriaComparer.ParseCriterion(text, Workbook.Settings);
				operators[i] = (string)parsed[0];
				criteria[i] = parsed[1];
			}
			return CriteriaEvaluator.Calculate(node, this, Workbook.Worksheets, cell, ranges[0], ranges, operators, criteria, 2);
		}

		/// <summary>
		/// Follows the same layout as SumIfs, with the average range first and mode 1 passed to
		/// CriteriaEvaluator.
		/// </summary>
		private object AverageIfs(FormulaNode node, Cell cell)
		{
			int offset = 1;
			object averageRange = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (averageRange is ErrorType)
			{
				return averageRange;
			}
			int pairCount = (node.GetChildren().Count - 1) / 2;
			object[] ranges = new object[pairCount];
			string[] operators = new string[pairCount];
			object[] criteria = new object[pairCount];
			for (int i = 0; i < pairCount; i++)
			{
				ranges[i] = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset], cell);
				object stringValue = EvaluateNode((FormulaNode)node.GetChildren()[i * 2 + offset + 1], cell);
				stringValue = ValueConverter.GetStringValue(stringValue);
				if (stringValue is ErrorType)
				{
					return stringValue;
				}
				string text = (string)stringValue;
				object[] parsed = CriteriaComparer.ParseCriterion(text, Workbook.Settings);
				operators[i] = (string)parsed[0];
				criteria[i] = parsed[1];
			}
			return CriteriaEvaluator.Calculate(node, this, Workbook.Worksheets, cell, averageRange, ranges, operators, criteria, 1);
		}

		/// <summary>
		/// Returns the negation of one argument: empty gives TRUE, a zero number or a date whose
		/// serial is 0 gives TRUE, and any other number or date gives FALSE. Text or other types
		/// give a Value error.
		/// </summary>
		private object LogicalNot(FormulaNode node, Cell cell)
		{
			// Any argument count other than one throws a CellsException naming the sheet and cell,
			// rather than returning an error value.
			if (node.GetChildren() == null || node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, string.Concat("Invalid formula in ", cell.cells.GetWorksheet().Name, ":", cell.GetCellName()));
			}
			object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			if (value == null)
			{
				return true;
			}
			if (value is ErrorType)
			{
				return value;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.DateTime:
				{
					if (CellsHelper.GetDoubleFromDateTime((DateTime)value, Workbook.Settings.Date1904) != 0)
					{
						return false;
					}
					return true;
				}
				case TypeCode.Boolean:
				{
					return !(bool)value;
				}
				case TypeCode.Double:
				{
					if ((double)value != 0)
					{
						return false;
					}
					return true;
				}
				default:
				{
					return ErrorType.Value;
				}
			}
		}

		/// <summary>
		/// Validates three arguments in order and passes them to FinancialMath.NormalInverse. The
		/// first must lie between 0 and 1 inclusive and the third must not be negative, or a Number
		/// error results. A value that does not normalize to a double, an error among them, is
		/// returned as soon as it is met, so later arguments are not evaluated.
		/// </summary>
		private object BinomialDistribution(FormulaNode node, Cell cell)
		{
			object first = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (!(first is double))
			{
				return first;
			}
			double probability = (double)first;
			// NaN fails the <= 1 test, so it also gives a Number error.
			if (probability < 0 || !(probability <= 1))
			{
				return ErrorType.Number;
			}
			object second = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), Workbook.Settings.Date1904);
			if (!(second is double))
			{
				return second;
			}
			double secondValue = (double)second;
			object third = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
			if (!(third is double))
			{
				return third;
			}
			double thirdValue = (double)third;
			if (thirdValue < 0)
			{
				return ErrorType.Number;
			}
			return FinancialMath.NormalInverse(probability, secondValue, thirdValue);
		}

		/// <summary>
		/// Passes the first argument truncated toward zero, the second argument and a cumulative
		/// flag to AnnuityCalculator.PoissonDistribution. The first must not be negative and the
		/// second must be positive; the cast turns 2.7 into 2.
		/// </summary>
		private object NegativeBinomialDistribution(FormulaNode node, Cell cell)
		{
			object first = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (!(first is double))
			{
				return first;
			}
			double firstValue = (double)first;
			if (firstValue < 0)
			{
				return ErrorType.Number;
			}
			object second = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), Workbook.Settings.Date1904);
			if (!(second is double))
			{
				return second;
			}
			double secondValue = (double)second;
			if (secondValue <= 0)
			{
				return ErrorType.Number;
			}
			object third = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
			if (!(third is double))
			{
				return third;
			}
			// Any nonzero third argument, such as 1 or -3, sets the cumulative flag; only 0 clears
			// it.
			bool cumulative = (double)third == 0 ? false : true;
			return AnnuityCalculator.PoissonDistribution((int)firstValue, secondValue, cumulative);
		}

		/// <summary>
		/// Reads four numeric arguments and rejects a negative third with a Number error. It passes
		/// them to FinancialMath.NormalDistribution, with the fourth turned into a flag that is
		/// true when nonzero; the first two are not range-checked here.
		/// </summary>
		private object BetaDistribution(FormulaNode node, Cell cell)
		{
			object first = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (!(first is double))
			{
				return first;
			}
			double firstValue = (double)first;
			object second = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), Workbook.Settings.Date1904);
			if (!(second is double))
			{
				return second;
			}
			double secondValue = (double)second;
			object third = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
			if (!(third is double))
			{
				return third;
			}
			double thirdValue = (double)third;
			if (thirdValue < 0)
			{
				return ErrorType.Number;
			}
			object fourth = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
			if (!(fourth is double))
			{
				return fourth;
			}
			return FinancialMath.NormalDistribution(firstValue, secondValue, thirdValue, (double)fourth == 0 ? false : true);
		}

		/// <summary>
		/// Normalizes one argument and returns FinancialMath.StandardNormalDistribution of it;
		/// anything that is not a double after normalizing is returned unchanged.
		/// </summary>
		private object ErrorFunction(FormulaNode node, Cell cell)
		{
			object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (!(value is double))
			{
				return value;
			}
			double number = (double)value;
			return FinancialMath.StandardNormalDistribution(number);
		}

		/// <summary>
		/// Normalizes one argument and returns FinancialMath.StandardNormalInverse of it; anything
		/// that is not a double after normalizing is returned unchanged.
		/// </summary>
		private object ErrorFunctionComplement(FormulaNode node, Cell cell)
		{
			object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
			if (!(value is double))
			{
				return value;
			}
			double number = (double)value;
			return FinancialMath.StandardNormalInverse(number);
		}

		/// <summary>
		/// Discounts each cash flow after the rate argument by (1 + rate)^period. The period starts
		/// at 1 and advances only for values that are counted, so skipped entries do not shift
		/// later flows. For rate 0.1 and flows 110 and 121 the result is 110 / 1.1 + 121 / 1.21 =
		/// 200.
		/// </summary>
		private object NetPresentValue(FormulaNode node, Cell cell)
		{
			double npv = 0;
			object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
			value = ValueConverter.NormalizeValue(value, Workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			double rate = (double)value;
			// The threshold is the smallest positive double, so 1 + rate must be positive; a rate
			// of -1 or below gives a Div error.
			if ((double)1 + rate < 4.94065645841247E-324)
			{
				return ErrorType.Div;
			}
			int period = 1;
			for (int i = 1; i < node.GetChildren().Count; i++)
			{
				FormulaNode item = (FormulaNode)node.GetChildren()[i];
				value = EvaluateNode(item, cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					switch (Type.GetTypeCode(value.GetType()))
					{
						case TypeCode.Double:
						{
							double cashFlow = (double)value;
							double previous = npv;
							double discount = Math.Pow(1 + rate, (double)period);
							npv = previous + cashFlow / discount;
							period++;
							break;
						}
						case TypeCode.DateTime:
						{
							double cashFlow = CellsHelper.GetDoubleFromDateTime((DateTime)value, Workbook.Settings.Date1904);
							double previous = npv;
							double discount = Math.Pow(1 + rate, (double)period);
							npv = previous + cashFlow / discount;
							period++;
							break;
						}
						// Typed text must pass NumberParser.IsNonEmpty and parse with
						// double.Parse, which follows the current culture; either failure gives a
						// Value error.
						case TypeCode.String:
						{
							if (!NumberParser.IsNonEmpty((string)value))
							{
								return ErrorType.Value;
							}
							else
							{
								try
								{
									double cashFlow = double.Parse((string)value);
									double previous = npv;
									double discount = Math.Pow(1 + rate, (double)period);
									npv = previous + cashFlow / discount;
									period++;
								}
								catch
								{
									return ErrorType.Value;
								}
							}
							break;
						}
						// Only an object[][] is walked. Inside it dates and numbers count, while
						// text, booleans and other types are skipped without advancing the period,
						// unlike the same types given directly as arguments.
						case TypeCode.Object:
						{
							if (!(value is object[][]))
							{
								break;
							}
							object[][] rows = (object[][])value;
							for (int j = 0; j < rows.Length; j++)
							{
								object[] row = rows[j];
								if (row != null)
								{
									for (int k = 0; k < row.Length; k++)
									{
										object element = row[k];
										if (element != null)
										{
											if (element is ErrorType)
											{
												return element;
											}
											switch (Type.GetTypeCode(element.GetType()))
											{
												case TypeCode.DateTime:
												{
													double cashFlow = CellsHelper.GetDoubleFromDateTime((DateTime)element, Workbook.Settings.Date1904);
													double previous = npv;
													double discount = Math.Pow(1 + rate, (double)period);
													npv = previous + cashFlow / discount;
													period++;
													break;
												}
												case TypeCode.Double:
												{
													double cashFlow = (double)element;
													double previous = npv;
													double discount = Math.Pow(1 + rate, (double)period);
													npv = previous + cashFlow / discount;
													period++;
													break;
												}
												default:
												{
													break;
												}
											}
										}
									}
								}
							}
							break;
						}
						case TypeCode.Boolean:
						{
							// A boolean given directly as an argument counts as 1 or 0.
							double cashFlow = (bool)value ? 1 : 0;
							double previous = npv;
							double discount = Math.Pow(1 + rate, (double)period);
							npv = previous + cashFlow / discount;
							period++;
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
			return npv;
		}

		/// <summary>
		/// Fills up to five positional arguments and passes them to
		/// FinancialFunctions.ComputePresentValueGuarded. An argument stays 0 when it is empty or
		/// is neither a number nor text. Text in any position gives a Value error, and an error is
		/// returned as soon as it is met.
		/// </summary>
		private object ArrayStatistic(FormulaNode node, Cell cell)
		{
			double[] arguments = new double[] { 0, 0, 0, 0, 0 };
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode item = (FormulaNode)node.GetChildren()[i];
				object value = EvaluateNode(item, cell);
				if (value != null)
				{
					if (value is ErrorType)
					{
						return value;
					}
					switch (Type.GetTypeCode(value.GetType()))
					{
						case TypeCode.String:
						{
							return ErrorType.Value;
						}
						case TypeCode.Double:
						{
							// The argument's own index picks its slot, so an empty second argument
							// leaves slot 1 at 0 and the third still fills slot 2.
							arguments[i] = (double)value;
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
			return FinancialFunctions.ComputePresentValueGuarded(arguments[0], arguments[1], arguments[2], arguments[3], arguments[4]);
		}
	}
}
