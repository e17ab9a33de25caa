/*
 * Defines the binary '*' node. NumericBinaryNode hands two doubles to ComputeNumeric, which
 * returns their product as a NumberValue, for example 3 and 4 give 12.
 */
using System.Text;

namespace Formulas
{
	internal class MultiplyOperator : NumericBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 5;
		}

		public override OperatorBase CreateEmpty()
		{
			return new MultiplyOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("*");
		}

		protected override IExpression ComputeNumeric(double left, double right)
		{
			return new NumberValue(left * right);
		}
	}
}
