/*
 * Keeps a running arithmetic mean for the StatisticAggregator pipeline. When nothing was counted
 * it returns #DIV/0!.
 */
namespace Formulas
{
	internal class AverageAggregator : StatisticAggregator
	{
		private int count;

		private double average;

		public AverageAggregator(bool treatTextAsZero) : base(treatTextAsZero, false)
		{
		}
		public override void Reset()
		{
			this.count = 0;
			this.average = 0.0;
		}

		public override IExpression GetResult()
		{
			if (this.count < 1)
			{
				return DivisionByZeroError.Instance;
			}
			return new NumberValue(this.average);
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
			if (this.count > 0 && this.average != 0.0)
			{
				// Empty cells count as zeros by rescaling the mean: an average of 6 over 2 values
				// plus 1 empty becomes 6 * 2/3 = 4 over 3. With no earlier values the average
				// stays 0.
				this.average *= (double)this.count / (double)(this.count + emptyCount);
			}
			this.count += emptyCount;
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			this.count++;
			// Updates the mean in place without keeping a total. For example, an average of 4
			// after one value, plus 10, gives 4 + (10 - 4)/2 = 7.
			this.average += (value - this.average) / (double)this.count;
			return null;
		}
	}
}
