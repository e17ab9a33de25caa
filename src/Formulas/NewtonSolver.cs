/*
 * A Newton–Raphson root finder whose function and derivative come from subclasses; Solve stores
 * the final estimate for GetRoot and returns a status code.
 */
using System;
using System.Runtime.CompilerServices;

namespace Formulas
{
	internal abstract class NewtonSolver
	{
		public abstract double EvaluateFunction(double x);

		public abstract double EvaluateDerivative(double x);

		public NewtonSolver()
		{
		}

		[SpecialName]
		public double GetRoot()
		{
			return this.root;
		}

		/// <summary>
		/// Returns 0 once a step moves by no more than tolerance, 2 if the derivative's magnitude
		/// falls below double.Epsilon, and 1 after maxIterations steps (at once if that is 0). For
		/// x*x-2 starting from 1, the first step gives 1.5.
		/// </summary>
		public int Solve(double guess, double tolerance, int maxIterations)
		{
			for (int i = 0; i < maxIterations; i++)
			{
				double num = guess;
				double num2 = this.EvaluateDerivative(num);
				bool flag = Math.Abs(num2) >= double.Epsilon;
				if (!flag)
				{
					this.root = guess;
					return 2;
				}
				guess = num - this.EvaluateFunction(num) / num2;
				bool flag2 = Math.Abs(guess - num) > tolerance;
				if (!flag2)
				{
					this.root = guess;
					return 0;
				}
			}
			this.root = guess;
			return 1;
		}

		protected double root = 0.0;
	}
}
