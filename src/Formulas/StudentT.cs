/*
 * Computes the Student t density from its gamma-function formula. Tail probabilities come from
 * integrating that density from zero with StudentTIntegrand; unlike StudentTTailResult, errors
 * here come back as NaN.
 */
using System;

namespace Formulas
{
	internal class StudentT
	{
		internal static double Density(double x, double degreesOfFreedom)
		{
			double coefficient = GammaHelper.Gamma((degreesOfFreedom + 1.0) / 2.0) / Math.Sqrt(degreesOfFreedom * Math.PI) / GammaHelper.Gamma(degreesOfFreedom / 2.0);
			double kernel = Math.Pow(1.0 + x * x / degreesOfFreedom, -(degreesOfFreedom + 1.0) / 2.0);
			return coefficient * kernel;
		}

		/// <summary>
		/// Returns 0.5 minus the area from 0 to x, times tails. x of 5 or more is integrated in two
		/// pieces split at 5.
		/// </summary>
		public static double TailProbability(double x, double degreesOfFreedom, int tails)
		{
			if (degreesOfFreedom < 1.0 || tails > 2 || tails < 1 || x < 0.0)
			{
				return double.NaN;
			}
			double result;
			try
			{
				StudentTIntegrand integrand = new StudentTIntegrand(degreesOfFreedom);
				if (x < 5.0)
				{
					double area = integrand.Integrate(0.0, x, 1.0E-20);
					area = 0.5 - area;
					result = area * (double)tails;
				}
				else
				{
					double area = integrand.Integrate(0.0, 5.0, 1.0E-20) + integrand.Integrate(5.0, x, 1.0E-20);
					area = 0.5 - area;
					result = area * (double)tails;
				}
			}
			catch (Exception)
			{
				result = double.NaN;
			}
			return result;
		}
	}
}
