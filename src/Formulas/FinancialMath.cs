using System;

namespace Formulas
{
	/// <summary>
	/// The normal distribution: its cumulative probability, density and inverse.
	/// </summary>
	internal class FinancialMath
	{
		internal static double StandardNormalDistribution(double z)
		{
			return 0.5 * (1.0 + BaseConversion.ErrorFunction(z / Math.Sqrt(2.0)));
		}

		internal static double NormalDistribution(double x, double mean, double deviation, bool cumulative)
		{
			double z = (x - mean) / deviation;
			if (cumulative)
			{
				return StandardNormalDistribution(z);
			}
			return Math.Exp(-0.5 * z * z) / (Math.Sqrt(2.0 * Math.PI) * deviation);
		}

		internal static double NormalInverse(double probability, double mean, double deviation)
		{
			return mean + deviation * InverseNormal.Quantile(probability);
		}
	}
}
