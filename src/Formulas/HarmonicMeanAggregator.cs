/*
 * Harmonic mean as the count divided by the sum of reciprocals: 2 and 6 give 2 / (1/2 + 1/6) = 3.
 * With no values the result is #N/A.
 */
namespace Formulas
{
	internal class HarmonicMeanAggregator : StatisticAggregator
	{
		private int count;

		private double reciprocalSum;

		public HarmonicMeanAggregator() : base(false, false)
		{
		}
		public override void Reset()
		{
			this.count = 0;
			this.reciprocalSum = 0.0;
		}

		public override IExpression GetResult()
		{
			if (this.count < 1)
			{
				return NotAvailableError.Instance;
			}
			return new NumberValue((double)this.count / this.reciprocalSum);
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			return false;
		}

		protected override IExpression AddCount(int emptyCount)
		{
			return NumErrorNode.Instance;
		}

		protected override IExpression AddNumber(double value)
		{
			// Only positive values are taken; zero, a negative or a counted empty returns #NUM!.
			if (value <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			this.count++;
			this.reciprocalSum += 1.0 / value;
			return null;
		}
	}
}
