using App.Calculation;
using Xunit;

namespace Cells.Tests
{
	public class CalculationRulesTests
	{
		private class SquareMinusTwo : RootSolver
		{
			protected override void EvaluateWithDerivative(double x, double[] values)
			{
				values[0] = x * x - 2.0;
				values[1] = 2.0 * x;
			}
		}

		[Fact]
		public void NewtonFindsSquareRootOfTwo()
		{
			double root = 1.0;
			Assert.True(new SquareMinusTwo().SolveNewton(ref root, 50, 1E-12));
			Assert.Equal(System.Math.Sqrt(2.0), root, 10);
		}

		[Fact]
		public void ComplexProductAndQuotient()
		{
			ComplexNumber a = new ComplexNumber(3, 4);
			ComplexNumber b = new ComplexNumber(1, -2);
			ComplexNumber product = a.Multiply(b);
			Assert.Equal(11.0, product.RealPart(), 12);
			Assert.Equal(-2.0, product.ImaginaryPart(), 12);
			ComplexNumber quotient = a.Divide(b);
			Assert.Equal(-1.0, quotient.RealPart(), 12);
			Assert.Equal(2.0, quotient.ImaginaryPart(), 12);
			Assert.Equal(5.0, a.Magnitude(), 12);
		}
	}
}
