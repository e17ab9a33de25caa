/*
 * Tracks the smallest number seen, starting from the largest double so any value replaces it. The
 * constructor also runs Reset, and with nothing added the result is 0.
 */
namespace Formulas
{
	internal class MinAggregator : StatisticAggregator
	{
		private bool hasValue;

		private double min;

		public MinAggregator(bool treatTextAsZero) : base(treatTextAsZero, false)
		{
			this.Reset();
		}
		public override void Reset()
		{
			this.hasValue = false;
			this.min = 1.7976931348623157E+308;
		}

		public override IExpression GetResult()
		{
			if (this.hasValue)
			{
				return new NumberValue(this.min);
			}
			return NumberValue.Zero;
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			return this.min <= 0.0;
		}

		protected override IExpression AddCount(int count)
		{
			// A counted empty acts as a 0 and lowers a positive or unset minimum to 0, so 5 and an
			// empty give 0.
			if (this.min > 0.0)
			{
				this.hasValue = true;
				this.min = 0.0;
			}
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			this.hasValue = true;
			if (value < this.min)
			{
				this.min = value;
			}
			return null;
		}
	}
}
