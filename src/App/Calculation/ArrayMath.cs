using System;
using System.Collections;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// Matrix and regression arithmetic of the array functions: transposes, MMULT, MINVERSE,
	/// MDETERM, SUMPRODUCT, correlation and least-squares fits (TREND, GROWTH, LINEST, LOGEST).
	/// </summary>
	internal class ArrayMath
	{
		internal static double[][] Transpose(double[][] matrix)
		{
			int rows = matrix.Length;
			int columns = rows == 0 ? 0 : matrix[0].Length;
			double[][] result = new double[columns][];
			for (int j = 0; j < columns; j++)
			{
				result[j] = new double[rows];
				for (int i = 0; i < rows; i++)
				{
					result[j][i] = matrix[i][j];
				}
			}
			return result;
		}

		internal static double[][] TransposeMatrix(double[][] matrix)
		{
			return Transpose(matrix);
		}

		internal static double[][] TransformMatrix(double[][] matrix)
		{
			return Transpose(matrix);
		}

		internal static object[][] TransposeObjects(object[][] matrix)
		{
			object[][] rows = ArrayHelper.Normalize(matrix);
			int columns = rows.Length == 0 ? 0 : rows[0].Length;
			object[][] result = new object[columns][];
			for (int j = 0; j < columns; j++)
			{
				result[j] = new object[rows.Length];
				for (int i = 0; i < rows.Length; i++)
				{
					result[j][i] = rows[i][j];
				}
			}
			return result;
		}

		/// <summary>
		/// MMULT: null when the first's columns don't match the second's rows.
		/// </summary>
		internal static double[][] Multiply(double[][] first, double[][] second)
		{
			if (first.Length == 0 || second.Length == 0 || first[0].Length != second.Length)
			{
				return null;
			}
			int columns = second[0].Length;
			double[][] result = new double[first.Length][];
			for (int i = 0; i < first.Length; i++)
			{
				result[i] = new double[columns];
				for (int j = 0; j < columns; j++)
				{
					double sum = 0.0;
					for (int k = 0; k < second.Length; k++)
					{
						sum += first[i][k] * second[k][j];
					}
					result[i][j] = sum;
				}
			}
			return result;
		}

		/// <summary>
		/// MINVERSE by Gauss-Jordan elimination; null for a matrix that is not square or is
		/// singular.
		/// </summary>
		internal static double[][] Inverse(double[][] matrix)
		{
			int n = matrix.Length;
			if (n == 0 || matrix[0].Length != n)
			{
				return null;
			}
			double[][] work = new double[n][];
			double[][] result = new double[n][];
			for (int i = 0; i < n; i++)
			{
				work[i] = (double[])matrix[i].Clone();
				result[i] = new double[n];
				result[i][i] = 1.0;
			}
			for (int column = 0; column < n; column++)
			{
				int pivot = column;
				for (int i = column + 1; i < n; i++)
				{
					if (Math.Abs(work[i][column]) > Math.Abs(work[pivot][column]))
					{
						pivot = i;
					}
				}
				if (Math.Abs(work[pivot][column]) < 1e-300)
				{
					return null;
				}
				double[] swap = work[pivot];
				work[pivot] = work[column];
				work[column] = swap;
				swap = result[pivot];
				result[pivot] = result[column];
				result[column] = swap;
				double scale = work[column][column];
				for (int j = 0; j < n; j++)
				{
					work[column][j] /= scale;
					result[column][j] /= scale;
				}
				for (int i = 0; i < n; i++)
				{
					if (i != column && work[i][column] != 0.0)
					{
						double factor = work[i][column];
						for (int j = 0; j < n; j++)
						{
							work[i][j] -= factor * work[column][j];
							result[i][j] -= factor * result[column][j];
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// MDETERM by elimination; #VALUE! for a matrix that is not square.
		/// </summary>
		internal static object Determinant(double[][] matrix)
		{
			int n = matrix.Length;
			if (n == 0 || matrix[0].Length != n)
			{
				return ErrorType.Value;
			}
			double[][] work = new double[n][];
			for (int i = 0; i < n; i++)
			{
				work[i] = (double[])matrix[i].Clone();
			}
			double determinant = 1.0;
			for (int column = 0; column < n; column++)
			{
				int pivot = column;
				for (int i = column + 1; i < n; i++)
				{
					if (Math.Abs(work[i][column]) > Math.Abs(work[pivot][column]))
					{
						pivot = i;
					}
				}
				if (work[pivot][column] == 0.0)
				{
					return 0.0;
				}
				if (pivot != column)
				{
					double[] swap = work[pivot];
					work[pivot] = work[column];
					work[column] = swap;
					determinant = -determinant;
				}
				determinant *= work[column][column];
				for (int i = column + 1; i < n; i++)
				{
					double factor = work[i][column] / work[column][column];
					for (int j = column; j < n; j++)
					{
						work[i][j] -= factor * work[column][j];
					}
				}
			}
			return determinant;
		}

		/// <summary>
		/// SUMPRODUCT: the sum of the products of the entries at each position; #VALUE! when the
		/// arrays differ in shape.
		/// </summary>
		internal static object SumProduct(double[][][] matrices)
		{
			double[][] first = matrices[0];
			foreach (double[][] matrix in matrices)
			{
				if (matrix.Length != first.Length)
				{
					return ErrorType.Value;
				}
				for (int i = 0; i < matrix.Length; i++)
				{
					if (matrix[i].Length != first[i].Length)
					{
						return ErrorType.Value;
					}
				}
			}
			double sum = 0.0;
			for (int i = 0; i < first.Length; i++)
			{
				for (int j = 0; j < first[i].Length; j++)
				{
					double product = 1.0;
					foreach (double[][] matrix in matrices)
					{
						product *= matrix[i][j];
					}
					sum += product;
				}
			}
			return sum;
		}

		/// <summary>
		/// The Pearson correlation of two equally long lists; #DIV/0! when either has no spread.
		/// </summary>
		internal static object Correlation(double[] first, double[] second)
		{
			int n = first.Length;
			if (n == 0)
			{
				return ErrorType.Div;
			}
			double sxx = StatisticsFunctions.SquaredDeviations(first);
			double syy = StatisticsFunctions.SquaredDeviations(second);
			if (sxx == 0.0 || syy == 0.0)
			{
				return ErrorType.Div;
			}
			return StatisticsFunctions.CrossDeviations(first, second) / Math.Sqrt(sxx * syy);
		}

		/// <summary>
		/// CORREL of the paired numbers.
		/// </summary>
		internal static object ComputePairStatistic(ArrayList first, ArrayList second)
		{
			return Correlation((double[])first.ToArray(typeof(double)), (double[])second.ToArray(typeof(double)));
		}

		/// <summary>
		/// The least-squares line through (x, y) as {slope, intercept}; without a constant the
		/// line passes through the origin.
		/// </summary>
		internal static double[] FitLine(double[] y, double[] x, bool useConstant)
		{
			int n = y.Length;
			if (!useConstant)
			{
				double sxy = 0.0;
				double sxx = 0.0;
				for (int i = 0; i < n; i++)
				{
					sxy += x[i] * y[i];
					sxx += x[i] * x[i];
				}
				return new double[] { sxy / sxx, 0.0 };
			}
			double slope = StatisticsFunctions.CrossDeviations(x, y) / StatisticsFunctions.SquaredDeviations(x);
			return new double[] { slope, StatisticsFunctions.Mean(y) - slope * StatisticsFunctions.Mean(x) };
		}

		internal static double[] FitLineCoefficients(double[] y, double[] x, bool useConstant)
		{
			return FitLine(y, x, useConstant);
		}

		/// <summary>
		/// LINEST statistics of y on the columns of x (one row per y) with a constant: row 0 the
		/// coefficients (last variable first, then the constant), row 1 their standard errors,
		/// row 2 r² and the standard error of y, row 3 F and the degrees of freedom, row 4 the
		/// regression and residual sums of squares; other entries #N/A.
		/// </summary>
		internal static object[][] LinearEstimate(double[] y, double[][] x)
		{
			int n = y.Length;
			int k = x[0].Length;
			int p = k + 1;
			double[][] design = new double[n][];
			for (int i = 0; i < n; i++)
			{
				design[i] = new double[p];
				for (int j = 0; j < k; j++)
				{
					design[i][j] = x[i][j];
				}
				design[i][k] = 1.0;
			}
			double[][] transposed = Transpose(design);
			double[][] inverse = Inverse(Multiply(transposed, design));
			object[][] result = new object[5][];
			for (int r = 0; r < 5; r++)
			{
				result[r] = new object[p];
				for (int c = 0; c < p; c++)
				{
					result[r][c] = ErrorType.NA;
				}
			}
			if (inverse == null)
			{
				return result;
			}
			double[][] column = new double[n][];
			for (int i = 0; i < n; i++)
			{
				column[i] = new double[] { y[i] };
			}
			double[][] beta = Multiply(inverse, Multiply(transposed, column));
			double meanY = 0.0;
			foreach (double value in y)
			{
				meanY += value;
			}
			meanY /= n;
			double residual = 0.0;
			double total = 0.0;
			for (int i = 0; i < n; i++)
			{
				double fitted = 0.0;
				for (int j = 0; j < p; j++)
				{
					fitted += design[i][j] * beta[j][0];
				}
				residual += (y[i] - fitted) * (y[i] - fitted);
				total += (y[i] - meanY) * (y[i] - meanY);
			}
			int freedom = n - p;
			double variance = freedom > 0 ? residual / freedom : 0.0;
			for (int j = 0; j < k; j++)
			{
				result[0][k - 1 - j] = beta[j][0];
				result[1][k - 1 - j] = Math.Sqrt(variance * inverse[j][j]);
			}
			result[0][k] = beta[k][0];
			result[1][k] = Math.Sqrt(variance * inverse[k][k]);
			double regression = total - residual;
			result[2][0] = total == 0.0 ? 1.0 : regression / total;
			result[2][1] = Math.Sqrt(variance);
			result[3][0] = freedom > 0 && residual != 0.0 ? (regression / k) / (residual / freedom) : (object)ErrorType.Number;
			result[3][1] = (double)freedom;
			result[4][0] = regression;
			result[4][1] = residual;
			return result;
		}
	}
}
