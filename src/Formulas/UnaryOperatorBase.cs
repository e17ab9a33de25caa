/*
 * Provides the base for one-operand nodes. The operand is kept as the left operand, the right
 * operand always reads null, and setting it does nothing. Calculation, value mode and dimension
 * marking all delegate to the operand.
 */
namespace Formulas
{
	internal abstract class UnaryOperatorBase : OperatorBase
	{
		protected IExpression operand;

		public override IExpression GetLeftOperand()
		{
			return operand;
		}

		public override void SetLeftOperand(IExpression value)
		{
			operand = value;
		}

		public override IExpression GetRightOperand()
		{
			return null;
		}

		/// <summary>
		/// Ignores its argument, so the right operand of a unary node stays null.
		/// </summary>
		public override void SetRightOperand(IExpression value)
		{
		}

		public override App.Calculation.ArgumentKind GetValueMode()
		{
			if (operand == null)
			{
				return App.Calculation.ArgumentKind.None;
			}
			return operand.GetValueMode();
		}

		public override App.Calculation.ArgumentKind GetValueModeIn(CalcContext2 context)
		{
			if (operand == null)
			{
				return App.Calculation.ArgumentKind.None;
			}
			return operand.GetValueModeIn(context);
		}

		/// <summary>
		/// Returns the operand's result unchanged, and null when there is no operand.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			if (operand == null)
			{
				return null;
			}
			return operand.Calculate(context);
		}

		/// <summary>
		/// When the operand is 1×1, or missing, the method returns this node. Otherwise it returns
		/// the operand's marked result directly, without wrapping it in a copy of this operator.
		/// </summary>
		public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool expand)
		{
			if (operand == null)
			{
				dims[0] = 1;
				dims[1] = 1;
				return this;
			}
			IExpression result = operand.MarkReferenceDims(dims, context, expand);
			if (dims[0] == 1 && dims[1] == 1)
			{
				return this;
			}
			return result;
		}

		public override IExpression GetRow(int[] dims, CalcContext2 context)
		{
			if (operand == null)
			{
				dims[0] = 1;
				return this;
			}
			IExpression result = operand.GetRow(dims, context);
			if (dims[0] == 1)
			{
				return this;
			}
			return result;
		}

		public override IExpression GetColumn(int[] dims, CalcContext2 context)
		{
			if (operand == null)
			{
				dims[0] = 1;
				return this;
			}
			IExpression result = operand.GetColumn(dims, context);
			if (dims[0] == 1)
			{
				return this;
			}
			return result;
		}
	}
}
