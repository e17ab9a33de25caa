/*
 * Defines the prefix '+' node. It leaves its operand unchanged by delegating to it for calculation
 * and references, and prints the sign before the operand.
 */
using System.Text;

namespace Formulas
{
	internal class UnaryPlusOperator : UnaryOperatorBase
	{
		public override byte GetTypeCode()
		{
			return 18;
		}

		public override OperatorBase CreateEmpty()
		{
			return new UnaryPlusOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("+");
		}

		/// <summary>
		/// Passes through to the operand. A missing operand becomes a single empty cell.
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
		/// Puts the sign first, whereas the base infix form would print the operand before "+".
		/// </summary>
		public override void ToString(StringBuilder builder, CalcContext2 context)
		{
			AppendOperator(builder, context);
			if (operand != null)
			{
				operand.ToString(builder, context);
			}
		}
	}
}
