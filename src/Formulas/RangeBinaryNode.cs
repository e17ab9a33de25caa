/*
 * Serves as the base for binary operators that combine two cell ranges into a reference. Both
 * operands are calculated and errors are passed through. A lone range operand is returned as is,
 * and two ranges must lie on the same sheet before the subclass's ComputeRange joins them. Results
 * are cached in a ValueHolder once Refresh has created one, and CreateReference builds its
 * iterator from the calculated result.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace Formulas;

abstract class RangeBinaryNode : OperatorBase
{
	private IExpression leftOperand;

	private IExpression rightOperand;

	private ValueHolder valueHolder;

	protected abstract IExpression ComputeRange(AreaToken leftArea, AreaToken rightArea, CompositeKey key, CalcContext2 context);

	[SpecialName]
	public override IExpression GetLeftOperand()
	{
		return leftOperand;
	}

	[SpecialName]
	public override void SetLeftOperand(IExpression operand)
	{
		leftOperand = operand;
	}

	[SpecialName]
	public override IExpression GetRightOperand()
	{
		return rightOperand;
	}

	[SpecialName]
	public override void SetRightOperand(IExpression operand)
	{
		rightOperand = operand;
	}

	[SpecialName]
	public override bool IsReference()
	{
		return true;
	}

	[SpecialName]
	public override ArgumentKind GetValueMode()
	{
		return ArgumentKind.Reference;
	}

	public override ArgumentKind GetValueModeIn(CalcContext2 context)
	{
		return ArgumentKind.Reference;
	}

	public override void Refresh()
	{
		if (valueHolder == null)
		{
			valueHolder = new ValueHolder();
		}
	}

	[SpecialName]
	public override ValueHolder GetValueHolder()
	{
		return valueHolder;
	}

	[SpecialName]
	public override void SetValueHolder(ValueHolder holder)
	{
		valueHolder = holder;
	}

	public override IExpression Calculate(CalcContext2 context)
	{
		if (valueHolder != null)
		{
			if (!valueHolder.GetHasValue())
			{
				valueHolder.SetValue(Evaluate(context));
			}
			return valueHolder.GetValue();
		}
		return Evaluate(context);
	}

	private IExpression Evaluate(CalcContext2 context)
	{
		IExpression left = leftOperand;
		IExpression right = rightOperand;
		if (left != null)
		{
			left = left.Calculate(context);
			if (left != null && left.GetValueCategory() == CalcResultType.Error)
			{
				return left;
			}
		}
		if (right != null)
		{
			right = right.Calculate(context);
			if (right != null && right.GetValueCategory() == CalcResultType.Error)
			{
				return right;
			}
		}
		// With one side missing, the other is returned only when it is in the Standard category,
		// which is treated as a RangeValue below. Any other value gives #REF!, and two missing
		// sides give null.
		if (left == null)
		{
			if (right == null)
			{
				return null;
			}
			if (right.GetValueCategory() == CalcResultType.Standard)
			{
				return right;
			}
			return RefErrorValue.Instance;
		}
		if (right == null)
		{
			if (left.GetValueCategory() == CalcResultType.Standard)
			{
				return left;
			}
			return RefErrorValue.Instance;
		}
		if (left.GetValueCategory() == CalcResultType.Standard && right.GetValueCategory() == CalcResultType.Standard)
		{
			AreaToken leftArea = ((RangeValue)left).Area();
			AreaToken rightArea = ((RangeValue)right).Area();
			// A range without a sheet key means the current sheet. Two keyed ranges must agree in
			// Major and Minor, and a lone key must match the context's book and sheet index. Any
			// mismatch gives #VALUE!.
			CompositeKey key = leftArea.GetSheetKey();
			if (key != null)
			{
				if (rightArea.GetSheetKey() == null)
				{
					if (key.Major != context.GetBookIndex() || key.Minor != context.SheetIndex)
					{
						return ValueError.Instance;
					}
				}
				else if (key.Major != rightArea.GetSheetKey().Major || key.Minor != rightArea.GetSheetKey().Minor)
				{
					return ValueError.Instance;
				}
			}
			else
			{
				// Only the right side is keyed. Once it matches the current sheet, key is cleared
				// so ComputeRange gets null, the same as when neither side is keyed. A left-only
				// key is passed on unchanged.
				key = rightArea.GetSheetKey();
				if (key != null)
				{
					if (key.Major != context.GetBookIndex() || key.Minor != context.SheetIndex)
					{
						return ValueError.Instance;
					}
					key = null;
				}
			}
			return ComputeRange(leftArea, rightArea, key, context);
		}
		// A side that calculated to something other than a range, such as a number, gives #REF!.
		return RefErrorValue.Instance;
	}

	public override ICellIterator CreateReference(CalcContext2 context, bool flag)
	{
		IExpression result = Calculate(context);
		if (result == null)
		{
			// Calculate gives null, for example, when both operands are null, and then no iterator
			// is made.
			return null;
		}
		return result.CreateReference(context, flag);
	}
}
