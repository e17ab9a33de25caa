/*
 * Defines the '=' comparison. BranchNode supplies the comparison result, and Accepts admits only
 * zero, meaning the operands compared equal.
 */
using System.Text;

namespace Formulas
{
	internal class EqualOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 11;
		}

		public override OperatorBase CreateEmpty()
		{
			return new EqualOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("=");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison == 0;
		}
	}
}
