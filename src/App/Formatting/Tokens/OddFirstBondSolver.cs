using System;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// ODDFYIELD: the yield at which the price of a security with an odd first period equals the
	/// given price, found by the secant method.
	/// </summary>
	internal class OddFirstBondSolver
	{
		private DateTime settlement;

		private DateTime maturity;

		private DateTime issue;

		private DateTime firstCoupon;

		private double rate;

		private int redemption;

		private int frequency;

		private int basis;

		private double price;

		private double step;

		/// <summary>
		/// step is the distance of the secant method's second starting point from the guess.
		/// </summary>
		internal OddFirstBondSolver(DateTime settlement, DateTime maturity, DateTime issue, DateTime firstCoupon, double rate, int redemption, int frequency, int basis, double price, double step)
		{
			this.settlement = settlement;
			this.maturity = maturity;
			this.issue = issue;
			this.firstCoupon = firstCoupon;
			this.rate = rate;
			this.redemption = redemption;
			this.frequency = frequency;
			this.basis = basis;
			this.price = price;
			this.step = step;
		}

		/// <summary>
		/// The yield, or #NUM! when the price function fails or the search does not settle.
		/// </summary>
		internal object Calculate(double guess)
		{
			return SecantSolver.Solve(delegate(double yield)
			{
				return FinancialFunctions.PriceOddLastCoupon(this.settlement, this.maturity, this.issue, this.firstCoupon, this.rate, yield, this.redemption, this.frequency, this.basis);
			}, this.price, guess, this.step);
		}
	}
}
