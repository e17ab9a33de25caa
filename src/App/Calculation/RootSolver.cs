/*
 * Subclasses supply the function. EvaluateFunction feeds the bracketing solver, and
 * EvaluateWithDerivative feeds the Newton solver by filling values[0] with f(x) and values[1] with
 * f'(x).
 */
namespace App.Calculation;

using System;

internal abstract class RootSolver
{
	internal double SearchStep;

	protected virtual double EvaluateFunction(double x)
	{
		return 0.0;
	}

	protected virtual void EvaluateWithDerivative(double x, double[] values)
	{
	}

	public bool SolveNewton(ref double root, int maxIterations, double tolerance)
	{
		double next = 0.0;
		double[] values = new double[2];
		int remaining = maxIterations;
		double current = root;
		this.EvaluateWithDerivative(current, values);
		double error = tolerance + 1.0;
		while (!(error < tolerance))
		{
			if (remaining == 0)
			{
				break;
			}
			// A zero derivative is replaced by double.MaxValue, so the step becomes negligible
			// instead of dividing by zero.
			if (values[1] == 0.0)
			{
				values[1] = Math.Abs(double.MinValue);
			}
			next = current - values[0] / values[1];
			// Iterates are kept positive: a step landing at or below zero restarts from 0.1.
			if (next <= 0.0)
			{
				next = Math.Abs(0.1);
			}
			this.EvaluateWithDerivative(next, values);
			// error is the larger of the step length and |f(next)|, so both must fall below
			// tolerance. A negative maxIterations never counts down to zero, which leaves
			// tolerance as the only stop.
			error = Math.Abs(next - current);
			double residual = Math.Abs(values[0]);
			if (residual > error)
			{
				error = residual;
			}
			current = next;
			remaining--;
		}
		root = next;
		// Returns true only when the tolerance was reached.
		return error < tolerance;
	}

	public bool SolveBracket(ref double root, double target, double lower, double upper)
	{
		double step = upper - lower;
		double relativeTolerance = 1E-11;
		int maxIterations = 300;
		int iterations = 0;
		// These loops assume f decreases with x. While both ends lie above target the window
		// slides right by its width, and while both lie below it slides left, clamped at zero.
		while (this.EvaluateFunction(lower) > target)
		{
			if (!(this.EvaluateFunction(upper) > target) || iterations >= maxIterations)
			{
				break;
			}
			lower = upper;
			upper += step;
			iterations++;
		}
		while (this.EvaluateFunction(lower) < target)
		{
			if (!(this.EvaluateFunction(upper) < target) || iterations >= maxIterations)
			{
				break;
			}
			upper = lower;
			lower -= step;
			iterations++;
			if (lower < 0.0)
			{
				lower = 0.0;
			}
		}
		// Bisects until the window is within 1e-11 of its starting width; lower 0 and upper 10
		// need 37 halvings. One 300-step budget is shared by all three loops, and root keeps its
		// value if no halving runs.
		while (!(Math.Abs(lower - upper) <= step * relativeTolerance))
		{
			if (iterations >= maxIterations)
			{
				break;
			}
			root = (lower + upper) / 2.0;
			if (this.EvaluateFunction(root) > target)
			{
				lower = root;
			}
			else
			{
				upper = root;
			}
			iterations++;
		}
		return iterations != maxIterations;
	}
}
