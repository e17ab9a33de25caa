/*
 * Evaluates parsed formula trees against workbook cells, as one part of a partial evaluator class.
 * EvaluateNode and EvaluateCellValue dispatch on a node's type to token, operator and function
 * handlers. The operator handler picks a method by the node's first token byte. Each binary
 * handler evaluates its children and combines scalars or arrays, and most of them return an
 * ErrorType operand as the result. Range references become cell values through LoadRangeCache,
 * which keeps up to ten recently used rectangles and fills their values on demand. The per-sheet
 * bounds used to trim ranges are read on first use and kept in two buffers, which are sized to the
 * workbook's sheet count when the evaluator is built.
 */
using System;
using System.Collections;
using App.Formatting.Tokens;
using App.Layout;
using App.Calculation;
using App.Web;
using App.Helpers;
using Aspose.Cells;

namespace App.Formulas {
    internal partial class FormulaEvaluator {
        /// <summary>
        /// Per-sheet cache read by GetMaxRow, indexed by sheet position. A value of -1 marks a
        /// sheet whose bound has not been read yet.
        /// </summary>
        private int[] rowBuffer;

        /// <summary>
        /// Per-sheet cache read by GetMaxDataRow, with the same -1 convention and the same length
        /// as rowBuffer.
        /// </summary>
        private int[] columnBuffer;

        internal Cell CurrentCell;

        internal bool IsRowOriented;

        /// <summary>
        /// Set together with customFunction by SetCustomFunction.
        /// </summary>
        private bool customFunctionsEnabled;

        private Random random;

        /// <summary>
        /// Copied from Settings.CreateCalcChain in the constructor, so later changes to that
        /// setting are not seen by this instance.
        /// </summary>
        private bool createCalcChain;

        /// <summary>
        /// Recently used RangeCacheEntry objects searched by LoadRangeCache. The list holds at most
        /// ten entries and drops the oldest one, at index 0, when a new entry is added at the
        /// limit.
        /// </summary>
        private ArrayList rangeCache;

        private Hashtable cacheTable;

        internal CalculationMode calculationMode;

        private ICustomFunction customFunction;

        private ArrayList evaluationStack;

        private int averageDivisor;

        /// <summary>
        /// Copied from Settings.CalcStackSize in the constructor, so a later change to the setting
        /// does not reach an evaluator that already exists.
        /// </summary>
        private int calcStackSize;

        internal Workbook Workbook;

        private bool isCanceled;

        private Hashtable iterationCells;

        /// <summary>
        /// Set through WorkbookEngineSelector.ConfigureFlags for the new engine.
        /// </summary>
        internal bool CompatibilityMode;

        internal bool allowDirectRange;

        /// <summary>
        /// Starts in SingleFormula mode with empty caches. Both bound buffers are filled with -1,
        /// so the first GetMaxRow or GetMaxDataRow call for each sheet reads the worksheet. For
        /// example, a workbook with three sheets gets two arrays of three -1 values.
        /// </summary>
        internal FormulaEvaluator(Workbook workbook) {
            this.calculationMode = CalculationMode.SingleFormula;
            this.evaluationStack = new ArrayList();
            this.Workbook = workbook;
            this.rangeCache = new ArrayList();
            this.cacheTable = new Hashtable();
            this.calcStackSize = workbook.Settings.CalcStackSize;
            this.createCalcChain = workbook.Settings.CreateCalcChain;
            this.rowBuffer = new int[workbook.Worksheets.Count];
            this.columnBuffer = new int[this.rowBuffer.Length];
            for (int i = 0; i < this.rowBuffer.Length; i++) {
                this.rowBuffer[i] = -1;
                this.columnBuffer[i] = -1;
            }
        }

        /// <summary>
        /// Stores the flag and the function exactly as given. Neither value is checked here, so a
        /// null function with enabled set to true is kept as is.
        /// </summary>
        internal void SetCustomFunction(bool enabled, ICustomFunction function) {
            this.customFunctionsEnabled = enabled;
            this.customFunction = function;
        }

        /// <summary>
        /// Reads the bound once per sheet. The first call stores the accessor's MaxDataRow clamped
        /// to at least 0, and later calls return the stored value. The clamp keeps the stored value
        /// at 0 or above, so the &lt; 0 test never repeats the read; a sheet that reports -1 is
        /// stored as 0.
        /// </summary>
        internal int GetMaxDataRow(int sheetIndex) {
            if (this.columnBuffer[sheetIndex] < 0) {
                this.columnBuffer[sheetIndex] = Math.Max(this.Workbook.Worksheets[sheetIndex].Cells.Rows.Accessor.MaxDataRow, 0);
            }
            return this.columnBuffer[sheetIndex];
        }

        /// <summary>
        /// Uses the same lazy scheme as GetMaxDataRow, but on rowBuffer. It stores the accessor's
        /// MaxDataColumn() value, clamped to at least 0.
        /// </summary>
        internal int GetMaxRow(int sheetIndex) {
            if (this.rowBuffer[sheetIndex] < 0) {
                this.rowBuffer[sheetIndex] = Math.Max(this.Workbook.Worksheets[sheetIndex].Cells.Rows.Accessor.MaxDataColumn(), 0);
            }
            return this.rowBuffer[sheetIndex];
        }

        /// <summary>
        /// Normalises an area before looking it up in the range cache. Rows are swapped into
        /// ascending order while columns are passed unchanged, and the end row is trimmed to the
        /// sheet's bound so a tall reference does not span rows past it. Values are not calculated
        /// on this path, because calculate is passed as false.
        /// </summary>
        internal RangeCacheEntry ResolveRange(SheetArea area, bool createIfMissing, bool loadValues, bool useDataRow) {
            int sheetIndex = area.sheetIndex;
            int startRow = area.cellArea.StartRow;
            int startColumn = area.cellArea.StartColumn;
            int endRow = area.cellArea.EndRow;
            int endColumn = area.cellArea.EndColumn;
            if (startRow > endRow) {
                int temp = startRow;
                startRow = endRow;
                endRow = temp;
            }
            // When useDataRow is set, the bound comes from GetMaxDataRow; otherwise it comes from
            // GetMaxRow.
            int maxRow = (!useDataRow) ? this.GetMaxRow(sheetIndex) : this.GetMaxDataRow(sheetIndex);
            // Trims only when the bound lies strictly inside the area. Example: rows 0..1048575
            // with a bound of 120 become 0..120. Rows 10..20 with a bound of 3 stay 10..20,
            // because trimming would leave the end before the start. A bound equal to startRow
            // trims nothing.
            if (endRow > maxRow && maxRow > startRow) {
                endRow = maxRow;
            }
            return this.LoadRangeCache(sheetIndex, startRow, startColumn, endRow, endColumn, createIfMissing, loadValues, false);
        }

        /// <summary>
        /// Finds or creates the cache entry for an exact rectangle and fills its values on demand.
        /// A hit needs the sheet index and all four bounds to match, so a range that only overlaps
        /// or contains a cached one is a miss. The calculate flag is not part of the key: values
        /// filled on one call are returned unchanged on later calls, whatever calculate is then.
        /// </summary>
        internal RangeCacheEntry LoadRangeCache(int sheetIndex, int startRow, int startColumn, int endRow, int endColumn, bool createIfMissing, bool loadValues, bool calculate) {
            RangeCacheEntry entry = null;
            bool found = false;
            foreach (RangeCacheEntry cached in this.rangeCache) {
                entry = cached;
                if (entry.sheetIndex == sheetIndex && entry.firstColumn == startColumn && entry.firstRow == startRow && entry.lastRow == endRow && entry.lastColumn == endColumn) {
                    found = true;
                    // A hit forces value loading. An entry that was created earlier with
                    // loadValues false therefore gets its values filled the first time it is found
                    // again.
                    loadValues = true;
                    break;
                }
            }
            if (!found) {
                // On a miss with createIfMissing false, entry stays null. Passing loadValues true
                // in that case throws at the values check below.
                entry = null;
                if (createIfMissing) {
                    entry = new RangeCacheEntry();
                    entry.sheetIndex = sheetIndex;
                    entry.firstRow = startRow;
                    entry.firstColumn = startColumn;
                    entry.lastRow = endRow;
                    entry.lastColumn = endColumn;
                    // Evicts in insertion order: with ten entries, the first one added is removed
                    // before the new one is appended. A hit does not move an entry, so a range
                    // that is used often can still be evicted.
                    if (this.rangeCache.Count >= 10) {
                        this.rangeCache.RemoveAt(0);
                    }
                    this.rangeCache.Add(entry);
                }
            }
            // Values are loaded once per entry. An entry whose values array is already set is
            // returned without reading the sheet again.
            if (loadValues && entry.values == null) {
                // Example: rows 5..9 and columns 2..4 give a grid of 5 rows by 3 columns.
                int rowCount = endRow - startRow + 1;
                int columnCount = endColumn - startColumn + 1;
                object[][] values = entry.values = new object[rowCount][];
                // Row 0 is allocated up front, so the grid's first row is non-null even when
                // storage has no row at startRow. Other rows with no stored row stay null, and
                // EvaluateComparison treats a null row as all empty.
                values[0] = new object[columnCount];
                // Only rows that exist in storage between startRow and endRow are enumerated.
                // Cells missing inside an existing row stay null.
                IRowEnumerator rowEnumerator = this.Workbook.Worksheets[sheetIndex].Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
                Cell cell = null;
                while (rowEnumerator.MoveNext()) {
                    Row row = (Row)rowEnumerator.CurrentRow();
                    int index = row.Index;
                    // Offset from the top of the rectangle. Example: row index 7 in a range that
                    // starts at row 5 lands in values[2].
                    int rowOffset = index - startRow;
                    values[rowOffset] = new object[columnCount];
                    for (int i = 0; i < columnCount; i++) {
                        cell = row.GetCellOrNull(startColumn + i);
                        if (cell != null) {
                            // With calculate set, each present cell is computed now through
                            // CalculateCell and the result is stored in place of the cell.
                            if (calculate) {
                                values[rowOffset][i] = this.CalculateCell(cell);
                                if (cell.HasFormula()) {
                                    // After a formula cell is calculated, the enumerator is
                                    // resynced before the next cell is read. The entry is flagged
                                    // inCircularReference when IsCalculated() is true for that
                                    // cell at this point.
                                    rowEnumerator.Resync();
                                    if (cell.IsCalculated()) {
                                        entry.inCircularReference = true;
                                    }
                                }
                            } else if (cell.HasFormula() && cell.GetCalculationState() != 2) {
                                // Formula cells are stored as the Cell object, not as a value,
                                // unless GetCalculationState returns 2. The value is then resolved later,
                                // when it is used.
                                values[rowOffset][i] = cell;
                            } else {
                                // Non-formula cells, and formula cells whose calculation state is
                                // 2, store their evaluator value directly.
                                values[rowOffset][i] = cell.GetEvaluatorValue();
                            }
                        }
                    }
                }
            }
            return entry;
        }

        /// <summary>
        /// Evaluates a node for a cell, redirecting a member of an array formula to its master
        /// cell. A cell outside an array formula, or the master itself, goes through the same
        /// node.Type dispatch as EvaluateNode. Unlike EvaluateNode, this method does not check node
        /// for null.
        /// </summary>
        internal object EvaluateCellValue(FormulaNode node, Cell cell) {
            object result = null;
            if (cell != null && cell.IsCalculatedAsArray()) {
                // The master position is the one the cell's tExp token points at.
                int masterRow;
                int masterColumn;
                this.Workbook.Worksheets.Formula.GetReference(cell.GetStoredTokens(), out masterRow, out masterColumn);
                // Only a non-master member is redirected; the master itself falls through to
                // ordinary evaluation below.
                if (masterRow != (int)cell.Row || masterColumn != (int)cell.Column) {
                    Cell masterCell = cell.row_0.rowCollection_0.Accessor.GetCell((int)masterRow, (int)masterColumn);
                    if (masterCell == null) {
                        // When storage holds no master cell, the member evaluates to #REF!.
                        return ErrorType.Ref;
                    }
                    switch (masterCell.GetCalculationState()) {
                        // In state 0, the master's formula is evaluated and SpreadArrayResult
                        // writes the whole result over the block; this member's share is then read
                        // back from the cell. If method_11 returns no node, control breaks out and
                        // the cell's own node is evaluated below.
                        case 0:
                            {
                                FormulaNode masterNode = this.Workbook.Worksheets.Formula.method_11(masterCell);
                                if (masterNode != null) {
                                    result = this.EvaluateNode(masterNode, masterCell);
                                    FormulaResultWriter.SpreadArrayResult(result, masterCell);
                                    return cell.GetEvaluatorValue();
                                }
                                break;
                            }
                        // States 1 and 2 return without evaluating: state 1 yields
                        // WorkbookDefaults.ZeroDoubleValue and state 2 yields the member's stored
                        // value. Any other state falls through to the dispatch below.
                        case 1:
                            return WorkbookDefaults.ZeroDoubleValue;
                        case 2:
                            return cell.GetEvaluatorValue();
                    }
                }
            }
            // Any node type without a case here leaves result null.
            switch (node.Type) {
                case FormulaNodeType.const_1:
                    result = this.EvaluateToken(node, cell);
                    break;
                case FormulaNodeType.const_2:
                    result = this.EvaluateFunction2(node, cell);
                    break;
                case FormulaNodeType.const_3:
                case FormulaNodeType.const_5:
                    result = this.EvaluateFunction(node, cell);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The dispatcher the operator handlers use for their children. A null node gives null, and
        /// so does a node type without a case.
        /// </summary>
        internal object EvaluateNode(FormulaNode node, Cell cell) {
            object result = null;
            if (node == null) {
                return null;
            }
            switch (node.Type) {
                case FormulaNodeType.const_1:
                    result = this.EvaluateToken(node, cell);
                    break;
                case FormulaNodeType.const_2:
                    result = this.EvaluateFunction2(node, cell);
                    break;
                case FormulaNodeType.const_3:
                case FormulaNodeType.const_5:
                    result = this.EvaluateFunction(node, cell);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Selects the operator handler from the node's first token byte. Several bytes share one
        /// handler: 9 to 14 all go to EvaluateComparison, which passes the byte on to Compare as
        /// the operator. Any byte not listed returns null.
        /// </summary>
        private object EvaluateFunction2(FormulaNode node, Cell cell) {
            switch (node.GetTokens()[0]) {
                case 5:
                    return this.EvaluateProduct2(node, cell);
                case 6:
                    return this.EvaluateQuotient(node, cell);
                case 7:
                    return this.EvaluateAddition(node, cell);
                case 8:
                    return this.EvaluateConcat(node, cell);
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    return this.EvaluateComparison(node, cell);
                case 15:
                    return this.EvaluateIntersection(node, cell);
                case 16:
                    return this.BuildArray(node, cell);
                case 17:
                    return this.EvaluateRange(node, cell);
                case 3:
                case 18:
                    return this.EvaluateComparisonOperator(node, cell);
                case 4:
                case 19:
                    return this.EvaluateNegation(node, cell);
                case 20:
                    return this.EvaluatePercent(node, cell);
                // Byte 21 passes straight through to its only child, so the node takes the child's
                // value in the same cell context.
                case 21: {
                        FormulaNode child = (FormulaNode)node.GetChildren()[0];
                        return this.EvaluateNode(child, cell);
                    }
                case 36:
                case 68:
                case 100:
                    return this.EvaluateToken(node, cell);
            }
            return null;
        }

        /// <summary>
        /// Evaluates the single child and divides it by 100, so 50 gives 0.5. Only the three listed
        /// child types are evaluated. Any other type, const_5 included, leaves value null, and the
        /// method then returns 0.0.
        /// </summary>
        private object EvaluatePercent(FormulaNode node, Cell cell) {
            FormulaNode child = (FormulaNode)node.GetChildren()[0];
            object value = null;
            switch (child.Type) {
                case FormulaNodeType.const_1:
                    value = this.EvaluateToken(child, cell);
                    break;
                case FormulaNodeType.const_2:
                    value = this.EvaluateFunction2(child, cell);
                    break;
                case FormulaNodeType.const_3:
                    value = this.EvaluateFunction(child, cell);
                    break;
            }
            // The value is normalised with the workbook's 1904 date setting, and an empty operand
            // counts as 0.0.
            object obj = App.Calculation.ValueConverter.NormalizeValue(value, this.Workbook.Settings.Date1904);
            if (obj == null) {
                return 0.0;
            }
            // Anything that is not a double after normalisation becomes #VALUE! instead of passing
            // the original value on. This includes an ErrorType from the child.
            if (Type.GetTypeCode(obj.GetType()) != TypeCode.Double) {
                return ErrorType.Value;
            }
            return (double)obj / 100.0;
        }

        /// <summary>
        /// Joins two operands into a one-row array. The left side is evaluated and checked first,
        /// so an error on the left is returned before the right side is evaluated.
        /// </summary>
        private object BuildArray(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object left = this.EvaluateNode(leftNode, cell);
            if (left is ErrorType) {
                return left;
            }
            object right = this.EvaluateNode(rightNode, cell);
            if (right is ErrorType) {
                return right;
            }
            // The result is always a 1-row array. Its width is the number of items that AddEntries
            // appended from both sides.
            ArrayList items = new ArrayList();
            // Example: if AddEntries appends one item for the left operand and two for the right,
            // the result is a 1 by 3 array with the left item first.
            App.Calculation.ValueConverter.AddEntries(items, left);
            App.Calculation.ValueConverter.AddEntries(items, right);
            object[][] array = new object[1][];
            array[0] = new object[items.Count];
            for (int i = 0; i < items.Count; i++) {
                array[0][i] = items[i];
            }
            return array;
        }

        /// <summary>
        /// Builds the rectangle spanned by two operands, either two A1-style names or two SheetArea
        /// values. An error on either side is returned, left before right.
        /// </summary>
        private object EvaluateRange(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object left = this.EvaluateNode(leftNode, cell);
            if (left is ErrorType) {
                return left;
            }
            object right = this.EvaluateNode(rightNode, cell);
            if (right is ErrorType) {
                return right;
            }
            // The range is treated in array context when there is no cell or when the cell is
            // calculated as an array. Both CalculateRange calls below receive this flag.
            bool isArrayContext = cell == null || cell.IsCalculatedAsArray();
            // Both sides are A1-style names. The bounds are swapped so start <= end, and the sheet
            // is taken from the current cell; with no cell the result is #VALUE!.
            if (left is string && right is string && LegacyReferenceHelper.IsCellName((string)left) && LegacyReferenceHelper.IsCellName((string)right)) {
                int startRow;
                int startColumn;
                int endRow;
                int endColumn;
                // CellNameToIndex gives zero-based indices. Example: "C5" and "A2" become rows
                // 1..4 and columns 0..2 after the swaps below.
                CellsHelper.CellNameToIndex((string)left, out startRow, out startColumn);
                CellsHelper.CellNameToIndex((string)right, out endRow, out endColumn);
                if (startRow > endRow) {
                    int tempRow = endRow;
                    endRow = startRow;
                    startRow = tempRow;
                }
                if (startColumn > endColumn) {
                    int tempColumn = endColumn;
                    endColumn = startColumn;
                    startColumn = tempColumn;
                }
                if (cell == null) {
                    return ErrorType.Value;
                }
                return this.CalculateRange(node, cell.cells.GetWorksheet(), cell, startRow, endRow, startColumn, endColumn, isArrayContext);
            }
            // Two areas on the same sheet combine into their bounding rectangle. Example: A1:B2
            // and D4:E5 give rows 0..4 and columns 0..4. Areas on different sheets give #VALUE!.
            if (left is SheetArea && right is SheetArea) {
                SheetArea leftArea = (SheetArea)left;
                SheetArea rightArea = (SheetArea)right;
                if (leftArea.sheetIndex != rightArea.sheetIndex) {
                    return ErrorType.Value;
                }
                int startRow = (leftArea.cellArea.StartRow >= rightArea.cellArea.StartRow) ? rightArea.cellArea.StartRow : leftArea.cellArea.StartRow;
                int startColumn = (leftArea.cellArea.StartColumn >= rightArea.cellArea.StartColumn) ? rightArea.cellArea.StartColumn : leftArea.cellArea.StartColumn;
                int endRow = (leftArea.cellArea.EndRow >= rightArea.cellArea.EndRow) ? leftArea.cellArea.EndRow : rightArea.cellArea.EndRow;
                int endColumn = (leftArea.cellArea.EndColumn >= rightArea.cellArea.EndColumn) ? leftArea.cellArea.EndColumn : rightArea.cellArea.EndColumn;
                // Under a parent labelled AREAS, the area is only counted and yields 1.0. #NULL!
                // appears only if the combined bounds are inverted, which needs inverted input
                // areas because the minimum and maximum are taken above.
                if (node.GetParent() != null && node.GetLabel() == "AREAS") {
                    if (endColumn < startColumn || endRow < startRow) {
                        return ErrorType.Null;
                    }
                    return 1.0;
                } else {
                    // Without a cell, the combined SheetArea itself is returned as a reference and
                    // is not calculated.
                    if (cell == null) {
                        SheetArea result = default(SheetArea);
                        result.sheetIndex = leftArea.sheetIndex;
                        result.cellArea.StartRow = startRow;
                        result.cellArea.StartColumn = startColumn;
                        result.cellArea.EndRow = endRow;
                        result.cellArea.EndColumn = endColumn;
                        return result;
                    }
                    return this.CalculateRange(node, this.Workbook.Worksheets[leftArea.sheetIndex], cell, startRow, endRow, startColumn, endColumn, isArrayContext);
                }
            }
            // Any other pair of operands, such as a string with a SheetArea or two numbers, gives
            // null.
            return null;
        }

        /// <summary>
        /// Intersects two areas on the same sheet. Errors on either side are returned first, left
        /// before right. Areas on different sheets give #VALUE!, and areas that do not overlap give
        /// #NULL!.
        /// </summary>
        private object EvaluateIntersection(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object left = this.EvaluateNode(leftNode, cell);
            if (left is ErrorType) {
                return left;
            }
            object right = this.EvaluateNode(rightNode, cell);
            if (right is ErrorType) {
                return right;
            }
            if (left is SheetArea && right is SheetArea) {
                SheetArea leftArea = (SheetArea)left;
                SheetArea rightArea = (SheetArea)right;
                if (leftArea.sheetIndex != rightArea.sheetIndex) {
                    return ErrorType.Value;
                }
                object intersection = AreaIntersector.Intersect(leftArea.cellArea, rightArea.cellArea);
                if (intersection == null) {
                    return ErrorType.Null;
                }
                // As in EvaluateRange, a parent labelled AREAS counts the result as one area. This
                // check comes after the overlap test, so a disjoint pair under AREAS still yields
                // #NULL!.
                if (node.GetParent() != null && node.GetLabel() == "AREAS") {
                    return 1.0;
                }
                CellArea cellArea = (CellArea)intersection;
                // Unlike EvaluateRange, array context is passed as false here, and cell may be
                // null.
                return this.CalculateRange(node, this.Workbook.Worksheets[leftArea.sheetIndex], cell, cellArea.StartRow, cellArea.EndRow, cellArea.StartColumn, cellArea.EndColumn, false);
            }
            return null;
        }

        /// <summary>
        /// Compares two operands with the operator in the node's first token byte, broadcasting
        /// over arrays. Each child is evaluated only for the three listed node types. Any other
        /// type leaves that side null, and Compare treats null as empty.
        /// </summary>
        private object EvaluateComparison(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object left = null;
            switch (leftNode.Type) {
                case FormulaNodeType.const_1:
                    left = this.EvaluateToken(leftNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    left = this.EvaluateFunction2(leftNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    left = this.EvaluateFunction(leftNode, cell);
                    break;
            }
            object right = null;
            switch (rightNode.Type) {
                case FormulaNodeType.const_1:
                    right = this.EvaluateToken(rightNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    right = this.EvaluateFunction2(rightNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    right = this.EvaluateFunction(rightNode, cell);
                    break;
            }
            // When both sides are arrays, BroadcastArrays brings them to a common shape. The
            // result width is taken from the first row of the broadcast left array, and a null row
            // on either side compares as empty against each cell of the other.
            if (left is object[][]) {
                if (right != null && right is object[][]) {
                    object[] items = new object[] {
                        left,
                        right
                    };
                    object broadcast = ArrayFormulaHelper.BroadcastArrays(items);
                    object[][] leftArray = (object[][])((object[])broadcast)[0];
                    object[][] rightArray = (object[][])((object[])broadcast)[1];
                    object[][] result = new object[leftArray.Length][];
                    int width = leftArray[0].Length;
                    for (int i = 0; i < leftArray.Length; i++) {
                        result[i] = new object[width];
                        for (int j = 0; j < width; j++) {
                            result[i][j] = this.Compare(leftArray[i] == null ? null : leftArray[i][j], rightArray[i] == null ? null : rightArray[i][j], node.GetTokens()[0]);
                        }
                    }
                    return result;
                }
                // For an array against a scalar, each cell is compared with the scalar. A null row
                // is compared once as empty and that result is copied across the row. The width
                // comes from the first row, which LoadRangeCache always allocates.
                object[][] leftRows = (object[][])left;
                object[][] leftResult = new object[leftRows.Length][];
                int leftWidth = leftRows[0].Length;
                for (int k = 0; k < leftRows.Length; k++) {
                    object[] leftRow = leftRows[k];
                    leftResult[k] = new object[leftWidth];
                    if (leftRow == null) {
                        object emptyResult = this.Compare(null, right, node.GetTokens()[0]);
                        for (int l = 0; l < leftWidth; l++) {
                            leftResult[k][l] = emptyResult;
                        }
                    } else {
                        for (int m = 0; m < leftRow.Length; m++) {
                            object item = leftRow[m];
                            leftResult[k][m] = this.Compare(item, right, node.GetTokens()[0]);
                        }
                    }
                }
                return leftResult;
            }
            // A scalar against an array mirrors the case above, with the scalar kept on the left
            // of each comparison.
            if (right is Array) {
                object[][] rightRows = (object[][])right;
                object[][] rightResult = new object[rightRows.Length][];
                int rightWidth = rightRows[0].Length;
                for (int n = 0; n < rightRows.Length; n++) {
                    object[] rightRow = rightRows[n];
                    rightResult[n] = new object[rightWidth];
                    if (rightRow == null) {
                        object emptyResult = this.Compare(left, null, node.GetTokens()[0]);
                        for (int p = 0; p < rightWidth; p++) {
                            rightResult[n][p] = emptyResult;
                        }
                    } else {
                        for (int q = 0; q < rightRow.Length; q++) {
                            object item = rightRow[q];
                            rightResult[n][q] = this.Compare(left, item, node.GetTokens()[0]);
                        }
                    }
                }
                return rightResult;
            }
            // In transition evaluation, a blank or whitespace-only string on either side is
            // compared as 0.0. This applies only to the scalar comparison, not to comparisons
            // inside arrays.
            if (cell != null && cell.cells.GetWorksheet().IsTransitionEvaluation()) {
                if (left != null && left is string && ((string)left).Trim() == "") {
                    left = 0.0;
                }
                if (right != null && right is string && ((string)right).Trim() == "") {
                    right = 0.0;
                }
            }
            return this.Compare(left, right, node.GetTokens()[0]);
        }

        /// <summary>
        /// Compares two scalars; the final switch shows the opcodes 9 &lt;, 10 &lt;=, 11 =, 12
        /// &gt;=, 13 &gt;, 14 &lt;&gt;. Errors are returned first, left before right. An empty side
        /// is then tested against the other side's type, mostly as zero, an empty string or FALSE.
        /// Two non-empty values go to CriteriaComparer, and an unknown opcode gives null.
        /// </summary>
        private object Compare(object left, object right, byte opCode) {
            if (left != null && left is ErrorType) {
                return left;
            }
            if (right != null && right is ErrorType) {
                return right;
            }
            if (left == null) {
                // When both sides are empty they count as equal, so <=, = and >= give true and <,
                // > and <> give false.
                if (right == null) {
                    switch (opCode) {
                        case 10:
                        case 11:
                        case 12:
                            return true;
                        case 9:
                        case 13:
                            return false;
                        case 14:
                            return false;
                        default:
                            return null;
                    }
                }
                // Examples with an empty left side: empty < 5 is true, empty < -1 is false, empty
                // = "" is true and empty = FALSE is true. Empty >= "" is false, because strings
                // take the default branch there. Dates are turned into serial numbers with the
                // workbook's 1904 setting before they are tested against zero.
                switch (opCode) {
                    case 9:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                if ((double)right <= 0.0) {
                                    return false;
                                }
                                return true;
                            case TypeCode.DateTime:
                                if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) <= 0.0) {
                                    return false;
                                }
                                return true;
                            case TypeCode.String:
                                if ((string)right == "") {
                                    return false;
                                }
                                return true;
                            case TypeCode.Boolean:
                                return (bool)right;
                            default:
                                return true;
                        }
                    case 10:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                return (double)right >= 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) >= 0.0;
                            default:
                                return true;
                        }
                    case 11:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                if ((double)right != 0.0) {
                                    return false;
                                }
                                return true;
                            case TypeCode.DateTime:
                                if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) != 0.0) {
                                    return false;
                                }
                                return true;
                            case TypeCode.String:
                                if ((string)right == "") {
                                    return true;
                                }
                                return false;
                            case TypeCode.Boolean:
                                return !(bool)right;
                            default:
                                return false;
                        }
                    case 12:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                return (double)right <= 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) <= 0.0;
                            case TypeCode.Boolean:
                                return !(bool)right;
                            default:
                                return false;
                        }
                    case 13:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                return (double)right < 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) < 0.0;
                            default:
                                return false;
                        }
                    case 14:
                        switch (Type.GetTypeCode(right.GetType())) {
                            case TypeCode.Double:
                                if ((double)right != 0.0) {
                                    return true;
                                }
                                return false;
                            case TypeCode.DateTime:
                                if (CellsHelper.GetDoubleFromDateTime((DateTime)right, this.Workbook.Settings.Date1904) != 0.0) {
                                    return true;
                                }
                                return false;
                            case TypeCode.String:
                                if ((string)right == "") {
                                    return false;
                                }
                                return true;
                            case TypeCode.Boolean:
                                return (bool)right;
                            default:
                                return true;
                        }
                    default:
                        return null;
                }
            }
            // With an empty right side the tests are reversed. Examples: -2 < empty is true, TRUE
            // > empty is true and "a" <> empty is true. "" = empty is false, because strings take
            // the default branch under =.
            if (right == null) {
                switch (opCode) {
                    case 9:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return (double)left < 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) < 0.0;
                            default:
                                return false;
                        }
                    case 10:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return (double)left <= 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) <= 0.0;
                            case TypeCode.Boolean:
                                return !(bool)left;
                            default:
                                return false;
                        }
                    case 11:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return (double)left == 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) == 0.0;
                            case TypeCode.Boolean:
                                return !(bool)left;
                            default:
                                return false;
                        }
                    case 12:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return (double)left >= 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) >= 0.0;
                            default:
                                return true;
                        }
                    case 13:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return (double)left > 0.0;
                            case TypeCode.DateTime:
                                return CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) > 0.0;
                            case TypeCode.Boolean:
                                return (bool)left;
                            default:
                                return true;
                        }
                    case 14:
                        switch (Type.GetTypeCode(left.GetType())) {
                            case TypeCode.Double:
                                return !((double)left == 0.0);
                            case TypeCode.DateTime:
                                return !(CellsHelper.GetDoubleFromDateTime((DateTime)left, this.Workbook.Settings.Date1904) == 0.0);
                            case TypeCode.String:
                                return (string)left != "";
                            case TypeCode.Boolean:
                                return (bool)left;
                            default:
                                return true;
                        }
                    default:
                        return null;
                }
            }
            // Two non-empty values go to CriteriaComparer with the operator as text. Only "="
            // passes the extra false argument.
            switch (opCode) {
                case 9:
                    return CriteriaComparer.Compare(left, right, "<", this.Workbook.Settings.Date1904);
                case 10:
                    return CriteriaComparer.Compare(left, right, "<=", this.Workbook.Settings.Date1904);
                case 11:
                    return CriteriaComparer.Compare(left, right, "=", this.Workbook.Settings.Date1904, false);
                case 12:
                    return CriteriaComparer.Compare(left, right, ">=", this.Workbook.Settings.Date1904);
                case 13:
                    return CriteriaComparer.Compare(left, right, ">", this.Workbook.Settings.Date1904);
                case 14:
                    return CriteriaComparer.Compare(left, right, "<>", this.Workbook.Settings.Date1904);
            }
            return null;
        }

        /// <summary>
        /// Takes a date and a month count and passes both to DateCalculator.GetEndOfMonth. The
        /// first child, if it normalises to a double, is read as a serial date under the 1904
        /// setting; the second is truncated toward zero, so 2.9 gives 2 and -1.5 gives -1. A
        /// non-double first argument is returned before the second child is evaluated, and a
        /// non-double second argument is returned itself.
        /// </summary>
        private object EvaluateEdate(FormulaNode node, Cell cell) {
            object obj = App.Calculation.ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
            if (obj is double) {
                DateTime dateTimeFromDouble = CellsHelper.GetDateTimeFromDouble((double)obj, this.Workbook.Settings.Date1904);
                object obj2 = App.Calculation.ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (obj2 is double) {
                    int months = (int)App.Helpers.ValueConverter.ToDouble(obj2);
                    return DateCalculator.GetEndOfMonth(dateTimeFromDouble, months);
                }
                return obj2;
            } else {
                return obj;
            }
        }

        /// <summary>
        /// Tests equality with its own rules for empty operands. Null equals null and equals "", an
        /// ErrorType facing an empty side is returned, and any other value against an empty side is
        /// false. Two non-empty values go to ApplyBinaryOperation for an array-formula cell or a
        /// first token byte of 97, and to NumericFunctions.AreEqual otherwise. That path calls
        /// cell.IsCalculatedAsArray(), so it needs a non-null cell.
        /// </summary>
        private object EvaluateEqual(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object obj = null;
            switch (leftNode.Type) {
                case FormulaNodeType.const_1:
                    obj = this.EvaluateToken(leftNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    obj = this.EvaluateFunction2(leftNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    obj = this.EvaluateFunction(leftNode, cell);
                    break;
            }
            object obj2 = null;
            switch (rightNode.Type) {
                case FormulaNodeType.const_1:
                    obj2 = this.EvaluateToken(rightNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    obj2 = this.EvaluateFunction2(rightNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    obj2 = this.EvaluateFunction(rightNode, cell);
                    break;
            }
            if (obj == null) {
                if (obj2 == null) {
                    return true;
                }
                if (obj2 is ErrorType) {
                    return obj2;
                }
                if (obj2 is string && (string)obj2 == "") {
                    return true;
                }
                return false;
            } else {
                if (obj2 == null) {
                    if (obj is ErrorType) {
                        return obj;
                    }
                    if (obj is string && (string)obj == "") {
                        return true;
                    }
                    return false;
                } else {
                    if (cell.IsCalculatedAsArray()) {
                        return ArrayFormulaHelper.ApplyBinaryOperation(this.Workbook, obj, obj2);
                    }
                    if (node.GetTokens()[0] == 97) {
                        return ArrayFormulaHelper.ApplyBinaryOperation(this.Workbook, obj, obj2);
                    }
                    return NumericFunctions.AreEqual(this.Workbook, obj, obj2);
                }
            }
        }

        /// <summary>
        /// Joins two operands as text. Each child is evaluated only for the three listed node
        /// types, and any other type leaves that side empty.
        /// </summary>
        private object EvaluateConcat(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object obj = null;
            switch (leftNode.Type) {
                case FormulaNodeType.const_1:
                    obj = this.EvaluateToken(leftNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    obj = this.EvaluateFunction2(leftNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    obj = this.EvaluateFunction(leftNode, cell);
                    break;
            }
            object obj2 = null;
            switch (rightNode.Type) {
                case FormulaNodeType.const_1:
                    obj2 = this.EvaluateToken(rightNode, cell);
                    break;
                case FormulaNodeType.const_2:
                    obj2 = this.EvaluateFunction2(rightNode, cell);
                    break;
                case FormulaNodeType.const_3:
                    obj2 = this.EvaluateFunction(rightNode, cell);
                    break;
            }
            // A pair of arrays goes to ConcatenateArrays. A left array with a scalar uses
            // ConcatenateWithScalar only when the left child's first token byte is 101 or 123.
            // Otherwise the array falls through to the text conversion below, and a scalar left
            // with an array right is converted as text too.
            if (obj is Array) {
                Array array = (Array)obj;
                if (obj2 is Array) {
                    Array otherArray = (Array)obj2;
                    return ArrayFormulaHelper.ConcatenateArrays(array, otherArray);
                }
                byte b = leftNode.GetTokens()[0];
                if (b == 101 || b == 123) {
                    return ArrayFormulaHelper.ConcatenateWithScalar(array, obj2);
                }
            }
            // Empty operands become "", so "a" joined with an empty operand gives "a". A
            // conversion that yields an ErrorType is returned, with the left side checked before
            // the right.
            if (obj == null) {
                obj = "";
            } else {
                obj = App.Calculation.ValueConverter.ToConcatenationText(obj);
                if (obj is ErrorType) {
                    return obj;
                }
            }
            if (obj2 == null) {
                obj2 = "";
            } else {
                obj2 = App.Calculation.ValueConverter.ToConcatenationText(obj2);
                if (obj2 is ErrorType) {
                    return obj2;
                }
            }
            return obj.ToString() + obj2.ToString();
        }

        /// <summary>
        /// Both children are evaluated before any check, so the right side runs even when the left
        /// side is an error. Empty operands count as 0.0, and errors are returned left first.
        /// </summary>
        private object EvaluateAddition(FormulaNode node, Cell cell) {
            FormulaNode leftNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode rightNode = (FormulaNode)node.GetChildren()[1];
            object obj = this.EvaluateNode(leftNode, cell);
            object obj2 = this.EvaluateNode(rightNode, cell);
            if (obj == null) {
                obj = 0.0;
            }
            if (obj2 == null) {
                obj2 = 0.0;
            }
            if (obj is ErrorType) {
                return obj;
            }
            if (obj2 is ErrorType) {
                return obj2;
            }
            // Only the left operand is tested for an array. An array on the right with a scalar on
            // the left goes to the scalar call below.
            if (obj is Array) {
                return ArrayFormulaHelper.CombineArraysPairwise(this.Workbook, obj, obj2);
            }
            return NumericFunctions.PowerChecked(this.Workbook, obj, obj2);
        }

        /// <summary>
        /// Computes (value - mean) / deviation. An empty value or mean counts as 0.0, but an empty
        /// deviation gives #DIV/0! at once, and so does a deviation of exactly 0. Each operand is
        /// normalised with the 1904 setting, and errors are returned in the order value, mean,
        /// deviation. Example: value 10, mean 4 and deviation 2 give 3.
        /// </summary>
        private object EvaluateStandardize(FormulaNode node, Cell cell) {
            FormulaNode valueNode = (FormulaNode)node.GetChildren()[0];
            FormulaNode meanNode = (FormulaNode)node.GetChildren()[1];
            FormulaNode deviationNode = (FormulaNode)node.GetChildren()[2];
            object obj = this.EvaluateNode(valueNode, cell);
            object obj2 = this.EvaluateNode(meanNode, cell);
            object obj3 = this.EvaluateNode(deviationNode, cell);
            if (obj == null) {
                obj = 0.0;
            }
            if (obj2 == null) {
                obj2 = 0.0;
            }
            if (obj3 == null) {
                return ErrorType.Div;
            }
            obj = App.Calculation.ValueConverter.NormalizeValue(obj, this.Workbook.Settings.Date1904);
            if (obj is ErrorType) {
                return obj;
            }
            obj2 = App.Calculation.ValueConverter.NormalizeValue(obj2, this.Workbook.Settings.Date1904);
            if (obj2 is ErrorType) {
                return obj2;
            }
            obj3 = App.Calculation.ValueConverter.NormalizeValue(obj3, this.Workbook.Settings.Date1904);
            if (obj3 is ErrorType) {
                return obj3;
            }
            // The casts depend on NormalizeValue having returned a double for each operand that is
            // not an error.
            double value = (double)obj;
            double mean = (double)obj2;
            double deviation = (double)obj3;
            if (deviation == 0.0) {
                return ErrorType.Div;
            }
            return (value - mean) / deviation;
        }
    }
}
