    /*
     * Applies a unary operator to each value from a cell iterator. CreateCellValue asks the
     * template for a fresh operator through CreateEmpty and sets the value as its left operand, so
     * each value gets its own instance. CreateView wraps a new source in another UnaryExpression
     * with the same template and context.
     */
    namespace Formulas
    {
        internal class UnaryExpression : CachedRangeView
        {
            private readonly OperatorBase operatorTemplate;
    
            public UnaryExpression(OperatorBase op, CalcContext2 calcContext, ICellIterator source)
            : base(calcContext, source)
            {
                operatorTemplate = op;
            }
    
            public override CalcResultType Kind() => CalcResultType.UnaryArray;
    
            protected override ICellIterator CreateView(ICellIterator source)
                => new UnaryExpression(operatorTemplate, context, source);
    
    
            protected override IExpression CreateCellValue(IExpression value)
            {
                OperatorBase result = operatorTemplate.CreateEmpty();
                result.SetLeftOperand(value);
                return result;
            }
        }
    }
