/*
 * Multiplies the numbers seen. With no values the result is 0, not 1.
 */
namespace Formulas
{
	internal class ProductAggregator : StatisticAggregator
	{
		private bool isZero;

		private bool hasValue;

		private double product = 1.0;

		public ProductAggregator() : base(false, false)
		{
		}
		public override void Reset()
		{
			this.product = 1.0;
			this.isZero = false;
			this.hasValue = false;
		}

		public override IExpression GetResult()
		{
			if (this.hasValue)
			{
				return new NumberValue(this.product);
			}
			return NumberValue.Zero;
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			// Reports whether a zero factor has already fixed the product at 0.
			return this.isZero;
		}

		protected override IExpression AddCount(int count)
		{
			this.hasValue = true;
			this.isZero = true;
			this.product = 0.0;
			return null;
		}

		protected override IExpression AddNumber(double value)
		{
			this.hasValue = true;
			// Once a zero is seen the product stays 0, and later values are skipped without
			// multiplying. A counted empty is such a zero too.
			if (this.isZero)
			{
				return null;
			}
			if (value == 0.0)
			{
				this.isZero = true;
				this.product = 0.0;
				return null;
			}
			this.product *= value;
			return null;
		}
	}
}
