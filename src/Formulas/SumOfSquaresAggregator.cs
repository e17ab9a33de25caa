/*
 * Adds the square of each number, so 3 and 4 give 9 + 16 = 25. Empties are ignored, and with no
 * values the result is 0.
 */
namespace Formulas
{
	internal class SumOfSquaresAggregator : StatisticAggregator
	{
		private double sum;

		public SumOfSquaresAggregator() : base(false, false)
		{
		}
		public override void Reset()
		{
			this.sum = 0.0;
		}

		public override IExpression GetResult()
		{
			return new NumberValue(this.sum);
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
			this.sum += value * value;
			return null;
		}
	}
}
