using System;

namespace Formulas
{
	/// <summary>
	/// The rate of an annuity (RATE): the r where pv (1+r)^n + pmt (1 + r type) ((1+r)^n - 1) / r
	/// + fv is 0, by Newton's method.
	/// </summary>
	internal class IrrSolver : NewtonSolver
	{
		private double periodCount;

		private double payment;

		private double presentValue;

		private double futureValue;

		private double type;

		/// <summary>
		/// 0 when a rate was found, otherwise the solver's failure code.
		/// </summary>
		internal int Calculate(double periodCount, double payment, double presentValue, double futureValue, double type, double guess)
		{
			this.periodCount = periodCount;
			this.payment = payment;
			this.presentValue = presentValue;
			this.futureValue = futureValue;
			this.type = type;
			int status = this.Solve(guess, 1E-10, 100);
			if (status == 0 && (double.IsNaN(this.root) || double.IsInfinity(this.root) || Math.Abs(this.EvaluateFunction(this.root)) > 1E-6 * (Math.Abs(presentValue) + Math.Abs(futureValue) + Math.Abs(payment * periodCount) + 1.0)))
			{
				status = 1;
			}
			return status;
		}

		internal double GetResult()
		{
			return this.GetRoot();
		}

		public override double EvaluateFunction(double rate)
		{
			if (Math.Abs(rate) < 1E-12)
			{
				return this.presentValue + this.payment * this.periodCount + this.futureValue;
			}
			double growth = Math.Pow(1.0 + rate, this.periodCount);
			return this.presentValue * growth + this.payment * (1.0 + rate * this.type) * (growth - 1.0) / rate + this.futureValue;
		}

		public override double EvaluateDerivative(double rate)
		{
			double step = Math.Max(1E-7, Math.Abs(rate) * 1E-7);
			return (this.EvaluateFunction(rate + step) - this.EvaluateFunction(rate - step)) / (2.0 * step);
		}
	}
}
