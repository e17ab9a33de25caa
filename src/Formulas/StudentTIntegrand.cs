/*
 * Supplies StudentT.Density, for fixed degrees of freedom, to the Romberg integrator.
 */
namespace Formulas
{
	internal class StudentTIntegrand : Integrator
	{
		private double degreesOfFreedom;

		public StudentTIntegrand(double degreesOfFreedom)
		{
			this.degreesOfFreedom = degreesOfFreedom;
		}

		public override double Evaluate(double x)
		{
			return StudentT.Density(x, this.degreesOfFreedom);
		}
	}
}
