/*
 * Combines two cell iterators element by element under one operator. Each pair of elements becomes
 * a fresh operator of the same kind, and any sub-matrix pairing yields another CombinedReference
 * that shares the same operator.
 */
namespace Formulas
{
	internal class CombinedReference : BinaryMatrixOperation
	{
		private readonly OperatorBase operatorNode;

		public CombinedReference(OperatorBase operatorNode, CalcContext2 context, ICellIterator left, ICellIterator right)
			: base(context, left, right)
		{
			this.operatorNode = operatorNode;
		}

		public override CalcResultType Kind()
		{
			return CalcResultType.Operator;
		}

		protected override ICellIterator CombineMatrices(ICellIterator left, ICellIterator right)
		{
			return new CombinedReference(operatorNode, context, left, right);
		}

		/// <summary>
		/// CreateEmpty gives a blank node of the same operator type, so that A1:B2+C1:D2 yields one
		/// '+' node per cell pair.
		/// </summary>
		protected override IExpression CombineElements(IExpression left, IExpression right)
		{
			OperatorBase result = operatorNode.CreateEmpty();
			result.SetLeftOperand(left);
			result.SetRightOperand(right);
			return result;
		}
	}
}
