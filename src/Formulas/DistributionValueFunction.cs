/*
 * Exposes ChiSquareCdf to the RootSolver base so InverseChiSquare can solve for x. A non-number
 * result is reported to the solver as 0.
 */
using App.Layout;

namespace Formulas
{
	internal class DistributionValueFunction : App.Calculation.RootSolver
	{
		private double degreesOfFreedom;

		public DistributionValueFunction(double degreesOfFreedom)
		{
			this.degreesOfFreedom = degreesOfFreedom;
		}

		protected override double EvaluateFunction(double x)
		{
			IExpression value = DistributionFunctions.ChiSquareCdf(x, this.degreesOfFreedom);
			if (value.GetValueCategory() != CalcResultType.Number)
			{
				return 0.0;
			}
			return ((NumberValue)value).DoubleValue;
		}
	}
}
