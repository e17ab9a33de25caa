/*
 * A plain running sum of the numbers passed in. Empties add nothing, both boolean hooks return
 * true, and with no values the result is 0.
 */
namespace Formulas
{
	internal class SumAggregator2 : StatisticAggregator
	{
		private double sum;

		public SumAggregator2() : base(false, false)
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
			this.sum += value;
			return null;
		}
	}
}
