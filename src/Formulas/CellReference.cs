/*
 * Holds a two-operand reference node that prints the context's union separator between its
 * operands. It never evaluates to a value: Calculate returns the node itself, and both
 * MarkReferenceDims and CreateReference turn it into a ReferenceIterator over the cells it names.
 */
using System.Text;

namespace Formulas
{
	internal class CellReference : OperatorBase
	{
		private IExpression left;

		private IExpression right;

		public override byte GetTypeCode()
		{
			return 16;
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
			return new CellReference();
		}

		public override void AppendOperator(StringBuilder builder, CalcContext2 context)
		{
			builder.Append(context.GetUnionSeparator());
		}

		/// <summary>
		/// Returns the node unevaluated, so callers reach the cells only through MarkReferenceDims
		/// or CreateReference.
		/// </summary>
		public override IExpression Calculate(CalcContext2 context)
		{
			return this;
		}

		/// <summary>
		/// dims is read first as a row and column index and then overwritten with the iterator's
		/// size. For example, {0,0} fetches the first cell and leaves {RowCount, ColumnCount}.
		/// </summary>
		public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool expand)
		{
			ICellIterator iterator = new ReferenceIterator(this, context, expand);
			IExpression result = iterator.GetCell(dims[0], dims[1]);
			dims[0] = iterator.RowCount;
			dims[1] = iterator.ColumnCount;
			return result;
		}

		public override ICellIterator CreateReference(CalcContext2 context, bool expand)
		{
			return new ReferenceIterator(this, context, expand);
		}
	}
}
