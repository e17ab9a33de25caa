/*
 * Implements the '&' node, which joins the text forms of its two operands. When Refresh has
 * created a ValueHolder, the first Calculate stores the joined result and later calls return it
 * unchanged. Without a holder, every call recomputes. OperatorBase.CreateReference calls Refresh
 * before wrapping a scalar operator, and that is how caching gets switched on.
 */
using System.Text;

namespace Formulas
{
	internal class ConcatOperator : OperatorBase
	{
		private IExpression left;

		private IExpression right;

		private ValueHolder valueHolder;

		public override byte GetTypeCode()
		{
			return 8;
		}

		public override IExpression GetLeftOperand()
		{
			return left;
		}

		public override void SetLeftOperand(IExpression operand)
		{
			left = operand;
		}

		public override IExpression GetRightOperand()
		{
			return right;
		}

		public override void SetRightOperand(IExpression operand)
		{
			right = operand;
		}

		public override OperatorBase CreateEmpty()
		{
			return new ConcatOperator();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append("&");
		}

		public override bool IsReference()
		{
			return true;
		}

		/// <summary>
		/// Creates the holder only once, so an existing cached value survives repeated Refresh
		/// calls.
		/// </summary>
		public override void Refresh()
		{
			if (valueHolder == null)
			{
				valueHolder = new ValueHolder();
			}
		}

		public override ValueHolder GetValueHolder()
		{
			return valueHolder;
		}

		public override void SetValueHolder(ValueHolder holder)
		{
			valueHolder = holder;
		}

		/// <summary>
		/// The cache is filled only when GetHasValue is false. Once filled, a stored result,
		/// including an error, is returned without re-dereferencing the operands.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			if (valueHolder != null)
			{
				if (!valueHolder.GetHasValue())
				{
					valueHolder.SetValue(Concatenate(context));
				}
				return valueHolder.GetValue();
			}
			return Concatenate(context);
		}

		/// <summary>
		/// Each side is dereferenced and converted through GetResultKind. The left side is fully
		/// handled first, so a left error returns before the right operand is ever touched. For
		/// example, "a" &amp; "b" gives "ab".
		/// </summary>
		private IExpression Concatenate(CalcContext2 context)
		{
			string leftText = null;
			IExpression operand = left;
			if (operand != null)
			{
				operand = operand.Dereference(context);
				if (operand != null)
				{
					// Error values pass through unchanged rather than being turned into text.
					if (operand.GetValueCategory() == CalcResultType.Error)
					{
						return operand;
					}
					ResultKind leftResult = operand.GetResultKind(context);
					if (leftResult == null)
					{
						return ValueError.Instance;
					}
					leftText = leftResult.StringValue;
				}
			}
			string rightText = null;
			operand = right;
			if (operand != null)
			{
				operand = operand.Dereference(context);
				if (operand != null)
				{
					if (operand.GetValueCategory() == CalcResultType.Error)
					{
						return operand;
					}
					ResultKind rightResult = operand.GetResultKind(context);
					if (rightResult == null)
					{
						return ValueError.Instance;
					}
					rightText = rightResult.StringValue;
				}
			}
			// An absent or null side adds no text, and if both are absent the result is
			// ResultKind.EmptyText rather than empty text.
			if (leftText == null)
			{
				if (rightText == null)
				{
					return ResultKind.EmptyText;
				}
				return new ResultKind(rightText);
			}
			if (rightText == null)
			{
				return new ResultKind(leftText);
			}
			return new ResultKind(leftText + rightText);
		}
	}
}
