using System;

namespace Formulas
{
	/// <summary>
	/// The yield of a bond with an odd first period (ODDFYIELD): the yield at which
	/// BondFunctions.IrregularPeriodPrice gives the price, by Newton's method.
	/// </summary>
	internal class LoanCalculation : NewtonSolver
	{
		private DateTime settlement;

		private DateTime maturity;

		private DateTime issue;

		private DateTime firstCoupon;

		private double rate;

		private double price;

		private double redemption;

		private int frequency;

		private int basis;

		private double tolerance;

		internal LoanCalculation(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, double price, int redemption, int frequency, int basis, double tolerance)
		{
			this.settlement = settlement;
			this.maturity = maturity;
			this.issue = issue;
			this.firstCoupon = firstCoupon;
			this.rate = rate;
			this.price = price;
			this.redemption = redemption;
			this.frequency = frequency;
			this.basis = basis;
			this.tolerance = tolerance;
		}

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
			return BondFunctions.IrregularPeriodPrice(this.settlement, this.maturity, this.issue, this.firstCoupon, this.rate, yield, this.redemption, this.frequency, this.basis) - this.price;
		}

		public override double EvaluateDerivative(double yield)
		{
			double step = Math.Max(1E-7, Math.Abs(yield) * 1E-7);
			return (this.EvaluateFunction(yield + step) - this.EvaluateFunction(yield - step)) / (2.0 * step);
		}
	}
}
