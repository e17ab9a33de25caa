using System;
using System.Collections;
using Aspose.Cells;
using Formulas;

namespace App.Calculation
{
	/// <summary>
	/// Distribution worksheet functions (GAMMADIST/GAMMAINV, BETADIST/BETAINV, BINOMDIST,
	/// EXPONDIST, POISSON, TDIST/TINV, CHIDIST/CHIINV, FDIST/FINV) and the order statistics LARGE,
	/// SMALL, PERCENTILE and QUARTILE. Each gives a double or its error value.
	/// </summary>
	internal class AnnuityCalculator
	{
		/// <summary>
		/// GAMMADIST: the gamma density or distribution at x.
		/// </summary>
		internal static object GammaDistribution(double x, double alpha, double beta, bool cumulative)
		{
			if (x < 0.0 || alpha <= 0.0 || beta <= 0.0)
			{
				return ErrorType.Number;
			}
			if (cumulative)
			{
				return GammaHelper.RegularizedLowerGamma(alpha, x / beta);
			}
			if (x == 0.0)
			{
				return alpha < 1.0 ? (object)ErrorType.Number : (alpha == 1.0 ? 1.0 / beta : 0.0);
			}
			return GammaHelper.GammaDensity(x, alpha, beta);
		}

		/// <summary>
		/// GAMMAINV: the x whose gamma distribution is the probability.
		/// </summary>
		internal static object GammaInverse(double probability, double alpha, double beta)
		{
			if (probability < 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0)
			{
				return ErrorType.Number;
			}
			if (probability == 0.0)
			{
				return 0.0;
			}
			return GammaHelper.GammaInverse(probability, alpha, beta);
		}

		/// <summary>
		/// BINOMDIST: the probability of successes out of trials, or of at most that many.
		/// </summary>
		internal static object BinomialDistribution(int successes, int trials, double probability, bool cumulative)
		{
			if (successes < 0 || trials < 0 || successes > trials || probability < 0.0 || probability > 1.0)
			{
				return ErrorType.Number;
			}
			if (!cumulative)
			{
				return BinomialTerm(successes, trials, probability);
			}
			double sum = 0.0;
			for (int k = 0; k <= successes; k++)
			{
				sum += BinomialTerm(k, trials, probability);
			}
			return Math.Min(sum, 1.0);
		}

		/// <summary>
		/// EXPONDIST: the exponential density or distribution at x.
		/// </summary>
		internal static object ExponentialDistribution(double x, double lambda, bool cumulative)
		{
			if (x < 0.0 || lambda <= 0.0)
			{
				return ErrorType.Number;
			}
			return cumulative ? 1.0 - Math.Exp(-lambda * x) : lambda * Math.Exp(-lambda * x);
		}

		/// <summary>
		/// POISSON: the probability of x events, or of at most x, at the mean.
		/// </summary>
		internal static object PoissonDistribution(int x, double mean, bool cumulative)
		{
			if (x < 0 || mean < 0.0)
			{
				return ErrorType.Number;
			}
			if (cumulative)
			{
				return 1.0 - GammaHelper.RegularizedLowerGamma(x + 1.0, mean);
			}
			return Math.Exp(x * Math.Log(mean) - mean - GammaHelper.LogGamma(x + 1.0));
		}

		/// <summary>
		/// BETADIST: the beta distribution at x over the interval lower..upper.
		/// </summary>
		internal static object BetaDistribution(double x, double alpha, double beta, double lower, double upper)
		{
			if (alpha <= 0.0 || beta <= 0.0 || lower >= upper || x < lower || x > upper)
			{
				return ErrorType.Number;
			}
			return IncompleteBeta.RegularizedBeta((x - lower) / (upper - lower), alpha, beta);
		}

		/// <summary>
		/// BETAINV: the x in lower..upper whose beta distribution is the probability.
		/// </summary>
		internal static object BetaInverse(double probability, double alpha, double beta, double lower, double upper)
		{
			if (probability <= 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0 || lower >= upper)
			{
				return ErrorType.Number;
			}
			return lower + IncompleteBeta.InverseRegularizedBeta(probability, alpha, beta) * (upper - lower);
		}

		/// <summary>
		/// TDIST: the one- or two-tailed probability of Student's t beyond x.
		/// </summary>
		internal static object StudentTDistribution(double x, double freedom, int tails)
		{
			freedom = Math.Floor(freedom);
			if (x < 0.0 || freedom < 1.0 || (tails != 1 && tails != 2))
			{
				return ErrorType.Number;
			}
			return tails * StudentTail(x, freedom);
		}

		/// <summary>
		/// TINV: the t whose two-tailed probability is the given one.
		/// </summary>
		internal static object StudentTInverse(double probability, double freedom)
		{
			freedom = Math.Floor(freedom);
			if (probability <= 0.0 || probability > 1.0 || freedom < 1.0)
			{
				return ErrorType.Number;
			}
			return Invert(delegate(double t)
			{
				return 2.0 * StudentTail(t, freedom);
			}, probability, false, 1.0);
		}

		/// <summary>
		/// CHIDIST: the probability of chi-square beyond x.
		/// </summary>
		internal static object ChiSquareDistribution(double x, double freedom)
		{
			freedom = Math.Floor(freedom);
			if (x < 0.0 || freedom < 1.0 || freedom > 1e10)
			{
				return ErrorType.Number;
			}
			return 1.0 - GammaHelper.RegularizedLowerGamma(freedom / 2.0, x / 2.0);
		}

		/// <summary>
		/// CHIINV: the x whose chi-square tail probability is the given one.
		/// </summary>
		internal static object ChiSquareInverse(double probability, double freedom)
		{
			freedom = Math.Floor(freedom);
			if (probability <= 0.0 || probability > 1.0 || freedom < 1.0 || freedom > 1e10)
			{
				return ErrorType.Number;
			}
			return Invert(delegate(double x)
			{
				return 1.0 - GammaHelper.RegularizedLowerGamma(freedom / 2.0, x / 2.0);
			}, probability, false, freedom);
		}

		/// <summary>
		/// FDIST: the probability of F beyond x.
		/// </summary>
		internal static object FDistribution(double x, double first, double second)
		{
			first = Math.Floor(first);
			second = Math.Floor(second);
			if (x < 0.0 || first < 1.0 || second < 1.0 || first >= 1e10 || second >= 1e10)
			{
				return ErrorType.Number;
			}
			return FTail(x, first, second);
		}

		/// <summary>
		/// FINV: the x whose F tail probability is the given one.
		/// </summary>
		internal static object FInverse(double probability, double first, double second)
		{
			first = Math.Floor(first);
			second = Math.Floor(second);
			if (probability <= 0.0 || probability > 1.0 || first < 1.0 || second < 1.0 || first >= 1e10 || second >= 1e10)
			{
				return ErrorType.Number;
			}
			return Invert(delegate(double x)
			{
				return FTail(x, first, second);
			}, probability, false, 1.0);
		}

		/// <summary>
		/// LARGE (truncate false, k rounded up) or SMALL (truncate true, k truncated): the k-th
		/// largest or smallest number of the values.
		/// </summary>
		internal static object CalculateWithScalar(object[][] values, object k, bool truncate)
		{
			ArrayList numbers = new ArrayList();
			object error = ValueConverter.AddNumbersFiltered(numbers, values, null, false, false, false, false, false, true);
			if (error is ErrorType)
			{
				return error;
			}
			double[] sorted = (double[])numbers.ToArray(typeof(double));
			Array.Sort(sorted);
			return OrderStatistic(sorted, (double)k, truncate);
		}

		/// <summary>
		/// LARGE or SMALL for each k of an array, in the array's shape.
		/// </summary>
		internal static object CalculateWithArray(object[][] values, object[][] ks, bool truncate)
		{
			ArrayList numbers = new ArrayList();
			object error = ValueConverter.AddNumbersFiltered(numbers, values, null, false, false, false, false, false, true);
			if (error is ErrorType)
			{
				return error;
			}
			double[] sorted = (double[])numbers.ToArray(typeof(double));
			Array.Sort(sorted);
			object[][] result = new object[ks.Length][];
			for (int i = 0; i < ks.Length; i++)
			{
				result[i] = new object[ks[i] == null ? 0 : ks[i].Length];
				for (int j = 0; j < result[i].Length; j++)
				{
					object k = ValueConverter.NormalizeValue(ks[i][j], false);
					result[i][j] = k is double ? OrderStatistic(sorted, (double)k, truncate) : k;
				}
			}
			return result;
		}

		/// <summary>
		/// PERCENTILE: the k-th percentile of the numbers of the data, interpolated; an array k
		/// gives an array unless the formula is row oriented, where its first entry counts.
		/// </summary>
		internal static object CompareEqual(object data, object k, WorkbookSettings settings, bool isRowOriented)
		{
			return Percentiles(data, k, settings, isRowOriented, 1.0);
		}

		/// <summary>
		/// QUARTILE: the quarter (0..4, truncated) of the numbers of the data.
		/// </summary>
		internal static object CompareLessThan(object data, object quart, WorkbookSettings settings, bool isRowOriented)
		{
			return Percentiles(data, quart, settings, isRowOriented, 4.0);
		}

		private static object Percentiles(object data, object k, WorkbookSettings settings, bool isRowOriented, double parts)
		{
			if (data is ErrorType)
			{
				return data;
			}
			ArrayList numbers = new ArrayList();
			object error = ValueConverter.AddNumbersFiltered(numbers, data, null, false, false, false, false, settings.Date1904, true);
			if (error is ErrorType)
			{
				return error;
			}
			double[] sorted = (double[])numbers.ToArray(typeof(double));
			Array.Sort(sorted);
			if (k is object[][] && !isRowOriented)
			{
				object[][] ks = (object[][])k;
				object[][] result = new object[ks.Length][];
				for (int i = 0; i < ks.Length; i++)
				{
					result[i] = new object[ks[i] == null ? 0 : ks[i].Length];
					for (int j = 0; j < result[i].Length; j++)
					{
						result[i][j] = Percentile(sorted, ValueConverter.ToNumber(ks[i][j], settings), parts);
					}
				}
				return result;
			}
			return Percentile(sorted, ValueConverter.ToNumber(k, settings), parts);
		}

		private static object Percentile(double[] sorted, object k, double parts)
		{
			if (k is ErrorType)
			{
				return k;
			}
			double fraction = k == null ? 0.0 : (double)k;
			if (parts == 4.0)
			{
				fraction = Math.Floor(fraction);
			}
			fraction /= parts;
			if (sorted.Length == 0 || fraction < 0.0 || fraction > 1.0)
			{
				return ErrorType.Number;
			}
			double position = fraction * (sorted.Length - 1);
			int index = (int)Math.Floor(position);
			if (index >= sorted.Length - 1)
			{
				return sorted[sorted.Length - 1];
			}
			return sorted[index] + (position - index) * (sorted[index + 1] - sorted[index]);
		}

		private static object OrderStatistic(double[] sorted, double k, bool smallest)
		{
			int position = (int)(smallest ? k : Math.Ceiling(k));
			if (position < 1 || position > sorted.Length)
			{
				return ErrorType.Number;
			}
			return smallest ? sorted[position - 1] : sorted[sorted.Length - position];
		}

		private static double BinomialTerm(int k, int n, double p)
		{
			if (p == 0.0)
			{
				return k == 0 ? 1.0 : 0.0;
			}
			if (p == 1.0)
			{
				return k == n ? 1.0 : 0.0;
			}
			double log = GammaHelper.LogGamma(n + 1.0) - GammaHelper.LogGamma(k + 1.0) - GammaHelper.LogGamma(n - k + 1.0);
			return Math.Exp(log + k * Math.Log(p) + (n - k) * Math.Log(1.0 - p));
		}

		internal static double StudentTail(double t, double freedom)
		{
			return 0.5 * IncompleteBeta.RegularizedBeta(freedom / (freedom + t * t), freedom / 2.0, 0.5);
		}

		private static double FTail(double x, double first, double second)
		{
			return IncompleteBeta.RegularizedBeta(second / (second + first * x), second / 2.0, first / 2.0);
		}

		private delegate double Distribution(double x);

		/// <summary>
		/// The x &gt;= 0 where a monotone distribution (rising, or a falling tail) takes the
		/// probability, by bisection from a bracket grown from the scale.
		/// </summary>
		private static double Invert(Distribution function, double probability, bool rising, double scale)
		{
			double low = 0.0;
			double high = Math.Max(scale, 1.0);
			for (int i = 0; i < 2000 && (rising ? function(high) < probability : function(high) > probability); i++)
			{
				low = high;
				high *= 2.0;
			}
			for (int i = 0; i < 200; i++)
			{
				double middle = (low + high) / 2.0;
				if (rising ? function(middle) < probability : function(middle) > probability)
				{
					low = middle;
				}
				else
				{
					high = middle;
				}
			}
			return (low + high) / 2.0;
		}
	}
}
