using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// XIRR: the yearly rate at which cash flows on their dates (365-day years from the first
	/// date) have a net present value of zero, by Newton's method.
	/// </summary>
	internal class MatrixCalculator
	{
		/// <summary>
		/// The rate for the values on the date serials, from the guess; #NUM! without both a
		/// positive and a negative value, for a date before the first, or when 100 steps do not
		/// settle.
		/// </summary>
		internal object Calculate(double[] values, double[] dates, double guess)
		{
			bool positive = false;
			bool negative = false;
			for (int i = 0; i < values.Length; i++)
			{
				positive |= values[i] > 0.0;
				negative |= values[i] < 0.0;
				if (dates[i] < dates[0])
				{
					return ErrorType.Number;
				}
			}
			if (!positive || !negative)
			{
				return ErrorType.Number;
			}
			double rate = guess;
			for (int n = 0; n < 100; n++)
			{
				double value = 0.0;
				double derivative = 0.0;
				for (int i = 0; i < values.Length; i++)
				{
					double years = (dates[i] - dates[0]) / 365.0;
					double discount = Math.Pow(1.0 + rate, years);
					value += values[i] / discount;
					derivative -= years * values[i] / (discount * (1.0 + rate));
				}
				if (derivative == 0.0 || double.IsNaN(value))
				{
					return ErrorType.Number;
				}
				double next = rate - value / derivative;
				if (next <= -1.0)
				{
					next = (rate - 1.0) / 2.0;
				}
				if (Math.Abs(next - rate) < 1e-10)
				{
					return next;
				}
				rate = next;
			}
			return ErrorType.Number;
		}
	}
}
