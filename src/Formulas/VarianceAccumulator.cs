/*
 * Keeps a running count, sum and sum of squares fed by StatisticAggregator, and GetResult turns
 * them into population or sample variance; Reset clears them for reuse.
 */
namespace Formulas
{
	internal class VarianceAccumulator : StatisticAggregator
	{
		private int count;

		private double sumOfSquares;

		private double sum;

		private readonly bool isPopulation;

		public VarianceAccumulator(bool isPopulation, bool treatTextAsZero) : base(treatTextAsZero, false)
		{
			this.isPopulation = isPopulation;
		}

		public override void Reset()
		{
			this.count = 0;
			this.sumOfSquares = 0.0;
			this.sum = 0.0;
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			return false;
		}

		/// <summary>
		/// Counted items raise the count but not the sums, so they act as zeros.
		/// </summary>
		protected override IExpression AddCount(int amount)
		{
			this.count += amount;
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			this.count++;
			if (value != 0.0)
			{
				this.sum += value;
				this.sumOfSquares += value * value;
			}
			return null;
		}

		public override IExpression GetResult()
		{
			double a = 0.0;
			if (this.isPopulation)
			{
				if (this.count <= 0)
				{
					return DivisionByZeroError.Instance;
				}
				double mean = this.sum / (double)this.count;
				a = this.sumOfSquares / (double)this.count - mean * mean;
			}
			else if (this.count <= 1)
			{
				return DivisionByZeroError.Instance;
			}
			else
			{
				// For 1, 2, 3 the sum is 6 and the sum of squares is 14; sample gives (14 - 12) /
				// 2 = 1, and population gives 14/3 - 4 ≈ 0.667.
				a = (this.sumOfSquares - this.sum / (double)this.count * this.sum) / (double)(this.count - 1);
			}
			return new NumberValue(a);
		}
	}
}
