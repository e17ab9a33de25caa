using System;

namespace Formulas
{
	/// <summary>
	/// The regularized incomplete beta I_x(a, b) by continued fraction, and its inverse.
	/// </summary>
	internal class IncompleteBeta
	{
		internal static double RegularizedBeta(double x, double a, double b)
		{
			if (x <= 0.0)
			{
				return 0.0;
			}
			if (x >= 1.0)
			{
				return 1.0;
			}
			double front = Math.Exp(GammaHelper.LogGamma(a + b) - GammaHelper.LogGamma(a) - GammaHelper.LogGamma(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
			if (x < (a + 1.0) / (a + b + 2.0))
			{
				return front * ContinuedFraction(x, a, b) / a;
			}
			return 1.0 - front * ContinuedFraction(1.0 - x, b, a) / b;
		}

		private static double ContinuedFraction(double x, double a, double b)
		{
			double c = 1.0;
			double d = 1.0 - (a + b) * x / (a + 1.0);
			if (Math.Abs(d) < 1E-300)
			{
				d = 1E-300;
			}
			d = 1.0 / d;
			double h = d;
			for (int m = 1; m < 1000; m++)
			{
				int m2 = 2 * m;
				double term = m * (b - m) * x / ((a + m2 - 1.0) * (a + m2));
				d = 1.0 + term * d;
				d = Math.Abs(d) < 1E-300 ? 1E300 : 1.0 / d;
				c = 1.0 + term / c;
				if (Math.Abs(c) < 1E-300)
				{
					c = 1E-300;
				}
				h *= d * c;
				term = -(a + m) * (a + b + m) * x / ((a + m2) * (a + m2 + 1.0));
				d = 1.0 + term * d;
				d = Math.Abs(d) < 1E-300 ? 1E300 : 1.0 / d;
				c = 1.0 + term / c;
				if (Math.Abs(c) < 1E-300)
				{
					c = 1E-300;
				}
				double delta = d * c;
				h *= delta;
				if (Math.Abs(delta - 1.0) < 1E-16)
				{
					break;
				}
			}
			return h;
		}

		/// <summary>
		/// The x in [0, 1] with I_x(a, b) = probability, by bisection.
		/// </summary>
		internal static double InverseRegularizedBeta(double probability, double a, double b)
		{
			double lower = 0.0;
			double upper = 1.0;
			for (int i = 0; i < 200 && upper - lower > 1E-16; i++)
			{
				double middle = (lower + upper) / 2.0;
				if (RegularizedBeta(middle, a, b) < probability)
				{
					lower = middle;
				}
				else
				{
					upper = middle;
				}
			}
			return (lower + upper) / 2.0;
		}
	}
}
