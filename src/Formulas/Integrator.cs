/*
 * Performs Romberg integration over an abstract Evaluate. It starts from one trapezoid; each pass
 * adds the midpoints, halves the step and extrapolates with factors 4, 16, 64 and so on.
 */
using System;

namespace Formulas
{
	internal abstract class Integrator
	{
		public double Integrate(double lower, double upper, double tolerance)
		{
			double estimate = 0.0;
			double[] table = new double[14];
			double step = upper - lower;
			table[0] = step * (this.Evaluate(lower) + this.Evaluate(upper)) / 2.0;
			int level = 1;
			int points = 1;
			double change = tolerance + 1.0;
			// Stops once the newest extrapolation differs from the one of next lower order by
			// under tolerance, or after 13 passes, the size of the table.
			while (!(change < tolerance))
			{
				if (level > 13)
				{
					break;
				}
				double sum = 0.0;
				int i = 0;
				while (i <= points - 1)
				{
					double x = lower + ((double)i + 0.5) * step;
					sum += this.Evaluate(x);
					i++;
				}
				sum = (table[0] + step * sum) / 2.0;
				double factor = 1.0;
				for (int k = 1; k <= level; k++)
				{
					factor = 4.0 * factor;
					estimate = (factor * sum - table[k - 1]) / (factor - 1.0);
					table[k - 1] = sum;
					sum = estimate;
				}
				change = Math.Abs(estimate - table[level - 1]);
				level++;
				table[level - 1] = estimate;
				points += points;
				step /= 2.0;
			}
			return estimate;
		}

		public abstract double Evaluate(double x);

		protected Integrator()
		{
		}
	}
}
