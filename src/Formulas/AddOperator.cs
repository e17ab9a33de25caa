/*
 * Defines the binary '+' node. NumericBinaryNode hands two doubles to ComputeNumeric, which
 * returns their sum as a NumberValue. Type code 3 is what CreateFromCode maps back to this class.
 */
using System.Text;

namespace Formulas
{
	internal class AddOperator : NumericBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 3;
		}

		public override OperatorBase CreateEmpty()
		{
			return new AddOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("+");
		}

		protected override IExpression ComputeNumeric(double left, double right)
		{
			return new NumberValue(left + right);
		}
	}
}
