using System;

namespace Formulas
{
	/// <summary>
	/// Buffers values in double_0 (int_0 used) and applies the statistic chosen by functionId.
	/// </summary>
	internal class OrderStatisticAccumulator : BufferedAccumulator
	{
		private FunctionId functionId;

		public OrderStatisticAccumulator(int capacity, FunctionId functionId) : base(capacity, OrderStatisticAccumulator.TreatsTextAsZero(functionId), OrderStatisticAccumulator.AcceptsDirectValues(functionId))
		{
			this.functionId = functionId;
		}

		private static bool TreatsTextAsZero(FunctionId functionId)
		{
			// Only const_356 and const_358 treat text as zero.
			return functionId == FunctionId.const_356 || functionId == FunctionId.const_358;
		}

		private static bool AcceptsDirectValues(FunctionId functionId)
		{
			return false;
		}

		public override IExpression GetResult()
		{
			switch (this.functionId)
			{
			case FunctionId.const_12:
			case FunctionId.const_45:
			case FunctionId.const_358:
				// The sample deviation divides by n−1, so it needs at least two values.
				if (this.int_0 > 1)
				{
					return new NumberValue(StatisticsMath.SampleStandardDeviation(this.double_0, 0, this.int_0));
				}
				return DivisionByZeroError.Instance;
			case FunctionId.const_192:
			case FunctionId.const_194:
			case FunctionId.const_356:
				if (this.int_0 > 0)
				{
					return new NumberValue(StatisticsMath.PopulationStandardDeviation(this.double_0, 0, this.int_0));
				}
				return DivisionByZeroError.Instance;
			case FunctionId.const_222:
				return this.Median();
			case FunctionId.const_262:
				if (this.int_0 > 0)
				{
					return new NumberValue(StatisticsMath.MeanAbsoluteDeviation(this.double_0, 0, this.int_0));
				}
				return NumErrorNode.Instance;
			case FunctionId.const_311:
				// With no values this sum is taken over an empty range and no error is returned.
				return new NumberValue(StatisticsMath.SumOfSquaredDeviations(this.double_0, 0, this.int_0));
			case FunctionId.const_315:
				// Kurtosis and Skewness return their own result or error, including for too few
				// values.
				return StatisticsMath.Kurtosis(this.double_0, 0, this.int_0);
			case FunctionId.const_316:
				return StatisticsMath.Skewness(this.double_0, 0, this.int_0);
			default:
				return null;
			}
		}

		private IExpression Median()
		{
			if (this.int_0 <= 0)
			{
				return NumErrorNode.Instance;
			}
			// Sorts the buffer in place, so the order in which values arrived is lost.
			Array.Sort<double>(this.double_0, 0, this.int_0);
			int num = this.int_0 / 2;
			if (this.int_0 % 2 == 0)
			{
				// Even count takes the mean of the two middle values: 1, 3, 5, 7 gives (3+5)/2 =
				// 4.
				return new NumberValue((this.double_0[num - 1] + this.double_0[num]) / 2.0);
			}
			return new NumberValue(this.double_0[num]);
		}
	}
}
