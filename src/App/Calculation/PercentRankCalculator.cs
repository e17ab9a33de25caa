using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// IRR: the rate at which the cash flows' net present value is zero, by Newton's method.
	/// </summary>
	internal class PercentRankCalculator
	{
		/// <summary>
		/// The rate for the first cash flow followed by the others, from the guess; #NUM! when 50
		/// steps do not settle.
		/// </summary>
		internal object Calculate(double first, double[] others, double guess)
		{
			double[] flows = new double[others.Length + 1];
			flows[0] = first;
			Array.Copy(others, 0, flows, 1, others.Length);
			double rate = guess;
			for (int i = 0; i < 50; i++)
			{
				double value = 0.0;
				double derivative = 0.0;
				for (int k = 0; k < flows.Length; k++)
				{
					double discount = Math.Pow(1.0 + rate, k);
					value += flows[k] / discount;
					derivative -= k * flows[k] / (discount * (1.0 + rate));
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
