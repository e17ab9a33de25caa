/*
 * Computes statistical worksheet functions. These cover percent ranks and percentiles over sorted
 * array slices, F, chi-square, gamma, beta, binomial, hypergeometric and Weibull values, and one-
 * and two-sample z and t tests. Public entry points check their arguments first. They return
 * NumErrorNode.Instance for out-of-range input or for an exception from the numeric helpers, and
 * otherwise wrap the number in a NumberValue. t tails come from integrating StudentT.Density from
 * zero. Quantiles come from inverse beta or gamma helpers, or from root solvers over ChiSquareCdf
 * and the two-tailed t probability.
 */
using System;
using App.Formatting.Tokens;
using App.Layout;

namespace Formulas
{
	internal class DistributionFunctions
	{
		/// <summary>
		/// Requires values[start..end) sorted ascending. An exact hit ranks as its offset over n -
		/// 1. Otherwise the complement of the search result, minus one, is the element just below
		/// x, and the fraction of the gap to the next element is added. The rank is truncated, not
		/// rounded, to significance decimals. Example: values 1, 2, 4 and x = 3 give a search
		/// result of -3, index 1 and rank (1 + 0.5) / 2 = 0.75.
		/// </summary>
		internal static double PercentRank(double[] values, int start, int end, double x, double significance)
		{
			int index = Array.BinarySearch<double>(values, start, end - start, x);
			double rank = 0.0;
			if (index > -1)
			{
				rank = (double)(index - start) / (double)(end - start - 1);
			}
			else
			{
				index = -index - 2;
				rank = ((double)(index - start) + (x - values[index]) / (values[index + 1] - values[index])) / (double)(end - start - 1);
			}
			double scale = Math.Pow(10.0, significance);
			return (double)((int)(scale * rank)) / scale;
		}

		/// <summary>
		/// Interpolates linearly at position (n - 1) * k. Example: five values with k = 0.3 give
		/// position 1.2, so the result is 0.8 * values[start + 1] + 0.2 * values[start + 2]. k = 1
		/// has zero fraction, so it returns the last element without reading past it.
		/// </summary>
		internal static double PercentileValue(double[] values, int start, int end, double k)
		{
			double position = (double)(end - start - 1) * k;
			int lower = (int)position;
			double fraction = position - (double)lower;
			if (fraction == 0.0)
			{
				return values[start + lower];
			}
			return (1.0 - fraction) * (double)values[start + lower] + fraction * (double)values[start + lower + 1];
		}

		/// <summary>
		/// Gives the upper-tail F probability as the regularized beta at d2 / (d2 + d1 * x) with
		/// shapes d2 / 2 and d1 / 2. At x = 0 that argument is 1, so the tail of 1 is returned
		/// directly.
		/// </summary>
		public static IExpression FCdf(double x, double numeratorDegrees, double denominatorDegrees)
		{
			if (x < 0.0 || numeratorDegrees < 1.0 || denominatorDegrees < 1.0 || numeratorDegrees >= 1E+10 || denominatorDegrees >= 1E+10)
			{
				return NumErrorNode.Instance;
			}
			if (x == 0.0)
			{
				return new NumberValue(1.0);
			}
			IExpression result;
			try
			{
				result = DistributionFunctions.ScaledBeta(denominatorDegrees / (denominatorDegrees + numeratorDegrees * x), denominatorDegrees / 2.0, numeratorDegrees / 2.0, 0.0, 1.0);
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// The x whose F upper tail is probability: the tail is the regularized beta at
		/// d2/(d2+d1*x), so x comes from the inverse beta.
		/// </summary>
		public static IExpression FInverse(double probability, double numeratorDegrees, double denominatorDegrees)
		{
			if (probability <= 0.0 || probability > 1.0 || numeratorDegrees < 1.0 || denominatorDegrees < 1.0 || numeratorDegrees >= 1E+10 || denominatorDegrees >= 1E+10)
			{
				return NumErrorNode.Instance;
			}
			double y = IncompleteBeta.InverseRegularizedBeta(probability, denominatorDegrees / 2.0, numeratorDegrees / 2.0);
			if (y <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(denominatorDegrees * (1.0 - y) / (numeratorDegrees * y));
		}

		/// <summary>
		/// Rescales x from [lower, upper] to [0, 1] before taking the regularized incomplete beta.
		/// Inverting this is ScaledDistributionQuantile's job.
		/// </summary>
		public static IExpression ScaledBeta(double x, double alpha, double beta, double lower, double upper)
		{
			if (x < lower || x > upper || upper <= lower || alpha < 0.0 || beta < 0.0)
			{
				return NumErrorNode.Instance;
			}
			x = (x - lower) / (upper - lower);
			IExpression result;
			try
			{
				result = new NumberValue(IncompleteBeta.RegularizedBeta(x, alpha, beta));
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Finds the [0, 1] point whose regularized beta equals probability, then maps it back onto
		/// [lower, upper]. Unlike ScaledBeta, zero shapes are rejected here.
		/// </summary>
		public static IExpression ScaledDistributionQuantile(double probability, double alpha, double beta, double lower, double upper)
		{
			if (probability <= 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0 || upper <= lower)
			{
				return NumErrorNode.Instance;
			}
			double value = 0.0;
			value = IncompleteBeta.InverseRegularizedBeta(probability, alpha, beta);
			value = value * (upper - lower) + lower;
			return new NumberValue(value);
		}

		public static IExpression GammaCdf(double x, double alpha, double beta)
		{
			bool failed = true;
			double value = IncompleteGamma.Evaluate(x, alpha, beta, out failed);
			if (failed)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(value);
		}

		/// <summary>
		/// Solves for the x whose chi-square upper tail from ChiSquareCdf equals probability, using
		/// the bracketing solver on DistributionValueFunction. The solver is given 0.5 * df and df
		/// along with the target. A failed solve gives #NUM.
		/// </summary>
		public static IExpression InverseChiSquare(double probability, double degreesOfFreedom)
		{
			if (probability <= 0.0 || probability > 1.0 || degreesOfFreedom > 1E+10 || degreesOfFreedom < 1.0)
			{
				return NumErrorNode.Instance;
			}
			IExpression result;
			try
			{
				DistributionValueFunction function = new DistributionValueFunction(degreesOfFreedom);
				double root = 0.0;
				if (!function.SolveBracket(ref root, probability, 0.5 * degreesOfFreedom, degreesOfFreedom))
				{
					return NumErrorNode.Instance;
				}
				result = new NumberValue(root);
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// The density is symmetric, so 0.5 minus the area from 0 to x is the one-sided tail,
		/// doubled when tails is 2. At x = 0 the area is 0, giving 0.5 or 1.
		/// </summary>
		public static IExpression StudentTTailResult(double x, double degreesOfFreedom, int tails)
		{
			if (x < 0.0 || degreesOfFreedom < 1.0 || tails > 2 || tails < 1)
			{
				return NumErrorNode.Instance;
			}
			IExpression result;
			try
			{
				StudentTIntegrand integrand = new StudentTIntegrand(degreesOfFreedom);
				double area;
				if (x < 5.0)
				{
					area = integrand.Integrate(0.0, x, 1.0E-20);
				}
				else
				{
					area = integrand.Integrate(0.0, 5.0, 1.0E-20) + integrand.Integrate(5.0, x, 1.0E-20);
				}
				result = new NumberValue((0.5 - area) * (double)tails);
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Finds the x whose two-tailed t probability equals probability, by Newton iteration on
		/// TargetSolverFunction starting from x = 1. Probability 0 and 1 are answered directly with
		/// 1E+07 and 0, since the two-tailed probability is 1 at x = 0.
		/// </summary>
		public static IExpression InverseBetaShape(double probability, double degreesOfFreedom)
		{
			if (degreesOfFreedom < 1.0 || probability < 0.0 || probability > 1.0)
			{
				return NumErrorNode.Instance;
			}
			if (probability == 0.0)
			{
				return new NumberValue(1E+07);
			}
			if (probability == 1.0)
			{
				return new NumberValue(0.0);
			}
			TargetSolverFunction function = new TargetSolverFunction(degreesOfFreedom, probability);
			IExpression result;
			try
			{
				double root = 1.0;
				if (!function.SolveNewton(ref root, 100, 1E-12))
				{
					result = NumErrorNode.Instance;
				}
				else
				{
					result = new NumberValue(root);
				}
			}
			catch (Exception)
			{
				result = NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Returns one minus the regularized lower gamma with shape df / 2 at x / 2, the upper
		/// tail. Example: df = 2 and x = 2 give e^-1, about 0.368.
		/// </summary>
		public static IExpression ChiSquareCdf(double x, double degreesOfFreedom)
		{
			if (x < 0.0 || degreesOfFreedom < 1.0 || degreesOfFreedom > 1E+10)
			{
				return NumErrorNode.Instance;
			}
			IExpression result;
			try
			{
				result = new NumberValue(1.0 - GammaHelper.RegularizedLowerGamma(degreesOfFreedom * 0.5, x * 0.5));
			}
			catch (Exception)
			{
				result = NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Returns the smallest success count whose cumulative probability reaches alpha. Example:
		/// with 2 trials, p = 0.5 and alpha = 0.5, the sums are 0.25 and then 0.75, so the result
		/// is 1. If rounding keeps the sum below alpha, the loop ends at trials + 1, which is
		/// clamped back to trials.
		/// </summary>
		internal static IExpression BinomialCumulative(int trials, double probability, double alpha)
		{
			if (trials < 0 || probability < 0.0 || probability > 1.0 || alpha < 0.0 || alpha > 1.0)
			{
				return NumErrorNode.Instance;
			}
			int successes = 0;
			double cumulative = 0.0;
			successes = 0;
			while (successes <= trials)
			{
				cumulative += Combinatorics.Choose(trials, successes) * Math.Pow(probability, (double)successes) * Math.Pow(1.0 - probability, (double)(trials - successes));
				if (cumulative >= alpha)
				{
					break;
				}
				successes++;
			}
			successes = ((successes > trials) ? trials : successes);
			return new NumberValue((double)successes);
		}

		/// <summary>
		/// Because successes above trials are rejected, Choose only sees k in 0..trials. The
		/// cumulative form adds the point probabilities from successes down to 0.
		/// </summary>
		public static IExpression BinomialProbability(int successes, int trials, double probability, bool cumulative)
		{
			if (successes < 0 || successes > trials || probability < 0.0 || probability > 1.0)
			{
				return NumErrorNode.Instance;
			}
			double value = 0.0;
			IExpression result;
			try
			{
				if (cumulative)
				{
					for (int i = successes; i >= 0; i--)
					{
						value += Combinatorics.Choose(trials, i) * Math.Pow(probability, (double)i) * Math.Pow(1.0 - probability, (double)(trials - i));
					}
				}
				else
				{
					value = Combinatorics.Choose(trials, successes) * Math.Pow(probability, (double)successes) * Math.Pow(1.0 - probability, (double)(trials - successes));
				}
				result = new NumberValue(value);
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Unlike the other entry points, an exception here yields 0 rather than #NUM.
		/// </summary>
		public static IExpression GammaQuantile(double probability, double alpha, double beta)
		{
			if (probability < 0.0 || probability > 1.0 || alpha <= 0.0 || beta <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			IExpression result;
			try
			{
				result = new NumberValue(GammaHelper.GammaInverse(probability, alpha, beta));
			}
			catch (Exception)
			{
				result = new NumberValue(0.0);
			}
			return result;
		}

		/// <summary>
		/// Computes C(K, k) * C(N - K, n - k) / C(N, n). The range checks run before flooring, so
		/// fractional inputs are validated as given and then truncated.
		/// </summary>
		internal static IExpression HypergeometricProbability(double sampleSuccesses, double sampleSize, double populationSuccesses, double populationSize)
		{
			if (sampleSuccesses < 0.0 || ((sampleSuccesses > ((sampleSize < populationSuccesses) ? sampleSize : populationSuccesses)) || sampleSize < 0.0 || sampleSize > populationSize || populationSuccesses < 0.0 || populationSuccesses > populationSize || populationSize < 0.0))
			{
				return NumErrorNode.Instance;
			}
			sampleSuccesses = Math.Floor(sampleSuccesses);
			sampleSize = Math.Floor(sampleSize);
			populationSuccesses = Math.Floor(populationSuccesses);
			populationSize = Math.Floor(populationSize);
			return new NumberValue(DistributionFunctions.Combinations(populationSuccesses, sampleSuccesses) * DistributionFunctions.Combinations(populationSize - populationSuccesses, sampleSize - sampleSuccesses) / DistributionFunctions.Combinations(populationSize, sampleSize));
		}

		/// <summary>
		/// Both the cumulative value and the density reuse exp(-(x / beta)^alpha). No argument
		/// checks are made here.
		/// </summary>
		internal static double WeibullDistribution(double x, double alpha, double beta, bool cumulative)
		{
			double value = Math.Pow(x / beta, alpha);
			value = Math.Exp(-value);
			if (cumulative)
			{
				return 1.0 - value;
			}
			return alpha / Math.Pow(beta, alpha) * Math.Pow(x, alpha - 1.0) * value;
		}

		/// <summary>
		/// Computes gamma values with parameters alpha and beta: GammaDensity when cumulative is
		/// false, otherwise GammaCumulative at x / beta. A zero x gives a cumulative value of 0.
		/// </summary>
		public static IExpression PoissonCdf(double x, double alpha, double beta, bool cumulative)
		{
			if (x < 0.0 || alpha <= 0.0 || beta <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			if (!cumulative)
			{
				return new NumberValue(GammaHelper.GammaDensity(x, alpha, beta));
			}
			if (x <= 0.0)
			{
				return NumberValue.Zero;
			}
			IExpression result;
			try
			{
				result = new NumberValue(GammaHelper.GammaCumulative(alpha, x / beta));
			}
			catch (Exception)
			{
				return NumErrorNode.Instance;
			}
			return result;
		}

		/// <summary>
		/// Computes z = (sample mean - mean) / (sigma / sqrt(n)) over values[start..end) and
		/// returns its right-tail normal probability.
		/// </summary>
		internal static double OneSampleZTest(double[] values, int start, int end, double mean, double sigma)
		{
			double average = DistributionFunctions.Mean(values, start, end, 1);
			double z = (average - mean) / (sigma / Math.Sqrt((double)(end - start)));
			return 1.0 - FinancialMath.StandardNormalDistribution(z);
		}

		/// <summary>
		/// Copies the slice because the variance helpers always start at index 0.
		/// </summary>
		internal static double OneSampleTTest(double[] values, int start, int end, double mean)
		{
			double average = DistributionFunctions.Mean(values, start, end, 1);
			double[] range = new double[end - start];
			Array.Copy(values, start, range, 0, end - start);
			double variance = DistributionFunctions.SampleVariance(range, 1, range.Length);
			double z = (average - mean) / Math.Sqrt(variance / (double)range.Length);
			// Gives the right-tail probability under Student's t with n - 1 degrees of freedom.
			double tail = StudentT.TailProbability(Math.Abs(z), (double)(range.Length - 1), 1);
			// The tail of |t| is one-sided, so for negative t its complement is returned.
			return z < 0.0 ? 1.0 - tail : tail;
		}

		/// <summary>
		/// Type 1 is paired, with n - 1 degrees of freedom. Type 2 pools the variances, with n1 +
		/// n2 - 2. Any other type uses Welch with fractional degrees of freedom. Only the absolute
		/// statistic is passed on.
		/// </summary>
		internal static IExpression TTestTwoSample(double[] first, double[] second, int tails, int type)
		{
			double degreesOfFreedom = 0.0;
			double statistic;
			if (type == 1)
			{
				statistic = DistributionFunctions.PairedTStatistic(first, second);
				degreesOfFreedom = (double)(first.Length - 1);
			}
			else if (type == 2)
			{
				statistic = DistributionFunctions.PooledTStatistic(first, second);
				degreesOfFreedom = (double)(first.Length + second.Length - 2);
			}
			else
			{
				double firstVariance = DistributionFunctions.SampleVariance(first, 1, first.Length);
				double secondVariance = DistributionFunctions.SampleVariance(second, 1, second.Length);
				double firstMean = DistributionFunctions.Mean(first, 0, first.Length, 1);
				double secondMean = DistributionFunctions.Mean(second, 0, second.Length, 1);
				statistic = DistributionFunctions.WelchStatistic(firstMean, secondMean, firstVariance, secondVariance, first.Length, second.Length);
				degreesOfFreedom = (double)DistributionFunctions.WelchDegreesOfFreedom(firstVariance, first.Length, secondVariance, second.Length);
			}
			return DistributionFunctions.StudentTTailResult(Math.Abs(statistic), degreesOfFreedom, tails);
		}

		/// <summary>
		/// Uses the differences d: sum / (n * sqrt((n * Σd² - (Σd)²) / (n² (n - 1)))) reduces to
		/// mean(d) / (sd(d) / sqrt(n)). Only first.Length pairs are read.
		/// </summary>
		private static double PairedTStatistic(double[] first, double[] second)
		{
			double sum = 0.0;
			double sumSquares = 0.0;
			double difference = 0.0;
			int count = first.Length;
			for (int i = 0; i < count; i++)
			{
				difference = first[i] - second[i];
				sum += difference;
				sumSquares += difference * difference;
			}
			double statistic = sum / ((double)count * Math.Sqrt(((double)count * sumSquares - sum * sum) / ((double)count * (double)count * (double)(count - 1))));
			return Math.Abs(statistic);
		}

		internal static double PooledTStatistic(double[] first, double[] second)
		{
			double firstMean = DistributionFunctions.Mean(first, 0, first.Length, 1);
			double secondMean = DistributionFunctions.Mean(second, 0, second.Length, 1);
			double variance = DistributionFunctions.PooledVariance(first, 1, first.Length, second, 1, second.Length);
			return (firstMean - secondMean) / Math.Sqrt(variance * (1.0 / (double)first.Length + 1.0 / (double)second.Length));
		}

		internal static double WelchStatistic(double firstMean, double secondMean, double firstVariance, double secondVariance, int firstCount, int secondCount)
		{
			return (firstMean - secondMean) / Math.Sqrt(firstVariance / (double)firstCount + secondVariance / (double)secondCount);
		}

		/// <summary>
		/// Welch–Satterthwaite: (a + b)² / (a² / (n1 - 1) + b² / (n2 - 1)), where a = s1² / n1 and
		/// b = s2² / n2.
		/// </summary>
		private static double WelchDegreesOfFreedom(double firstVariance, int firstCount, double secondVariance, int secondCount)
		{
			return (firstVariance / (double)firstCount + secondVariance / (double)secondCount) * (firstVariance / (double)firstCount + secondVariance / (double)secondCount) / (firstVariance / (double)firstCount * (firstVariance / (double)firstCount) / (double)(firstCount - 1) + secondVariance / (double)secondCount * (secondVariance / (double)secondCount) / (double)(secondCount - 1));
		}

		internal static double PooledVariance(double[] first, int firstStride, int firstCount, double[] second, int secondStride, int secondCount)
		{
			double firstVariance = DistributionFunctions.SampleVariance(first, firstStride, firstCount);
			double secondVariance = DistributionFunctions.SampleVariance(second, secondStride, secondCount);
			return ((double)(firstCount - 1) * firstVariance + (double)(secondCount - 1) * secondVariance) / (double)(firstCount + secondCount - 2);
		}

		/// <summary>
		/// Keeps a running mean of values[i * stride]. Example: 2, 4, 6 give 2, then 3, then 4. An
		/// empty range gives 0.
		/// </summary>
		private static double Mean(double[] values, int start, int end, int stride)
		{
			double mean = 0.0;
			for (int i = start; i < end; i++)
			{
				mean += (values[i * stride] - mean) / (double)(i - start + 1);
			}
			return mean;
		}

		private static double SampleVariance(double[] values, int stride, int count)
		{
			double mean = DistributionFunctions.Mean(values, 0, count, stride);
			return DistributionFunctions.UnbiasedVariance(values, stride, count, mean);
		}

		private static double UnbiasedVariance(double[] values, int stride, int count, double mean)
		{
			double variance = DistributionFunctions.PopulationVariance(values, stride, count, mean);
			return variance * ((double)count / (double)(count - 1));
		}

		/// <summary>
		/// Keeps a running average of squared deviations; UnbiasedVariance scales it by n / (n -
		/// 1).
		/// </summary>
		private static double PopulationVariance(double[] values, int stride, int count, double mean)
		{
			double variance = 0.0;
			for (int i = 0; i < count; i++)
			{
				double deviation = values[i * stride] - mean;
				variance += (deviation * deviation - variance) / (double)(i + 1);
			}
			return variance;
		}

		/// <summary>
		/// Example: Combinations(5, 2) = (5 * 4) / (2 * 1) = 10.
		/// </summary>
		private static double Combinations(double n, double k)
		{
			return DistributionFunctions.FallingFactorial(n, k) / DistributionFunctions.FallingFactorial(k, k);
		}

		/// <summary>
		/// Multiplies floor(k) descending factors starting at floor(n); k = 0 leaves 1.
		/// </summary>
		internal static double FallingFactorial(double n, double k)
		{
			double product = 1.0;
			n = Math.Floor(n);
			k = Math.Floor(k);
			for (double factor = n; factor > n - k; factor -= 1.0)
			{
				product *= factor;
			}
			return product;
		}
	}
}
