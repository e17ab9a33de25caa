/*
 * Evaluates a group of worksheet functions for the formula evaluator: linear and exponential
 * trends, array combination, a linear fit, geometric mean, sample and population standard
 * deviation, sums, conditional aggregates, logical negation, several distribution helpers and
 * three five-argument financial calls. Each method takes a parsed function node and the cell being
 * computed, evaluates child nodes through EvaluateNode, and converts values with ValueConverter
 * using the workbook's 1904 date setting. Errors are usually handed back as ErrorType results
 * rather than thrown, and LogicalNot throws a CellsException when it does not get exactly one
 * argument. CombineArrays changes shared state: it puts the cell's calculation state into array
 * mode while its arguments are evaluated and puts back the flag read from IsInArrayFormula before
 * it returns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Aspose.Cells;
using System.Runtime;
namespace App.Formulas2 {
	using Aspose.Cells;
	using App.Formatting.Tokens;
	using App.Calculation;
	using Lookup;

	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Fits a straight line to the known y values and returns an array shaped like the new x
		/// values, where each cell holds coefficients[0] * x + coefficients[1]. The children are
		/// evaluated in the order 0, 2, 3, 1, so an error in the new x values is returned before
		/// the known x values are looked at. For example, y values {2,4,6} with default x values
		/// 1,2,3 give a fitted line through those points, and if FitLine returns slope 2 and
		/// intercept 0, a new x of 4 gives 8.
		/// </summary>
		private object Trend(FormulaNode node, Cell cell)
		{
			FormulaNode argument = (FormulaNode) node.GetChildren()[0];
			object knownYValue = this.EvaluateNode(argument, cell);
			if (knownYValue == null)
			{
				return null;
			}
			if (knownYValue is ErrorType)
			{
				return knownYValue;
			}
			if (!(knownYValue is Array))
			{
				return null;
			}
			// The y matrix is flattened row by row into one vector, using the first row's width
			// for every row; a 2×3 block becomes six values in reading order.
			double[][] knownYRows = ValueConverter.ToDoubleMatrix(knownYValue, this.workbook.Settings.Date1904);
			double[] row = knownYRows[0];
			int rowCount = knownYRows.Length;
			int columnCount = row.Length;
			double[] data = new double[rowCount * columnCount];
			int lastRow = rowCount - 1;
			for (int i = 0; i <= lastRow; i++)
			{
				row = knownYRows[i];
				int lastColumn = columnCount - 1;
				for (int j = 0; j <= lastColumn; j++)
				{
					data[i * columnCount + j] = row[j];
				}
			}
			double[][] newX = null;
			object newXValue = null;
			// The new x values are evaluated before the known x values; when no new x values are
			// given, the result is computed at the known x values.
			if (node.GetChildren().Count > 2)
			{
				argument = (FormulaNode) node.GetChildren()[2];
				newXValue = this.EvaluateNode(argument, cell);
				if (newXValue != null && newXValue is ErrorType)
				{
					return newXValue;
				}
				newX = ValueConverter.ToDoubleMatrix(newXValue, this.workbook.Settings.Date1904);
			}
			bool useConstant = true;
			object constantValue = null;
			if (node.GetChildren().Count > 3)
			{
				argument = (FormulaNode) node.GetChildren()[3];
				constantValue = this.EvaluateNode(argument, cell);
				// Only a boolean turns the constant off; any other value, including a number,
				// leaves useConstant true.
				if (constantValue != null && constantValue is bool)
				{
					useConstant = (bool) constantValue;
				}
			}
			double[][] knownX = null;
			object knownXValue = null;
			if (node.GetChildren().Count > 1)
			{
				argument = (FormulaNode) node.GetChildren()[1];
				knownXValue = this.EvaluateNode(argument, cell);
				if (knownXValue != null && knownXValue is ErrorType)
				{
					return knownXValue;
				}
				knownX = ValueConverter.ToDoubleMatrix(knownXValue, this.workbook.Settings.Date1904);
			}
			double[] xValues = null;
			if (knownX != null && knownX.Length > 0)
			{
				// A single column with one row per y value is turned into a single row, so three
				// rows of one x each become one row of three; only the first row is then used as
				// the x vector.
				if (knownX.Length == data.Length && knownX[0].Length == 1)
				{
					knownX = ArrayMath.Transpose(knownX);
				}
				xValues = knownX[0];
				// An empty first row falls back to the default x values 1, 2, …, n.
				if (xValues == null || xValues.Length == 0)
				{
					xValues = new double[data.Length];
					int lastIndex = data.Length - 1;
					int index = 0;
					while (index <= lastIndex)
					{
						xValues[index] = (double) (index + 1);
						index++;
					}
				}
			}
			else
			{
				xValues = new double[data.Length];
				int lastIndex = data.Length - 1;
				int index = 0;
				while (index <= lastIndex)
				{
					xValues[index] = (double) (index + 1);
					index++;
				}
				// Wrapping the default x values as a one-row matrix makes the default result a
				// single row.
				knownX = new double[][] { xValues };
			}
			// The number of x values must equal the number of y values; four y values with a row
			// of three x values give #REF!.
			if (xValues.Length != data.Length)
			{
				return ErrorType.Ref;
			}
			double[] coefficients = ArrayMath.FitLine(data, xValues, useConstant);
			if (newX == null)
			{
				newX = knownX;
			}
			object[][] result = new object[newX.Length][];
			if ((newX != null) && (newX.Length > 0))
			{
				int lastNewRow = newX.Length - 1;
				for (int k = 0; k <= lastNewRow; k++)
				{
					result[k] = new object[newX[k].Length];
					int lastNewColumn = newX[k].Length - 1;
					for (int n = 0; n <= lastNewColumn; n++)
					{
						// The first coefficient multiplies x and the second is added, so they are
						// used as slope and intercept.
						result[k][n] = (coefficients[0] * newX[k][n]) + coefficients[1];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Like Trend, but it fits the line to the natural logarithms of the y values and returns
		/// Math.Exp of the fitted line, giving y = exp(c0 * x + c1). For example, y values 2, 4, 8
		/// at x 1, 2, 3 have logarithms on a line with slope ln 2 and intercept 0; if FitLine
		/// returns that line, a new x of 4 gives exp(4 ln 2) = 16. The children are evaluated in
		/// order 0, 1, 2, 3, and the known x value is converted to a matrix only after the constant
		/// flag is read.
		/// </summary>
		private object GrowthTrend(FormulaNode node, Cell cell)
		{
			FormulaNode argument = (FormulaNode) node.GetChildren()[0];
			object knownYValue = this.EvaluateNode(argument, cell);
			if (knownYValue == null)
			{
				return null;
			}
			if (knownYValue is ErrorType)
			{
				return knownYValue;
			}
			if (!(knownYValue is Array))
			{
				return null;
			}
			double[][] knownYRows = ValueConverter.ToDoubleMatrix(knownYValue, this.workbook.Settings.Date1904);
			double[] row = knownYRows[0];
			int rowCount = knownYRows.Length;
			int columnCount = row.Length;
			double[] data = new double[rowCount * columnCount];
			int lastRow = rowCount - 1;
			for (int i = 0; i <= lastRow; i++)
			{
				row = knownYRows[i];
				int lastColumn = columnCount - 1;
				for (int j = 0; j <= lastColumn; j++)
				{
					data[i * columnCount + j] = row[j];
				}
			}
			object knownXValue = null;
			if (node.GetChildren().Count > 1)
			{
				argument = (FormulaNode) node.GetChildren()[1];
				knownXValue = this.EvaluateNode(argument, cell);
				if (knownXValue != null && knownXValue is ErrorType)
				{
					return knownXValue;
				}
			}
			double[][] newX = null;
			object newXValue = null;
			if (node.GetChildren().Count > 2)
			{
				argument = (FormulaNode) node.GetChildren()[2];
				newXValue = this.EvaluateNode(argument, cell);
				if (newXValue != null && newXValue is ErrorType)
				{
					return newXValue;
				}
				newX = ValueConverter.ToDoubleMatrix(newXValue, this.workbook.Settings.Date1904);
			}
			bool useConstant = true;
			object constantValue = null;
			if (node.GetChildren().Count > 3)
			{
				argument = (FormulaNode) node.GetChildren()[3];
				constantValue = this.EvaluateNode(argument, cell);
				if (constantValue != null && constantValue is bool)
				{
					useConstant = (bool) constantValue;
				}
			}
			double[][] knownX = null;
			// When no known x values are given, knownX stays null here, unlike in Trend, so the
			// default new x values are built separately further down.
			if (knownXValue != null)
			{
				knownX = ValueConverter.ToDoubleMatrix(knownXValue, this.workbook.Settings.Date1904);
			}
			double[] xValues = null;
			if (knownX != null && knownX.Length > 0)
			{
				if (knownX.Length == data.Length && knownX[0].Length == 1)
				{
					knownX = ArrayMath.Transpose(knownX);
				}
				xValues = knownX[0];
				if ((xValues == null) || (xValues.Length == 0))
				{
					// This length is just data.Length.
					xValues = new double[(data.Length - 1) + 1];
					int lastIndex = data.Length - 1;
					for (int index = 0; index <= lastIndex; index++)
					{
						xValues[index] = (double) (index + 1);
					}
				}
			}
			else
			{
				xValues = new double[(data.Length - 1) + 1];
				int lastIndex = data.Length - 1;
				for (int index = 0; index <= lastIndex; index++)
				{
					xValues[index] = (double) (index + 1);
				}
			}
			if (xValues.Length != data.Length)
			{
				return ErrorType.Ref;
			}
			int lastDataIndex = data.Length - 1;
			// The logarithms replace the y values in place; no sign check is made on them here.
			for (int n = 0; n <= lastDataIndex; n++)
			{
				data[n] = Math.Log(data[n]);
			}
			double[] coefficients = ArrayMath.FitLine(data, xValues, useConstant);
			if (newX == null)
			{
				// Without new or known x values, the result is one row evaluated at 1, 2, …, n.
				newX = knownX;
				if (newX == null)
				{
					newX = new double[1][];
					newX[0] = new double[data.Length];
					for (int n = 0; n <= lastDataIndex; n++)
					{
						newX[0][n] = (double) (n + 1);
					}
				}
			}
			object[][] result = new object[newX.Length][];
			if ((newX != null) && (newX.Length > 0))
			{
				int lastNewRow = newX.Length - 1;
				for (int k = 0; k <= lastNewRow; k++)
				{
					result[k] = new object[newX[k].Length];
					int lastNewColumn = newX[k].Length - 1;
					for (int n = 0; n <= lastNewColumn; n++)
					{
						result[k][n] = Math.Exp((coefficients[0] * newX[k][n]) + coefficients[1]);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Evaluates every argument as an array, converts each to a number matrix, and passes them
		/// in argument order to ArrayMath.CombineMatrices. All matrices must have the same number
		/// of rows as the first: a 3×1 and a 3×2 pass, while a 3×1 and a 2×1 give #VALUE!.
		/// </summary>
		private object CombineArrays(FormulaNode node, Cell cell)
		{
			bool previousArrayMode = cell != null && cell.IsInArrayFormula();
			if (cell != null)
			{
				// Array mode is switched on before any argument is evaluated so that ranges come
				// back as arrays; every return path below puts the earlier flag back.
				cell.GetCalculationState().SetArrayMode(true);
			}
			double[][][] matrices = new double[(node.GetChildren().Count - 1) + 1][][];
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
				// Returning an error here puts the earlier array mode back too.
				if (value != null && value is ErrorType)
				{
					if (cell != null)
					{
						cell.GetCalculationState().SetArrayMode(previousArrayMode);
					}
					return value;
				}
				// Besides a direct error, an error held inside an array argument also ends the
				// work with that error.
				object error = ValueConverter.GetFirstError(value);
				if (error != null)
				{
					if (cell != null)
					{
						cell.GetCalculationState().SetArrayMode(previousArrayMode);
					}
					return error;
				}
				double[][] matrix = ValueConverter.ToDoubleMatrix(value, this.workbook.Settings.Date1904);
				if (matrix != null)
				{
					matrices[i] = matrix;
				}
			}
			if (cell != null)
			{
				cell.GetCalculationState().SetArrayMode(previousArrayMode);
			}
			// The row check runs after array mode is restored, so returning #VALUE! here needs no
			// extra restore.
			int rowCount = -1;
			int lastMatrix = matrices.Length - 1;
			for (int m = 0; m <= lastMatrix; m++)
			{
				double[][] matrix = matrices[m];
				if (m == 0)
				{
					rowCount = matrix.Length;
					continue;
				}
				if (rowCount != matrix.Length)
				{
					return ErrorType.Value;
				}
			}
			return ArrayMath.CombineMatrices(matrices);
		}

		/// <summary>
		/// Reads x values from the first argument and y values from the second as number arrays; if
		/// either cannot be read the result is null, otherwise the fit from
		/// StatisticsFunctions.LinearFit is converted with ValueConverter.ToResult.
		/// </summary>
		private object LinearFit(FormulaNode node, Cell cell)
		{
			FormulaNode firstArgument = (FormulaNode) node.GetChildren()[0];
			double[] xValues = this.EvaluateNumericArray(firstArgument, cell);
			if (xValues == null)
			{
				return null;
			}
			FormulaNode secondArgument = (FormulaNode) node.GetChildren()[1];
			double[] yValues = this.EvaluateNumericArray(secondArgument, cell);
			if (yValues == null)
			{
				return null;
			}
			bool resultFlag = false;
			return ValueConverter.ToResult(StatisticsFunctions.LinearFit(xValues, yValues, out resultFlag));
		}

		/// <summary>
		/// Multiplies all numbers together and takes the count-th root of the product: arguments 2
		/// and 8 give a product of 16 and a count of 2, so the result is 16^(1/2) = 4.
		/// </summary>
		private object GeometricMean(FormulaNode node, Cell cell)
		{
			double product = 1;
			int count = 0;
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
				if (value is Array)
				{
					ArrayList numbers = new ArrayList();
					// Numbers taken from arrays get the same zero and sign checks as single
					// values: zero or a negative one gives #NUM!.
					value = ValueConverter.CollectNumbers(numbers, value, cell, false, false, false, false, this.workbook.Settings.Date1904, false);
					if (value is ErrorType)
					{
						return value;
					}
					int lastNumber = numbers.Count - 1;
					for (int j = 0; j <= lastNumber; j++)
					{
						// The check is on each collected number, so one zero or negative entry in
						// a range ends the work with #NUM!.
						if ((double) numbers[j] <= 0)
						{
							return ErrorType.Number;
						}
						product *= (double) numbers[j];
					}
					count += numbers.Count;
					continue;
				}
				// A missing single argument counts as 0, and that makes the result #NUM!.
				if (value == null)
				{
					value = 0d;
				}
				else
				{
					value = ValueConverter.ToNumber(this.workbook, value, false, this.workbook.Settings);
				}
				if (value is ErrorType)
				{
					return value;
				}
				double number = (double) value;
				// A zero single value ends the work at once with #NUM!, even if later arguments
				// hold errors.
				if (number == 0)
				{
					return ErrorType.Number;
				}
				// Zero was already handled, so only strictly positive numbers reach the product.
				if (number >= 0)
				{
					product *= number;
					count++;
				}
				else
				{
					return ErrorType.Number;
				}
			}
			// Arguments that yield no numbers at all, such as arrays holding only text, give #NUM!
			// instead of dividing by zero.
			if (count == 0)
			{
				return ErrorType.Number;
			}
			return Math.Pow(product, 1 / (double) count);
		}

		/// <summary>
		/// Normalises the first argument as the target value, treating an empty value as 0, and
		/// reads the second and third arguments as a pair of number arrays through ToNumericPair.
		/// Any error from either step is returned; otherwise the target and both arrays go to
		/// StatisticsFunctions.DistributionValue.
		/// </summary>
		private object DistributionValue(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			object target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (target == null)
			{
				target = 0d;
			}
			else if (target is ErrorType)
			{
				return target;
			}
			object firstValues = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
			object secondValues = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
			object pair = ValueConverter.ToNumericPair(firstValues, secondValues, this.workbook.Settings);
			if (pair is ErrorType)
			{
				return pair;
			}
			object[] arrays = (object[]) pair;
			return StatisticsFunctions.DistributionValue((double) target, (double[]) arrays[0], (double[]) arrays[1]);
		}

		/// <summary>
		/// Computes the sample standard deviation as sqrt((n·Σx² − (Σx)²) / (n(n−1))). For 2, 4, 4,
		/// 4, 5, 5, 7, 9: n = 8, Σx = 40, Σx² = 232, so (1856 − 1600) / 56 ≈ 4.571 and the result
		/// is about 2.138. Only double values count: single values of other types are skipped, and
		/// inside arrays, text, booleans, empty cells and errors are all skipped; only an error
		/// given as a whole argument is returned.
		/// </summary>
		private object StandardDeviation(FormulaNode node, Cell cell)
		{
			double deviation = 0;
			double sumOfSquares = 0;
			double sum = 0;
			int count = 0;
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
				if (value is ErrorType)
				{
					return value;
				}
				if (value is double)
				{
					double d = (double) value;
					sum += d;
					sumOfSquares += d * d;
					count++;
					continue;
				}
				if (!(value is Array))
				{
					continue;
				}
				// Array arguments are read as an array of row arrays; a row that is not itself an
				// array is skipped.
				Array rows = (Array) value;
				IEnumerator rowEnumerator = rows.GetEnumerator();
				try
				{
					while (rowEnumerator.MoveNext())
					{
						object row = rowEnumerator.Current;
						if (!(row is Array))
						{
							continue;
						}
						Array items = (Array) row;
						IEnumerator itemEnumerator = items.GetEnumerator();
						try
						{
							while (itemEnumerator.MoveNext())
							{
								object item = itemEnumerator.Current;
								if (!(item is double))
								{
									continue;
								}
								double number = (double) item;
								sum += number;
								sumOfSquares += number * number;
								count++;
							}
						}
						finally
						{
							// The try/finally releases each enumerator if it is disposable, as a
							// foreach loop would.
							IDisposable itemDisposable = itemEnumerator as IDisposable;
							if (itemDisposable != null)
							{
								itemDisposable.Dispose();
							}
						}
					}
				}
				finally
				{
					IDisposable rowDisposable = rowEnumerator as IDisposable;
					if (rowDisposable != null)
					{
						rowDisposable.Dispose();
					}
				}
			}
			// Fewer than two numbers give #DIV/0!, because n − 1 in the divisor would be zero.
			if (count < 2)
			{
				return ErrorType.Div;
			}
			deviation = Math.Sqrt(((count * sumOfSquares) - (sum * sum)) / (count * (count - 1)));
			return deviation;
		}

		/// <summary>
		/// Same gathering rules as StandardDeviation, but divides by n² instead of n(n−1), giving
		/// the population standard deviation. For 2, 4, 4, 4, 5, 5, 7, 9: (1856 − 1600) / 64 = 4,
		/// so the result is 2.
		/// </summary>
		private object PopulationStandardDeviation(FormulaNode node, Cell cell)
		{
			double deviation = 0;
			double sumOfSquares = 0;
			double sum = 0;
			int count = 0;
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
				if (value is ErrorType)
				{
					return value;
				}
				if (value is double)
				{
					double d = (double) value;
					sum += d;
					sumOfSquares += d * d;
					count++;
					continue;
				}
				if (!(value is Array))
				{
					continue;
				}
				Array rows = (Array) value;
				IEnumerator rowEnumerator = rows.GetEnumerator();
				try
				{
					while (rowEnumerator.MoveNext())
					{
						object row = rowEnumerator.Current;
						if (!(row is Array))
						{
							continue;
						}
						Array items = (Array) row;
						IEnumerator itemEnumerator = items.GetEnumerator();
						try
						{
							while (itemEnumerator.MoveNext())
							{
								object item = itemEnumerator.Current;
								if (!(item is double))
								{
									continue;
								}
								double number = (double) item;
								sum += number;
								sumOfSquares += number * number;
								count++;
							}
						}
						finally
						{
							IDisposable itemDisposable = itemEnumerator as IDisposable;
							if (itemDisposable != null)
							{
								itemDisposable.Dispose();
							}
						}
					}
				}
				finally
				{
					IDisposable rowDisposable = rowEnumerator as IDisposable;
					if (rowDisposable != null)
					{
						rowDisposable.Dispose();
					}
				}
			}
			// A single number is enough here; it gives 0.
			if (count < 1)
			{
				return ErrorType.Div;
			}
			deviation = Math.Sqrt(((count * sumOfSquares) - (sum * sum)) / (count * count));
			return deviation;
		}

		/// <summary>
		/// Reads the values of a sheet area through ResolveRange on the worksheet at the area's
		/// sheet index, bounded by its start and end rows and columns.
		/// </summary>
		private object EvaluateArea(FormulaNode node, SheetArea area, Cell cell)
		{
			return this.ResolveRange(node, this.workbook.Worksheets[area.SheetIndex], cell, area.Area.StartRow, area.Area.EndRow, area.Area.StartColumn, area.Area.EndColumn);
		}

		/// <summary>
		/// Adds up all arguments, skipping empty ones and returning the first error met. Whether
		/// text in a single value is converted to a number depends on the argument: a resolved
		/// sheet area keeps conversion on, a function argument keeps it on only when its first
		/// token is 16 or 17, and any other argument turns it off when its first token is 11, 23,
		/// 29, 33 or 34.
		/// </summary>
		private object SumValues(FormulaNode node, Cell cell)
		{
			double total = 0;
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
				if (value == null)
				{
					continue;
				}
				if (value is ErrorType)
				{
					return value;
				}
				bool convertText = true;
				if (value is SheetArea)
				{
					value = this.EvaluateArea(node, (SheetArea) value, cell);
					convertText = true;
				}
				else if (argument.GetTokens() != null)
				{
					if (argument.Type == FormulaNodeType.Function)
					{
						switch (argument.GetTokens()[0])
						{
							case 16:
							case 17:
								break;
							default:
								convertText = false;
								break;
						}
					}
					else
					{
						switch (argument.GetTokens()[0])
						{
							case 11:
							case 23:
							case 29:
							case 33:
							case 34:
								convertText = false;
								break;
						}
					}
				}
				// Text in array cells is skipped, other array cells are converted with text parsing
				// on, and any error in a cell ends the sum.
				if (value is object[][])
				{
					// The array path always calls ToNumber with text conversion on and does not
					// use convertText. For example, SUM(1, {2,"x",3}) gives 6.
					object[][] rows = (object[][]) value;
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
									if (row[k] is string)
									{
										continue;
									}
									object number = ValueConverter.ToNumber(this.workbook, row[k], true, this.workbook.Settings);
									if (number is ErrorType)
									{
										return number;
									}
									total += (double) number;
								}
							}
						}
					}
					continue;
				}
				value = ValueConverter.ToNumber(this.workbook, value, convertText, this.workbook.Settings);
				if (value is ErrorType)
				{
					return value;
				}
				total += (double) value;
			}
			return total;
		}

		/// <summary>
		/// Handles SUMIF, AVERAGEIF and COUNTIF, which pass modes 0, 1 and 2 to
		/// ConditionalAggregator along with a single range and criterion, each wrapped as a
		/// one-element array. The optional third argument is the range whose values are aggregated;
		/// without it the criteria range itself is used. Any other label gives null.
		/// </summary>
		private object ConditionalFunction(FormulaNode node, Cell cell)
		{
			object range = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			if (range is ErrorType)
			{
				return range;
			}
			bool inArrayFormula = (cell != null) && cell.IsInArrayFormula();
			bool arrayContext = inArrayFormula;
			// A nested call is treated as being in an array context when ArgumentChecker says its
			// position in the tree needs one, even if the cell is not in an array formula.
			if (!inArrayFormula && (node.GetParent() != null))
			{
				arrayContext = ArgumentChecker.IsInArrayContext(node);
			}
			object[] ranges = new object[] { range };
			// The criterion is not checked for errors here; it is passed to the aggregator as it
			// is.
			object criterion = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
			object valueRange = range;
			if (node.GetChildren().Count == 3)
			{
				valueRange = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
				if (valueRange is ErrorType)
				{
					return valueRange;
				}
			}
			object[] criteria = new object[] { criterion };
			string label = node.GetLabel();
			if (label == "SUMIF")
			{
				return ConditionalAggregator.Calculate(this, this.workbook.Worksheets, cell, valueRange, ranges, criteria, 0, false, arrayContext);
			}
			if (label == "AVERAGEIF")
			{
				return ConditionalAggregator.Calculate(this, this.workbook.Worksheets, cell, valueRange, ranges, criteria, 1, false, arrayContext);
			}
			if (label == "COUNTIF")
			{
				return ConditionalAggregator.Calculate(this, this.workbook.Worksheets, cell, valueRange, ranges, criteria, 2, false, arrayContext);
			}
			return null;
		}

		/// <summary>
		/// Handles the multi-criteria forms: COUNTIFS has no value range, so its range and
		/// criterion pairs start at child 0, while the other labels take child 0 as the value range
		/// and start the pairs at child 1. For SUMIFS(v, r1, c1, r2, c2) there are 5 children and
		/// offset 1, so (5 − 1) / 2 = 2 pairs are read from children 1–2 and 3–4. The integer
		/// division drops an unpaired last argument.
		/// </summary>
		private object MultiConditionalFunction(FormulaNode node, Cell cell, int mode)
		{
			int offset = node.GetLabel() == "COUNTIFS" ? 0 : 1;
			object valueRange = null;
			if (offset == 1)
			{
				valueRange = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
				if (valueRange is ErrorType)
				{
					return valueRange;
				}
			}
			int pairCount = (node.GetChildren().Count - offset) / 2;
			bool inArrayFormula = (cell != null) && cell.IsInArrayFormula();
			bool arrayContext = inArrayFormula;
			if (!inArrayFormula && (node.GetParent() != null))
			{
				arrayContext = ArgumentChecker.IsInArrayContext(node);
			}
			object[] ranges = new object[(pairCount - 1) + 1];
			object[] criteria = new object[(pairCount - 1) + 1];
			int lastPair = pairCount - 1;
			for (int i = 0; i <= lastPair; i++)
			{
				int index = (i * 2) + offset;
				// Errors in ranges or criteria are not checked here; the aggregator receives them
				// as they are.
				ranges[i] = this.EvaluateNode((FormulaNode) node.GetChildren()[index], cell);
				criteria[i] = this.EvaluateNode((FormulaNode) node.GetChildren()[index + 1], cell);
			}
			return ConditionalAggregator.Calculate(this, this.workbook.Worksheets, cell, valueRange, ranges, criteria, mode, true, arrayContext);
		}

		/// <summary>
		/// Negates one argument: an empty value gives TRUE, an error is returned, and any other
		/// value gives the result of NumericFunctions.IsZero, so NOT(0) is TRUE. Arrays are
		/// converted to an object matrix and negated cell by cell with the same rules, keeping
		/// errors in place.
		/// </summary>
		private object LogicalNot(FormulaNode node, Cell cell)
		{
			if ((node.GetChildren() != null) && (node.GetChildren().Count == 1))
			{
				object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
				if (value == null)
				{
					return true;
				}
				if (value is ErrorType)
				{
					return value;
				}
				if (value is Array)
				{
					object[][] matrix = (object[][]) ArrayFormulaHelper.ToObjectMatrix(this.workbook, value);
					object[][] negated = new object[matrix.Length][];
					for (int i = 0; i < matrix.Length; i++)
					{
						negated[i] = new object[matrix[i].Length];
						for (int j = 0; j < matrix[i].Length; j++)
						{
							object item = matrix[i][j];
							if (item == null)
							{
								negated[i][j] = true;
							}
							else if (item is ErrorType)
							{
								negated[i][j] = item;
							}
							else
							{
								negated[i][j] = NumericFunctions.IsZero(this.workbook, item);
							}
						}
					}
					return negated;
				}
				return NumericFunctions.IsZero(this.workbook, value);
			}
			// The message names the cell's worksheet and the cell, so a call reaching this line
			// needs a non-null cell.
			throw new CellsException(ExceptionType.Formula, ("Invalid formula in " + cell.cells.GetWorksheet().Name) + ":" + cell.GetName());
		}

		/// <summary>
		/// Checks arguments one at a time and stops at the first that is not a number, returning
		/// its normalised value without evaluating the rest. The first argument must lie in [0, 1]
		/// and the third must not be negative, otherwise the result is #NUM!; the three numbers
		/// then go to FinancialMath.Binomial in argument order.
		/// </summary>
		private object BinomialProbability(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			object target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (target is double)
			{
				double probability = (double) target;
				if ((probability >= 0) && (probability <= 1))
				{
					value = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
					target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
					if (target is double)
					{
						double second = (double) target;
						value = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
						target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
						if (target is double)
						{
							double third = (double) target;
							if (third < 0)
							{
								return ErrorType.Number;
							}
							return FinancialMath.Binomial(probability, second, third);
						}
						return target;
					}
					return target;
				}
				return ErrorType.Number;
			}
			return target;
		}

		/// <summary>
		/// Requires x ≥ 0 and a mean &gt; 0, returning #NUM! otherwise, and treats any non-zero
		/// third argument as asking for the cumulative form. The (int) cast drops the fraction of
		/// x, so 2.9 is passed as 2. As elsewhere, a non-number argument ends the work and its
		/// normalised value is returned.
		/// </summary>
		private object CumulativeDistribution(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			object target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (target is double)
			{
				double x = (double) target;
				if (x < 0)
				{
					return ErrorType.Number;
				}
				value = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
				target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
				if (target is double)
				{
					double mean = (double) target;
					if (mean <= 0)
					{
						return ErrorType.Number;
					}
					value = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
					target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
					if (target is double)
					{
						bool cumulative = ((double) target) != 0;
						return AnnuityCalculator.CumulativeProbability((int) x, mean, cumulative);
					}
					return target;
				}
				return target;
			}
			return target;
		}

		/// <summary>
		/// Reads four numbers in order, returning the normalised value of the first argument that
		/// is not a number. The third must not be negative or the result is #NUM!, and a non-zero
		/// fourth selects the cumulative form of FinancialMath.Distribution.
		/// </summary>
		private object ProbabilityDistribution(FormulaNode node, Cell cell)
		{
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			object target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (target is double)
			{
				double first = (double) target;
				value = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
				target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
				if (target is double)
				{
					double second = (double) target;
					value = this.EvaluateNode((FormulaNode) node.GetChildren()[2], cell);
					target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
					if (target is double)
					{
						double third = (double) target;
						if (third < 0)
						{
							return ErrorType.Number;
						}
						value = this.EvaluateNode((FormulaNode) node.GetChildren()[3], cell);
						target = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
						if (target is double)
						{
							bool cumulative = ((double) target) != 0;
							return FinancialMath.Distribution(first, second, third, cumulative);
						}
						return target;
					}
					return target;
				}
				return target;
			}
			return target;
		}

		/// <summary>
		/// Normalises its one argument and returns FinancialMath.Fisher of it when it is a number;
		/// any other normalised value, such as an error, is returned as it is.
		/// </summary>
		private object Fisher(FormulaNode node, Cell cell)
		{
			object target = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			target = ValueConverter.NormalizeValue(target, this.workbook.Settings.Date1904);
			if (target is double)
			{
				double number = (double) target;
				return FinancialMath.Fisher(number);
			}
			return target;
		}

		/// <summary>
		/// Same flow as Fisher, calling FinancialMath.FisherInverse.
		/// </summary>
		private object FisherInverse(FormulaNode node, Cell cell)
		{
			object target = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			target = ValueConverter.NormalizeValue(target, this.workbook.Settings.Date1904);
			if (target is double)
			{
				double number = (double) target;
				return FinancialMath.FisherInverse(number);
			}
			return target;
		}

		/// <summary>
		/// Discounts each counted value by (1 + rate)^period, where period starts at 1 and advances
		/// only when a value is actually counted, so empty arguments do not use up a period. With
		/// rate 0.1 and values 110 and 121: 110 / 1.1 + 121 / 1.21 = 100 + 100 = 200.
		/// </summary>
		private object NetPresentValue(FormulaNode node, Cell cell)
		{
			double total = 0;
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			value = ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			if (!(value is double))
			{
				return ErrorType.Value;
			}
			double rate = (double) value;
			// A rate at or below −1 makes 1 + rate zero or negative, which gives #DIV/0!; a rate
			// of exactly −1 gives 0 < double.Epsilon.
			if ((rate + 1) < double.Epsilon)
			{
				return ErrorType.Div;
			}
			int period = 1;
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 1; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				value = this.EvaluateNode(argument, cell);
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
						total += ((double) value) / Math.Pow(1 + rate, (double) period);
						period++;
						break;

					// Dates count as their serial numbers under the workbook's 1900 or 1904 date
					// system, and booleans count as 1 or 0.
					case TypeCode.DateTime:
						total += CellsHelper.GetDoubleFromDateTime((DateTime) value, this.workbook.Settings.Date1904) / Math.Pow(1 + rate, (double) period);
						period++;
						break;

					case TypeCode.Boolean:
						total += (((bool) value) ? 1d : 0d) / Math.Pow(1 + rate, (double) period);
						period++;
						break;

					case TypeCode.String:
						// Text must be non-empty and parse with double.Parse, which uses the
						// current culture; otherwise the whole result is #VALUE!.
						if (!NumberParser.IsNonEmpty((string) value))
						{
							return ErrorType.Value;
						}
						try
						{
							total += double.Parse((string) value) / Math.Pow(1 + rate, (double) period);
							period++;
						}
						catch
						{
							return ErrorType.Value;
						}
						break;

					case TypeCode.Object:
						if (value is Array)
						{
							// Arrays are read as rows of item arrays. Inside them, only numbers
							// and dates are counted; text and booleans are skipped without
							// advancing the period, and the first error is returned.
							Array rows = (Array) value;
							int lastRow = rows.Length - 1;
							for (int j = 0; j <= lastRow; j++)
							{
								Array items = (Array) rows.GetValue(j);
								int lastItem = items.Length - 1;
								for (int k = 0; k <= lastItem; k++)
								{
									object item = items.GetValue(k);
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
										case TypeCode.Double:
											total += ((double) item) / Math.Pow(1 + rate, (double) period);
											period++;
											break;

										case TypeCode.DateTime:
											total += CellsHelper.GetDoubleFromDateTime((DateTime) item, this.workbook.Settings.Date1904) / Math.Pow(1 + rate, (double) period);
											period++;
											break;
									}
								}
							}
						}
						break;
				}
			}
			return total;
		}

		/// <summary>
		/// Places argument i into slot i of a five-slot array, so missing or empty arguments leave
		/// their slot at 0, text gives #VALUE!, and values of other types such as booleans are left
		/// as 0. The five slots go to FinancialFunctions.ComputePresentValueGuarded in order.
		/// </summary>
		private object ExtendedStatisticA(FormulaNode node, Cell cell)
		{
			double[] values = new double[(4 - 0) + 1];
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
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
						values[i] = (double) value;
						break;

					case TypeCode.String:
						return ErrorType.Value;
				}
			}
			return FinancialFunctions.ComputePresentValueGuarded(values[0], values[1], values[2], values[3], values[4]);
		}

		/// <summary>
		/// Gathers five slots with the same rules as ExtendedStatisticA and passes them to
		/// FinancialFunctions.ComputePayment.
		/// </summary>
		private object ExtendedStatisticB(FormulaNode node, Cell cell)
		{
			double[] values = new double[(4 - 0) + 1];
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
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
						values[i] = (double) value;
						break;

					case TypeCode.String:
						return ErrorType.Value;
				}
			}
			// When both of the first two slots are 0, whether given as 0 or left empty, the result
			// is #DIV/0! and ComputePayment is not called.
			if ((values[1] == 0) && (values[0] == 0))
			{
				return ErrorType.Div;
			}
			return FinancialFunctions.ComputePayment(values[0], values[1], values[2], values[3], values[4]);
		}

		/// <summary>
		/// Gathers five slots with the same rules as ExtendedStatisticA and passes them to
		/// FinancialFunctions.ComputeNumberOfPeriods.
		/// </summary>
		private object ExtendedStatisticC(FormulaNode node, Cell cell)
		{
			double[] values = new double[(4 - 0) + 1];
			int lastArgument = node.GetChildren().Count - 1;
			for (int i = 0; i <= lastArgument; i++)
			{
				FormulaNode argument = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(argument, cell);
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
						values[i] = (double) value;
						break;

					case TypeCode.String:
						return ErrorType.Value;
				}
			}
			return FinancialFunctions.ComputeNumberOfPeriods(values[0], values[1], values[2], values[3], values[4]);
		}
	}
}
