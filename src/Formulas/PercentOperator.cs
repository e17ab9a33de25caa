/*
 * Defines the postfix '%' node. NumericUnaryNode calls ComputeValue, which divides by 100, so 50
 * gives 0.5. Type code 20 is what CreateFromCode maps back to this class.
 */
using System.Text;

namespace Formulas
{
	internal class PercentOperator : NumericUnaryNode
	{
		public override byte GetTypeCode()
		{
			return 20;
		}

		public override OperatorBase CreateEmpty()
		{
			return new PercentOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("%");
		}

		public override double ComputeValue(double value)
		{
			return value / 100.0;
		}
	}
}
