using System;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// RATE: the interest rate per period of an annuity, by Newton's method on
	/// pv (1+r)^n + pmt (1 + r type) ((1+r)^n - 1) / r + fv = 0.
	/// </summary>
	internal class InternalRateSolver
	{
		/// <summary>
		/// The rate, or #NUM! when 20 steps from the guess do not settle to 1e-7.
		/// </summary>
		internal object Calculate(double nper, double pmt, double pv, double fv, double type, double guess)
		{
			double rate = guess;
			for (int i = 0; i < 20; i++)
			{
				double value = Balance(rate, nper, pmt, pv, fv, type);
				double h = Math.Max(Math.Abs(rate) * 1e-6, 1e-10);
				double derivative = (Balance(rate + h, nper, pmt, pv, fv, type) - Balance(rate - h, nper, pmt, pv, fv, type)) / (2.0 * h);
				if (derivative == 0.0 || double.IsNaN(derivative))
				{
					return ErrorType.Number;
				}
				double next = rate - value / derivative;
				if (Math.Abs(next - rate) < 1e-7)
				{
					return next;
				}
				rate = next;
			}
			return ErrorType.Number;
		}

		private static double Balance(double rate, double nper, double pmt, double pv, double fv, double type)
		{
			if (Math.Abs(rate) < 1e-12)
			{
				return pv + pmt * nper + fv;
			}
			double growth = Math.Pow(1.0 + rate, nper);
			return pv * growth + pmt * (1.0 + rate * type) * (growth - 1.0) / rate + fv;
		}
	}
}
