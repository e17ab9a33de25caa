using System;

namespace Formulas
{
	/// <summary>
	/// The gamma function and the gamma distribution: Lanczos log-gamma, the regularized lower
	/// incomplete gamma P(a, x) by series or continued fraction, density and inverse.
	/// </summary>
	internal class GammaHelper
	{
		private static readonly double[] Lanczos = new double[]
		{
			76.18009172947146, -86.50532032941677, 24.01409824083091, -1.231739572450155, 0.1208650973866179E-2, -0.5395239384953E-5
		};

		internal static double LogGamma(double x)
		{
			double y = x;
			double temp = x + 5.5;
			temp -= (x + 0.5) * Math.Log(temp);
			double series = 1.000000000190015;
			for (int i = 0; i < Lanczos.Length; i++)
			{
				y += 1.0;
				series += Lanczos[i] / y;
			}
			return -temp + Math.Log(2.5066282746310005 * series / x);
		}

		internal static double Gamma(double x)
		{
			if (x < 0.5)
			{
				// Reflection: Gamma(x) Gamma(1 - x) = pi / sin(pi x).
				return Math.PI / (Math.Sin(Math.PI * x) * Gamma(1.0 - x));
			}
			return Math.Exp(LogGamma(x));
		}

		/// <summary>
		/// P(a, x), the probability that a gamma variable of shape a and scale 1 is at most x.
		/// </summary>
		internal static double RegularizedLowerGamma(double a, double x)
		{
			if (x <= 0.0)
			{
				return 0.0;
			}
			double logPrefix = a * Math.Log(x) - x - LogGamma(a);
			if (x < a + 1.0)
			{
				double term = 1.0 / a;
				double sum = term;
				for (int n = 1; n < 1000; n++)
				{
					term *= x / (a + n);
					sum += term;
					if (Math.Abs(term) < Math.Abs(sum) * 1E-16)
					{
						break;
					}
				}
				return sum * Math.Exp(logPrefix);
			}
			// Continued fraction for Q(a, x) (modified Lentz).
			double b = x + 1.0 - a;
			double c = 1.0 / 1E-300;
			double d = 1.0 / b;
			double h = d;
			for (int i = 1; i < 1000; i++)
			{
				double an = -i * (i - a);
				b += 2.0;
				d = an * d + b;
				if (Math.Abs(d) < 1E-300)
				{
					d = 1E-300;
				}
				c = b + an / c;
				if (Math.Abs(c) < 1E-300)
				{
					c = 1E-300;
				}
				d = 1.0 / d;
				double delta = d * c;
				h *= delta;
				if (Math.Abs(delta - 1.0) < 1E-16)
				{
					break;
				}
			}
			return 1.0 - Math.Exp(logPrefix) * h;
		}

		internal static double GammaCumulative(double a, double x)
		{
			return RegularizedLowerGamma(a, x);
		}

		internal static double GammaDensity(double x, double alpha, double beta)
		{
			if (x == 0.0)
			{
				return alpha < 1.0 ? double.PositiveInfinity : (alpha == 1.0 ? 1.0 / beta : 0.0);
			}
			return Math.Exp((alpha - 1.0) * Math.Log(x) - x / beta - LogGamma(alpha) - alpha * Math.Log(beta));
		}

		/// <summary>
		/// The x at which the gamma distribution of shape alpha and scale beta reaches
		/// probability, found by bisection on P.
		/// </summary>
		internal static double GammaInverse(double probability, double alpha, double beta)
		{
			double lower = 0.0;
			double upper = Math.Max(1.0, alpha);
			while (RegularizedLowerGamma(alpha, upper) < probability)
			{
				lower = upper;
				upper *= 2.0;
				if (upper > 1E+300)
				{
					throw new ArithmeticException("No gamma quantile");
				}
			}
			for (int i = 0; i < 200 && upper - lower > 1E-15 * upper; i++)
			{
				double middle = (lower + upper) / 2.0;
				if (RegularizedLowerGamma(alpha, middle) < probability)
				{
					lower = middle;
				}
				else
				{
					upper = middle;
				}
			}
			return (lower + upper) / 2.0 * beta;
		}
	}
}
