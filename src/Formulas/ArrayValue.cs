/*
 * Holds an array constant as a jagged grid of expressions, indexed by row and then column, and
 * presents it to the calculator as an array-category value. Callers read single elements through
 * MarkReferenceDims, take slices through GetRow and GetColumn, or iterate the same grid with a
 * JaggedCellCursor. GetRawValueIn is the one step here that evaluates elements, by asking each one
 * for its own raw value. The dims arrays passed in work both ways: on entry they hold the
 * requested index, and on return they hold this array's extent in that dimension.
 */
using System;
using System.Text;

namespace Formulas
{

    internal class ArrayValue : ValueBase
    {

        /// <summary>
        /// Rows may be null and cells may be null, and the traversals below skip both. The
        /// constructor and the Values and GetRawValue getters pass this same jagged array around
        /// without copying it.
        /// </summary>
        private IExpression[][] values;

        public ArrayValue(IExpression[][] values)
        {
            this.values = values;
        }

        public IExpression[][] Values()
        {
            return values;
        }

        public override CalcResultType GetValueCategory()
        {
            return CalcResultType.Array;
        }

        public override object GetRawValue()
        {
            return values;
        }

        /// <summary>
        /// Builds an object[][] with the same shape by evaluating each element in the given
        /// context. A null row stays a null entry and a null element stays null, so the gaps in the
        /// grid carry over.
        /// </summary>
        public override object GetRawValueIn(CalcContext2 context)
        {
            object[][] array = new object[values.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                IExpression[] row = values[i];
                if (row != null)
                {
                    object[] rowValues = new object[row.Length];
                    array[i] = rowValues;
                    for (int j = 0; j < row.Length; j++)
                    {
                        if (row[j] != null)
                        {
                            rowValues[j] = row[j].GetRawValueIn(context);
                        }
                    }
                }
            }
            return array;
        }

        public override App.Calculation.ArgumentKind GetValueMode()
        {
            return App.Calculation.ArgumentKind.Array;
        }

        public override App.Calculation.ArgumentKind GetValueModeIn(CalcContext2 context)
        {
            return App.Calculation.ArgumentKind.Array;
        }

        public override bool IsVolatile(CalcContext2 context)
        {
            return true;
        }

        public override byte GetTypeCode()
        {
            return 32;
        }

        /// <summary>
        /// Reduces the array to its top-left element, so there must be at least one row holding at
        /// least one element.
        /// </summary>
        public override IExpression Dereference(CalcContext2 context)
        {
            return values[0][0];
        }

        public override ICellIterator CreateReference(CalcContext2 context, bool asReference)
        {
            return new JaggedCellCursor(values);
        }

        public override bool IsSingleValue()
        {
            return false;
        }

        /// <summary>
        /// Broadcast lookup: dims[0] and dims[1] carry the wanted row and column on entry and
        /// receive this array's height and width on return. A single row or single column matches
        /// any index and reports an extent of 1. Example: a 3x2 array asked for {1,5} selects row
        /// 1, finds column 5 past its length of 2, and returns #N/A with dims {3,2}.
        /// </summary>
        public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool asReference)
        {
            IExpression[] row = null;
            int index;
            if (values.Length == 1)
            {
                dims[0] = 1;
                row = values[0];
            }
            else
            {
                index = dims[0];
                dims[0] = values.Length;
                if (index >= values.Length)
                {
                    dims[1] = values[0].Length;
                    return NotAvailableError.Instance;
                }
                row = values[index];
            }
            if (row.Length == 1)
            {
                dims[1] = 1;
                return row[0];
            }
            index = dims[1];
            dims[1] = row.Length;
            if (index >= row.Length)
            {
                return NotAvailableError.Instance;
            }
            return row[index];
        }

        /// <summary>
        /// Follows the same dims[0] convention. A one-row array is returned whole; otherwise the
        /// chosen row is wrapped in a new one-row ArrayValue that shares that row's array.
        /// </summary>
        public override IExpression GetRow(int[] dims, CalcContext2 context)
        {
            if (values.Length == 1)
            {
                dims[0] = 1;
                return this;
            }
            int index = dims[0];
            dims[0] = values.Length;
            if (index >= values.Length)
            {
                return NotAvailableError.Instance;
            }
            IExpression[][] array = new IExpression[1][];
            array[0] = values[index];
            return new ArrayValue(array);
        }

        /// <summary>
        /// The column count comes from the first row. Each non-null row contributes its element at
        /// the chosen index to a new n-by-1 ArrayValue, and null rows stay null.
        /// </summary>
        public override IExpression GetColumn(int[] dims, CalcContext2 context)
        {
            if (values[0].Length == 1)
            {
                dims[0] = 1;
                return this;
            }
            int index = dims[0];
            dims[0] = values[0].Length;
            if (index >= dims[0])
            {
                return NotAvailableError.Instance;
            }
            IExpression[][] array = new IExpression[values.Length][];
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    array[i] = new IExpression[1];
                    array[i][0] = values[i][index];
                }
            }
            return new ArrayValue(array);
        }

        /// <summary>
        /// Writes brace form, e.g. {1,2;3,4}, or {1;2|3;4} when the context is saving ODS. A
        /// separator follows every item, and shortening the builder by one removes the last
        /// separator of each row and of the whole array.
        /// </summary>
        public override void ToString(StringBuilder builder, CalcContext2 context)
        {
            builder.Append('{');
            if (values != null)
            {
                char rowSeparator = ';';
                char columnSeparator = ',';
                if (context != null && context.SaveFormat == Aspose.Cells.SaveFormat.ODS)
                {
                    rowSeparator = '|';
                    columnSeparator = ';';
                }
                IExpression[][] array = values;
                foreach (IExpression[] row in array)
                {
                    if (row != null)
                    {
                        IExpression[] items = row;
                        foreach (IExpression item in items)
                        {
                            if (item != null)
                            {
                                item.ToString(builder, context);
                            }
                            builder.Append(columnSeparator);
                        }
                        builder.Length = builder.Length - 1;
                    }
                    builder.Append(rowSeparator);
                }
                builder.Length = builder.Length - 1;
            }
            builder.Append('}');
        }

        /// <summary>
        /// Arrays with no rows or a null grid equal only each other. Otherwise the row counts must
        /// match and each row pair must pass FormulaOperations.NodeArraysEqual. The cast relies on
        /// an array-category expression being an ArrayValue.
        /// </summary>
        public override bool IsEqualTo(IExpression other)
        {
            if (other.GetValueCategory() != CalcResultType.Array)
            {
                return false;
            }
            ArrayValue otherArray = (ArrayValue)other;
            if (values != null && values.Length >= 1)
            {
                if (otherArray.values != null && otherArray.values.Length >= 1)
                {
                    if (values.Length != otherArray.values.Length)
                    {
                        return false;
                    }
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (!FormulaOperations.NodeArraysEqual(values[i], otherArray.values[i]))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
            if (otherArray.values != null && otherArray.values.Length > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// If the whole array is not equal to the other expression, the elements are searched in
        /// row-major order, and the first non-null result from an element's own MatchValue is
        /// returned, or null if none matches.
        /// </summary>
        public override IExpression MatchValue(IExpression other)
        {
            if (IsEqualTo(other))
            {
                return this;
            }
            if (values != null && values.Length > 0)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != null && values[i].Length > 0)
                    {
                        for (int j = 0; j < values[i].Length; j++)
                        {
                            if (values[i][j] != null)
                            {
                                IExpression match = values[i][j].MatchValue(other);
                                if (match != null)
                                {
                                    return match;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }

}
