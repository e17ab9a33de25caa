/*
 * Tracks the largest number seen, starting from double.MinValue so any value replaces it. With
 * nothing added the result is 0.
 */
namespace Formulas
{
	internal class MaxAggregator : StatisticAggregator
	{
		private bool hasValue;

		private double max;

		public MaxAggregator(bool treatTextAsZero) : base(treatTextAsZero, false)
		{
			this.max = double.MinValue;
		}
		public override void Reset()
		{
			this.hasValue = false;
			this.max = double.MinValue;
		}

		public override IExpression GetResult()
		{
			if (this.hasValue)
			{
				return new NumberValue(this.max);
			}
			return NumberValue.Zero;
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			return this.max >= 0.0;
		}

		protected override IExpression AddCount(int count)
		{
			// A counted empty acts as a 0 and raises a negative or unset maximum to 0, so -5 and
			// an empty give 0.
			if (this.max < 0.0)
			{
				this.hasValue = true;
				this.max = 0.0;
			}
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			this.hasValue = true;
			if (value > this.max)
			{
				this.max = value;
			}
			return null;
		}
	}
}
