    /*
     * Applies a composite expression element by element over two cell iterators. CombineElements
     * builds a fresh CompositeExpression from the template's value mode and function, with the two
     * elements as its operands. CombineMatrices wraps a new pair of iterators in another
     * BinaryExpression that shares the same template and context.
     */
    namespace Formulas
    {
        internal class BinaryExpression : BinaryMatrixOperation
        {
            private readonly CompositeExpression compositeExpression;
    
            public BinaryExpression(CompositeExpression expression, CalcContext2 calcContext, ICellIterator left, ICellIterator right)
            : base(calcContext, left, right)
            {
                compositeExpression = expression;
            }
    
    
            public override CalcResultType Kind() => CalcResultType.BinaryArray;
    
            protected override IExpression CombineElements(IExpression left, IExpression right)
            {
                // Each call builds a new expression, so the template's own operands are never
                // replaced.
                return new CompositeExpression(
                    compositeExpression.GetValueMode(),
                    compositeExpression.Function,
                    new[]{left, right});
            }
    
    
            protected override ICellIterator CombineMatrices(ICellIterator left, ICellIterator right)
                => new BinaryExpression(compositeExpression, context, left, right);
        }
    }
