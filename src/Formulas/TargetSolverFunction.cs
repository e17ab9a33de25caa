/*
 * Serves as the Newton target for InverseBetaShape: output[0] is the two-tailed t probability
 * minus the target, and output[1] is its derivative, -2 times the t density.
 */
namespace Formulas
{
	internal class TargetSolverFunction : App.Calculation.RootSolver
	{
		private readonly double degreesOfFreedom;

		private readonly double targetProbability;

		public TargetSolverFunction(double degreesOfFreedom, double targetProbability)
		{
			this.degreesOfFreedom = degreesOfFreedom;
			this.targetProbability = targetProbability;
		}

		protected override void EvaluateWithDerivative(double x, double[] output)
		{
			output[0] = StudentT.TailProbability(x, this.degreesOfFreedom, 2) - this.targetProbability;
			output[1] = -2.0 * StudentT.Density(x, this.degreesOfFreedom);
		}
	}
}
