/*
 * Evaluates statistical, regression, matrix, financial and text formula nodes for a
 * FormulaEvaluator, given the cell being calculated. Each method evaluates its child nodes through
 * EvaluateNode and normalizes or converts the results through ValueConverter, using the workbook's
 * Date1904 setting. It then passes plain doubles or jagged double matrices to helpers such as
 * ArrayMath, StatisticsFunctions, FinancialFunctions and HypothesisTests. Problems are mostly
 * returned as ErrorType values rather than thrown; RANK and the six-argument rate evaluator throw
 * CellsException for a wrong argument count. EvaluateDirectCalculation depends on
 * EvaluateStatisticsByName handing MODE's numbers back unreduced as a double[].
 */
using System;
using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace App.Formulas;

internal partial class FormulaEvaluator
{
	/// <summary>
	/// Only an array result is converted to a jagged double matrix. A null result, a scalar and an
	/// error value all give null, so a caller cannot tell them apart.
	/// </summary>
	private double[][] EvaluateDoubleMatrix(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode(node, cell);
		if (value == null)
		{
			return null;
		}
		if (value is Array)
		{
			double[][] result = ValueConverter.ToDoubleMatrix(value, Workbook.Settings.Date1904);
			return result;
		}
		return null;
	}

	private double[] EvaluateDoubleVector(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode(node, cell);
		if (value == null)
		{
			return null;
		}
		value = ValueConverter.ToDoubleArray(value, cell, Workbook.Settings.Date1904, true);
		if (value is double[])
		{
			return (double[])value;
		}
		return null;
	}

	/// <summary>
	/// The four include flags are passed straight to AddNumbersFiltered, which fills the list and
	/// signals failure by returning an ErrorType. On failure the whole collection becomes null, and
	/// a null evaluation also gives null.
	/// </summary>
	private double[] CollectNumbers(FormulaNode node, Cell cell, bool includeText, bool includeLogical, bool includeReferenceText, bool includeReferenceLogical, bool reservedA, bool reservedB)
	{
		object value = EvaluateNode(node, cell);
		if (value == null)
		{
			return null;
		}
		ArrayList numbers = new ArrayList();
		value = ValueConverter.AddNumbersFiltered(numbers, value, cell, includeText, includeLogical, includeReferenceText, includeReferenceLogical, Workbook.Settings.Date1904, true);
		if (value is ErrorType)
		{
			return null;
		}
		double[] result = new double[numbers.Count];
		for (int i = 0; i < numbers.Count; i++)
		{
			// This unboxing cast requires every element AddNumbersFiltered added to be a boxed
			// double.
			result[i] = (double)numbers[i];
		}
		return result;
	}

	/// <summary>
	/// Only the first child is read. Its matrix goes through ArrayMath.TransformMatrix and is then
	/// boxed back into an object matrix; a non-array or null argument yields null.
	/// </summary>
	private object EvaluateTransposedMatrix(FormulaNode node, Cell cell)
	{
		FormulaNode argument = (FormulaNode)node.GetChildren()[0];
		double[][] matrix = EvaluateDoubleMatrix(argument, cell);
		if (matrix == null)
		{
			return null;
		}
		return ValueConverter.ToObjectMatrix(ArrayMath.TransformMatrix(matrix));
	}

	/// <summary>
	/// All arguments are flattened into one list of numbers before the label picks the reduction.
	/// An unrecognized label therefore still evaluates every argument before returning the #NAME?
	/// error.
	/// </summary>
	private object EvaluateStatisticsByName(FormulaNode node, Cell cell)
	{
		ArrayList numbers = new ArrayList();
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			object value = ValueConverter.ToTypedNumber(EvaluateNode(child, cell), child, Workbook.Settings.Date1904);
			// MEDIAN and MODE pass over a boolean or text from a cell, as in a range; typed ones
			// came converted.
			if (value != null && !((node.GetLabel() == "MEDIAN" || node.GetLabel() == "MODE") && (value is bool || value is string)))
			{
				// AddNumbers appends the numbers from a scalar or an array. Its result is
				// reassigned to value so that the first error in any argument ends the whole
				// evaluation.
				if ((value = ValueConverter.AddNumbers(numbers, value, cell, Workbook.Settings.Date1904)) is ErrorType)
				{
					return value;
				}
			}
		}
		double[] values = new double[numbers.Count];
		for (int j = 0; j < values.Length; j++)
		{
			values[j] = (double)numbers[j];
		}
		switch (node.GetLabel())
		{
		default:
			return ErrorType.Name;
		// MODE's numbers go back to EvaluateDirectCalculation.
		case "MODE":
			return values;
		case "GCD":
			return MathFunctions.GreatestCommonDivisorOfAll(values);
		case "LCM":
			return MathFunctions.ProductOverLcm(values);
		// For example, {3,1,4,2} sorts to {1,2,3,4}; the count is even, so indices 1 and 2 are
		// averaged to give 2.5. {5,1,3} sorts to {1,3,5} and returns index 1, which is 3.
		case "MEDIAN":
		{
			int count = numbers.Count;
			// If every argument was skipped or held no numbers, there is nothing to take the
			// middle of, so MEDIAN gives #NUM!.
			if (count == 0)
			{
				return ErrorType.Number;
			}
			// The ArrayList is sorted in place with the default comparer; this works because every
			// element is a boxed double, as the copy loop above already requires.
			numbers.Sort();
			if (count % 2 == 0)
			{
				double lower = (double)numbers[count / 2 - 1];
				double upper = (double)numbers[count / 2];
				return (lower + upper) / 2.0;
			}
			return numbers[count / 2];
		}
		}
	}

	/// <summary>
	/// Two arrays of the same shape are reduced to matched numeric pairs, and an error found while
	/// pairing is returned. Fewer than two pairs gives #DIV/0!, and shapes that differ give #N/A.
	/// Mixing an array with a scalar also gives #N/A.
	/// </summary>
	private object EvaluateDeviationPair(FormulaNode node, Cell cell)
	{
		FormulaNode child = (FormulaNode)node.GetChildren()[0];
		object first = EvaluateNode(child, cell);
		if (first == null)
		{
			return ErrorType.Value;
		}
		child = (FormulaNode)node.GetChildren()[1];
		object second = EvaluateNode(child, cell);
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
					object error = ArrayFormulaHelper.CollectNumericPairs(Workbook, firstArray, secondArray, firstValues, secondValues);
					if (error != null)
					{
						return error;
					}
					if (firstValues.Count < 2)
					{
						return ErrorType.Div;
					}
					return ArrayMath.ComputePairStatistic(firstValues, secondValues);
				}
				return ErrorType.NA;
			}
			return ErrorType.NA;
		}
		// For two scalars, an error in the first is reported before the second is checked, even
		// when the second is an array. Two valid scalars always end in #DIV/0!.
		first = ValueConverter.NormalizeValue(first, Workbook.Settings.Date1904);
		if (first is ErrorType)
		{
			return first;
		}
		if (second is Array)
		{
			return ErrorType.NA;
		}
		second = ValueConverter.NormalizeValue(second, Workbook.Settings.Date1904);
		if (second is ErrorType)
		{
			return second;
		}
		return ErrorType.Div;
	}

	/// <summary>
	/// Both arguments become flat double vectors; a null from either stops with null. Vectors of
	/// unequal length give #N/A; otherwise the result is ArrayMath.Correlation of the pair.
	/// </summary>
	private object EvaluateSumOfProducts(FormulaNode node, Cell cell)
	{
		FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
		double[] first = EvaluateDoubleVector(firstNode, cell);
		if (first == null)
		{
			return null;
		}
		FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
		double[] second = EvaluateDoubleVector(secondNode, cell);
		if (second == null)
		{
			return null;
		}
		if (first.Length != second.Length)
		{
			return ErrorType.NA;
		}
		return ArrayMath.Correlation(first, second);
	}

	/// <summary>
	/// Both operands are evaluated before the comparison, so each side's evaluation always runs.
	/// Equality itself is decided by AnnuityCalculator.CompareEqual, using the workbook settings
	/// and the evaluator's IsRowOriented flag.
	/// </summary>
	private object EvaluateComparisonEqual(FormulaNode node, Cell cell)
	{
		object left = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		object right = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
		return AnnuityCalculator.CompareEqual(left, right, Workbook.Settings, IsRowOriented);
	}

	/// <summary>
	/// Arguments are read in order, and the first one that does not normalize to a double is
	/// returned as is, which carries its error. The first four arguments are always read; the fifth
	/// defaults to 0 and the sixth, a flag, defaults to 0. The numbers then go to
	/// FinancialFunctions.ComputeFutureValue.
	/// </summary>
	private object EvaluateDistributionValue(FormulaNode node, Cell cell)
	{
		int count = node.GetChildren().Count;
		object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
		if (value is double)
		{
			double first = (double)value;
			value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), Workbook.Settings.Date1904);
			if (value is double)
			{
				double second = (double)value;
				value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
				if (value is double)
				{
					double third = (double)value;
					// The second argument must be at least 1 and no greater than the third. For
					// example, 2 and 5 pass, while 0.5 or 6 and 5 give #NUM!. A NaN second
					// argument also fails, because the comparison with the third is false.
					if (!(second < 1.0) && second <= third)
					{
						value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
						if (value is double)
						{
							double fourth = (double)value;
							double fifth = 0.0;
							double flag = 0.0;
							if (count > 4)
							{
								value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[4], cell), Workbook.Settings.Date1904);
								if (value is double)
								{
									fifth = (double)value;
									if (count > 5)
									{
										value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[5], cell), Workbook.Settings.Date1904);
										if (value is double)
										{
											flag = (double)value;
											// Any nonzero flag is reduced to 1, so 3 or -2 behave
											// the same as 1.
											if (flag != 0.0)
											{
												flag = 1.0;
											}
										}
										else
										{
											return value;
										}
									}
								}
								else
								{
									return value;
								}
							}
							return FinancialFunctions.ComputeFutureValue(first, second, third, fourth, fifth, flag);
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
	/// Multiplies every numeric argument and every number inside array arguments. Null arguments
	/// are skipped. The first error found ends the evaluation, unless a zero factor came first.
	/// </summary>
	private object EvaluateProduct(FormulaNode node, Cell cell)
	{
		double product = 1.0;
		bool noNumbers = true;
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
			double factor;
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Decimal:
				continue;
			case TypeCode.Double:
			{
				factor = (double)value;
				// A zero factor returns the integer 0 at once, so later arguments are never
				// evaluated; any error in them is not reported.
				if (factor == 0.0)
				{
					return 0;
				}
				product *= factor;
				if (noNumbers)
				{
					noNumbers = false;
				}
				continue;
			}
			case TypeCode.DateTime:
			{
				factor = CellsHelper.GetDoubleFromDateTime((DateTime)value, Workbook.Settings.Date1904);
				if (factor == 0.0)
				{
					return 0;
				}
				product *= factor;
				if (noNumbers)
				{
					noNumbers = false;
				}
				continue;
			}
			case TypeCode.String:
				// Text counts only when the child's first token is 23; text from any other kind of
				// child is skipped. Such text must pass NumberParser.IsNonEmpty or the result is
				// #VALUE!. A parse failure is swallowed and the text is simply ignored.
				if (child.GetTokens()[0] != 23)
				{
					continue;
				}
				if (NumberParser.IsNonEmpty((string)value))
				{
					try
					{
						product *= double.Parse((string)value);
						if (noNumbers)
						{
							noNumbers = false;
						}
					}
					catch
					{
					}
					continue;
				}
				return ErrorType.Value;
			case TypeCode.Object:
				break;
			default:
				continue;
			}
			// Only arrays get past the type switch here; booleans and other value types were
			// already skipped by the default case. For example, PRODUCT(2,{3,4}) multiplies 2·3·4
			// to give 24.
			if (!(value is Array rows))
			{
				continue;
			}
			for (int j = 0; j < rows.Length; j++)
			{
				// Each element of the outer array is taken to be a row array, so the value is
				// expected to be jagged; null rows are skipped.
				Array row = (Array)rows.GetValue(j);
				if (row == null)
				{
					continue;
				}
				for (int k = 0; k < row.Length; k++)
				{
					object item = row.GetValue(k);
					if (item == null)
					{
						continue;
					}
					if (item is ErrorType)
					{
						return item;
					}
					switch (Type.GetTypeCode(item.GetType()))
					{
					default:
						continue;
					case TypeCode.Double:
					{
						factor = (double)item;
						if (factor == 0.0)
						{
							return 0;
						}
						product *= factor;
						if (noNumbers)
						{
							noNumbers = false;
						}
						continue;
					}
					case TypeCode.DateTime:
						break;
					}
					factor = CellsHelper.GetDoubleFromDateTime((DateTime)item, Workbook.Settings.Date1904);
					if (factor == 0.0)
					{
						return 0;
					}
					product *= factor;
					if (noNumbers)
					{
						noNumbers = false;
					}
				}
			}
		}
		// When nothing numeric was seen, the result is 0.0 rather than the neutral 1.0 still held
		// in product.
		if (noNumbers)
		{
			return 0.0;
		}
		return product;
	}

	/// <summary>
	/// Same inputs and checks as the correlation evaluator above, but the correlation is squared.
	/// For example, 0.8 becomes 0.64, and an error from Correlation is passed through unchanged.
	/// </summary>
	private object EvaluateSumOfSquaredDifferences(FormulaNode node, Cell cell)
	{
		FormulaNode firstNode = (FormulaNode)node.GetChildren()[0];
		double[] first = EvaluateDoubleVector(firstNode, cell);
		if (first == null)
		{
			return null;
		}
		FormulaNode secondNode = (FormulaNode)node.GetChildren()[1];
		double[] second = EvaluateDoubleVector(secondNode, cell);
		if (second == null)
		{
			return null;
		}
		if (first.Length != second.Length)
		{
			return ErrorType.NA;
		}
		object correlation = ArrayMath.Correlation(first, second);
		if (correlation is ErrorType)
		{
			return correlation;
		}
		return (double)correlation * (double)correlation;
	}

	/// <summary>
	/// Both operands are always evaluated; the ordering itself is decided by
	/// AnnuityCalculator.CompareLessThan, using the workbook settings and the row orientation.
	/// </summary>
	private object EvaluateComparisonLessThan(FormulaNode node, Cell cell)
	{
		object left = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		object right = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
		return AnnuityCalculator.CompareLessThan(left, right, Workbook.Settings, IsRowOriented);
	}

	/// <summary>
	/// Accepts only two or three arguments; any other count, or no children at all, throws
	/// CellsException. The range must evaluate to object[][] or the result is #NUM!, and the number
	/// must be a double or the result is #VALUE!.
	/// </summary>
	private object EvaluateRank(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && (node.GetChildren().Count == 2 || node.GetChildren().Count == 3))
		{
			FormulaNode numberNode = (FormulaNode)node.GetChildren()[0];
			object number = EvaluateNode(numberNode, cell);
			FormulaNode rangeNode = (FormulaNode)node.GetChildren()[1];
			object range = EvaluateNode(rangeNode, cell);
			if (range is object[][])
			{
				object[][] rows = (object[][])range;
				if (number is double target)
				{
					object[] firstRow = rows[0];
					ArrayList sorted = new ArrayList();
					for (int i = 0; i < rows.Length; i++)
					{
						if (rows[i] == null)
						{
							continue;
						}
						// Each row is scanned across the width of the first row, and only double
						// items are collected into the sorted list.
						for (int j = 0; j < firstRow.Length; j++)
						{
							object item = rows[i][j];
							if (item is double value)
							{
								sorted.Add(value);
							}
						}
					}
					sorted.Sort();
					int k = 0;
					// This finds the first, lowest index that holds the target, which is the
					// ascending rank minus one. A target not present in the list gives #N/A.
					while (k < sorted.Count && (double)sorted[k] != target)
					{
						k++;
					}
					if (k == sorted.Count)
					{
						return ErrorType.NA;
					}
					if (node.GetChildren().Count == 3)
					{
						FormulaNode orderNode = (FormulaNode)node.GetChildren()[2];
						object order = EvaluateNode(orderNode, cell);
						if (order is double)
						{
							// The order is truncated to an integer, so 0.5 counts as 0 and asks
							// for a descending rank. Any other double gives the ascending rank k +
							// 1. A non-double order that is not null gives #VALUE!, and a null
							// order falls through to the descending default.
							if ((int)App.Helpers.ValueConverter.ToDouble(order) == 0)
							{
								k++;
								for (; k < sorted.Count; k++)
								{
									if ((double)sorted[k] != target)
									{
										break;
									}
								}
								return (double)(sorted.Count - k + 1);
							}
							return (double)(k + 1);
						}
						if (order != null)
						{
							return ErrorType.Value;
						}
					}
					// Descending rank: k moves past the last copy of the target. For example, with
					// sorted {1,3,3,5} and target 3, k goes from 1 to 3, and the result is 4 − 3 +
					// 1 = 2.
					k++;
					for (; k < sorted.Count; k++)
					{
						if ((double)sorted[k] != target)
						{
							break;
						}
					}
					return (double)(sorted.Count - k + 1);
				}
				return ErrorType.Value;
			}
			return ErrorType.Number;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Needs three to six arguments, or it throws CellsException. The first two must normalize to
	/// doubles, and the first non-double value is returned as is. The fourth is read before the
	/// third only when the second is at least 0, which changes which error is reported when both
	/// are bad.
	/// </summary>
	private object EvaluateDistributionWithShape(FormulaNode node, Cell cell)
	{
		int count = node.GetChildren().Count;
		if (node.GetChildren() == null || count < 3 || count > 6)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		object value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[0], cell), Workbook.Settings.Date1904);
		if (!(value is double first))
		{
			return value;
		}
		double second = 0.0;
		double fourth = 0.0;
		bool fourthRead = false;
		object secondValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[1], cell), Workbook.Settings.Date1904);
		if (secondValue is double secondNumber)
		{
			second = secondNumber;
			if (second >= 0.0 && count > 3)
			{
				object fourthValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
				if (!(fourthValue is double fourthNumber))
				{
					return fourthValue;
				}
				fourth = fourthNumber;
				fourthRead = true;
			}
			object thirdValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
			if (thirdValue is double third)
			{
				if (count > 3 && !fourthRead)
				{
					object fourthValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
					if (!(fourthValue is double fourthNumber))
					{
						return fourthValue;
					}
					fourth = fourthNumber;
				}
				// The type defaults to 0, and any nonzero type becomes 1. The guess defaults to
				// 0.1, and an explicit 0 also becomes 0.1.
				double type = 0.0;
				if (count > 4)
				{
					object typeValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[4], cell), Workbook.Settings.Date1904);
					if (typeValue is double typeNumber)
					{
						type = typeNumber;
						if (type != 0.0)
						{
							type = 1.0;
						}
					}
					else
					{
						return typeValue;
					}
				}
				double guess = 0.1;
				if (count > 5)
				{
					object guessValue = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[5], cell), Workbook.Settings.Date1904);
					if (guessValue is double guessNumber)
					{
						guess = guessNumber;
						if (guess == 0.0)
						{
							guess = 0.1;
						}
					}
					else
					{
						return guessValue;
					}
				}
				// These range checks run only after every argument has been evaluated, so an error
				// in any argument takes precedence. A first argument of 0 gives #NUM!, and a guess
				// of -1 or less gives #VALUE!.
				if (first == 0.0)
				{
					return ErrorType.Number;
				}
				if (guess <= -1.0)
				{
					return ErrorType.Value;
				}
				return FinancialFunctions.ComputeInternalRateOfReturn(first, second, third, fourth, type, guess);
			}
			return thirdValue;
		}
		return secondValue;
	}

	/// <summary>
	/// The second child holds the known y values and is flattened row by row; for example, a 2×3
	/// matrix places row 1, column 2 at index 1·3+2 = 5. The first child is the known x matrix, and
	/// its column count sets the width of the seven-row labelled result.
	/// </summary>
	private object EvaluateLinearRegression(FormulaNode node, Cell cell)
	{
		FormulaNode argument = (FormulaNode)node.GetChildren()[1];
		object value = EvaluateNode(argument, cell);
		if (value == null)
		{
			return null;
		}
		if (value is Array)
		{
			double[][] matrix = ValueConverter.ToDoubleMatrix(value, Workbook.Settings.Date1904);
			double[] row = matrix[0];
			int rowCount = matrix.Length;
			int columnCount = row.Length;
			double[] flat = new double[rowCount * columnCount];
			for (int i = 0; i < rowCount; i++)
			{
				row = matrix[i];
				for (int j = 0; j < columnCount; j++)
				{
					flat[i * columnCount + j] = row[j];
				}
			}
			argument = (FormulaNode)node.GetChildren()[0];
			double[][] knownX = ValueConverter.ToDoubleMatrix(EvaluateNode(argument, cell), Workbook.Settings.Date1904);
			object[][] estimate = ArrayMath.LinearEstimate(flat, knownX);
			// Labels go only in column 0 of rows 0, 1, 3 and 5, and the other cells stay null. Row
			// 2 lists the first row of the estimate in reverse; for example, with two variables it
			// holds estimate[0][1] and then estimate[0][0]. Row 4 takes the value after the
			// coefficients, and row 6 takes estimate[2][1].
			object[][] result = new object[7][];
			int variableCount = knownX[0].Length;
			for (int k = 0; k < 7; k++)
			{
				result[k] = new object[variableCount];
				switch (k)
				{
				case 0:
					result[0][0] = "Regressn Array ... 7 Rows x " + variableCount + " Columns";
					break;
				case 1:
				{
					for (int m = 0; m < variableCount; m++)
					{
						result[1][m] = "X(" + (m + 1) + ") Coefficient";
					}
					break;
				}
				case 2:
				{
					for (int l = 0; l < variableCount; l++)
					{
						result[2][l] = estimate[0][variableCount - l - 1];
					}
					break;
				}
				case 3:
					result[3][0] = "Intercept";
					break;
				case 4:
					result[4][0] = estimate[0][variableCount];
					break;
				case 5:
					result[5][0] = "Std Error";
					break;
				case 6:
					result[6][0] = estimate[2][1];
					break;
				}
			}
			return result;
		}
		return null;
	}

	/// <summary>
	/// Known y values are flattened and replaced by their natural logarithms, so any value that is
	/// not positive, including NaN, gives #NUM!. The line is then fitted by LinearEstimate.
	/// </summary>
	private object EvaluateExponentialRegression(FormulaNode node, Cell cell)
	{
		double[][] knownX = null;
		FormulaNode argument = (FormulaNode)node.GetChildren()[0];
		object value = EvaluateNode(argument, cell);
		if (value == null)
		{
			return null;
		}
		if (value is Array)
		{
			double[][] matrix = ValueConverter.ToDoubleMatrix(value, Workbook.Settings.Date1904);
			double[] row = matrix[0];
			int rowCount = matrix.Length;
			int columnCount = row.Length;
			double[] flat = new double[rowCount * columnCount];
			for (int i = 0; i < rowCount; i++)
			{
				row = matrix[i];
				for (int j = 0; j < columnCount; j++)
				{
					flat[i * columnCount + j] = row[j];
				}
			}
			for (int k = 0; k < flat.Length; k++)
			{
				if (!(flat[k] > 0.0))
				{
					return ErrorType.Number;
				}
				flat[k] = Math.Log(flat[k]);
			}
			if (node.GetChildren().Count > 1)
			{
				FormulaNode knownXNode = (FormulaNode)node.GetChildren()[1];
				knownX = ValueConverter.ToDoubleMatrix(EvaluateNode(knownXNode, cell), Workbook.Settings.Date1904);
			}
			// Without known x values, the x values default to a column of 1 to n. A single row
			// whose length matches the y count is transposed into a column, one x per observation.
			if (knownX == null || knownX.Length == 0)
			{
				knownX = new double[flat.Length][];
				for (int l = 0; l < flat.Length; l++)
				{
					knownX[l] = new double[1];
					knownX[l][0] = l + 1;
				}
			}
			else if (knownX.Length == 1 && knownX[0].Length == flat.Length)
			{
				knownX = ArrayMath.Transpose(knownX);
			}
			object[][] estimate = ArrayMath.LinearEstimate(flat, knownX);
			// Each value in the estimate's first row is exponentiated to undo the logarithm; for
			// example, 0.693 becomes about 2.
			for (int m = 0; m < estimate[0].Length; m++)
			{
				estimate[0][m] = Math.Exp((double)estimate[0][m]);
			}
			// In rows 2 to 4 of the estimate, every column from index 2 onward is overwritten with
			// the text "#N/A" rather than an ErrorType.
			for (int n = 2; n < 5; n++)
			{
				object[] estimateRow = estimate[n];
				for (int col = 2; col < estimateRow.Length; col++)
				{
					estimateRow[col] = "#N/A";
				}
			}
			return estimate;
		}
		return null;
	}

	/// <summary>
	/// The first two arguments become flat double arrays of values and probabilities, and a null
	/// argument stops with null. The lower limit must follow. When a fourth argument is present,
	/// the probability between the two limits is returned; otherwise the result is the probability
	/// at the lower limit.
	/// </summary>
	private object EvaluateProbabilityRange(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		if (value == null)
		{
			return null;
		}
		object converted = ValueConverter.ToDoubleArray(value, cell, Workbook.Settings.Date1904, true);
		if (converted is ErrorType)
		{
			return converted;
		}
		double[] values = (double[])converted;
		FormulaNode probabilityNode = (FormulaNode)node.GetChildren()[1];
		value = EvaluateNode(probabilityNode, cell);
		if (value == null)
		{
			return null;
		}
		converted = ValueConverter.ToDoubleArray(value, cell, Workbook.Settings.Date1904, true);
		if (converted is ErrorType)
		{
			return converted;
		}
		double[] probabilities = (double[])converted;
		converted = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
		if (converted is ErrorType)
		{
			return converted;
		}
		// The unchecked cast assumes a normalized result that is not an error is a double.
		double lowerLimit = (double)converted;
		if (node.GetChildren().Count > 3)
		{
			converted = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
			if (converted is ErrorType)
			{
				return converted;
			}
			double upperLimit = (double)converted;
			return StatisticsFunctions.ProbabilityInRange(values, probabilities, lowerLimit, upperLimit);
		}
		return StatisticsFunctions.ProbabilityAt(values, probabilities, lowerLimit);
	}

	/// <summary>
	/// For MODE, the statistics evaluator returns the unreduced double[]; any other label's result,
	/// errors included, is also handed to DirectCalculationFunction.Calculate unchanged.
	/// </summary>
	private object EvaluateDirectCalculation(FormulaNode node, Cell cell)
	{
		object value = EvaluateStatisticsByName(node, cell);
		return DirectCalculationFunction.Calculate(value);
	}

	/// <summary>
	/// Returns the UTF-16 code of the first character of the value's ToString text. For example,
	/// "A" gives 65, and the number 12 becomes "12" and gives 49. Null or empty text gives #VALUE!.
	/// </summary>
	private object EvaluateCharacterCode(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		if (value == null)
		{
			return ErrorType.Value;
		}
		if (value is ErrorType)
		{
			return value;
		}
		string text = value.ToString();
		if (text.Length == 0)
		{
			return ErrorType.Value;
		}
		return (double)text[0];
	}

	/// <summary>
	/// The raw first argument is passed on with no null or error handling here;
	/// NumericTransformFunction.Calculate decides what to do with it.
	/// </summary>
	private object EvaluateNumericTransform(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		return NumericTransformFunction.Calculate(value);
	}

	/// <summary>
	/// Both samples become flat double arrays. Tails and type are truncated to integers, so 2.9
	/// tails counts as 2. Tails outside 1 or 2, or a type outside 1 to 3, gives #NUM!. The type
	/// argument is evaluated only after the tails value has been accepted.
	/// </summary>
	private object EvaluateTypedDistribution(FormulaNode node, Cell cell)
	{
		object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		if (value == null)
		{
			return null;
		}
		value = ValueConverter.ToDoubleArray(value, cell, Workbook.Settings.Date1904, true);
		if (value is ErrorType)
		{
			return value;
		}
		double[] first = (double[])value;
		value = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
		if (value == null)
		{
			return null;
		}
		value = ValueConverter.ToDoubleArray(value, cell, Workbook.Settings.Date1904, true);
		if (value is ErrorType)
		{
			return value;
		}
		double[] second = (double[])value;
		value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[2], cell), Workbook.Settings.Date1904);
		if (value is ErrorType)
		{
			return value;
		}
		int tails = (int)App.Helpers.ValueConverter.ToDouble(value);
		switch (tails)
		{
		case 1:
		case 2:
		{
			value = ValueConverter.NormalizeValue(EvaluateNode((FormulaNode)node.GetChildren()[3], cell), Workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			int type = (int)App.Helpers.ValueConverter.ToDouble(value);
			switch (type)
			{
			default:
				return ErrorType.Number;
			case 1:
			case 2:
			case 3:
				return HypothesisTests.TTest(first, second, tails, type);
			}
		}
		default:
			return ErrorType.Number;
		}
	}

	/// <summary>
	/// Exactly argumentCount children are converted to double matrices, and the first error stops
	/// evaluation. The second matrix stays null when only one argument is taken.
	/// </summary>
	private object EvaluateMatrixByName(FormulaNode node, Cell cell, int argumentCount)
	{
		object[] arguments = new object[argumentCount];
		for (int i = 0; i < argumentCount; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			object value = EvaluateNode(child, cell);
			value = ValueConverter.ToDoubleMatrixOrError(value, Workbook.Settings.Date1904);
			if (value is ErrorType)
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
		switch (node.GetLabel())
		{
		case "CHITEST":
			return StatisticsFunctions.ChiSquareTest(first, second);
		case "MDETERM":
			if (first == null)
			{
				return null;
			}
			// MDETERM needs a square matrix: the row count must equal the width of the first row.
			if (first.Length != first[0].Length)
			{
				return ErrorType.Value;
			}
			return ArrayMath.Determinant(first);
		case "MINVERSE":
			return ValueConverter.ToObjectMatrix(ArrayMath.Inverse(first));
		case "MMULT":
			// MMULT needs the width of the first matrix to equal the row count of the second; for
			// example, 2×3 times 3×4 gives a 2×4 result.
			if (first[0].Length != second.Length)
			{
				return ErrorType.Value;
			}
			return ValueConverter.ToObjectMatrix(ArrayMath.Multiply(first, second));
		default:
			return null;
		}
	}

	/// <summary>
	/// Known y values come from the first child and are flattened row by row. Known x values come
	/// from the second child, and a statistics flag comes from the fourth only when it is a
	/// boolean. The third child is never read here.
	/// </summary>
	private object EvaluateTrend(FormulaNode node, Cell cell)
	{
		double[][] knownX = null;
		FormulaNode argument = (FormulaNode)node.GetChildren()[0];
		object value = EvaluateNode(argument, cell);
		if (value == null)
		{
			return null;
		}
		if (value is ErrorType)
		{
			return value;
		}
		if (value is Array)
		{
			double[][] matrix = ValueConverter.ToDoubleMatrix(value, Workbook.Settings.Date1904);
			double[] row = matrix[0];
			int rowCount = matrix.Length;
			int columnCount = row.Length;
			double[] flat = new double[rowCount * columnCount];
			for (int i = 0; i < rowCount; i++)
			{
				row = matrix[i];
				for (int j = 0; j < columnCount; j++)
				{
					flat[i * columnCount + j] = row[j];
				}
			}
			object knownXValue = null;
			if (node.GetChildren().Count > 1)
			{
				argument = (FormulaNode)node.GetChildren()[1];
				knownXValue = EvaluateNode(argument, cell);
				if (knownXValue != null && knownXValue is ErrorType)
				{
					return knownXValue;
				}
			}
			bool statistics = false;
			if (node.GetChildren().Count > 3)
			{
				argument = (FormulaNode)node.GetChildren()[3];
				object statisticsValue = EvaluateNode(argument, cell);
				if (statisticsValue != null && statisticsValue is bool)
				{
					statistics = (bool)statisticsValue;
				}
			}
			if (knownXValue != null)
			{
				knownX = ValueConverter.ToDoubleMatrix(knownXValue, Workbook.Settings.Date1904);
			}
			// With no known x values, x defaults to a column of 1 to n. Otherwise, when the row
			// count differs from n but the first row's width equals n, the x values are
			// transposed; for example, 1×4 becomes 4×1 for four y values. Anything else gives
			// #REF!.
			if (knownX == null || knownX.Length == 0)
			{
				knownX = new double[flat.Length][];
				for (int k = 0; k < flat.Length; k++)
				{
					knownX[k] = new double[1];
					knownX[k][0] = k + 1;
				}
			}
			else if (knownX.Length != flat.Length)
			{
				if (knownX[0].Length != flat.Length)
				{
					return ErrorType.Ref;
				}
				knownX = ArrayMath.Transpose(knownX);
			}
			object[][] estimate = ArrayMath.LinearEstimate(flat, knownX);
			// Outside an array formula, and without statistics, only the coefficient row is
			// returned, reshaped into a one-column array. A null cell always gets the full
			// estimate with the "#N/A" fill.
			if (cell != null && !cell.IsInArrayFormula() && !statistics)
			{
				object[] coefficients = estimate[0];
				estimate = new object[coefficients.Length][];
				for (int l = 0; l < coefficients.Length; l++)
				{
					estimate[l] = new object[1] { coefficients[l] };
				}
				return estimate;
			}
			for (int m = 2; m < 5; m++)
			{
				object[] estimateRow = estimate[m];
				for (int n = 2; n < estimateRow.Length; n++)
				{
					estimateRow[n] = "#N/A";
				}
			}
			return estimate;
		}
		return null;
	}

	/// <summary>
	/// A double matrix and any other array are transposed by separate helpers; the other array is
	/// cast to object[][], so it must be jagged. Non-array values, including null and errors, are
	/// returned unchanged.
	/// </summary>
	private object EvaluateTransposeArray(FormulaNode node, Cell cell)
	{
		FormulaNode argument = (FormulaNode)node.GetChildren()[0];
		object value = EvaluateNode(argument, cell);
		if (value is Array)
		{
			if (value is double[][])
			{
				return ArrayMath.Transpose((double[][])value);
			}
			return ArrayMath.TransposeObjects((object[][])value);
		}
		return value;
	}

	/// <summary>
	/// The new x values are evaluated before the known x values, so an error in the third argument
	/// is reported before one in the second. The constant flag counts only when it is a boolean and
	/// otherwise stays true.
	/// </summary>
	private object EvaluateLinearFit(FormulaNode node, Cell cell)
	{
		FormulaNode argument = (FormulaNode)node.GetChildren()[0];
		object value = EvaluateNode(argument, cell);
		if (value == null)
		{
			return null;
		}
		if (value is ErrorType)
		{
			return value;
		}
		if (value is Array)
		{
			double[][] matrix = ValueConverter.ToDoubleMatrix(value, Workbook.Settings.Date1904);
			double[] row = matrix[0];
			int rowCount = matrix.Length;
			int columnCount = row.Length;
			double[] knownY = new double[rowCount * columnCount];
			for (int i = 0; i < rowCount; i++)
			{
				row = matrix[i];
				for (int j = 0; j < columnCount; j++)
				{
					knownY[i * columnCount + j] = row[j];
				}
			}
			double[][] newX = null;
			if (node.GetChildren().Count > 2)
			{
				object newXValue = EvaluateNode((FormulaNode)node.GetChildren()[2], cell);
				if (newXValue != null && newXValue is ErrorType)
				{
					return newXValue;
				}
				newX = ValueConverter.ToDoubleMatrix(newXValue, Workbook.Settings.Date1904);
			}
			bool useConstant = true;
			if (node.GetChildren().Count > 3)
			{
				object constantValue = EvaluateNode((FormulaNode)node.GetChildren()[3], cell);
				if (constantValue != null && constantValue is bool)
				{
					useConstant = (bool)constantValue;
				}
			}
			double[][] knownX = null;
			if (node.GetChildren().Count > 1)
			{
				object knownXValue = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
				if (knownXValue != null && knownXValue is ErrorType)
				{
					return knownXValue;
				}
				knownX = ValueConverter.ToDoubleMatrix(knownXValue, Workbook.Settings.Date1904);
			}
			double[] xValues;
			if (knownX != null && knownX.Length != 0)
			{
				// Known x values given as a column with one entry per y are transposed to a single
				// row, and only that first row is used as the x series. An empty first row falls
				// back to 1 to n.
				if (knownX.Length == knownY.Length && knownX[0].Length == 1)
				{
					knownX = ArrayMath.Transpose(knownX);
				}
				xValues = knownX[0];
				if (xValues == null || xValues.Length == 0)
				{
					xValues = new double[knownY.Length];
					for (int k = 0; k < knownY.Length; k++)
					{
						xValues[k] = k + 1;
					}
				}
			}
			else
			{
				xValues = new double[knownY.Length];
				for (int l = 0; l < knownY.Length; l++)
				{
					xValues[l] = l + 1;
				}
				knownX = new double[1][];
				knownX[0] = xValues;
			}
			// The x series must have the same length as the flattened y values, or the result is
			// #REF!.
			if (xValues.Length != knownY.Length)
			{
				return ErrorType.Ref;
			}
			// Each output is line[0]·x + line[1]. Without new x values, the fit is evaluated at
			// the known x matrix, after any transposition. For example, y {2,4,6} with the default
			// x {1,2,3} and a line of {2,0} gives {{2,4,6}}.
			double[] line = ArrayMath.FitLine(knownY, xValues, useConstant);
			if (newX == null)
			{
				newX = knownX;
			}
			object[][] result = new object[newX.Length][];
			for (int m = 0; m < newX.Length; m++)
			{
				if (newX != null && newX.Length != 0)
				{
					result[m] = new object[newX[m].Length];
					for (int n = 0; n < newX[m].Length; n++)
					{
						result[m][n] = line[0] * newX[m][n] + line[1];
					}
				}
			}
			return result;
		}
		return null;
	}
}
