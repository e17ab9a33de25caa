using System;
using Aspose.Cells;
using Formulas;

namespace App.Calculation
{
	/// <summary>
	/// Statistical worksheet functions over numbers already collected by the evaluator. Each gives
	/// a double, or the error value the function gives for its arguments.
	/// </summary>
	internal class StatisticsFunctions
	{
		internal static object Sum(double[] values)
		{
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += value;
			}
			return sum;
		}

		internal static object Product(double[] values)
		{
			if (values.Length == 0)
			{
				return 0.0;
			}
			double product = 1.0;
			foreach (double value in values)
			{
				product *= value;
			}
			return product;
		}

		internal static object Max(double[] values)
		{
			if (values.Length == 0)
			{
				return 0.0;
			}
			double max = values[0];
			foreach (double value in values)
			{
				max = Math.Max(max, value);
			}
			return max;
		}

		internal static object Min(double[] values)
		{
			if (values.Length == 0)
			{
				return 0.0;
			}
			double min = values[0];
			foreach (double value in values)
			{
				min = Math.Min(min, value);
			}
			return min;
		}

		internal static object Average(double[] values)
		{
			return Average(values, 1, values.Length);
		}

		/// <summary>
		/// The mean of the values from the first (one-based) to the last position.
		/// </summary>
		internal static object Average(double[] values, int first, int last)
		{
			int count = last - first + 1;
			if (count <= 0)
			{
				return ErrorType.Div;
			}
			double sum = 0.0;
			for (int i = first - 1; i < last; i++)
			{
				sum += values[i];
			}
			return sum / count;
		}

		internal static object Variance(double[] values)
		{
			if (values.Length < 2)
			{
				return ErrorType.Div;
			}
			return SquaredDeviations(values) / (values.Length - 1);
		}

		internal static object VariancePopulation(double[] values)
		{
			if (values.Length < 1)
			{
				return ErrorType.Div;
			}
			return SquaredDeviations(values) / values.Length;
		}

		internal static object StandardDeviation(double[] values)
		{
			object variance = Variance(values);
			return variance is double ? (object)Math.Sqrt((double)variance) : variance;
		}

		internal static object StandardDeviationPopulation(double[] values)
		{
			object variance = VariancePopulation(values);
			return variance is double ? (object)Math.Sqrt((double)variance) : variance;
		}

		internal static object Var(double[] values)
		{
			return Variance(values);
		}

		internal static object VarP(double[] values)
		{
			return VariancePopulation(values);
		}

		internal static object StDev(double[] values)
		{
			return StandardDeviation(values);
		}

		internal static object StDevP(double[] values)
		{
			return StandardDeviationPopulation(values);
		}

		internal static object AverageDeviation(double[] values)
		{
			if (values.Length == 0)
			{
				return ErrorType.Number;
			}
			double mean = Mean(values);
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += Math.Abs(value - mean);
			}
			return sum / values.Length;
		}

		internal static object SumOfSquaredDeviations(double[] values)
		{
			if (values.Length == 0)
			{
				return ErrorType.Number;
			}
			return SquaredDeviations(values);
		}

		internal static object HarmonicMean(double[] values)
		{
			if (values.Length == 0)
			{
				return ErrorType.Number;
			}
			double sum = 0.0;
			foreach (double value in values)
			{
				if (value <= 0.0)
				{
					return ErrorType.Number;
				}
				sum += 1.0 / value;
			}
			return values.Length / sum;
		}

		internal static object Kurtosis(double[] values)
		{
			int n = values.Length;
			if (n < 4)
			{
				return ErrorType.Div;
			}
			double mean = Mean(values);
			double sd = Math.Sqrt(SquaredDeviations(values) / (n - 1));
			if (sd == 0.0)
			{
				return ErrorType.Div;
			}
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += Math.Pow((value - mean) / sd, 4.0);
			}
			double n1 = n;
			return n1 * (n1 + 1.0) / ((n1 - 1.0) * (n1 - 2.0) * (n1 - 3.0)) * sum - 3.0 * (n1 - 1.0) * (n1 - 1.0) / ((n1 - 2.0) * (n1 - 3.0));
		}

		internal static object Skewness(double[] values)
		{
			int n = values.Length;
			if (n < 3)
			{
				return ErrorType.Div;
			}
			double mean = Mean(values);
			double sd = Math.Sqrt(SquaredDeviations(values) / (n - 1));
			if (sd == 0.0)
			{
				return ErrorType.Div;
			}
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += Math.Pow((value - mean) / sd, 3.0);
			}
			return (double)n / ((n - 1.0) * (n - 2.0)) * sum;
		}

		/// <summary>
		/// Population covariance of two equally long lists.
		/// </summary>
		internal static object Covariance(double[] first, double[] second)
		{
			if (first.Length != second.Length)
			{
				return ErrorType.NA;
			}
			if (first.Length == 0)
			{
				return ErrorType.Div;
			}
			return CrossDeviations(first, second) / first.Length;
		}

		/// <summary>
		/// Slope of the least-squares line through (knownX, knownY).
		/// </summary>
		internal static object Slope(double[] knownY, double[] knownX)
		{
			if (knownY.Length != knownX.Length)
			{
				return ErrorType.NA;
			}
			if (knownY.Length == 0)
			{
				return ErrorType.Div;
			}
			double sxx = SquaredDeviations(knownX);
			if (sxx == 0.0)
			{
				return ErrorType.Div;
			}
			return CrossDeviations(knownX, knownY) / sxx;
		}

		internal static object Intercept(double[] knownY, double[] knownX)
		{
			object slope = Slope(knownY, knownX);
			if (!(slope is double))
			{
				return slope;
			}
			return Mean(knownY) - (double)slope * Mean(knownX);
		}

		/// <summary>
		/// FORECAST: the least-squares line through (knownX, knownY) at x.
		/// </summary>
		internal static object Forecast(double x, double[] knownY, double[] knownX)
		{
			object slope = Slope(knownY, knownX);
			if (!(slope is double))
			{
				return slope;
			}
			return Mean(knownY) + (double)slope * (x - Mean(knownX));
		}

		/// <summary>
		/// Standard error of the predicted y of the regression of knownY on knownX.
		/// </summary>
		internal static object StandardErrorYX(double[] knownY, double[] knownX)
		{
			if (knownY.Length != knownX.Length)
			{
				return ErrorType.NA;
			}
			int n = knownY.Length;
			if (n < 3)
			{
				return ErrorType.Div;
			}
			double sxx = SquaredDeviations(knownX);
			if (sxx == 0.0)
			{
				return ErrorType.Div;
			}
			double sxy = CrossDeviations(knownX, knownY);
			double syy = SquaredDeviations(knownY);
			return Math.Sqrt((syy - sxy * sxy / sxx) / (n - 2));
		}

		/// <summary>
		/// FREQUENCY: how many data values fall at or below each bin and above the next lower bin,
		/// in the bins' order, plus the count above the highest bin.
		/// </summary>
		internal static double[] Frequency(double[] data, double[] bins, out bool flag)
		{
			flag = false;
			double[] counts = new double[bins.Length + 1];
			foreach (double value in data)
			{
				int best = -1;
				for (int i = 0; i < bins.Length; i++)
				{
					if (value <= bins[i] && (best < 0 || bins[i] < bins[best]))
					{
						best = i;
					}
				}
				counts[best < 0 ? bins.Length : best] += 1.0;
			}
			return counts;
		}

		/// <summary>
		/// PERCENTRANK to three significant digits.
		/// </summary>
		internal static object PercentRank(double[] values, double x)
		{
			return PercentRankWithDigits(values, x, 3.0);
		}

		/// <summary>
		/// The rank of x within the values as a fraction, interpolated between neighbours and
		/// truncated to the given number of significant digits.
		/// </summary>
		internal static object PercentRankWithDigits(double[] values, double x, double significance)
		{
			int digits = (int)significance;
			if (digits < 1)
			{
				return ErrorType.Number;
			}
			int n = values.Length;
			if (n == 0)
			{
				return ErrorType.Number;
			}
			double[] sorted = (double[])values.Clone();
			Array.Sort(sorted);
			if (x < sorted[0] || x > sorted[n - 1])
			{
				return ErrorType.NA;
			}
			double rank;
			if (n == 1)
			{
				rank = 1.0;
			}
			else
			{
				int below = 0;
				while (below < n && sorted[below] < x)
				{
					below++;
				}
				if (sorted[below] == x)
				{
					rank = below / (double)(n - 1);
				}
				else
				{
					double low = sorted[below - 1];
					double high = sorted[below];
					rank = (below - 1 + (x - low) / (high - low)) / (n - 1);
				}
			}
			double scale = Math.Pow(10.0, digits);
			return Math.Floor(rank * scale + 1e-9) / scale;
		}

		/// <summary>
		/// The mean after dropping the given fraction of values, half from each end.
		/// </summary>
		internal static object TrimMean(double[] values, double percent)
		{
			if (percent < 0.0 || percent >= 1.0 || values.Length == 0)
			{
				return ErrorType.Number;
			}
			int trim = (int)Math.Floor(values.Length * percent / 2.0);
			double[] sorted = (double[])values.Clone();
			Array.Sort(sorted);
			double sum = 0.0;
			for (int i = trim; i < sorted.Length - trim; i++)
			{
				sum += sorted[i];
			}
			return sum / (sorted.Length - 2 * trim);
		}

		/// <summary>
		/// PROB for values equal to the lower limit.
		/// </summary>
		internal static object ProbabilityAt(double[] values, double[] probabilities, double lower)
		{
			return ProbabilityInRange(values, probabilities, lower, lower);
		}

		/// <summary>
		/// PROB: the total probability of the values between the limits; the probabilities must
		/// lie in 0..1 and add up to 1.
		/// </summary>
		internal static object ProbabilityInRange(double[] values, double[] probabilities, double lower, double upper)
		{
			if (values.Length != probabilities.Length)
			{
				return ErrorType.NA;
			}
			double total = 0.0;
			double result = 0.0;
			for (int i = 0; i < values.Length; i++)
			{
				if (probabilities[i] < 0.0 || probabilities[i] > 1.0)
				{
					return ErrorType.Number;
				}
				total += probabilities[i];
				if (values[i] >= lower && values[i] <= upper)
				{
					result += probabilities[i];
				}
			}
			if (Math.Abs(total - 1.0) > 1e-7)
			{
				return ErrorType.Number;
			}
			return result;
		}

		/// <summary>
		/// One-tailed probability of the z-test with the sample's standard deviation.
		/// </summary>
		internal static object ZTest(double[] values, double x)
		{
			object sd = StandardDeviation(values);
			if (!(sd is double))
			{
				return sd;
			}
			if ((double)sd == 0.0)
			{
				return ErrorType.Div;
			}
			return ZTestWithSigma(values, x, (double)sd);
		}

		internal static object ZTestWithSigma(double[] values, double x, double sigma)
		{
			if (values.Length == 0)
			{
				return ErrorType.NA;
			}
			if (sigma <= 0.0)
			{
				return ErrorType.Number;
			}
			return 1.0 - global::Formulas.FinancialMath.StandardNormalDistribution((Mean(values) - x) / (sigma / Math.Sqrt(values.Length)));
		}

		/// <summary>
		/// CHITEST: the probability of the chi-square statistic of actual against expected counts.
		/// </summary>
		internal static object ChiSquareTest(double[][] actual, double[][] expected)
		{
			if (expected == null || actual.Length != expected.Length || actual.Length == 0)
			{
				return ErrorType.NA;
			}
			int rows = actual.Length;
			int columns = actual[0].Length;
			double statistic = 0.0;
			for (int i = 0; i < rows; i++)
			{
				if (actual[i].Length != columns || expected[i].Length != columns)
				{
					return ErrorType.NA;
				}
				for (int j = 0; j < columns; j++)
				{
					if (expected[i][j] == 0.0)
					{
						return ErrorType.Div;
					}
					double difference = actual[i][j] - expected[i][j];
					statistic += difference * difference / expected[i][j];
				}
			}
			int freedom = rows == 1 || columns == 1 ? rows * columns - 1 : (rows - 1) * (columns - 1);
			if (freedom < 1)
			{
				return ErrorType.NA;
			}
			return 1.0 - GammaHelper.RegularizedLowerGamma(freedom / 2.0, statistic / 2.0);
		}

		internal static object Confidence(double alpha, double sigma, int size)
		{
			if (alpha <= 0.0 || alpha >= 1.0 || sigma <= 0.0 || size < 1)
			{
				return ErrorType.Number;
			}
			return global::Formulas.InverseNormal.Quantile(1.0 - alpha / 2.0) * sigma / Math.Sqrt(size);
		}

		/// <summary>
		/// The smallest number of successes whose cumulative binomial probability reaches alpha.
		/// </summary>
		internal static object CritBinom(int trials, double probability, double alpha)
		{
			if (trials < 0 || probability < 0.0 || probability > 1.0 || alpha < 0.0 || alpha > 1.0)
			{
				return ErrorType.Number;
			}
			double cumulative = 0.0;
			for (int k = 0; k <= trials; k++)
			{
				cumulative += Math.Exp(LogCombination(trials, k) + LogPower(probability, k) + LogPower(1.0 - probability, trials - k));
				if (cumulative >= alpha - 1e-12)
				{
					return (double)k;
				}
			}
			return (double)trials;
		}

		internal static object Fisher(double x)
		{
			if (x <= -1.0 || x >= 1.0)
			{
				return ErrorType.Number;
			}
			return 0.5 * Math.Log((1.0 + x) / (1.0 - x));
		}

		internal static object FisherInv(double y)
		{
			double e = Math.Exp(2.0 * y);
			return (e - 1.0) / (e + 1.0);
		}

		internal static object GammaLn(double x)
		{
			if (x <= 0.0)
			{
				return ErrorType.Number;
			}
			return GammaHelper.LogGamma(x);
		}

		/// <summary>
		/// HYPGEOMDIST: successes in the sample, sample size, successes in the population,
		/// population size.
		/// </summary>
		internal static object HypGeomDist(double sampleSuccesses, double sampleSize, double populationSuccesses, double populationSize)
		{
			double x = Math.Floor(sampleSuccesses);
			double n = Math.Floor(sampleSize);
			double m = Math.Floor(populationSuccesses);
			double total = Math.Floor(populationSize);
			if (x < 0.0 || x > n || x > m || n <= 0.0 || n > total || m <= 0.0 || m > total || total <= 0.0 || n - x > total - m)
			{
				return ErrorType.Number;
			}
			return Math.Exp(LogCombination(m, x) + LogCombination(total - m, n - x) - LogCombination(total, n));
		}

		internal static object LogInv(double probability, double mean, double sd)
		{
			if (probability <= 0.0 || probability >= 1.0 || sd <= 0.0)
			{
				return ErrorType.Number;
			}
			return Math.Exp(mean + sd * global::Formulas.InverseNormal.Quantile(probability));
		}

		internal static object LogNormDist(double x, double mean, double sd)
		{
			if (x <= 0.0 || sd <= 0.0)
			{
				return ErrorType.Number;
			}
			return global::Formulas.FinancialMath.StandardNormalDistribution((Math.Log(x) - mean) / sd);
		}

		internal static object NegBinomDist(double failures, double successes, double probability)
		{
			double f = Math.Floor(failures);
			double s = Math.Floor(successes);
			if (f < 0.0 || s < 1.0 || probability < 0.0 || probability > 1.0)
			{
				return ErrorType.Number;
			}
			return Math.Exp(LogCombination(f + s - 1.0, s - 1.0) + LogPower(probability, s) + LogPower(1.0 - probability, f));
		}

		internal static object Permut(double number, double chosen)
		{
			double n = Math.Floor(number);
			double k = Math.Floor(chosen);
			if (n < 0.0 || k < 0.0 || n < k)
			{
				return ErrorType.Number;
			}
			double result = 1.0;
			for (double i = n - k + 1.0; i <= n; i++)
			{
				result *= i;
			}
			return result;
		}

		internal static object Standardize(double x, double mean, double sd)
		{
			if (sd <= 0.0)
			{
				return ErrorType.Number;
			}
			return (x - mean) / sd;
		}

		internal static object Weibull(double x, double alpha, double beta, bool cumulative)
		{
			if (x < 0.0 || alpha <= 0.0 || beta <= 0.0)
			{
				return ErrorType.Number;
			}
			double power = Math.Pow(x / beta, alpha);
			if (cumulative)
			{
				return 1.0 - Math.Exp(-power);
			}
			return alpha / Math.Pow(beta, alpha) * Math.Pow(x, alpha - 1.0) * Math.Exp(-power);
		}

		private static double LogCombination(double n, double k)
		{
			return GammaHelper.LogGamma(n + 1.0) - GammaHelper.LogGamma(k + 1.0) - GammaHelper.LogGamma(n - k + 1.0);
		}

		private static double LogPower(double value, double power)
		{
			if (power == 0.0)
			{
				return 0.0;
			}
			return power * Math.Log(value);
		}

		internal static double Mean(double[] values)
		{
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += value;
			}
			return sum / values.Length;
		}

		internal static double SquaredDeviations(double[] values)
		{
			double mean = Mean(values);
			double sum = 0.0;
			foreach (double value in values)
			{
				sum += (value - mean) * (value - mean);
			}
			return sum;
		}

		internal static double CrossDeviations(double[] x, double[] y)
		{
			double meanX = Mean(x);
			double meanY = Mean(y);
			double sum = 0.0;
			for (int i = 0; i < x.Length; i++)
			{
				sum += (x[i] - meanX) * (y[i] - meanY);
			}
			return sum;
		}
	}
}
