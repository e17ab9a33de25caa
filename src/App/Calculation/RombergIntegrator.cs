/*
 * Estimates a definite integral of an integrand supplied by a subclass, by repeatedly halving
 * trapezoid panels and Richardson-extrapolating the results.
 */
namespace App.Calculation;

using System;

internal abstract class RombergIntegrator
{
	public RombergIntegrator()
	{
	}

	public double Integrate(double lower, double upper, double tolerance)
	{
		double result = 0.0;
		double[] table = new double[14];
		double step = upper - lower;
		table[0] = step * (this.EvaluateIntegrand(lower) + this.EvaluateIntegrand(upper)) / 2.0;
		int level = 1;
		int points = 1;
		double error = tolerance + 1.0;
		while (!(error < tolerance))
		{
			if (level > 13)
			{
				break;
			}
			double sum = 0.0;
			int k;
			for (k = 0; k <= points - 1; k++)
			{
				double x = lower + ((double)k + 0.5) * step;
				sum += this.EvaluateIntegrand(x);
			}
			// Adds the midpoints of the current panels to the previous trapezoid estimate held in
			// table[0], which gives the estimate for half the panel width.
			sum = (table[0] + step * sum) / 2.0;
			double factor = 1.0;
			for (int i = 1; i <= level; i++)
			{
				factor *= 4.0;
				result = (factor * sum - table[i - 1]) / (factor - 1.0);
				table[i - 1] = sum;
				sum = result;
			}
			// Stops when the newest extrapolation differs from the next-lower order of the same
			// row by less than tolerance, or after 13 refinements. The last estimate is returned
			// either way.
			error = Math.Abs(result - table[level - 1]);
			level++;
			table[level - 1] = result;
			points += points;
			step /= 2.0;
		}
		return result;
	}

	public abstract double EvaluateIntegrand(double x);
}
