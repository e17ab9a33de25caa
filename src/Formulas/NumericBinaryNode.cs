/*
 * Serves as the base for binary operators on numbers. Each operand is dereferenced, errors are
 * passed through, both sides are converted to doubles, and the subclass's ComputeNumeric builds
 * the result. After Refresh has created a ValueHolder, Calculate evaluates only while the holder
 * reports no value and otherwise returns the stored one.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;

namespace Formulas;

abstract class NumericBinaryNode : OperatorBase
{
	private IExpression leftOperand;

	private IExpression rightOperand;

	private ValueHolder valueHolder;

	protected abstract IExpression ComputeNumeric(double left, double right);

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
		// With no holder, every call evaluates again.
		return Evaluate(context);
	}

	private IExpression Evaluate(CalcContext2 context)
	{
		IExpression left = GetLeftOperand();
		IExpression right = GetRightOperand();
		// An operand that is null, or dereferences to null, counts as 0. For example, left 5 with
		// no right operand passes (5, 0) to ComputeNumeric.
		double leftValue = 0.0;
		if (left != null)
		{
			left = left.Dereference(context);
			if (left != null)
			{
				// A left error returns at once, before the right operand is looked at.
				if (left.GetValueCategory() == CalcResultType.Error)
				{
					return left;
				}
				NumberValue number = left.GetNumberValue(context, CalculationMode.Numeric);
				if (number == null)
				{
					// If the left side is not numeric, an error on the right side is returned in
					// preference to #VALUE!.
					if (right != null)
					{
						right = right.Dereference(context);
						if (right != null && right.GetValueCategory() == CalcResultType.Error)
						{
							return right;
						}
					}
					return ValueError.Instance;
				}
				leftValue = number.DoubleValue;
			}
		}
		double rightValue = 0.0;
		if (right != null)
		{
			right = right.Dereference(context);
			if (right != null)
			{
				if (right.GetValueCategory() == CalcResultType.Error)
				{
					return right;
				}
				NumberValue number = right.GetNumberValue(context, CalculationMode.Numeric);
				if (number == null)
				{
					return ValueError.Instance;
				}
				rightValue = number.DoubleValue;
			}
		}
		return ComputeNumeric(leftValue, rightValue);
	}
}
