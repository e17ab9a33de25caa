namespace Formulas
{
	/// <summary>
	/// The gamma distribution's cumulative probability at x for shape alpha and scale beta.
	/// </summary>
	internal class IncompleteGamma
	{
		internal static double Evaluate(double x, double alpha, double beta, out bool failed)
		{
			failed = x < 0.0 || alpha <= 0.0 || beta <= 0.0;
			if (failed)
			{
				return 0.0;
			}
			double value = GammaHelper.RegularizedLowerGamma(alpha, x / beta);
			failed = double.IsNaN(value);
			return value;
		}
	}
}
