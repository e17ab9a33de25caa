/*
 * Defines the '<=' comparison. BranchNode supplies the comparison result, and Accepts admits zero
 * or any negative value, meaning left does not exceed right.
 */
using System.Text;

namespace Formulas
{
	internal class LessOrEqualOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 10;
		}

		public override OperatorBase CreateEmpty()
		{
			return new LessOrEqualOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("<=");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison <= 0;
		}
	}
}
