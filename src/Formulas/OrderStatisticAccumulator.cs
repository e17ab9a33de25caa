/*
 * Buffers numbers through BufferedAccumulator and, in GetResult, applies the statistic selected by
 * functionId to the first valueCount entries. The constructor tells the base to treat text as zero
 * only for const_356 and const_358, and never to accept direct values.
 */
using System;

namespace Formulas
{
	/// <summary>
	/// Buffers values in values (valueCount used) and applies the statistic chosen by functionId.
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
			// Sample standard deviation needs at least two values and population standard
			// deviation needs one; fewer values give DivisionByZeroError.
			case FunctionId.const_12:
			case FunctionId.const_45:
			case FunctionId.const_358:
				if (this.valueCount > 1)
				{
					return new NumberValue(StatisticsMath.SampleStandardDeviation(this.values, 0, this.valueCount));
				}
				return DivisionByZeroError.Instance;
			case FunctionId.const_192:
			case FunctionId.const_194:
			case FunctionId.const_356:
				if (this.valueCount > 0)
				{
					return new NumberValue(StatisticsMath.PopulationStandardDeviation(this.values, 0, this.valueCount));
				}
				return DivisionByZeroError.Instance;
			case FunctionId.const_222:
				return this.Median();
			case FunctionId.const_262:
				if (this.valueCount > 0)
				{
					return new NumberValue(StatisticsMath.MeanAbsoluteDeviation(this.values, 0, this.valueCount));
				}
				return NumErrorNode.Instance;
			case FunctionId.const_311:
				return new NumberValue(StatisticsMath.SumOfSquaredDeviations(this.values, 0, this.valueCount));
			case FunctionId.const_315:
				return StatisticsMath.Kurtosis(this.values, 0, this.valueCount);
			case FunctionId.const_316:
				return StatisticsMath.Skewness(this.values, 0, this.valueCount);
			// Function ids not listed above yield null.
			default:
				return null;
			}
		}

		/// <summary>
		/// Sorts the used part of the buffer in place, so its order changes. For 3, 1, 4, 2 the
		/// sorted values are 1, 2, 3, 4, num is 2 and the result is (2 + 3) / 2 = 2.5; for three
		/// values the middle index 1 is taken.
		/// </summary>
		private IExpression Median()
		{
			if (this.valueCount <= 0)
			{
				return NumErrorNode.Instance;
			}
			Array.Sort<double>(this.values, 0, this.valueCount);
			int num = this.valueCount / 2;
			if (this.valueCount % 2 == 0)
			{
				return new NumberValue((this.values[num - 1] + this.values[num]) / 2.0);
			}
			return new NumberValue(this.values[num]);
		}
	}
}
