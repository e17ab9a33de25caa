/*
 * Defines the '>' comparison. BranchNode supplies the comparison result, and Accepts admits only a
 * positive value, meaning left is greater.
 */
using System.Text;

namespace Formulas
{
	internal class GreaterThanOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 13;
		}

		public override OperatorBase CreateEmpty()
		{
			return new GreaterThanOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(">");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison > 0;
		}
	}
}
