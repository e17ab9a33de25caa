/*
 * Defines the parentheses node. It holds one operand, prints it wrapped in '(' and ')', and passes
 * reference creation straight through to that operand.
 */
using System.Text;

namespace Formulas
{
	internal class ParenthesesOperator : UnaryOperatorBase
	{
		public override byte GetTypeCode()
		{
			return 21;
		}

		public override OperatorBase CreateEmpty()
		{
			return new ParenthesesOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("()");
		}

		/// <summary>
		/// Adds no reference behavior of its own. A missing operand becomes a single empty cell.
		/// </summary>
		public override ICellIterator CreateReference(CalcContext2 context, bool expand)
		{
			if (operand == null)
			{
				return new SingleValueReference(null);
			}
			return operand.CreateReference(context, expand);
		}

		/// <summary>
		/// Overrides the base form, which would print the operand followed by "()".
		/// </summary>
		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			builder.Append('(');
			if (operand != null)
			{
				operand.ToString(builder, context);
			}
			builder.Append(')');
		}
	}
}
