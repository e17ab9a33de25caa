/*
 * Abstract two-operand comparison node that yields TrueValue or FalseValue. Calculate dereferences
 * and compares both operands. Once Refresh or SetValueHolder has supplied a ValueHolder, it caches
 * the result there so later calls reuse it. Subclasses only decide, through Accepts, which
 * ordering results count as true.
 */
namespace Formulas
{
	internal abstract class BranchNode : OperatorBase
	{
		private IExpression leftOperand;

		private IExpression rightOperand;

		private ValueHolder valueHolder;

		public override IExpression GetLeftOperand()
		{
			return this.leftOperand;
		}

		public override void SetLeftOperand(IExpression value)
		{
			this.leftOperand = value;
		}

		public override IExpression GetRightOperand()
		{
			return this.rightOperand;
		}

		public override void SetRightOperand(IExpression value)
		{
			this.rightOperand = value;
		}

		public override bool IsReference()
		{
			return true;
		}

		public override void Refresh()
		{
			if (this.valueHolder == null)
			{
				this.valueHolder = new ValueHolder();
			}
		}

		public override ValueHolder GetValueHolder()
		{
			return this.valueHolder;
		}

		public override void SetValueHolder(ValueHolder value)
		{
			this.valueHolder = value;
		}

		/// <summary>
		/// Without a holder every call re-evaluates; with one, evaluation runs only while the
		/// holder reports no value.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			if (this.valueHolder == null)
			{
				return this.Evaluate(context);
			}
			if (!this.valueHolder.GetHasValue())
			{
				this.valueHolder.SetValue(this.Evaluate(context));
			}
			return this.valueHolder.GetValue();
		}

		private IExpression Evaluate(CalcContext2 context)
		{
			IExpression left = this.GetLeftOperand();
			if (left != null)
			{
				left = left.Dereference(context);
				// An operand whose category is const_0 is returned as the result unchanged; the
				// left is checked first, so it wins when both qualify.
				if (left != null && left.GetValueCategory() == CalcResultType.const_0)
				{
					return left;
				}
			}
			IExpression right = this.GetRightOperand();
			if (right != null)
			{
				right = right.Dereference(context);
				if (right != null && right.GetValueCategory() == CalcResultType.const_0)
				{
					return right;
				}
			}
			// Type code 11 returns true on equality and 14 returns true on inequality, both via
			// NodesEqual; any other code passes the CompareNodes result to Accepts.
			if (this.GetTypeCode() == 11)
			{
				if (!FormulaOperations.NodesEqual(left, right, context))
				{
					return FalseValue.Instance;
				}
				return TrueValue.Instance;
			}
			else
			{
				if (this.GetTypeCode() != 14)
				{
					int comparison = FormulaOperations.CompareNodes(left, right, context);
					if (!this.Accepts(comparison))
					{
						return FalseValue.Instance;
					}
					return TrueValue.Instance;
				}
				if (!FormulaOperations.NodesEqual(left, right, context))
				{
					return TrueValue.Instance;
				}
				return FalseValue.Instance;
			}
		}

		protected abstract bool Accepts(int comparison);
	}
}
