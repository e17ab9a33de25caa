/*
 * Keeps the least common multiple of the integer parts of its numbers, starting at 1. A zero, or
 * any AddCount call, fixes the result at 0 until Reset.
 */
namespace Formulas {
	internal class ProductAccumulator : StatisticAggregator {
		private int multiple = 1;

		public override void Reset() {
			multiple = 1;
		}

		protected override bool BooleanArgumentResult() {
			return false;
		}

		protected override bool BooleanReferenceResult() {
			if (multiple != 0) {
				return false;
			}
			return true;
		}

		protected override IExpression AddCount(int count) {
			multiple = 0;
			return null;
		}

		protected override IExpression AddNumber(double value) {
			if (multiple == 0) {
				return null;
			}
			int number = (int)value;
			if (number == 0) {
				multiple = 0;
				return null;
			}
			if (number == 1) {
				return null;
			}
			// E.g. 4 then 6: the divisor 2 matches neither, so 4 becomes 4 * 3 = 12. If number
			// divides multiple, nothing changes.
			int divisor = StatisticsMath.GreatestCommonDivisor(multiple, number);
			if (divisor == multiple) {
				multiple = number;
			} else if (divisor != number) {
				multiple *= number / divisor;
			}
			return null;
		}

		public ProductAccumulator()
			: base(false, true) {
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override IExpression GetResult() {
			return new NumberValue(multiple);
		}
	}
}
