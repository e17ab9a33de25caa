/*
 * Computes the multinomial coefficient, the factorial of the sum over the product of each value's
 * factorial: 2 and 3 give 5! / (2! 3!) = 120 / 12 = 10.
 */
namespace Formulas
{
	internal class MultinomialAggregator : StatisticAggregator
	{
		private int sum;

		private double denominator = 1.0;

		public MultinomialAggregator() : base(false, true)
		{
		}
		public override void Reset()
		{
			this.sum = 0;
			this.denominator = 1.0;
		}
		protected override bool BooleanArgumentResult()
		{
			return true;
		}
		protected override bool BooleanReferenceResult()
		{
			return true;
		}
		protected override IExpression AddCount(int count)
		{
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			// Values are truncated to int before use, and empties add nothing.
			int number = (int)value;
			this.sum += number;
			this.denominator *= StatisticsMath.Factorial(number);
			return null;
		}

		public override IExpression GetResult()
		{
			return new NumberValue(StatisticsMath.Factorial(this.sum) / this.denominator);
		}
	}
}
