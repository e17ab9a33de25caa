/*
 * Defines the binary '-' node. Results that are very small relative to the left operand are
 * snapped to zero, so that nearly equal doubles subtract to exactly 0.
 */
using System.Text;

namespace Formulas
{
	internal class SubtractOperator : NumericBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 4;
		}

		public override OperatorBase CreateEmpty()
		{
			return new SubtractOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("-");
		}

		protected override IExpression ComputeNumeric(double left, double right)
		{
			// Equal inputs return the shared zero at once. Otherwise the magnitude of the
			// difference and its sign are computed separately.
			if (left == right)
			{
				return NumberValue.Zero;
			}
			double difference;
			bool negative;
			if (left > right)
			{
				negative = false;
				difference = left - right;
			}
			else
			{
				negative = true;
				difference = right - left;
			}
			if (difference < double.Epsilon)
			{
				return NumberValue.Zero;
			}
			// Only differences below 0.0001 are considered for snapping.
			if (difference < 0.0001)
			{
				// digits is 14 minus the integer part of log10 of left, so left ≈ 1e6 gives 8. The
				// difference is then compared with Tolerances[digits] when that index exists, and
				// with 10^-digits past the end of the table.
				int magnitude = (int)System.Math.Log10(System.Math.Abs(left));
				int digits = 14 - magnitude;
				if (digits >= 0 && ((digits < FloatingComparer.Tolerances.Length && difference < FloatingComparer.Tolerances[digits]) || (digits >= FloatingComparer.Tolerances.Length && difference < System.Math.Pow(10.0, -digits))))
				{
					return NumberValue.Zero;
				}
			}
			return new NumberValue(negative ? (0.0 - difference) : difference);
		}
	}
}
