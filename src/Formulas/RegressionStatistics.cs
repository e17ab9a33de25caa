/*
 * Computes paired-range worksheet statistics. These cover correlation, covariance, standard error
 * of a fit, sums of squared differences, slope, intercept and forecast, a chi-square test, growth
 * and trend projection, and multi-variable least-squares regression with a statistics block. Most
 * entry points first check that the two ranges have matching cell counts. They then Reset both
 * iterators and call FirstPairedError repeatedly with one shared pair buffer and a three-slot
 * flags array, accumulating sums until the walk reports its end. The regression routines instead
 * read whole ranges into arrays, then solve the normal equations through the matrix helpers at the
 * bottom.
 */
using App.Formatting.Tokens;
using ArrayCollections;
using Aspose.Cells;
using System;
namespace Formulas
{
	/// <summary>
	/// All members are static and the class holds no fields; the only state carried between calls
	/// is the caller's iterators and the flags and pair arrays passed into FirstPairedError.
	/// </summary>
	internal class RegressionStatistics
	{
		/// <summary>
		/// Advances both iterators to the next position where both hold a number. It writes that
		/// pair into pair[0] and pair[1] and clears flags[2]. A non-null return is the first error
		/// met on either side. A null return with flags[2] still set means one iterator ran out.
		/// flags[0] and flags[1] are never set back to true here, so across a whole walk they stay
		/// true only while first or second, respectively, has shown no number at all.
		/// </summary>
		public static ErrorResult FirstPairedError(ICellIterator first, ICellIterator second, CalcContext2 context, double[] pair, bool[] flags)
		{
			// Set on every call so that any return without a matched pair reads as the end of the
			// walk; only the matched-number branch clears it.
			flags[2] = true;
			if (!first.MoveNext() || !second.MoveNext())
			{
				return null;
			}
			// Row-major position within each iterator's own shape, so ranges of different shapes
			// but equal cell counts line up by position: cell (1,0) of a 2x3 range and cell (0,3)
			// of a 1x6 range both give 3.
			int firstIndex = first.CurrentRow() * first.ColumnCount + first.CurrentColumn();
			int secondIndex = second.CurrentRow() * second.ColumnCount + second.CurrentColumn();
			while (true)
			{
				// The side with the smaller position holds a cell with no partner. It is still
				// checked for errors and can clear its own no-number flag, but it never
				// contributes to a pair.
				if (firstIndex < secondIndex)
				{
					IExpression value = first.Current.Dereference(context);
					if (value != null)
					{
						CalcResultType category = value.GetValueCategory();
						if (category == CalcResultType.Error)
						{
							return (ErrorResult)value;
						}
						if (category == CalcResultType.Number)
						{
							flags[0] = false;
						}
					}
					if (!first.MoveNext())
					{
						return null;
					}
					firstIndex = first.CurrentRow() * first.ColumnCount + first.CurrentColumn();
				}
				else if (firstIndex > secondIndex)
				{
					IExpression value = second.Current.Dereference(context);
					if (value != null)
					{
						CalcResultType category = value.GetValueCategory();
						if (category == CalcResultType.Error)
						{
							return (ErrorResult)value;
						}
						if (category == CalcResultType.Number)
						{
							flags[1] = false;
						}
					}
					if (!second.MoveNext())
					{
						return null;
					}
					secondIndex = second.CurrentRow() * second.ColumnCount + second.CurrentColumn();
				}
				else
				{
					// At a shared position the first side's error is returned before the second
					// side is looked at.
					IExpression firstValue = first.Current.Dereference(context);
					if (firstValue != null && firstValue.GetValueCategory() == CalcResultType.Error)
					{
						return (ErrorResult)firstValue;
					}
					IExpression secondValue = second.Current.Dereference(context);
					if (secondValue != null && secondValue.GetValueCategory() == CalcResultType.Error)
					{
						return (ErrorResult)secondValue;
					}
					// A pair is produced only when both cells are numbers. If just one is a
					// number, only that side's flag is cleared and both sides move on.
					if (firstValue != null && secondValue != null)
					{
						if (firstValue.GetValueCategory() == CalcResultType.Number)
						{
							flags[0] = false;
							if (secondValue.GetValueCategory() == CalcResultType.Number)
							{
								flags[1] = false;
								pair[0] = ((NumberValue)firstValue).DoubleValue;
								pair[1] = ((NumberValue)secondValue).DoubleValue;
								flags[2] = false;
								// Returning here leaves both iterators on the matched cell; the
								// next call begins by calling MoveNext on both, which moves past
								// it.
								return null;
							}
						}
						else if (secondValue.GetValueCategory() == CalcResultType.Number)
						{
							flags[1] = false;
						}
					}
					// Either side running out ends the walk, so cells left on the other side are
					// never checked for errors.
					if (!first.MoveNext())
					{
						return null;
					}
					firstIndex = first.CurrentRow() * first.ColumnCount + first.CurrentColumn();
					if (!second.MoveNext())
					{
						return null;
					}
					secondIndex = second.CurrentRow() * second.ColumnCount + second.CurrentColumn();
				}
			}
		}
		/// <summary>
		/// True only when the iterator's Kind is Standard. Callers use it to choose ValueError over
		/// another error when such an argument never yielded a number.
		/// </summary>
		private static bool IsNonEmptyReference(ICellIterator iterator)
		{
			return iterator.Kind() == CalcResultType.Standard && iterator.Kind() != CalcResultType.Empty;
		}
		/// <summary>
		/// Checks a one-cell argument. It returns null for a non-Standard iterator or for a number
		/// in cell (0,0), and returns the cell's own error if it holds one. It returns ValueError
		/// for a missing cell, a null after dereferencing, or any other kind of value.
		/// </summary>
		private static IExpression GetSingleCellError(ICellIterator iterator, CalcContext2 context)
		{
			if (iterator.Kind() != CalcResultType.Standard || iterator.Kind() == CalcResultType.Empty)
			{
				return null;
			}
			IExpression value = iterator.GetCell(0, 0);
			if (value == null)
			{
				return ValueError.Instance;
			}
			value = value.Dereference(context);
			if (value == null)
			{
				return ValueError.Instance;
			}
			CalcResultType category = value.GetValueCategory();
			if (category == CalcResultType.Error)
			{
				return value;
			}
			if (category == CalcResultType.Number)
			{
				return null;
			}
			return ValueError.Instance;
		}
		/// <summary>
		/// Chooses the error for a walk that produced no usable pairs. ValueError is used when a
		/// side with no numbers is a Standard reference; otherwise DivisionByZeroError. flags[0] is
		/// read against the first argument and flags[1] against the second.
		/// </summary>
		private static ErrorResult EmptyPairError(ICellIterator first, ICellIterator second, bool[] flags)
		{
			if ((flags[0] && IsNonEmptyReference(first)) || (flags[1] && IsNonEmptyReference(second)))
			{
				return ValueError.Instance;
			}
			return DivisionByZeroError.Instance;
		}
		/// <summary>
		/// Computes the Pearson correlation in one pass from raw sums of x, y, xy, x² and y², with
		/// no second pass over the data.
		/// </summary>
		public static IExpression PearsonCorrelation(ICellIterator first, ICellIterator second, CalcContext2 context)
		{
			if (first == null || second == null)
			{
				return ValueError.Instance;
			}
			// Only the total cell counts must agree, not the shapes: 2x3 against 3x2 or 1x6 is
			// accepted, but 2x3 against 2x2 gives NotAvailableError.
			if (first.RowCount * first.ColumnCount != second.RowCount * second.ColumnCount)
			{
				return NotAvailableError.Instance;
			}
			double sumX = 0.0;
			double sumY = 0.0;
			double sumXY = 0.0;
			double sumXX = 0.0;
			double sumYY = 0.0;
			int count = 0;
			// The walk calls MoveNext from wherever the iterators stand, so both are rewound
			// before it starts.
			first.Reset();
			second.Reset();
			double[] pair = new double[2];
			// flags[0] and flags[1] start as "no number seen yet" for each side; flags[2] is
			// rewritten by every FirstPairedError call.
			bool[] flags = new bool[]
			{
				true,
				true,
				true
			};
			IExpression error;
			while ((error = RegressionStatistics.FirstPairedError(first, second, context, pair, flags)) == null)
			{
				if (flags[2])
				{
					// Pairs (1,2), (2,4), (3,6): n=3, Sx=6, Sy=12, Sxy=28, Sxx=14, Syy=56, so the
					// denominator is (42-36)*(168-144)=144. The numerator is 84-72=12, giving
					// 12/sqrt(144)=1.
					double denominator = ((double)count * sumXX - sumX * sumX) * ((double)count * sumYY - sumY * sumY);
					if (denominator == 0.0)
					{
						// The denominator is zero with no pairs, with a single pair (1*x²-x²=0),
						// or when either side is constant. Only the no-pair case with a
						// number-free reference side gives ValueError; every other case gives
						// DivisionByZeroError.
						if (count < 1 && ((flags[0] && RegressionStatistics.IsNonEmptyReference(first)) || (flags[1] && RegressionStatistics.IsNonEmptyReference(second))))
						{
							return ValueError.Instance;
						}
						return DivisionByZeroError.Instance;
					}
					double correlation = ((double)count * sumXY - sumX * sumY) / Math.Sqrt(denominator);
					return new NumberValue(correlation);
				}
				count++;
				sumX += pair[0];
				sumY += pair[1];
				sumXY += pair[0] * pair[1];
				sumXX += pair[0] * pair[0];
				sumYY += pair[1] * pair[1];
			}
			return error;
		}
		/// <summary>
		/// Stores every pair, then takes a second pass over deviations from the means. The
		/// functionId decides the minimum pair count and which statistic is returned.
		/// </summary>
		public static IExpression CorrelationTest(FunctionId functionId, ICellIterator first, ICellIterator second, CalcContext2 context)
		{
			if (first == null || second == null)
			{
				return ValueError.Instance;
			}
			int size = first.RowCount * first.ColumnCount;
			if (size != second.RowCount * second.ColumnCount)
			{
				return NotAvailableError.Instance;
			}
			double sumFirst = 0.0;
			double sumSecond = 0.0;
			first.Reset();
			second.Reset();
			// Initial capacity is the full cell count below 100 cells and half of it from 100 up:
			// 40 cells gives 40, 300 gives 150. The second list takes the first list's actual
			// buffer length.
			DoubleList firstValues = new DoubleList((size < 100) ? size : (size / 2), 0);
			DoubleList secondValues = new DoubleList(firstValues.GetBuffer().Length, 0);
			double[] pair = new double[2];
			bool[] flags = new bool[]
			{
				true,
				true,
				true
			};
			IExpression error;
			while ((error = RegressionStatistics.FirstPairedError(first, second, context, pair, flags)) == null)
			{
				if (flags[2])
				{
					int count = firstValues.Count;
					// No pair was found at all, so the choice between ValueError and
					// DivisionByZeroError depends on whether a reference side held no numbers.
					if (count < 1)
					{
						return RegressionStatistics.EmptyPairError(first, second, flags);
					}
					switch (functionId)
					{
					// Steyx divides by count-2 and Correl needs at least two points for a nonzero
					// spread, hence the minimums of 3 and 2.
					case FunctionId.Steyx:
						if (count < 3)
						{
							return DivisionByZeroError.Instance;
						}
						break;
					case FunctionId.Correl:
						if (count < 2)
						{
							return DivisionByZeroError.Instance;
						}
						break;
					case FunctionId.Covar:
					{
						// Population covariance, divided by count rather than count-1: pairs (1,2)
						// and (3,6) have means 2 and 4, deviation products 2 and 2, so the result
						// is 4/2=2.
						double averageFirst = sumFirst / (double)count;
						double averageSecond = sumSecond / (double)count;
						double covariance = 0.0;
						for (int i = 0; i < count; i++)
						{
							covariance += (firstValues[i] - averageFirst) * (secondValues[i] - averageSecond);
						}
						return new NumberValue(covariance / (double)count);
					}
					}
					// Reached only by Steyx and Correl, after their minimum counts have passed.
					double meanFirst = sumFirst / (double)count;
					double meanSecond = sumSecond / (double)count;
					double crossProducts = 0.0;
					double squaresFirst = 0.0;
					double squaresSecond = 0.0;
					for (int j = 0; j < count; j++)
					{
						double deviationFirst = firstValues[j] - meanFirst;
						double deviationSecond = secondValues[j] - meanSecond;
						crossProducts += deviationFirst * deviationSecond;
						squaresFirst += deviationFirst * deviationFirst;
						squaresSecond += deviationSecond * deviationSecond;
					}
					switch (functionId)
					{
					case FunctionId.Steyx:
						if (squaresSecond == 0.0)
						{
							return DivisionByZeroError.Instance;
						}
						// Standard error is sqrt((Syy - Sxy^2/Sxx) / (n - 2)), with the deviation
						// sums of the known y in squaresFirst. Only squaresSecond is tested for
						// zero before the division.
						return FormulaOperations.CreateNumberNodeSafe(Math.Sqrt((squaresFirst - crossProducts * crossProducts / squaresSecond) / ((double)count - 2.0)));
					case FunctionId.Correl:
						// A zero deviation sum means that side is constant. Pairs (1,2), (2,4),
						// (3,6) give crossProducts=4, squaresFirst=2 and squaresSecond=8, so the
						// result is 4/sqrt(2)/sqrt(8)=1.
						if (squaresFirst == 0.0 || squaresSecond == 0.0)
						{
							return DivisionByZeroError.Instance;
						}
						return FormulaOperations.CreateNumberNodeSafe(crossProducts / Math.Sqrt(squaresFirst) / Math.Sqrt(squaresSecond));
					}
					// Function ids other than Steyx, Correl and Covar reach this point and get
					// null.
					return null;
				}
				// Values are kept because the deviations need the means, and the means are known
				// only after the walk ends.
				firstValues.Add(pair[0]);
				secondValues.Add(pair[1]);
				sumFirst += pair[0];
				sumSecond += pair[1];
			}
			return error;
		}
		/// <summary>
		/// Sums a per-pair quantity chosen by functionId over the matched numeric pairs of two
		/// equal-sized ranges.
		/// </summary>
		public static IExpression ComputeDistance(FunctionId functionId, ICellIterator first, ICellIterator second, CalcContext2 context)
		{
			if (first == null || second == null)
			{
				return ValueError.Instance;
			}
			if (first.RowCount * first.ColumnCount != second.RowCount * second.ColumnCount)
			{
				return NotAvailableError.Instance;
			}
			double total = 0.0;
			first.Reset();
			second.Reset();
			double[] pair = new double[2];
			bool[] flags = new bool[]
			{
				true,
				true,
				true
			};
			IExpression error;
			while ((error = RegressionStatistics.FirstPairedError(first, second, context, pair, flags)) == null)
			{
				if (flags[2])
				{
					// Each side must have shown at least one number, paired or not. If both have,
					// the total is returned even when no pair aligned, which gives 0.
					if (flags[0] || flags[1])
					{
						return RegressionStatistics.EmptyPairError(first, second, flags);
					}
					return new NumberValue(total);
				}
				switch (functionId)
				{
				// For x=3 and y=1 the three cases add 4, 8 and 10 respectively.
				case FunctionId.SumXMY2:
					total += (pair[0] - pair[1]) * (pair[0] - pair[1]);
					break;
				case FunctionId.SumX2MY2:
					total += pair[0] * pair[0] - pair[1] * pair[1];
					break;
				case FunctionId.SumX2PY2:
					total += pair[0] * pair[0] + pair[1] * pair[1];
					break;
				}
			}
			return error;
		}
		/// <summary>
		/// knownY is walked as the first iterator, so pair[0] is y and pair[1] is x. The
		/// least-squares line comes from raw sums, and functionId selects slope, intercept, or the
		/// line's value at targetX.
		/// </summary>
		public static IExpression LinearFit(FunctionId functionId, IExpression targetX, ICellIterator knownY, ICellIterator knownX, CalcContext2 context)
		{
			if (knownY == null || knownX == null)
			{
				return ValueError.Instance;
			}
			if (knownY.RowCount * knownY.ColumnCount != knownX.RowCount * knownX.ColumnCount)
			{
				return NotAvailableError.Instance;
			}
			double sumX = 0.0;
			double sumY = 0.0;
			double sumXY = 0.0;
			double sumXX = 0.0;
			int count = 0;
			knownY.Reset();
			knownX.Reset();
			double[] pair = new double[2];
			bool[] flags = new bool[]
			{
				true,
				true,
				true
			};
			IExpression error;
			while ((error = RegressionStatistics.FirstPairedError(knownY, knownX, context, pair, flags)) == null)
			{
				if (flags[2])
				{
					if (count < 1)
					{
						// This gives DivisionByZeroError when no pair was found and the reference
						// checks do not apply.
						return RegressionStatistics.EmptyPairError(knownX, knownY, flags);
					}
					// Equals n times the sum of squared x deviations, which is zero when every x
					// is equal or only one pair exists.
					double denominator = sumXX * (double)count - sumX * sumX;
					if (denominator == 0.0)
					{
						return DivisionByZeroError.Instance;
					}
					// Points (x,y) = (1,3), (2,5), (3,7): n=3, Sx=6, Sy=15, Sxy=34, Sxx=14. The
					// slope is (102-90)/(42-36)=2, the intercept is 5-2*2=1, and Forecast at x=4
					// gives 9.
					double slope = (sumXY * (double)count - sumX * sumY) / denominator;
					switch (functionId)
					{
					case FunctionId.Slope:
						return FormulaOperations.CreateNumberNodeSafe(slope);
					case FunctionId.Forecast:
					{
						double intercept = sumY / (double)count - slope * sumX / (double)count;
						double[] target = new double[1];
						IExpression[] targetNodes = new IExpression[]
						{
							targetX
						};
						// targetX is converted to a single number only after the fit succeeds, so
						// errors in the data ranges take precedence over an error in targetX.
						ErrorResult targetError = FormulaOperations.CollectNumbers(targetNodes, context, 0, target, CalculationMode.NumbersOnly);
						if (targetError != null)
						{
							return targetError;
						}
						return FormulaOperations.CreateNumberNodeSafe(intercept + slope * target[0]);
					}
					case FunctionId.Intercept:
						return FormulaOperations.CreateNumberNodeSafe(sumY / (double)count - slope * sumX / (double)count);
					}
					// Any other functionId throws instead of returning an error value.
					throw new Aspose.Cells.CellsException(Aspose.Cells.ExceptionType.InvalidOperator, "Invalid call.");
				}
				count++;
				sumY += pair[0];
				sumX += pair[1];
				sumXY += pair[0] * pair[1];
				sumXX += pair[1] * pair[1];
			}
			return error;
		}
		/// <summary>
		/// Accumulates the statistic as the sum of (actual-expected)²/expected over paired numeric
		/// cells. It passes that statistic and the degrees of freedom, which come from the range
		/// shape, to DistributionFunctions.ChiSquareCdf.
		/// </summary>
		public static IExpression ChiSquareTest(ICellIterator actual, ICellIterator expected, CalcContext2 context)
		{
			if (actual == null || expected == null)
			{
				return ValueError.Instance;
			}
			// Unlike the other routines, this needs identical row and column counts, because the
			// degrees of freedom depend on the shape.
			if (actual.RowCount != expected.RowCount || actual.ColumnCount != expected.ColumnCount)
			{
				return NotAvailableError.Instance;
			}
			// A 3x2 range gives (3-1)*(2-1)=2; a 5x1 column gives 4; a 1x4 row gives 3.
			double degreesOfFreedom = 0.0;
			if (actual.RowCount > 1)
			{
				if (actual.ColumnCount > 1)
				{
					degreesOfFreedom = (double)(actual.RowCount - 1) * (double)(actual.ColumnCount - 1);
				}
				else
				{
					degreesOfFreedom = (double)(actual.RowCount - 1);
				}
			}
			else if (actual.ColumnCount > 1)
			{
				degreesOfFreedom = (double)(actual.ColumnCount - 1);
			}
			else
			{
				// A single cell has no degrees of freedom. An error from the actual cell, then
				// from the expected cell, is returned before NotAvailableError.
				IExpression cellError = RegressionStatistics.GetSingleCellError(actual, context);
				if (cellError != null)
				{
					return cellError;
				}
				cellError = RegressionStatistics.GetSingleCellError(expected, context);
				if (cellError != null)
				{
					return cellError;
				}
				return NotAvailableError.Instance;
			}
			double difference = 0.0;
			int count = 0;
			double statistic = 0.0;
			actual.Reset();
			expected.Reset();
			double[] pair = new double[2];
			bool[] flags = new bool[]
			{
				true,
				true,
				true
			};
			IExpression result;
			while ((result = RegressionStatistics.FirstPairedError(actual, expected, context, pair, flags)) == null)
			{
				if (!flags[2])
				{
					count++;
					// A zero expected value at a paired cell stops at once with
					// DivisionByZeroError, so errors in later cells are not reported.
					if (pair[1] == 0.0)
					{
						return DivisionByZeroError.Instance;
					}
					difference = pair[0] - pair[1];
					// Actual 10 and expected 8 add (2*2)/8 = 0.5 to the statistic.
					statistic += difference * difference / pair[1];
				}
				else
				{
					if (count < 1)
					{
						// If no pair was found, a number-free reference side gives ValueError;
						// otherwise the result is NotAvailableError.
						if ((flags[0] && RegressionStatistics.IsNonEmptyReference(actual)) || (flags[1] && RegressionStatistics.IsNonEmptyReference(expected)))
						{
							return ValueError.Instance;
						}
						return NotAvailableError.Instance;
					}
					return DistributionFunctions.ChiSquareCdf(statistic, degreesOfFreedom);
				}
			}
			return result;
		}
		/// <summary>
		/// Fits y = slope*x + intercept, or ln y when exponential is true, along a single row or
		/// column. It then evaluates the fit at newX, or at the known x values when newX is null,
		/// and returns the estimates as an array.
		/// </summary>
		public static IExpression GrowthTrend(ICellIterator knownY, ICellIterator knownX, ICellIterator newX, CalcContext2 context, bool useConstant, bool exponential)
		{
			if (knownY == null)
			{
				return ValueError.Instance;
			}
			// More than one knownY row makes the data vertical, with knownX checked against the
			// row count. Otherwise the column count is used. A mismatch gives RefErrorValue.
			int count = knownY.RowCount;
			bool vertical = false;
			if (count > 1)
			{
				if (knownX != null && knownX.RowCount != count)
				{
					return RefErrorValue.Instance;
				}
				vertical = true;
			}
			else
			{
				count = knownY.ColumnCount;
				if (knownX != null && knownX.ColumnCount != count)
				{
					return RefErrorValue.Instance;
				}
			}
			double sumXX = 0.0;
			double sumXY = 0.0;
			double sumY = 0.0;
			double sumX = 0.0;
			IExpression[][] rows = null;
			IExpression[] row = null;
			// Without newX the output is built during the fit loop from the x values actually
			// used. It has knownY's orientation and is overwritten with estimates further down.
			if (newX == null)
			{
				if (vertical)
				{
					rows = new IExpression[count][];
				}
				else
				{
					row = new IExpression[count];
					rows = new IExpression[][]
					{
						row
					};
				}
			}
			for (int i = 0; i < count; i++)
			{
				IExpression value;
				if (vertical)
				{
					value = knownY.GetCell(i, 0);
				}
				else
				{
					value = knownY.GetCell(0, i);
				}
				// Any node that is not a number after conversion is returned as the result just as
				// it is.
				value = FormulaOperations.EnsureNumberNode(value, context);
				if (value.GetValueCategory() != CalcResultType.Number)
				{
					return value;
				}
				double y = ((NumberValue)value).DoubleValue;
				if (exponential)
				{
					// The negated test also rejects NaN, not only zero and negative y.
					if (!(y > 0.0))
					{
						return NumErrorNode.Instance;
					}
					y = Math.Log(y);
				}
				double x;
				if (knownX != null)
				{
					if (vertical)
					{
						value = knownX.GetCell(i, 0);
					}
					else
					{
						value = knownX.GetCell(0, i);
					}
					value = FormulaOperations.EnsureNumberNode(value, context);
					if (value.GetValueCategory() != CalcResultType.Number)
					{
						return value;
					}
					x = ((NumberValue)value).DoubleValue;
					if (rows != null)
					{
						if (vertical)
						{
							rows[i] = new IExpression[]
							{
								value
							};
						}
						else
						{
							row[i] = value;
						}
					}
				}
				else
				{
					// With no knownX, the x values are 1, 2, ..., count.
					x = (double)(i + 1);
					if (rows != null)
					{
						if (vertical)
						{
							rows[i] = new IExpression[]
							{
								new NumberValue(x)
							};
						}
						else
						{
							row[i] = new NumberValue(x);
						}
					}
				}
				sumX += x;
				sumY += y;
				sumXX += x * x;
				sumXY += x * y;
			}
			double slope;
			double intercept;
			if (useConstant)
			{
				double meanX = sumX / (double)count;
				// Algebraically equal to (n*Sxy - Sx*Sy)/(n*Sxx - Sx²). For y = 2, 4, 8 with
				// exponential and x = 1, 2, 3: Sxy=14ln2, Sy=6ln2, meanX=2, Sxx=14, Sx=6, so the
				// slope is 2ln2/2 = ln2 and the intercept is 0. At x=4 the estimate is
				// exp(4ln2)=16.
				slope = (sumXY - meanX * sumY) / (sumXX - meanX * sumX);
				intercept = sumY / (double)count - slope * meanX;
			}
			else
			{
				// Without a constant the line is forced through the origin, so slope = Sxy/Sxx.
				slope = sumXY / sumXX;
				intercept = 0.0;
			}
			if (newX != null)
			{
				count = newX.RowCount;
				rows = new IExpression[count][];
				int columnCount = newX.ColumnCount;
				for (int j = 0; j < rows.Length; j++)
				{
					rows[j] = new IExpression[columnCount];
				}
				newX.Reset();
				IExpression collectError = FormulaOperations.CollectMatrixNodes(newX, rows, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 28672);
				// A collection error aborts only in an array context spanning more than one cell.
				// Otherwise evaluation continues, and any cell that did not become a number turns
				// into ValueError below.
				if (collectError != null && context.InArrayContext && !context.ArrayArea.IsSingleCell())
				{
					return ValueError.Instance;
				}
			}
			for (int k = 0; k < rows.Length; k++)
			{
				row = rows[k];
				for (int l = 0; l < row.Length; l++)
				{
					IExpression cell = row[l];
					// Each cell is replaced in place: numbers become estimates and everything
					// else, including null, becomes ValueError.
					if (cell != null && cell.GetValueCategory() == CalcResultType.Number)
					{
						double estimate = slope * ((NumberValue)row[l]).DoubleValue + intercept;
						if (exponential)
						{
							estimate = Math.Exp(estimate);
						}
						row[l] = new NumberValue(estimate);
					}
					else
					{
						row[l] = ValueError.Instance;
					}
				}
			}
			return new ArrayValue(rows);
		}
		/// <summary>
		/// Runs a least-squares regression and returns either one row, coefficients in reverse
		/// variable order followed by the intercept, or five rows. The extra rows hold standard
		/// errors, then R² and the standard error of y, then F and the degrees of freedom, then the
		/// regression and residual sums of squares. Unused cells become NotAvailableError.
		/// </summary>
		public static IExpression ComputeLinearRegression(ICellIterator knownY, ICellIterator knownX, CalcContext2 context, bool useConstant, bool includeStats, bool exponential)
		{
			int count = knownY.RowCount;
			double[] yValues;
			double[][] xValues;
			// With several knownY rows, the observations run down the rows.
			if (count > 1)
			{
				if (knownX != null)
				{
					if (knownX.RowCount != count)
					{
						return RefErrorValue.Instance;
					}
					// When both ranges have several columns they must match and are flattened cell
					// by cell into one variable. A 3x2 pair, for example, gives 6 observations of
					// a single x.
					if (knownY.ColumnCount > 1)
					{
						if (knownX.ColumnCount != knownY.ColumnCount)
						{
							return RefErrorValue.Instance;
						}
						count *= knownY.ColumnCount;
						yValues = new double[count];
						knownY.Reset();
						IExpression result = FormulaOperations.AggregateNumbers(knownY, yValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
						if (result.GetValueCategory() == CalcResultType.Error)
						{
							return result;
						}
						double[] column = new double[count];
						knownX.Reset();
						result = FormulaOperations.AggregateNumbers(knownX, column, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
						if (result.GetValueCategory() == CalcResultType.Error)
						{
							return result;
						}
						xValues = new double[count][];
						for (int i = 0; i < count; i++)
						{
							xValues[i] = new double[]
							{
								column[i]
							};
						}
					}
					else
					{
						// A single knownY column makes each knownX column a separate variable,
						// read as count rows of knownX.ColumnCount values.
						yValues = new double[count];
						knownY.Reset();
						IExpression result = FormulaOperations.AggregateNumbers(knownY, yValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
						if (result.GetValueCategory() == CalcResultType.Error)
						{
							return result;
						}
						xValues = new double[count][];
						int columnCount = knownX.ColumnCount;
						for (int j = 0; j < count; j++)
						{
							xValues[j] = new double[columnCount];
						}
						knownX.Reset();
						result = FormulaOperations.CollectMatrixNumbers(knownX, xValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
						if (result != null)
						{
							return result;
						}
					}
				}
				else
				{
					yValues = new double[count];
					knownY.Reset();
					IExpression result = FormulaOperations.AggregateNumbers(knownY, yValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
					if (result.GetValueCategory() == CalcResultType.Error)
					{
						return result;
					}
					xValues = new double[count][];
					for (int k = 0; k < count; k++)
					{
						xValues[k] = new double[]
						{
							(double)(k + 1)
						};
					}
				}
			}
			else
			{
				// A single knownY row makes each knownX row a separate variable. Rows are read as
				// knownX.RowCount x count, then transposed to count observations.
				count = knownY.ColumnCount;
				if (knownX != null)
				{
					if (knownX.ColumnCount != count)
					{
						return RefErrorValue.Instance;
					}
					yValues = new double[count];
					knownY.Reset();
					IExpression result = FormulaOperations.AggregateNumbers(knownY, yValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
					if (result.GetValueCategory() == CalcResultType.Error)
					{
						return result;
					}
					double[][] rows = new double[knownX.RowCount][];
					for (int l = 0; l < rows.Length; l++)
					{
						rows[l] = new double[count];
					}
					knownX.Reset();
					result = FormulaOperations.CollectMatrixNumbers(knownX, rows, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
					if (result != null)
					{
						return result;
					}
					xValues = RegressionStatistics.Transpose(rows);
				}
				else
				{
					yValues = new double[count];
					knownY.Reset();
					IExpression result = FormulaOperations.AggregateNumbers(knownY, yValues, context, ErrorConverter.ToErrorCode(Aspose.Cells.ErrorType.Value) << 4 | 12288);
					if (result.GetValueCategory() == CalcResultType.Error)
					{
						return result;
					}
					xValues = new double[count][];
					for (int m = 0; m < count; m++)
					{
						xValues[m] = new double[]
						{
							(double)(m + 1)
						};
					}
				}
			}
			// Exponential fitting regresses ln y. The coefficients in row 0 are exponentiated
			// afterwards, so a slope of ln2 is reported as 2 and an intercept of 0 as 1.
			if (exponential)
			{
				for (int n = 0; n < yValues.Length; n++)
				{
					yValues[n] = Math.Log(yValues[n]);
				}
			}
			IExpression[][] output;
			if (useConstant)
			{
				output = RegressionStatistics.RegressWithIntercept(yValues, xValues, includeStats);
			}
			else
			{
				output = RegressionStatistics.RegressThroughOrigin(yValues, xValues, includeStats);
			}
			if (exponential)
			{
				IExpression[] coefficients = output[0];
				for (int c = 0; c < coefficients.Length; c++)
				{
					if (coefficients[c] != null)
					{
						coefficients[c] = new NumberValue(Math.Exp(((NumberValue)coefficients[c]).DoubleValue));
					}
				}
			}
			// Cells that were never filled, such as columns 2 onward of the statistics rows and
			// standard errors skipped after a failed inversion, become NotAvailableError.
			for (int r = 0; r < output.Length; r++)
			{
				for (int c = 0; c < output[r].Length; c++)
				{
					if (output[r][c] == null)
					{
						output[r][c] = NotAvailableError.Instance;
					}
				}
			}
			return new ArrayValue(output);
		}
		/// <summary>
		/// Centers x and y on their means, solves the centered normal equations for the slopes, and
		/// then recovers the intercept from the means.
		/// </summary>
		private static IExpression[][] RegressWithIntercept(double[] yValues, double[][] xValues, bool includeStats)
		{
			IExpression[][] result = new IExpression[includeStats ? 5 : 1][];
			int count = yValues.Length;
			int variables = xValues[0].Length;
			double meanY = StatisticsMath.Mean(yValues, 0, yValues.Length);
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = new IExpression[variables + 1];
			}
			double[] meansX = new double[variables];
			for (int j = 0; j < variables; j++)
			{
				double sum = 0.0;
				for (int k = 0; k < count; k++)
				{
					sum += xValues[k][j];
				}
				meansX[j] = sum / (double)count;
			}
			double[][] crossProducts = RegressionStatistics.CenteredCrossProducts(xValues, meansX);
			double[] crossWithY = RegressionStatistics.CenteredCrossProductsWithY(xValues, meansX, yValues, meanY);
			// crossProducts is the variables x variables matrix of centered x sums and crossWithY
			// the centered x-y sums; solving them gives one slope per x column in input order.
			double[] coefficients = RegressionStatistics.SolveLinearSystem(crossWithY, crossProducts);
			double intercept = meanY;
			for (int l = 0; l < meansX.Length; l++)
			{
				intercept -= coefficients[l] * meansX[l];
			}
			result[0][variables] = new NumberValue(intercept);
			for (int m = 0; m < variables; m++)
			{
				// Slopes are written in reverse: with three variables, row 0 reads b3, b2, b1,
				// intercept.
				result[0][m] = new NumberValue(coefficients[variables - m - 1]);
			}
			if (!includeStats)
			{
				return result;
			}
			double[] predicted = new double[count];
			for (int n = 0; n < count; n++)
			{
				predicted[n] = 0.0;
				for (int v = 0; v < variables; v++)
				{
					predicted[n] += coefficients[v] * xValues[n][v];
				}
				predicted[n] += intercept;
			}
			double regressionSum = 0.0;
			double residualSum = 0.0;
			for (int p = 0; p < count; p++)
			{
				residualSum += (yValues[p] - predicted[p]) * (yValues[p] - predicted[p]);
				regressionSum += (predicted[p] - meanY) * (predicted[p] - meanY);
			}
			// Residual degrees of freedom are n-k-1; for example, 10 observations and 2 variables
			// give 7.
			double degreesOfFreedom = (double)(count - variables - 1);
			double residualVariance = residualSum / degreesOfFreedom;
			double standardError = Math.Sqrt(residualVariance);
			result[2][1] = new NumberValue(standardError);
			// The design matrix gets a leading column of ones so that its inverse cross-product
			// yields the intercept's variance as well.
			double[][] design = new double[xValues.Length][];
			for (int r = 0; r < xValues.Length; r++)
			{
				design[r] = new double[xValues[r].Length + 1];
				for (int c = 0; c < xValues[r].Length + 1; c++)
				{
					if (c == 0)
					{
						design[r][c] = 1.0;
					}
					else
					{
						design[r][c] = xValues[r][c - 1];
					}
				}
			}
			double[][] transposed = RegressionStatistics.Transpose(design);
			double[][] product = RegressionStatistics.Multiply(transposed, design);
			double[][] inverse = RegressionStatistics.Invert(product);
			// Invert returns null for a singular matrix, in which case row 1 stays null and later
			// becomes NotAvailableError.
			if (inverse != null)
			{
				for (int r = 0; r < inverse.Length; r++)
				{
					for (int c = 0; c < inverse[r].Length; c++)
					{
						if (r == c)
						{
							double coefficientError = inverse[r][c] * residualVariance;
							coefficientError = Math.Sqrt(coefficientError);
							// Design column r maps to output column length-r-1: the ones column
							// (r=0) lands under the intercept and the last x under column 0,
							// matching the reversed slopes.
							result[1][inverse.Length - r - 1] = new NumberValue(coefficientError);
						}
					}
				}
			}
			// F is the regression mean square over the residual variance; R² is computed below as
			// the regression sum over the total sum.
			double fStatistic = regressionSum / (double)variables / residualVariance;
			result[3][0] = new NumberValue(fStatistic);
			result[3][1] = new NumberValue(degreesOfFreedom);
			result[4][0] = new NumberValue(regressionSum);
			result[4][1] = new NumberValue(residualSum);
			result[2][0] = new NumberValue(regressionSum / (regressionSum + residualSum));
			return result;
		}
		/// <summary>
		/// Fits with no intercept using uncentered sums. The intercept cell is reported as 0 and
		/// its standard error is left empty.
		/// </summary>
		private static IExpression[][] RegressThroughOrigin(double[] yValues, double[][] xValues, bool includeStats)
		{
			IExpression[][] result = new IExpression[includeStats ? 5 : 1][];
			int count = yValues.Length;
			int variables = xValues[0].Length;
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = new IExpression[variables + 1];
			}
			// Uncentered normal equations: sums of x_j*x_k and of x_j*y over all observations.
			double[][] crossProducts = new double[variables][];
			for (int j = 0; j < variables; j++)
			{
				crossProducts[j] = new double[variables];
				for (int k = 0; k < variables; k++)
				{
					double sum = 0.0;
					for (int l = 0; l < count; l++)
					{
						sum += xValues[l][k] * xValues[l][j];
					}
					crossProducts[j][k] = sum;
				}
			}
			double[] crossWithY = new double[variables];
			for (int m = 0; m < variables; m++)
			{
				crossWithY[m] = 0.0;
				for (int n = 0; n < count; n++)
				{
					crossWithY[m] += yValues[n] * xValues[n][m];
				}
			}
			double[] coefficients = RegressionStatistics.SolveLinearSystem(crossWithY, crossProducts);
			result[0][variables] = new NumberValue(0.0);
			for (int v = 0; v < variables; v++)
			{
				result[0][v] = new NumberValue(coefficients[variables - v - 1]);
			}
			if (!includeStats)
			{
				return result;
			}
			double[] predicted = new double[count];
			for (int p = 0; p < count; p++)
			{
				predicted[p] = 0.0;
				for (int q = 0; q < variables; q++)
				{
					predicted[p] += coefficients[q] * xValues[p][q];
				}
			}
			double residualSum = 0.0;
			double totalSum = 0.0;
			for (int s = 0; s < count; s++)
			{
				residualSum += (yValues[s] - predicted[s]) * (yValues[s] - predicted[s]);
				// The total sum of squares is uncentered (the sum of y²), and the regression sum
				// is that total minus the residual sum.
				totalSum += yValues[s] * yValues[s];
			}
			// Without an intercept only k parameters are fitted, so the degrees of freedom are n-k
			// instead of n-k-1.
			double degreesOfFreedom = (double)(count - variables);
			double residualVariance = residualSum / degreesOfFreedom;
			double standardError = Math.Sqrt(residualVariance);
			result[2][1] = new NumberValue(standardError);
			double[][] design = new double[xValues.Length][];
			for (int r = 0; r < xValues.Length; r++)
			{
				design[r] = new double[xValues[r].Length];
				for (int c = 0; c < xValues[r].Length; c++)
				{
					design[r][c] = xValues[r][c];
				}
			}
			double[][] transposed = RegressionStatistics.Transpose(design);
			double[][] product = RegressionStatistics.Multiply(transposed, design);
			double[][] inverse = RegressionStatistics.Invert(product);
			if (inverse != null)
			{
				for (int r = 0; r < inverse.Length; r++)
				{
					for (int c = 0; c < inverse[r].Length; c++)
					{
						if (r == c)
						{
							double coefficientError = inverse[r][c] * residualVariance;
							coefficientError = Math.Sqrt(coefficientError);
							// Here inverse.Length equals variables, so output columns 0 to
							// variables-1 are filled and the intercept column stays null, becoming
							// NotAvailableError later.
							result[1][inverse.Length - r - 1] = new NumberValue(coefficientError);
						}
					}
				}
			}
			double regressionSum = totalSum - residualSum;
			double fStatistic = regressionSum / (double)variables / residualVariance;
			result[3][0] = new NumberValue(fStatistic);
			result[3][1] = new NumberValue(degreesOfFreedom);
			result[4][0] = new NumberValue(regressionSum);
			result[4][1] = new NumberValue(residualSum);
			result[2][0] = new NumberValue(regressionSum / (regressionSum + residualSum));
			return result;
		}
		/// <summary>
		/// Builds the symmetric matrix whose (i,j) entry is the sum of (x_i-mean_i)(x_j-mean_j)
		/// over all rows; the column count comes from row 0.
		/// </summary>
		private static double[][] CenteredCrossProducts(double[][] values, double[] means)
		{
			int rows = values.Length;
			int columns = values[0].Length;
			double[][] result = new double[columns][];
			for (int i = 0; i < columns; i++)
			{
				result[i] = new double[columns];
				for (int j = 0; j < columns; j++)
				{
					double sum = 0.0;
					for (int k = 0; k < rows; k++)
					{
						sum += (values[k][i] - means[i]) * (values[k][j] - means[j]);
					}
					result[i][j] = sum;
				}
			}
			return result;
		}
		/// <summary>
		/// Builds, per x column, the sum of (x-mean)(y-meanY) over all rows.
		/// </summary>
		private static double[] CenteredCrossProductsWithY(double[][] values, double[] means, double[] yValues, double meanY)
		{
			int rows = values.Length;
			int columns = values[0].Length;
			double[] result = new double[columns];
			for (int i = 0; i < columns; i++)
			{
				result[i] = 0.0;
				for (int j = 0; j < rows; j++)
				{
					result[i] += (values[j][i] - means[i]) * (yValues[j] - meanY);
				}
			}
			return result;
		}
		/// <summary>
		/// Copies the matrix and right side into a new augmented array, so the caller's arrays are
		/// not altered by the elimination.
		/// </summary>
		private static double[] SolveLinearSystem(double[] rightSide, double[][] matrix)
		{
			int size = matrix[0].Length;
			double[][] augmented = new double[size][];
			for (int i = 0; i < size; i++)
			{
				augmented[i] = new double[size + 1];
				for (int j = 0; j < size; j++)
				{
					augmented[i][j] = matrix[i][j];
				}
				augmented[i][size] = rightSide[i];
			}
			return RegressionStatistics.GaussianElimination(augmented);
		}
		/// <summary>
		/// Forward elimination with partial pivoting, then back substitution. No pivot is tested
		/// for zero, so a singular system yields infinite or NaN entries from double division
		/// instead of an exception.
		/// </summary>
		private static double[] GaussianElimination(double[][] augmented)
		{
			int rows = augmented.Length;
			int columns = augmented[0].Length;
			double[] solution = new double[rows];
			for (int i = 0; i < rows; i++)
			{
				int pivotRow = i;
				// The pivot value is captured before the swap, which moves that row into position
				// i, so pivot equals augmented[i][i] when it is used below.
				double pivot = augmented[i][i];
				for (int j = i; j < rows; j++)
				{
					if (Math.Abs(pivot) < Math.Abs(augmented[j][i]))
					{
						pivot = augmented[j][i];
						pivotRow = j;
					}
				}
				for (int k = 0; k < columns; k++)
				{
					double swap = augmented[i][k];
					augmented[i][k] = augmented[pivotRow][k];
					augmented[pivotRow][k] = swap;
				}
				for (int l = i + 1; l < rows; l++)
				{
					double factor = -(augmented[l][i] / pivot);
					for (int m = 0; m < columns; m++)
					{
						augmented[l][m] += augmented[i][m] * factor;
					}
				}
			}
			// Back substitution from the last row upward; the last row needs no sum because no
			// later unknowns exist.
			for (int n = rows - 1; n >= 0; n--)
			{
				if (n == rows - 1)
				{
					solution[n] = augmented[n][columns - 1] / augmented[n][n];
				}
				else
				{
					double sum = 0.0;
					for (int p = n + 1; p < columns - 1; p++)
					{
						sum += augmented[n][p] * solution[p];
					}
					solution[n] = (augmented[n][columns - 1] - sum) / augmented[n][n];
				}
			}
			return solution;
		}
		/// <summary>
		/// Returns null for null input; every row is assumed to be as long as row 0.
		/// </summary>
		public static double[][] Transpose(double[][] matrix)
		{
			if (matrix == null)
			{
				return null;
			}
			int rows = matrix.Length;
			int columns = matrix[0].Length;
			double[][] result = new double[columns][];
			for (int i = 0; i < columns; i++)
			{
				result[i] = new double[rows];
			}
			for (int j = 0; j < columns; j++)
			{
				for (int k = 0; k < rows; k++)
				{
					result[j][k] = matrix[k][j];
				}
			}
			return result;
		}
		/// <summary>
		/// Returns null when either input is null or left has more columns than right has rows. If
		/// right has extra rows, they are ignored.
		/// </summary>
		public static double[][] Multiply(double[][] left, double[][] right)
		{
			if (left == null || right == null)
			{
				return null;
			}
			int rows = left.Length;
			int inner = left[0].Length;
			int columns = right[0].Length;
			if (inner > right.Length)
			{
				return null;
			}
			double[][] result = new double[rows][];
			for (int i = 0; i < rows; i++)
			{
				result[i] = new double[columns];
			}
			for (int j = 0; j < rows; j++)
			{
				for (int k = 0; k < columns; k++)
				{
					double sum = 0.0;
					for (int l = 0; l < inner; l++)
					{
						sum += left[j][l] * right[l][k];
					}
					result[j][k] = sum;
				}
			}
			return result;
		}
		/// <summary>
		/// Gauss-Jordan inversion on [matrix | identity]: elimination below and then above each
		/// pivot, then division by the diagonal, leaving the inverse in the right half. It returns
		/// null when a zero pivot or diagonal is met. For example, [[2,0],[0,4]] gives
		/// [[0.5,0],[0,0.25]].
		/// </summary>
		public static double[][] Invert(double[][] matrix)
		{
			double[][] augmented = new double[matrix.Length][];
			for (int i = 0; i < augmented.Length; i++)
			{
				augmented[i] = new double[matrix[0].Length + matrix[0].Length];
				for (int j = 0; j < augmented[i].Length; j++)
				{
					if (j < matrix[0].Length)
					{
						augmented[i][j] = matrix[i][j];
					}
					else if (j == i + matrix[0].Length)
					{
						augmented[i][j] = 1.0;
					}
				}
			}
			int rows = augmented.Length;
			int columns = augmented[0].Length;
			// The pivot counter is 1-based, so column pivot-1 is the one being cleared; rows are
			// swapped to put the largest magnitude on the diagonal.
			for (int pivot = 1; pivot <= augmented.Length; pivot++)
			{
				double largest = Math.Abs(augmented[pivot - 1][pivot - 1]);
				int largestRow = pivot - 1;
				for (int row = pivot - 1; row < rows; row++)
				{
					if (Math.Abs(augmented[row][pivot - 1]) > largest)
					{
						largest = Math.Abs(augmented[row][pivot - 1]);
						largestRow = row;
					}
				}
				if (largestRow != pivot - 1)
				{
					for (int k = 0; k < columns; k++)
					{
						double swap = augmented[pivot - 1][k];
						augmented[pivot - 1][k] = augmented[largestRow][k];
						augmented[largestRow][k] = swap;
					}
				}
				for (int row = pivot; row < rows; row++)
				{
					if (augmented[pivot - 1][pivot - 1] == 0.0)
					{
						return null;
					}
					double factor = augmented[row][pivot - 1] / augmented[pivot - 1][pivot - 1];
					for (int k = 0; k < columns; k++)
					{
						augmented[row][k] -= factor * augmented[pivot - 1][k];
					}
				}
			}
			// Clears the entries above each diagonal, working from the bottom-right pivot upward.
			for (int pivot = augmented.Length - 2; pivot >= 0; pivot--)
			{
				for (int row = pivot; row >= 0; row--)
				{
					if (augmented[pivot + 1][pivot + 1] == 0.0)
					{
						return null;
					}
					double factor = augmented[row][pivot + 1] / augmented[pivot + 1][pivot + 1];
					for (int k = 0; k < columns; k++)
					{
						augmented[row][k] -= factor * augmented[pivot + 1][k];
					}
				}
			}
			for (int row = 0; row < rows; row++)
			{
				double diagonal = augmented[row][row];
				if (diagonal == 0.0)
				{
					return null;
				}
				for (int k = 0; k < columns; k++)
				{
					augmented[row][k] /= diagonal;
				}
			}
			// The inverse is the right half of each row, starting at column rows.
			double[][] inverse = new double[matrix.Length][];
			for (int r = 0; r < rows; r++)
			{
				inverse[r] = new double[rows];
				for (int c = 0; c < rows; c++)
				{
					inverse[r][c] = augmented[r][c + rows];
				}
			}
			return inverse;
		}
		/// <summary>
		/// Reduces the matrix to upper-triangular form in place, destroying the caller's values,
		/// and returns the product of the diagonal. For [[0,1],[2,3]]: row 0 becomes [-2,-2] and
		/// row 1 becomes [0,1], giving -2*1 = -2.
		/// </summary>
		public static double Determinant(double[][] matrix)
		{
			double determinant = 1.0;
			double factor = 0.0;
			int size = matrix[0].Length;
			for (int i = 0; i < matrix[0].Length - 1; i++)
			{
				if (matrix[i][i] == 0.0)
				{
					int nonZeroRow = -1;
					for (int j = i + 1; j < size; j++)
					{
						if (matrix[j][i] != 0.0)
						{
							nonZeroRow = j;
							break;
						}
					}
					if (nonZeroRow == -1)
					{
						return 0.0;
					}
					// Subtracting another row leaves the determinant unchanged and makes the
					// diagonal entry nonzero; if no lower row has a nonzero entry in this column,
					// the determinant is 0.
					for (int k = i; k < matrix[0].Length; k++)
					{
						matrix[i][k] -= matrix[nonZeroRow][k];
					}
				}
				for (int l = i + 1; l < matrix.Length; l++)
				{
					factor = matrix[l][i] / matrix[i][i];
					matrix[l][i] = 0.0;
					for (int m = i + 1; m < matrix[0].Length; m++)
					{
						matrix[l][m] -= factor * matrix[i][m];
					}
				}
			}
			for (int n = 0; n < matrix.Length; n++)
			{
				determinant *= matrix[n][n];
			}
			return determinant;
		}
	}
}
