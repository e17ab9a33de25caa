/*
 * Numeric helpers over the half-open range [start, end) of an array, plus the integer GCD and
 * factorials the aggregators use. Skewness and Kurtosis return IExpression so they can report
 * #DIV/0! when too few values or a zero spread leaves the formula undefined.
 */
using System;

namespace Formulas
{
	internal abstract class StatisticsMath
	{
		public static double Sum(double[] values, int start, int end)
		{
			double sum = 0.0;
			while (start < end)
			{
				sum += values[start];
				start++;
			}
			return sum;
		}

		public static double Mean(double[] values, int start, int end)
		{
			// An empty range gives 0 rather than dividing by zero.
			if (end == start)
			{
				return 0.0;
			}
			double sum = StatisticsMath.Sum(values, start, end);
			return sum / (double)(end - start);
		}

		public static double SampleStandardDeviation(double[] values, int start, int end)
		{
			// Divides by n - 1, so a single value gives 0/0, which is NaN.
			return Math.Sqrt(StatisticsMath.SumOfSquaredDeviations(values, start, end) / (double)(end - start - 1));
		}

		public static double PopulationStandardDeviation(double[] values, int start, int end)
		{
			return Math.Sqrt(StatisticsMath.SumOfSquaredDeviations(values, start, end) / (double)(end - start));
		}

		public static double SumOfSquaredDeviations(double[] values, int start, int end)
		{
			double mean = StatisticsMath.Mean(values, start, end);
			double sum = 0.0;
			while (start < end)
			{
				sum += (values[start] - mean) * (values[start] - mean);
				start++;
			}
			return sum;
		}

		public static double MeanAbsoluteDeviation(double[] values, int start, int end)
		{
			double mean = StatisticsMath.Mean(values, start, end);
			double sum = 0.0;
			for (int i = start; i < end; i++)
			{
				sum += Math.Abs(values[i] - mean);
			}
			return sum / (double)(end - start);
		}

		public static IExpression Skewness(double[] values, int start, int end)
		{
			if (end - start < 3)
			{
				return DivisionByZeroError.Instance;
			}
			double mean = StatisticsMath.Mean(values, start, end);
			double deviation = 0.0;
			for (int i = start; i < end; i++)
			{
				deviation += (values[i] - mean) * (values[i] - mean);
			}
			// This is the sample deviation with an n - 1 divisor. For 1, 2 and 6 the mean is 3,
			// the squares sum to 14 and the deviation is √7.
			deviation = Math.Sqrt(deviation / (double)(end - start - 1));
			if (deviation == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			double sum = 0.0;
			double standardized = 0.0;
			for (int j = start; j < end; j++)
			{
				standardized = (values[j] - mean) / deviation;
				sum += standardized * standardized * standardized;
			}
			// Adjusted skewness, n / ((n-1)(n-2)) · Σz³. For 1, 2 and 6 the cubed deviations sum
			// to 18, so Σz³ = 18 / (7√7) ≈ 0.972 and the result is 1.5 · 0.972 ≈ 1.458.
			return new NumberValue(sum * (double)(end - start) / ((double)(end - start - 1) * (double)(end - start - 2)));
		}

		public static IExpression Kurtosis(double[] values, int start, int end)
		{
			if (end - start < 4)
			{
				return DivisionByZeroError.Instance;
			}
			double mean = StatisticsMath.Mean(values, start, end);
			double deviation = 0.0;
			for (int i = start; i < end; i++)
			{
				deviation += (values[i] - mean) * (values[i] - mean);
			}
			deviation = Math.Sqrt(deviation / (double)(end - start - 1));
			if (deviation == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			double sum = 0.0;
			for (int j = start; j < end; j++)
			{
				double standardized = (values[j] - mean) / deviation;
				sum += standardized * standardized * standardized * standardized;
			}
			double n = (double)(end - start);
			// Excess kurtosis with the sample adjustment. It needs n ≥ 4 because its terms divide
			// by n - 3.
			return new NumberValue(n * (n + 1.0) / ((n - 1.0) * (n - 2.0) * (n - 3.0)) * sum - 3.0 * (n - 1.0) * (n - 1.0) / ((n - 2.0) * (n - 3.0)));
		}

		internal static int GreatestCommonDivisor(int first, int second)
		{
			if (first == 0)
			{
				return second;
			}
			if (second == 0)
			{
				return first;
			}
			// Euclid's algorithm with the larger operand first: 12 and 18 swap to 18 and 12, then
			// 18 % 12 = 6 and 12 % 6 = 0, giving 6. A zero operand returns the other.
			if (first < second)
			{
				int swap = first;
				first = second;
				second = swap;
			}
			while (second != 0)
			{
				int remainder = first % second;
				first = second;
				second = remainder;
			}
			return first;
		}
		internal static double DoubleFactorial(int number)
		{
			double result = 1.0;
			// Multiplies every second integer down to 2, so 7 gives 7·5·3 = 105. Anything below 2
			// gives 1.
			for (int i = number; i > 1; i -= 2)
			{
				result *= (double)i;
			}
			return result;
		}

		internal static double Factorial(int number)
		{
			double result = 1.0;
			// Numbers below 2 give 1. Since the result is a double, 171! and above come out as
			// infinity.
			for (int i = 2; i <= number; i++)
			{
				result *= (double)i;
			}
			return result;
		}

		protected StatisticsMath()
		{
		}
	}
}
