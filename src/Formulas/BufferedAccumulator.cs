using System;

namespace Formulas
{
	/// <summary>
	/// Keeps every number it is given in double_0 (int_0 of them used), for statistics that need
	/// all values: median, deviations, skewness, kurtosis. An empty cell counts as 0.
	/// </summary>
	internal abstract class BufferedAccumulator : StatisticAggregator
	{
		protected double[] double_0;

		protected int int_0;

		public BufferedAccumulator(int capacity, bool treatTextAsZero, bool acceptsDirectValues) : base(treatTextAsZero, acceptsDirectValues)
		{
			this.double_0 = new double[Math.Max(capacity, 4)];
		}

		public override void Reset()
		{
			this.int_0 = 0;
		}

		protected override bool BooleanArgumentResult()
		{
			return false;
		}

		protected override bool BooleanReferenceResult()
		{
			return false;
		}

		protected override IExpression AddNumber(double value)
		{
			if (this.int_0 == this.double_0.Length)
			{
				double[] grown = new double[this.double_0.Length * 2];
				Array.Copy(this.double_0, grown, this.int_0);
				this.double_0 = grown;
			}
			this.double_0[this.int_0] = value;
			this.int_0++;
			return null;
		}

		protected override IExpression AddCount(int count)
		{
			for (int i = 0; i < count; i++)
			{
				this.AddNumber(0.0);
			}
			return null;
		}
	}
}
