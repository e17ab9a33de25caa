using System;

namespace Formulas
{
	/// <summary>
	/// The yield at which a bond paying rate is priced at price (YIELD), by Newton's method on
	/// BondFunctions.IrregularPeriodYield, the price for a yield.
	/// </summary>
	internal class YieldSolver : NewtonSolver
	{
		private DateTime settlement;

		private DateTime maturity;

		private double rate;

		private double redemption;

		private int frequency;

		private int basis;

		private double price;

		private double tolerance;

		internal YieldSolver(DateTime settlement, DateTime maturity, double rate, int redemption, int frequency, int basis, double price, double tolerance)
		{
			this.settlement = settlement;
			this.maturity = maturity;
			this.rate = rate;
			this.redemption = redemption;
			this.frequency = frequency;
			this.basis = basis;
			this.price = price;
			this.tolerance = tolerance;
		}

		/// <summary>
		/// The yield from guess, or #NUM! when Newton's method does not settle.
		/// </summary>
		internal IExpression Calculate(double guess)
		{
			if (this.Solve(guess, 1E-10, 100) != 0 || double.IsNaN(this.root) || Math.Abs(this.EvaluateFunction(this.root)) > this.tolerance)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(this.root);
		}

		public override double EvaluateFunction(double yield)
		{
			return BondFunctions.IrregularPeriodYield(this.settlement, this.maturity, this.rate, yield, this.redemption, this.frequency, this.basis) - this.price;
		}

		public override double EvaluateDerivative(double yield)
		{
			double step = Math.Max(1E-7, Math.Abs(yield) * 1E-7);
			return (this.EvaluateFunction(yield + step) - this.EvaluateFunction(yield - step)) / (2.0 * step);
		}
	}
}
