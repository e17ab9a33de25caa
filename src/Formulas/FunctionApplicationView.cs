/*
 * A cached range view that wraps each cell of its source in a CompositeExpression applying the
 * same function, with the same value mode, to that cell alone; CreateView builds the same view
 * over another source.
 */
using App.Calculation;

namespace Formulas
{
	internal class FunctionApplicationView : CachedRangeView
	{
		private readonly CompositeExpression expression;

		public FunctionApplicationView(CompositeExpression expression, CalcContext2 context, ICellIterator source)
			: base(context, source)
		{
			this.expression = expression;
		}

		public override CalcResultType Kind()
		{
			return CalcResultType.const_7;
		}

		protected override IExpression CreateCellValue(IExpression value)
		{
			ArgumentKind argumentKind = expression.GetValueMode();
			FunctionInfo function = expression.Function;
			return new CompositeExpression(argumentKind, function, new IExpression[1] { value });
		}

		protected override ICellIterator CreateView(ICellIterator source)
		{
			return new FunctionApplicationView(expression, context, source);
		}
	}
}
