using System;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// YIELD of a security paying periodic coupons: the yield at which its price per 100 face
	/// value equals the given price, found by the secant method.
	/// </summary>
	internal class IrregularYieldSolver
	{
		private DateTime settlement;

		private DateTime maturity;

		private double rate;

		private int redemption;

		private int frequency;

		private int basis;

		private double price;

		private double step;

		/// <summary>
		/// step is the distance of the secant method's second starting point from the guess.
		/// </summary>
		internal IrregularYieldSolver(DateTime settlement, DateTime maturity, double rate, int redemption, int frequency, int basis, double price, double step)
		{
			this.settlement = settlement;
			this.maturity = maturity;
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
				return FinancialFunctions.PriceOddFirstCoupon(this.settlement, this.maturity, this.rate, yield, this.redemption, this.frequency, this.basis, false);
			}, this.price, guess, this.step);
		}
	}
}
