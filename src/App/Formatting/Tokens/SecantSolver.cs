using System;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Solves f(x) = target by the secant method from two starting points.
	/// </summary>
	internal class SecantSolver
	{
		internal delegate object Function(double x);

		/// <summary>
		/// The x where f(x) = target, or #NUM! when f gives an error or 100 steps do not settle.
		/// </summary>
		internal static object Solve(Function function, double target, double first, double step)
		{
			double x0 = first;
			double x1 = first + step;
			object y0 = function(x0);
			if (!(y0 is double))
			{
				return ErrorType.Number;
			}
			double f0 = (double)y0 - target;
			for (int i = 0; i < 100; i++)
			{
				object y1 = function(x1);
				if (!(y1 is double) || double.IsNaN((double)y1) || double.IsInfinity((double)y1))
				{
					return ErrorType.Number;
				}
				double f1 = (double)y1 - target;
				if (Math.Abs(f1) < 1e-10)
				{
					return x1;
				}
				if (f1 == f0)
				{
					return ErrorType.Number;
				}
				double next = x1 - f1 * (x1 - x0) / (f1 - f0);
				x0 = x1;
				f0 = f1;
				x1 = next;
				if (Math.Abs(x1 - x0) < 1e-12)
				{
					return x1;
				}
			}
			return ErrorType.Number;
		}
	}
}
