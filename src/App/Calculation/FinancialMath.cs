using System;
using System.Collections;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// XNPV and the normal distribution functions (NORMDIST, NORMSDIST, NORMINV, NORMSINV).
	/// </summary>
	internal class FinancialMath
	{
		/// <summary>
		/// XNPV: the cash flows discounted at the yearly rate over 365-day years from the first
		/// date; #NUM! for a date before the first.
		/// </summary>
		internal static object ScheduledNetPresentValue(double rate, ArrayList values, ArrayList dates)
		{
			if (values.Count == 0 || values.Count != dates.Count)
			{
				return ErrorType.Number;
			}
			double first = (double)dates[0];
			double sum = 0.0;
			for (int i = 0; i < values.Count; i++)
			{
				double date = (double)dates[i];
				if (date < first)
				{
					return ErrorType.Number;
				}
				sum += (double)values[i] / Math.Pow(1.0 + rate, (date - first) / 365.0);
			}
			return sum;
		}

		/// <summary>
		/// NORMSINV: the standard normal quantile of the probability.
		/// </summary>
		internal static object StandardNormalInverse(double probability)
		{
			if (probability <= 0.0 || probability >= 1.0)
			{
				return ErrorType.Number;
			}
			return global::Formulas.InverseNormal.Quantile(probability);
		}

		/// <summary>
		/// NORMINV: the normal quantile of the probability at the mean and deviation.
		/// </summary>
		internal static object NormalInverse(double probability, double mean, double deviation)
		{
			if (probability <= 0.0 || probability >= 1.0 || deviation <= 0.0)
			{
				return ErrorType.Number;
			}
			return global::Formulas.FinancialMath.NormalInverse(probability, mean, deviation);
		}

		/// <summary>
		/// NORMDIST: the normal density or distribution at x.
		/// </summary>
		internal static object NormalDistribution(double x, double mean, double deviation, bool cumulative)
		{
			if (deviation <= 0.0)
			{
				return ErrorType.Number;
			}
			return global::Formulas.FinancialMath.NormalDistribution(x, mean, deviation, cumulative);
		}

		/// <summary>
		/// NORMSDIST: the standard normal distribution at z.
		/// </summary>
		internal static object StandardNormalDistribution(double z)
		{
			return global::Formulas.FinancialMath.StandardNormalDistribution(z);
		}
	}
}
