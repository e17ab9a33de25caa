/*
 * Builds function-call nodes over array-shaped arguments. Each set of per-position argument values
 * becomes a new CompositeExpression with the same function and value mode. Each set of
 * sub-iterators is wrapped in another FunctionCallNode that shares the call and context.
 */
using System.Runtime.CompilerServices;
using Aspose.Cells;
using App.Calculation;

namespace Formulas;

class FunctionCallNode : CompositeIterator
{
	private readonly CompositeExpression functionCall;

	public FunctionCallNode(CompositeExpression call, CalcContext2 calcContext, ICellIterator[] iterators)
		: base(calcContext, iterators)
	{
		functionCall = call;
	}

	[SpecialName]
	public override CalcResultType Kind()
	{
		return CalcResultType.Computed;
	}

	protected override IExpression CombineValues(IExpression[] values)
	{
		return new CompositeExpression(functionCall.GetValueMode(), functionCall.Function, values);
	}

	protected override ICellIterator CombineIterators(ICellIterator[] iterators)
	{
		return new FunctionCallNode(functionCall, context, iterators);
	}
}
