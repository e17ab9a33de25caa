/*
 * Defines the '>=' comparison. BranchNode supplies the comparison result, and Accepts admits zero
 * or any positive value, meaning left is not less than right.
 */
using System.Text;

namespace Formulas
{
	internal class GreaterOrEqualOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 12;
		}

		public override OperatorBase CreateEmpty()
		{
			return new GreaterOrEqualOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(">=");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison >= 0;
		}
	}
}
