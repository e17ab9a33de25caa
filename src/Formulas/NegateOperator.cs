/*
 * Defines the unary minus node. NumericUnaryNode calls ComputeValue with the operand's number,
 * which here is negated, so 5 gives -5. Type code 19 is what CreateFromCode maps back to this
 * class.
 */
using System.Text;

namespace Formulas
{
	internal class NegateOperator : NumericUnaryNode
	{
		public override byte GetTypeCode()
		{
			return 19;
		}

		public override OperatorBase CreateEmpty()
		{
			return new NegateOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("-");
		}

		public override double ComputeValue(double value)
		{
			return -value;
		}
	}
}
