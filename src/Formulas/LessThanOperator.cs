/*
 * Defines the '<' comparison. BranchNode supplies the comparison result, and Accepts admits only a
 * negative value, meaning left is less.
 */
using System.Text;

namespace Formulas
{
	internal class LessThanOperator : BranchNode
	{
		public override byte GetTypeCode()
		{
			return 9;
		}

		public override OperatorBase CreateEmpty()
		{
			return new LessThanOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("<");
		}

		protected override bool Accepts(int comparison)
		{
			return comparison < 0;
		}
	}
}
