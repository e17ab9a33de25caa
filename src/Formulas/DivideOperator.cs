/*
 * Defines the '/' node. ComputeNumeric receives the two doubles from NumericBinaryNode and returns
 * their quotient as a NumberValue.
 */
using System.Text;

namespace Formulas
{
	internal class DivideOperator : NumericBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 6;
		}

		public override OperatorBase CreateEmpty()
		{
			return new DivideOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("/");
		}

		protected override IExpression ComputeNumeric(double left, double right)
		{
			// An exact 0.0 divisor returns DivisionByZeroError instead of letting the double
			// division produce an infinity or NaN.
			if (right == 0.0)
			{
				return DivisionByZeroError.Instance;
			}
			return new NumberValue(left / right);
		}
	}
}
