using System;

namespace Formulas
{
	/// <summary>
	/// Keeps every number it is given in values (valueCount of them used), for statistics that need
	/// all values: median, deviations, skewness, kurtosis. An empty cell counts as 0.
	/// </summary>
	internal abstract class BufferedAccumulator : StatisticAggregator
	{
		protected double[] values;

		protected int valueCount;

		public BufferedAccumulator(int capacity, bool treatTextAsZero, bool acceptsDirectValues) : base(treatTextAsZero, acceptsDirectValues)
		{
			this.values = new double[Math.Max(capacity, 4)];
		}

		public override void Reset()
		{
			this.valueCount = 0;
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
			if (this.valueCount == this.values.Length)
			{
				double[] grown = new double[this.values.Length * 2];
				Array.Copy(this.values, grown, this.valueCount);
				this.values = grown;
			}
			this.values[this.valueCount] = value;
			this.valueCount++;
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
