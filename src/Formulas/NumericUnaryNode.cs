/*
 * Serves as the base for one-operand numeric operators whose per-number result comes from
 * ComputeValue. Calculate dereferences the operand, passes errors through, turns a non-number into
 * #VALUE! and turns a missing operand into zero. The node reports Array mode when its operand
 * does. CreateReference, MarkReferenceDims, GetRow and GetColumn return this node when the operand
 * reduces to one cell; otherwise they work over the operand's iterator or slice, building a fresh
 * node through CreateEmpty for the slices. The right-operand accessors are inert because there is
 * only one operand.
 */
using System.Text;
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Calculation;

namespace Formulas;

abstract class NumericUnaryNode : OperatorBase
{
	private IExpression operand;

	public abstract double ComputeValue(double value);

	[SpecialName]
	public override IExpression GetLeftOperand()
	{
		return operand;
	}

	[SpecialName]
	public override void SetLeftOperand(IExpression value)
	{
		operand = value;
	}

	[SpecialName]
	public override IExpression GetRightOperand()
	{
		return null;
	}

	[SpecialName]
	public override void SetRightOperand(IExpression value)
	{
	}

	[SpecialName]
	public override ArgumentKind GetValueMode()
	{
		if (operand != null && operand.GetValueMode() == ArgumentKind.Array)
		{
			return ArgumentKind.Array;
		}
		return ArgumentKind.Value;
	}

	public override ArgumentKind GetValueModeIn(CalcContext2 context)
	{
		if (operand != null && operand.GetValueModeIn(context) == ArgumentKind.Array)
		{
			return ArgumentKind.Array;
		}
		return ArgumentKind.Value;
	}

	public override IExpression Calculate(CalcContext2 context)
	{
		if (operand != null)
		{
			IExpression value = operand.Dereference(context);
			if (value != null)
			{
				if (value.GetValueCategory() == CalcResultType.Error)
				{
					return value;
				}
				NumberValue number = value.GetNumberValue(context, CalculationMode.Numeric);
				if (number != null)
				{
					return new NumberValue(ComputeValue(number.DoubleValue));
				}
				return ValueError.Instance;
			}
		}
		// Reached when the operand is null or dereferences to null.
		return NumberValue.Zero;
	}

	public override ICellIterator CreateReference(CalcContext2 context, bool flag)
	{
		if (operand == null)
		{
			return new SingleValueReference((IExpression)null);
		}
		ICellIterator iterator = operand.CreateReference(context, false);
		// For a one-cell operand, the operand is refreshed and this node is wrapped as a single
		// value. Otherwise the operand's iterator is paired with this node in a UnaryExpression.
		if (iterator.IsDegenerate())
		{
			operand.Refresh();
			return new SingleValueReference(this);
		}
		return new UnaryExpression(this, context, iterator);
	}

	public override IExpression MarkReferenceDims(int[] dimensions, CalcContext2 context, bool flag)
	{
		if (operand == null)
		{
			dimensions[0] = 1;
			dimensions[1] = 1;
			return this;
		}
		IExpression marked = operand.MarkReferenceDims(dimensions, context, flag);
		// The operand fills dimensions. A 1 by 1 result keeps this node as it is; any other shape
		// gives a new node of the same type around the marked operand.
		if (dimensions[0] == 1 && dimensions[1] == 1)
		{
			return this;
		}
		NumericUnaryNode obj = (NumericUnaryNode)CreateEmpty();
		obj.operand = marked;
		return obj;
	}

	public override IExpression GetRow(int[] dimensions, CalcContext2 context)
	{
		if (operand == null)
		{
			dimensions[0] = 1;
			return this;
		}
		IExpression row = operand.GetRow(dimensions, context);
		// Only dimensions[0] decides here, and GetColumn below follows the same pattern.
		if (dimensions[0] == 1)
		{
			return this;
		}
		NumericUnaryNode obj = (NumericUnaryNode)CreateEmpty();
		obj.operand = row;
		return obj;
	}

	public override IExpression GetColumn(int[] dimensions, CalcContext2 context)
	{
		if (operand == null)
		{
			dimensions[0] = 1;
			return this;
		}
		IExpression column = operand.GetColumn(dimensions, context);
		if (dimensions[0] == 1)
		{
			return this;
		}
		NumericUnaryNode obj = (NumericUnaryNode)CreateEmpty();
		obj.operand = column;
		return obj;
	}

	public override void ToString(StringBuilder builder, CalcContext2 context)
	{
		AppendOperator(builder, context);
		if (operand != null)
		{
			operand.ToString(builder, context);
		}
	}
}
