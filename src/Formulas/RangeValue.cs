/*
 * Represents a cell-range reference inside a formula: a rectangular area with an optional sheet
 * key, plus an argument kind that decides how a single value is read from it. Scalar reads such as
 * numbers, booleans and result kinds go through Dereference, which picks a cell and fetches it
 * from the calculating sheet, another sheet of this workbook, or an external link's cached data.
 * Consumers of whole ranges call CreateReference instead, which chooses an ICellIterator by the
 * area's shape and location and caches the local ones in the context. GetReferenceSpan normalises
 * the sheet key and IsInvalidSpan checks it before either path goes on. ToString writes the
 * reference back out in A1 or R1C1 notation.
 */
using App.Formatting.Tokens;
using App.Layout;
using System;
using System.Text;

namespace Formulas
{

    internal class RangeValue : ValueBase
    {
        /// <summary>
        /// Rectangle plus an optional sheet key; a null key means the sheet currently being
        /// calculated.
        /// </summary>
        private AreaToken area;

        /// <summary>
        /// Chooses Dereference's strategy: Array reads the top-left cell, and any other kind
        /// intersects with the calculating cell. SetResultKind can change it after construction.
        /// </summary>
        private App.Calculation.ArgumentKind kind;

        public RangeValue(App.Calculation.ArgumentKind kind, AreaToken area)
        {
            this.area = area;
            this.kind = kind;
        }

        public AreaToken Area()
        {
            return area;
        }

        public override CalcResultType GetValueCategory()
        {
            return CalcResultType.Standard;
        }

        public override object GetRawValue()
        {
            return area;
        }

        /// <summary>
        /// Converts the reference into an Aspose.Cells.ReferredArea. A reference into another
        /// workbook carries that link's file name and the sheet name at key.Minor. If the link has
        /// no sheet names, or the index is past them, the string "#REF!" is returned instead.
        /// References within this workbook carry only coordinates.
        /// </summary>
        public override object GetRawValueIn(CalcContext2 context)
        {
            CompositeKey key = GetReferenceSpan(context);
            bool isExternal;
            SheetData link;
            string referenceSheetName;
            string text;
            if (key != null && key.Major != context.GetBookIndex())
            {
                isExternal = true;
                link = context.Worksheets.GetExternalLinks()[key.Major];
                if (link.GetSheetNames() != null && key.Minor < link.GetSheetNames().Length)
                {
                    referenceSheetName = link.GetFileName();
                    text = link.GetSheetNames()[key.Minor];
                }
                else
                {
                    return "#REF!";
                }
            }
            else
            {
                isExternal = false;
                referenceSheetName = null;
                text = null;
            }
            return new Aspose.Cells.ReferredArea(isExternal, referenceSheetName, text, area.StartRow, area.StartColumn, area.EndRow, area.EndColumn);
        }

        public override App.Calculation.ArgumentKind GetValueMode()
        {
            return kind;
        }

        public override byte GetTypeCode()
        {
            return 255;
        }

        /// <summary>
        /// An empty target cell gives null, unless option bit 4 of the mode is set, in which case
        /// it counts as 0.
        /// </summary>
        public override NumberValue GetNumberValue(CalcContext2 context, CalculationMode mode)
        {
            IExpression value = Dereference(context);
            if (value == null)
            {
                if (FormulaOperations.HasOptionBit4(mode))
                {
                    return new NumberValue(0.0);
                }
                return null;
            }
            return value.GetNumberValue(context, mode);
        }

        public override ResultKind GetResultKind(CalcContext2 context)
        {
            IExpression value = Dereference(context);
            if (value == null)
            {
                return new ResultKind("");
            }
            return value.GetResultKind(context);
        }

        public override BooleanValue GetBooleanValue(CalcContext2 context)
        {
            IExpression value = Dereference(context);
            if (value == null)
            {
                // An empty cell reads as FALSE.
                return FalseValue.Instance;
            }
            return value.GetBooleanValue(context);
        }

        /// <summary>
        /// A 3-D span, where Minor differs from Revision, cannot produce one value and gives #REF!.
        /// The Array kind reads the top-left cell; other kinds intersect with the cell whose
        /// formula is being calculated, at context.Row and context.Column.
        /// </summary>
        public override IExpression Dereference(CalcContext2 context)
        {
            CompositeKey key = GetReferenceSpan(context);
            if (key != null && key.Minor != key.Revision)
            {
                return RefErrorValue.Instance;
            }
            if (kind == App.Calculation.ArgumentKind.Array)
            {
                return GetCellValue(context, key, area.StartRow, area.StartColumn, false);
            }
            return GetIntersection(context, key, context.Row, context.Column, true);
        }

        /// <summary>
        /// Implicit intersection: a dimension spanning several rows or columns must contain the
        /// calculating cell's index, or #VALUE! is returned, while a dimension of size one is
        /// pinned to its only index. Example, zero-based: rows 1..9 of column 1, evaluated at row 4
        /// column 3, reads row 4 column 1; at row 11 it gives #VALUE!. The fetch resolves only when
        /// implicitIntersection is false.
        /// </summary>
        private IExpression GetIntersection(CalcContext2 context, CompositeKey key, int row, int column, bool implicitIntersection)
        {
            if (area.StartRow != area.EndRow)
            {
                if (area.StartRow > row || area.EndRow < row)
                {
                    return ValueError.Instance;
                }
                if (area.StartColumn != area.EndColumn)
                {
                    if (area.StartColumn > column || area.EndColumn < column)
                    {
                        return ValueError.Instance;
                    }
                }
                else
                {
                    column = area.StartColumn;
                }
            }
            else if (area.StartColumn != area.EndColumn)
            {
                if (area.StartColumn > column || area.EndColumn < column)
                {
                    return ValueError.Instance;
                }
                row = area.StartRow;
            }
            else
            {
                row = area.StartRow;
                column = area.StartColumn;
            }
            return GetCellValue(context, key, row, column, !implicitIntersection);
        }

        /// <summary>
        /// Fetches one cell as an expression from where the key points: the calculating sheet when
        /// the key is null, the local sheet at index key.Minor, or the external link's data
        /// otherwise. A missing cell gives null, which callers treat as empty. A local sheet index
        /// at or past the worksheet count gives #REF!.
        /// </summary>
        private IExpression GetCellValue(CalcContext2 context, CompositeKey key, int row, int column, bool resolve)
        {
            if (key == null)
            {
                CellValue cell = context.Sheet.Cells.Rows.Accessor.GetCellAt(row, new CellValue(column), 4);
                if (cell == null)
                {
                    return null;
                }
                return FormulaOperations.ResolveCellNode(context.Sheet, cell, resolve, context);
            }
            else
            {
                if (key.Major == context.GetBookIndex())
                {
                    if (key.Minor >= context.Worksheets.Count)
                    {
                        return RefErrorValue.Instance;
                    }
                    Aspose.Cells.Worksheet worksheet = context.Worksheets[key.Minor];
                    CellValue cell = worksheet.Cells.Rows.Accessor.GetCellAt(row, new CellValue(column), 4);
                    if (cell == null)
                    {
                        return null;
                    }
                    return FormulaOperations.ResolveCellNode(worksheet, cell, resolve, context);
                }
                else
                {
                    return FormulaOperations.GetWorksheetCellNode(context, key.Major, key.Minor, row, column);
                }
            }
        }

        internal void SetResultKind(App.Calculation.ArgumentKind kind)
        {
            this.kind = kind;
        }

        /// <summary>
        /// Returns the area's sheet key, except for one case: when Minor and Revision are both
        /// 65534 and the key's external link entry has type Item2, the key becomes null, so the
        /// reference resolves against the calculating sheet.
        /// </summary>
        internal CompositeKey GetReferenceSpan(CalcContext2 context)
        {
            CompositeKey key = area.GetSheetKey();
            if (key != null && key.Minor == 65534 && key.Revision == 65534 && context.Worksheets.GetExternalLinks()[key.Major].Type == LinkEntryType.Item2)
            {
                key = null;
            }
            return key;
        }

        internal bool IsInvalid(CalcContext2 context)
        {
            CompositeKey key = GetReferenceSpan(context);
            return IsInvalidSpan(key, context);
        }

        /// <summary>
        /// A null key is valid. A span is invalid when Minor is negative, when either end of a
        /// local span is at or past the worksheet count, or when an external link lacks sheet names
        /// covering the span or lacks cached rows for any sheet from Minor through Revision.
        /// </summary>
        internal bool IsInvalidSpan(CompositeKey key, CalcContext2 context)
        {
            if (key == null)
            {
                return false;
            }
            if (key.Minor < 0)
            {
                return true;
            }
            if (key.Major == context.GetBookIndex())
            {
                return Math.Max(key.Minor, key.Revision) >= context.Worksheets.Count;
            }
            SheetData link = context.Worksheets.GetExternalLinks()[key.Major];
            if (link.GetSheetNames() != null && Math.Max(key.Minor, key.Revision) < link.GetSheetNames().Length)
            {
                if (key.Revision > key.Minor)
                {
                    for (int i = key.Minor; i <= key.Revision; i++)
                    {
                        if (link.GetSheetRows(i) == null)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                if (link.GetSheetRows(key.Minor) == null)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Evaluation returns the reference itself, so consumers can still choose between a scalar
        /// read and iteration; only an invalid sheet span becomes #REF!.
        /// </summary>
        public override IExpression Calculate(CalcContext2 context)
        {
            if (IsInvalid(context))
            {
                return RefErrorValue.Instance;
            }
            return this;
        }

        public override bool IsSingleValue()
        {
            return false;
        }

        /// <summary>
        /// Broadcast lookup: dims hold offsets from the top-left corner on entry and the area's
        /// height and width on return, and a 1x1 area is returned unchanged. Example: C3:D5 (rows
        /// 2..4, columns 2..3) with {1,1} targets D4 and returns dims {3,2}; {3,0} passes EndRow
        /// and gives #N/A. With asReference the result is a one-cell RangeValue, otherwise the
        /// cell's value.
        /// </summary>
        public override IExpression MarkReferenceDims(int[] dims, CalcContext2 context, bool asReference)
        {
            if (area.Height == 1 && area.Width == 1)
            {
                dims[0] = 1;
                dims[1] = 1;
                return this;
            }
            int row = dims[0] + area.StartRow;
            int column = dims[1] + area.StartColumn;
            dims[0] = area.Height;
            dims[1] = area.Width;
            if (row > area.EndRow || column > area.EndColumn)
            {
                return NotAvailableError.Instance;
            }
            if (asReference)
            {
                AreaToken cellArea = new AreaToken(area.GetSheetKey(), row, column, row, column);
                return new RangeValue(kind, cellArea);
            }
            return GetCellValue(context, GetReferenceSpan(context), row, column, true);
        }

        /// <summary>
        /// Slices the row at offset dims[0] into a new RangeValue with the same sheet key and kind.
        /// A one-row area is returned whole, with dims[0] set to 1.
        /// </summary>
        public override IExpression GetRow(int[] dims, CalcContext2 context)
        {
            if (area.Height == 1)
            {
                dims[0] = 1;
                return this;
            }
            int row = dims[0] + area.StartRow;
            dims[0] = area.Height;
            if (row > area.EndRow)
            {
                return NotAvailableError.Instance;
            }
            AreaToken rowArea = new AreaToken(area.GetSheetKey(), row, area.StartColumn, row, area.EndColumn);
            return new RangeValue(kind, rowArea);
        }

        /// <summary>
        /// Column counterpart of GetRow, using the area's width.
        /// </summary>
        public override IExpression GetColumn(int[] dims, CalcContext2 context)
        {
            if (area.Width == 1)
            {
                dims[0] = 1;
                return this;
            }
            int column = dims[0] + area.StartColumn;
            dims[0] = area.Width;
            if (column > area.EndColumn)
            {
                return NotAvailableError.Instance;
            }
            AreaToken columnArea = new AreaToken(area.GetSheetKey(), area.StartRow, column, area.EndRow, column);
            return new RangeValue(kind, columnArea);
        }

        /// <summary>
        /// Builds the iterator that range-consuming callers walk, in this order: an invalid span
        /// gives a #REF! single value; asReference gives a RangeIterator, copying the area only
        /// when GetReferenceSpan replaced its key; a single cell on one sheet gives a
        /// SingleValueReference; everything else goes through the context's iterator cache, keyed
        /// by area and sheet key.
        /// </summary>
        public override ICellIterator CreateReference(CalcContext2 context, bool asReference)
        {
            CompositeKey key = GetReferenceSpan(context);
            if (IsInvalidSpan(key, context))
            {
                return new SingleValueReference(RefErrorValue.Instance);
            }
            if (asReference)
            {
                AreaToken target = area;
                if (!ReferenceEquals(key, area.GetSheetKey()))
                {
                    target = new AreaToken(area);
                    target.SetSheetKey(key);
                }
                return new RangeIterator(target);
            }
            if (area.IsSingleCell() && (key == null || key.Minor == key.Revision))
            {
                IExpression cell;
                if (key != null && !ReferenceEquals(key, context.sheetKey))
                {
                    if (key.Major == context.GetBookIndex())
                    {
                        Aspose.Cells.Cells sheetCells = context.Worksheets[key.Minor].Cells;
                        cell = FormulaOperations.GetCellNode(sheetCells, area.StartRow, area.StartColumn, true, context);
                    }
                    else
                    {
                        cell = FormulaOperations.GetWorksheetCellNode(context, key.Major, key.Minor, area.StartRow, area.StartColumn);
                    }
                }
                else
                {
                    cell = FormulaOperations.GetCellNode(context.Sheet.Cells, area.StartRow, area.StartColumn, true, context);
                }
                return new SingleValueReference(cell, CalcResultType.Standard);
            }
            // A null key is replaced by the context's sheet key, so both the cache lookup and the
            // branch below treat the reference as the calculating sheet.
            if (key == null)
            {
                key = context.sheetKey;
            }
            ICellIterator iterator = context.GetCachedIterator(area, key);
            if (iterator != null)
            {
                return iterator;
            }
            if (ReferenceEquals(key, context.sheetKey))
            {
                Aspose.Cells.Cells cells = context.Sheet.Cells;
                iterator = CreateWorksheetIterator(context, cells);
                context.CacheIterator(area, key, iterator);
            }
            else if (key.Major == context.GetBookIndex())
            {
                Aspose.Cells.WorksheetCollection worksheetCollection = context.Worksheets;
                // A 3-D span builds one iterator per sheet, from Minor through Revision inclusive,
                // and stacks them in a BlockStackCursor. For example, Minor 2 and Revision 4 give
                // three iterators, each with the area's height and width.
                if (key.Minor != key.Revision)
                {
                    ICellIterator[] sheets = new ICellIterator[key.Revision - key.Minor + 1];
                    for (int i = 0; i < sheets.Length; i++)
                    {
                        sheets[i] = CreateWorksheetIterator(context, worksheetCollection[key.Minor + i].Cells);
                    }
                    iterator = new BlockStackCursor(sheets, area.Height, area.Width);
                }
                else
                {
                    iterator = CreateWorksheetIterator(context, worksheetCollection[key.Minor].Cells);
                }
                context.CacheIterator(area, key, iterator);
            }
            else
            {
                // External-link iterators are built on every call; unlike the two local branches,
                // they are not stored with CacheIterator.
                SheetData link = context.Worksheets.GetExternalLinks()[key.Major];
                if (key.Minor != key.Revision)
                {
                    ICellIterator[] sheets = new ICellIterator[key.Revision - key.Minor + 1];
                    for (int j = 0; j < sheets.Length; j++)
                    {
                        sheets[j] = CreateExternalIterator(context, link.GetSheetRows(key.Minor + j));
                    }
                    iterator = new BlockStackCursor(sheets, area.Height, area.Width);
                }
                else
                {
                    iterator = CreateExternalIterator(context, link.GetSheetRows(key.Minor));
                }
            }
            return iterator;
        }

        /// <summary>
        /// Chooses the view by the area's shape on a local sheet. One cell becomes a single value.
        /// One row becomes a view over that row's record, or an empty FlatArrayView of the area's
        /// width when the row has no record. One column becomes a WorksheetRowView over that
        /// column, and a full rectangle becomes a CellRangeIterator.
        /// </summary>
        private ICellIterator CreateWorksheetIterator(CalcContext2 context, Aspose.Cells.Cells cells)
        {
            if (area.Height == 1)
            {
                if (area.Width == 1)
                {
                    return new SingleValueReference(FormulaOperations.GetCellNode(cells, area.StartRow, area.StartColumn, true, context), CalcResultType.Standard);
                }
                RowData row = cells.Rows.Accessor.GetRecord(area.StartRow);
                if (row != null)
                {
                    return new RowCellsView(context, cells.GetWorksheet(), row, area.StartColumn, area.EndColumn);
                }
                return new FlatArrayView(null, false, 0, area.Width, 0, 1, CalcResultType.Standard);
            }
            else
            {
                if (area.Width == 1)
                {
                    return new WorksheetRowView(context, cells.GetWorksheet(), area.StartColumn, area.StartRow, area.EndRow);
                }
                return new CellRangeIterator(context, cells, area.StartRow, area.StartColumn, area.EndRow, area.EndColumn);
            }
        }

        /// <summary>
        /// Makes the same choice by shape for an external sheet's cached rows. A missing single
        /// cell becomes a null single value. For one row, a LowerBoundIndex result of -1 or less
        /// gives an empty FlatArrayView of the area's width.
        /// </summary>
        private ICellIterator CreateExternalIterator(CalcContext2 context, RowList rows)
        {
            if (area.Height == 1)
            {
                if (area.Width == 1)
                {
                    CellValue cell = rows.GetCell(area.StartRow, area.StartColumn);
                    if (cell == null)
                    {
                        return new SingleValueReference((IExpression)null, CalcResultType.Standard);
                    }
                    return new SingleValueReference(FormulaOperations.ToValueNode(cell, context), CalcResultType.Standard);
                }
                else
                {
                    int index = rows.LowerBoundIndex(area.StartRow);
                    if (index <= -1)
                    {
                        return new FlatArrayView(null, false, 0, area.Width, 0, 1, CalcResultType.Standard);
                    }
                    return new SingleRowView(context, rows.RowAt(index), area.StartColumn, area.EndColumn);
                }
            }
            else
            {
                if (area.Width == 1)
                {
                    return new SingleColumnView(context, rows, area.StartColumn, area.StartRow, area.EndRow);
                }
                return new RectangleView(context, rows, area.StartRow, area.StartColumn, area.EndRow, area.EndColumn);
            }
        }

        /// <summary>
        /// Writes the reference, with its sheet and '!' in front when it has a sheet key. Whole-row
        /// spans, from column 0 to the context's last column, print rows only, e.g. 2:5 or R2:R5.
        /// Whole-column spans, from row 0 to the last row, print columns only, e.g. A:C or C1:C3.
        /// Both forms need the two ends to have the same absolute flag. Relative R1C1 parts are
        /// offsets from the calculating cell, e.g. R[-1].
        /// </summary>
        public override void ToString(StringBuilder builder, CalcContext2 context)
        {
            if (area.GetSheetKey() != null)
            {
                if (context != null)
                {
                    SheetReferenceWriter.AppendReference(context, area.GetSheetKey(), builder);
                }
                else
                {
                    SheetReferenceWriter.AppendExternalSheetName(area.GetSheetKey(), builder);
                }
                builder.Append('!');
            }
            if (context != null)
            {
                if (area.StartColumn == 0 && area.IsStartColumnAbsolute() == area.IsEndColumnAbsolute() && area.EndColumn == context.GetMaxColumn())
                {
                    if (context.A1Style)
                    {
                        if (area.IsStartRowAbsolute())
                        {
                            builder.Append('$');
                        }
                        builder.Append(area.StartRow + 1);
                        builder.Append(':');
                        if (area.IsEndRowAbsolute())
                        {
                            builder.Append('$');
                        }
                        builder.Append(area.EndRow + 1);
                        return;
                    }
                    builder.Append('R');
                    if (area.IsStartRowAbsolute())
                    {
                        builder.Append(area.StartRow + 1);
                    }
                    else
                    {
                        builder.Append('[');
                        builder.Append(area.StartRow - context.Row);
                        builder.Append(']');
                    }
                    builder.Append(":R");
                    if (area.IsEndRowAbsolute())
                    {
                        builder.Append(area.EndRow + 1);
                        return;
                    }
                    builder.Append('[');
                    builder.Append(area.EndRow - context.Row);
                    builder.Append(']');
                    return;
                }
                else if (area.StartRow == 0 && area.IsStartRowAbsolute() == area.IsEndRowAbsolute() && area.EndRow == context.GetMaxRow())
                {
                    if (context.A1Style)
                    {
                        if (area.IsStartColumnAbsolute())
                        {
                            builder.Append('$');
                        }
                        builder.Append(Aspose.Cells.CellsHelper.ColumnIndexToName(area.StartColumn));
                        builder.Append(':');
                        if (area.IsEndColumnAbsolute())
                        {
                            builder.Append('$');
                        }
                        builder.Append(Aspose.Cells.CellsHelper.ColumnIndexToName(area.EndColumn));
                        return;
                    }
                    builder.Append('C');
                    if (area.IsStartColumnAbsolute())
                    {
                        builder.Append(area.StartColumn + 1);
                    }
                    else
                    {
                        builder.Append('[');
                        builder.Append(area.StartColumn - context.Column);
                        builder.Append(']');
                    }
                    builder.Append(":C");
                    if (area.IsEndColumnAbsolute())
                    {
                        builder.Append(area.EndColumn + 1);
                        return;
                    }
                    builder.Append('[');
                    builder.Append(area.EndColumn - context.Column);
                    builder.Append(']');
                    return;
                }
                else if (!context.A1Style)
                {
                    builder.Append('R');
                    if (area.IsStartRowAbsolute())
                    {
                        builder.Append(area.StartRow + 1);
                    }
                    else
                    {
                        builder.Append('[');
                        builder.Append(area.StartRow - context.Row);
                        builder.Append(']');
                    }
                    builder.Append('C');
                    if (area.IsStartColumnAbsolute())
                    {
                        builder.Append(area.StartColumn + 1);
                    }
                    else
                    {
                        builder.Append('[');
                        builder.Append(area.StartColumn - context.Column);
                        builder.Append(']');
                    }
                    // A single cell prints one coordinate unless the token is marked as an
                    // explicit range.
                    if (area.IsExplicitRange() || area.StartRow != area.EndRow || area.StartColumn != area.EndColumn)
                    {
                        builder.Append(":R");
                        if (area.IsEndRowAbsolute())
                        {
                            builder.Append(area.EndRow + 1);
                        }
                        else
                        {
                            builder.Append('[');
                            builder.Append(area.EndRow - context.Row);
                            builder.Append(']');
                        }
                        builder.Append('C');
                        if (area.IsEndColumnAbsolute())
                        {
                            builder.Append(area.EndColumn + 1);
                            return;
                        }
                        builder.Append('[');
                        builder.Append(area.EndColumn - context.Column);
                        builder.Append(']');
                    }
                    return;
                }
            }
            // A1 form, also used whenever there is no context; rows are stored zero-based, so 1 is
            // added.
            if (area.IsStartColumnAbsolute())
            {
                builder.Append('$');
            }
            builder.Append(Aspose.Cells.CellsHelper.ColumnIndexToName(area.StartColumn));
            if (area.IsStartRowAbsolute())
            {
                builder.Append('$');
            }
            builder.Append(area.StartRow + 1);
            // An explicit-range token keeps its colon form even for one cell, e.g. A1:A1.
            if (area.IsExplicitRange() || area.StartRow != area.EndRow || area.StartColumn != area.EndColumn)
            {
                builder.Append(':');
                if (area.IsEndColumnAbsolute())
                {
                    builder.Append('$');
                }
                builder.Append(Aspose.Cells.CellsHelper.ColumnIndexToName(area.EndColumn));
                if (area.IsEndRowAbsolute())
                {
                    builder.Append('$');
                }
                builder.Append(area.EndRow + 1);
            }
        }
    }

}
