/*
 * Greatest common divisor of the numbers. The value starts at 0, which GreatestCommonDivisor turns
 * into the first number, and empties are ignored. With no values the result is 0.
 */
namespace Formulas
{
	internal class GcdAggregator : StatisticAggregator
	{
		private int gcd;

		public GcdAggregator() : base(false, true)
		{
		}

		public override void Reset()
		{
			this.gcd = 0;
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
			// The cast truncates, so 12.7 is folded in as 12.
			this.gcd = StatisticsMath.GreatestCommonDivisor(this.gcd, (int)value);
			return null;
		}

		public override IExpression GetResult()
		{
			return new NumberValue(this.gcd);
		}
	}
}
