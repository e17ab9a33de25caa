using System;

namespace Formulas
{
	/// <summary>
	/// Binomial coefficients for the binomial distribution.
	/// </summary>
	internal class Combinatorics
	{
		/// <summary>
		/// n over k as a double; multiplied out term by term so that moderate n stay exact.
		/// </summary>
		internal static double Choose(int n, int k)
		{
			if (k < 0 || k > n)
			{
				return 0.0;
			}
			k = Math.Min(k, n - k);
			double result = 1.0;
			for (int i = 1; i <= k; i++)
			{
				result = result * (n - k + i) / i;
			}
			return result < 1E15 ? Math.Round(result) : result;
		}
	}
}
