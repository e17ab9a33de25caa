/*
 * Geometric mean as the count-th root of the running product: 2 and 8 give 16^(1/2) = 4. With no
 * values the result is #NUM!.
 */
using System;

namespace Formulas
{
	internal class GeometricMeanAggregator : StatisticAggregator
	{
		private int count;

		private double product = 1.0;

		public GeometricMeanAggregator() : base(false, false)
		{
		}
		public override void Reset()
		{
			this.count = 0;
			this.product = 1.0;
		}

		public override IExpression GetResult()
		{
			if (this.count < 1)
			{
				return NumErrorNode.Instance;
			}
			return new NumberValue(Math.Pow(this.product, 1.0 / (double)this.count));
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
			// Zero or negative values stop with #NUM!, as does any empty counted through AddCount.
			if (value <= 0.0)
			{
				return NumErrorNode.Instance;
			}
			this.count++;
			this.product *= value;
			return null;
		}
	}
}
