/*
 * Builds a discounted sum at a fixed rate: each number is divided by (1 + rate) raised to its
 * 1-based period, and AddCount items use up periods without adding value.
 */
using System;

namespace Formulas {
	internal class PowerSeriesAccumulator : StatisticAggregator {
		private int periodCount;

		private double presentValue;

		private readonly double discountBase;

		public override void Reset() {
			periodCount = 0;
			presentValue = 0.0;
		}

		protected override bool BooleanArgumentResult() {
			return false;
		}

		protected override bool BooleanReferenceResult() {
			return false;
		}

		protected override IExpression AddCount(int count) {
			periodCount += count;
			return null;
		}

		/// <summary>
		/// E.g. rate 0.1 with 110 then 121 gives 100 + 100 = 200.
		/// </summary>
		protected override IExpression AddNumber(double value) {
			periodCount++;
			if (value != 0.0) {
				presentValue += value / Math.Pow(discountBase, periodCount);
			}
			return null;
		}

		public PowerSeriesAccumulator(double rate)
			: base(false, false) {
			discountBase = rate + 1.0;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override IExpression GetResult() {
			return new NumberValue(presentValue);
		}
	}
}
