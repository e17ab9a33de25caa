/*
 * Defines the '^' node. ComputeNumeric raises left to the power right with Math.Pow, for example 2
 * and 10 give 1024, and wraps the result in a NumberValue.
 */
using System.Text;

namespace Formulas
{
	internal class PowerOperator : NumericBinaryNode
	{
		public override byte GetTypeCode()
		{
			return 7;
		}

		public override OperatorBase CreateEmpty()
		{
			return new PowerOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("^");
		}

		protected override IExpression ComputeNumeric(double left, double right)
		{
			return new NumberValue(System.Math.Pow(left, right));
		}
	}
}
