/*
 * Defines the '<>' comparison. BranchNode supplies the comparison result, and Accepts admits any
 * nonzero value, meaning the operands differ.
 */
using System.Text;

namespace Formulas
{
	internal class NotEqualOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 14;
		}

		public override OperatorBase CreateEmpty()
		{
			return new NotEqualOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("<>");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison != 0;
		}
	}
}
