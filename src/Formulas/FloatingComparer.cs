using System;

namespace Formulas
{
	/// <summary>
	/// Tolerances for results that should be exact: Tolerances[d] is 10^-d, and values are kept
	/// to 15 significant digits.
	/// </summary>
	internal class FloatingComparer
	{
		internal static readonly double[] Tolerances = new double[]
		{
			1.0, 1E-01, 1E-02, 1E-03, 1E-04, 1E-05, 1E-06, 1E-07, 1E-08, 1E-09, 1E-10, 1E-11, 1E-12, 1E-13, 1E-14, 1E-15
		};

		/// <summary>
		/// The value rounded to 15 significant digits, so 0.1 + 0.2 reads as 0.3.
		/// </summary>
		internal static double RoundToPrecision(double value)
		{
			if (value == 0.0 || double.IsNaN(value) || double.IsInfinity(value))
			{
				return value;
			}
			int digits = 14 - (int)Math.Floor(Math.Log10(Math.Abs(value)));
			if (digits < 0)
			{
				double scale = Math.Pow(10.0, -digits);
				return Math.Round(value / scale) * scale;
			}
			return Math.Round(value, Math.Min(digits, 15));
		}
	}
}
