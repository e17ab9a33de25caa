/*
 * Supplies column widths and row heights to layout code from a sheet's Cells. Two IColumnLookup
 * classes return per-column values: one searches the column collection on each call, and the other
 * builds a table once, up to maxColumn. Two IColumnWidthProvider classes give widths in pixels,
 * inches and range sums, either straight from the column collection or through a
 * ColumnWidthCalculator2 built at construction. RowHeightProvider sums stored and default row
 * heights over ranges and moves a [row, offset, rest] position array by pixel distances. For that
 * pixel work it uses ScaledRowHeightUnits, whose scale is refreshed from the vertical DPI before
 * each use.
 */
using System;
using Aspose.Cells;

namespace App.Layout
{
    internal class ColumnIndexLookup : IColumnLookup
    {
        ColumnCollection columns;

        internal ColumnIndexLookup(Cells cells) => this.columns = cells.Columns;

        public int GetWidth(int colIndex)
        {
            // IndexOfColumn maps a sheet column index to its position among the stored columns,
            // and a negative result means the column has no entry of its own.
            int columnIndex = columns.IndexOfColumn(colIndex);
            if (columnIndex > -1)
            {
                Column column = columns.GetColumnByIndex(columnIndex);
                // A stored column without a custom width returns -1; an unstored column takes the
                // style index of columns without their own entry.
                if (column.HasCustomWidth())
                    return column.GetStyleIndex();
                else
                    return -1;
            }
            else
                return columns.GetDefaultWidth(colIndex);
        }
    }

    internal class ColumnWidthTable : IColumnLookup
    {
        /// <summary>
        /// First column index served by trailingWidth; when the default column has no custom width
        /// it is maxColumn + 1, so lookups past the table then return -1.
        /// </summary>
        int firstTrailingColumn;
        /// <summary>
        /// Value for columns at or after firstTrailingColumn; it stays -1 unless the collection's
        /// default column has a custom width.
        /// </summary>
        int trailingWidth;
        /// <summary>
        /// Per-column values for indexes 0 to count - 1; stays null when the collection has no
        /// stored columns.
        /// </summary>
        int[] widths;

        internal ColumnWidthTable(Cells cells, int maxColumn)
        {
            trailingWidth = -1;
            ColumnCollection columns = cells.Columns;
            // When the collection's defaultColumn exists and has a custom width, it supplies the
            // value for every column from its Index onward.
            Column trailing = cells.Columns.defaultColumn;
            if (trailing != null && trailing.HasCustomWidth())
            {
                firstTrailingColumn = trailing.Index;
                trailingWidth = trailing.GetStyleIndex();
            }
            else
                firstTrailingColumn = maxColumn + 1;

            int count = columns.Count;
            if (count > 0)
            {
                // The last stored column is taken to have the highest Index, so the table reaches
                // that column, capped at maxColumn. Example: maxColumn 10 and stored columns 2, 5
                // and 20 give count = min(20, 10) + 1 = 11.
                count = Math.Min(columns.GetColumnByIndex(count - 1).Index, maxColumn) + 1;

                widths = new int[count];
                // Prefill step: columns before firstTrailingColumn get 15 and the rest get
                // trailingWidth. The stored columns overwrite these values below.
                for (int i = 0; i < widths.Length; i++)
                    if (i < firstTrailingColumn) widths[i] = 15;
                    else widths[i] = trailingWidth;

                int last = columns.Count - 1;
                // Scans back for the last stored column that fits in the table. With columns 2, 5
                // and 20 and count 11, it stops at position 1, and the increment below makes last
                // = 2, an exclusive bound that covers columns 2 and 5.
                for (; last > -1; last--)
                {
                    Column column = columns.GetColumnByIndex(last);
                    if (column.Index < count)
                    {
                        break;
                    }
                }
                last++;

                // Given that the collection is ordered by Index, every position below last has an
                // Index below count, so the array write stays in range.
                for (int j = 0; j < last; j++)
                {
                    Column column = columns.GetColumnByIndex(j);
                    // A style index of -1 marks no own style, so the prefilled value is kept.
                    if (column.GetStyleIndex() != -1)
                        widths[column.Index] = column.GetStyleIndex();
                }
            }
        }

        /// <summary>
        /// 返回索引为colIndex的列的宽度。
        /// </summary>
        /// <param name="colIndex">列索引。</param>
        /// <returns>列宽度。</returns>
        public int GetWidth(int colIndex)
        {
            // When the table exists, colIndex must not be negative. Past the table, columns from
            // firstTrailingColumn on get trailingWidth and the gap before it gets -1. Example:
            // with only column 2 stored and maxColumn 10, the table has 3 entries and column 5
            // returns -1.
            if (widths != null && colIndex < widths.Length)
                return widths[colIndex];
            else if (colIndex >= firstTrailingColumn)
                return trailingWidth;
            else
                return -1;
        }
    }

    /// <summary>
    /// Computes each answer from the column collection and worksheets at call time, so the DPI used
    /// for inches is read on every call.
    /// </summary>
    internal class ColumnWidthConverter : IColumnWidthProvider
    {
        readonly ColumnCollection columns;
        readonly WorksheetCollection worksheets;
        readonly IUnitConverter pixelConverter;
        readonly IUnitConverter hundredthsConverter;
        internal ColumnWidthConverter(Cells cells)
        {
            this.worksheets = cells.GetWorksheets();
            this.columns = cells.Columns;
            this.pixelConverter = new WorksheetUnitConverter(this.worksheets);
            // The factor of 100 pairs with the division by 100d in GetColumnWidth(startIndex,
            // endIndex), so the integer range sum can be returned with a fractional part.
            this.hundredthsConverter = new HundredthsUnitConverter(100);
        }

        /// <summary>
        /// 获取索引为colIndex的列的宽度(像素)。
        /// </summary>
        /// <param name="colIndex">列的索引。</param>
        /// <returns>列的宽度(像素)。</returns>
        public int GetColumnWidthPixel(int colIndex) => App.Formatting.Tokens.UnitConverter.WidthToPixels(this.columns.GetColumnWidth(colIndex), this.worksheets);

        /// <summary>
        /// 获取索引为colIndex的列的宽度(英寸)。
        /// </summary>
        /// <param name="colIndex">列的索引。</param>
        /// <returns>列的宽度(英寸)。</returns>
        public double GetColumnWidthInch(int colIndex) => (double)App.Formatting.Tokens.UnitConverter.WidthToPixels(this.columns.GetColumnWidth(colIndex), this.worksheets) / this.worksheets.GetDpi();

        /// <summary>
        /// Sums the range through the hundredths converter, then divides by 100d to undo that
        /// scaling.
        /// </summary>
        public double GetColumnWidth(int startIndex, int endIndex) => this.columns.GetColumnWidth(startIndex, endIndex, this.hundredthsConverter) / 100d;

        /// <summary>
        /// Same range sum as above, but converted through the worksheet-based pixel converter.
        /// </summary>
        public int GetColumnWidthPixel(int startIndex, int endIndex) => this.columns.GetColumnWidth(startIndex, endIndex, this.pixelConverter);

        /// <summary>
        /// Uses the same pixel converter as GetColumnWidthPixel(startIndex, endIndex).
        /// </summary>
        public void SetColumnWidths(int[] widths) => this.columns.ApplyWidths(widths, this.pixelConverter);
    }

    /// <summary>
    /// Delegates to a ColumnWidthCalculator2 built once for columns up to maxColumn. The calculator
    /// works in pixels, and other units are derived from its results.
    /// </summary>
    internal class CachedColumnWidthProvider : IColumnWidthProvider
    {
        readonly WorksheetCollection worksheets;
        /// <summary>
        /// DPI is read once in the constructor, so GetColumnWidthInch keeps using this value even
        /// if the worksheets later report a different one.
        /// </summary>
        readonly double dpi;
        readonly ColumnWidthCalculator2 calculator;
        internal CachedColumnWidthProvider(Cells cells, int maxColumn)
        {
            this.worksheets = cells.GetWorksheets();
            this.dpi = this.worksheets.GetDpi();
            this.calculator = new ColumnWidthCalculator2(cells, maxColumn, new WorksheetUnitConverter(this.worksheets));
        }

        /// <summary>
        /// 获取索引为colIndex的列的宽度(像素)。
        /// </summary>
        /// <param name="colIndex">列的索引。</param>
        /// <returns>列的宽度(像素)。</returns>
        public int GetColumnWidthPixel(int colIndex) => this.calculator.GetWidth(colIndex);

        /// <summary>
        /// 获取索引为colIndex的列的宽度(英寸)。
        /// </summary>
        /// <param name="colIndex">列的索引。</param>
        /// <returns>列的宽度(英寸)。</returns>
        public double GetColumnWidthInch(int colIndex) => this.calculator.GetWidth(colIndex) / this.dpi;

        /// <summary>
        /// The calculator sums in pixels, so the range total goes back to width units through
        /// PixelsToWidth.
        /// </summary>
        public double GetColumnWidth(int startIndex, int endIndex) => App.Formatting.Tokens.UnitConverter.PixelsToWidth(this.calculator.GetRangeWidth(startIndex, endIndex), this.worksheets);

        public int GetColumnWidthPixel(int startIndex, int endIndex) => this.calculator.GetRangeWidth(startIndex, endIndex);

        public void SetColumnWidths(int[] widths) => this.calculator.SeekPosition(widths);
    }

    /// <summary>
    /// Keeps two unit objects. pixelUnits serves pixel results and position moves, and UpdateScale
    /// refreshes it before each use. units serves point and inch results, and SetUnitsMode swaps
    /// it.
    /// </summary>
    internal class RowHeightProvider : IRowHeightProvider
    {
        readonly Cells cells;
        readonly RowCollection rows;
        readonly WorksheetCollection worksheets;
        readonly ScaledRowHeightUnits pixelUnits;
        /// <summary>
        /// Not readonly, because SetUnitsMode replaces it with a UnitConverter or a
        /// PixelRowHeightUnits.
        /// </summary>
        IRowHeightUnits units;

        internal RowHeightProvider(Cells cells, RowCollection rows)
        {
            worksheets = cells.GetWorksheet().GetWorksheets();
            this.cells = cells;
            this.rows = rows;
            this.pixelUnits = new ScaledRowHeightUnits(1);
            this.units = new UnitConverter(1);
        }

        public void SetUnitsMode(bool pixels)
        {
            // Switching to pixels happens only from a UnitConverter, and switching back happens
            // only from PixelRowHeightUnits, so repeated calls with the same flag leave units
            // unchanged.
            if (pixels)
            {
                if (!(units is UnitConverter))
                {
                    return;
                }
                this.units = new PixelRowHeightUnits(1);
            }
            else if (units is PixelRowHeightUnits)
                this.units = new UnitConverter(1);
        }

        /// <summary>
        /// Uses 1440 twips per inch. At a vertical DPI of 96 the scale is 96 / 1440 ≈ 0.0667, so a
        /// stored height of 300 becomes 20 pixels, and ToPoints(20) gives 20 / (0.0667 × 20) = 15.
        /// </summary>
        void UpdateScale() => this.pixelUnits.SetScale((double)this.worksheets.GetVerticalDpi() / 1440d);

        /// <summary>
        /// 获取索引为rowIndex的行的高度(像素)。
        /// </summary>
        /// <param name="rowIndex">行的索引。</param>
        /// <returns>行的高度(像素)。</returns>
        public int GetRowHeightPixel(int rowIndex)
        {
            // A stored row uses its own height. A row without an entry uses the sheet default, or
            // 0 when default rows are hidden. UpdateScale runs only on the branches that convert a
            // height.
            int index = rows.IndexOfRow(rowIndex);
            if (index > -1)
            {
                UpdateScale();
                return pixelUnits.ToPixels(Row.GetStoredHeight(rows.rowStore, index));
            }
            else if (cells.IsDefaultRowHidden())
                return 0;
            else
            {
                UpdateScale();
                return pixelUnits.ToPixels(cells.GetDefaultRowHeight());
            }
        }

        /// <summary>
        /// 获取索引为rowIndex的行的高度(磅数)。
        /// </summary>
        /// <param name="rowIndex">行的索引。</param>
        /// <returns>行的高度(磅数)。</returns>
        public double GetRowHeightUnits(int rowIndex)
        {
            // Same branch order as GetRowHeightPixel, but it goes through units, so no UpdateScale
            // is needed.
            int index = rows.IndexOfRow(rowIndex);
            if (index > -1)
                return units.ToPoints(units.ToPixels(Row.GetStoredHeight(rows.rowStore, index)));
            else if (cells.IsDefaultRowHidden())
                return 0;
            else
                return units.ToPoints(units.ToPixels(cells.GetDefaultRowHeight()));
        }

        /// <summary>
        /// 获取索引为rowIndex的行的高度(英寸)。
        /// </summary>
        /// <param name="rowIndex">行的索引。</param>
        /// <returns>行的高度(英寸)。</returns>
        public double GetRowHeightInch(int rowIndex)
        {
            int index = rows.IndexOfRow(rowIndex);
            if (index > -1)
                return units.ToInches(units.ToPixels(Row.GetStoredHeight(rows.rowStore, index)));
            else if (cells.IsDefaultRowHidden())
                return 0;
            else
                return units.ToInches(units.ToPixels(cells.GetDefaultRowHeight()));
        }

        /// <summary>
        /// 获取从startIndex到endIndex行高度的和(像素)。
        /// </summary>
        /// <param name="startIndex">起始行索引。</param>
        /// <param name="endIndex">结束行索引。</param>
        /// <returns>从startIndex到endIndex行高度的和(像素)。</returns>
        public int GetRowHeightPixel(int startIndex, int endIndex)
        {
            // Refresh the scale first, since GetRowHeight converts every height through
            // pixelUnits.
            UpdateScale();
            return GetRowHeight(startIndex, endIndex, pixelUnits);
        }

        /// <summary>
        /// 获取从startIndex到endIndex行高度的和(磅数)。
        /// </summary>
        /// <param name="startIndex">起始行索引。</param>
        /// <param name="endIndex">结束行索引。</param>
        /// <returns>从startIndex到endIndex行高度的和(磅数)。</returns>
        public double GetRangeHeightUnits(int startIndex, int endIndex) => units.ToPoints(GetRowHeight(startIndex, endIndex, units));

        /// <summary>
        /// Moves the [row, offset, rest] triple in position in place, measuring in pixels at the
        /// current vertical DPI.
        /// </summary>
        public void ApplyRowHeights(int[] position)
        {
            UpdateScale();
            this.AdjustPosition(position, pixelUnits);
        }

        /// <summary>
        /// 获取从startIndex到endIndex行高度的和。
        /// </summary>
        /// <param name="startIndex">起始行索引。</param>
        /// <param name="endIndex">结束行索引。</param>
        /// <returns>从startIndex到endIndex行高度的和。</returns>
        int GetRowHeight(int startIndex, int endIndex, IRowHeightUnits converter)
        {
            // Both ends of the range are included. Example: rows 0 to 9, default 20, stored row 3
            // of 40 and row 4 of 10. Row 3 adds a 60 gap plus 40, row 4 adds 10, and the tail rows
            // 5 to 9 add 100, for a total of 210.
            int defaultHeight = (cells.IsDefaultRowHidden()) ? 0 : converter.ToPixels(cells.GetDefaultRowHeight());
            int total = 0;
            RowStore store = cells.GetRowStore();
            ICellEnumerator cursor = store.CreateRangeView(startIndex, endIndex, false);
            if (cursor != null)
            {
                int index;
                while ((index = cursor.MoveNext()) >= 0)
                {
                    // The cursor yields store positions, and FindIndex maps each one back to a
                    // sheet row. Rows must arrive in ascending order, because startIndex moves
                    // past each one to measure the next gap.
                    int rowIndex = store.FindIndex(index);
                    if (rowIndex > startIndex)
                        total += (rowIndex - startIndex) * defaultHeight;

                    total += converter.ToPixels(Row.GetStoredHeight(store, index));
                    startIndex = rowIndex + 1;
                }
            }

            // Adds the default rows after the last stored row, or the whole range when the cursor
            // is null or yields nothing.
            if (startIndex <= endIndex)
                total += (endIndex - startIndex + 1) * defaultHeight;
            return total;
        }

        /// <summary>
        /// position holds [row, offset from that row's top, pixels left below the offset]. A
        /// non-negative position[2] moves down by position[1] + position[2] from the row's top. A
        /// negative one moves up by -position[2] from the current offset.
        /// </summary>
        void AdjustPosition(int[] position, IRowHeightUnits converter)
        {
            int row = position[0];
            if (position[2] < 0)
            {
                // Pixels still to climb above the top of the current row. Example: [5, 30, -10]
                // gives -20, so the move stays in row 5 and is rerun as a downward move of 20 from
                // its top.
                int remaining = -position[2] - position[1];
                if (remaining <= 0)
                {
                    position[2] = -remaining;
                    position[1] = 0;
                    AdjustPosition(position, converter);
                    return;
                }

                RowStore store = cells.GetRowStore();
                row--;
                // Climbing above row 0 clamps to the top: position[0] was 0 and stays 0, with
                // offset 0. The rest is the height of the entry that LowerBound(0) finds, or the
                // default height (0 if hidden) when there is none.
                if (row < 0)
                {
                    position[1] = 0;
                    int firstIndex = store.LowerBound(0);
                    position[2] = ((firstIndex < 0) ? ((cells.IsDefaultRowHidden()) ? 0 : converter.ToPixels(cells.GetDefaultRowHeight())) : converter.ToPixels(Row.GetStoredHeight(store, firstIndex)));
                    return;
                }

                int defaultHeight = (cells.IsDefaultRowHidden()) ? 0 : converter.ToPixels(cells.GetDefaultRowHeight());
                // Consumes stored rows at or above row, first passing any default-height gap
                // between row and each one. The arithmetic expects every row it gets to lie at or
                // above row.
                ICellEnumerator cursor = store.CreateRangeView(-1, row, true);
                if (cursor != null)
                {
                    int index;
                    while ((index = cursor.MoveNext()) >= 0)
                    {
                        int rowIndex = store.FindIndex(index);
                        if (rowIndex < row && defaultHeight > 0)
                        {
                            // The -1 makes an exact multiple stop at the top of a row instead of
                            // entering the row above. Example: 40 pixels over 20-pixel rows from
                            // row 9 gives row 8 at offset 0.
                            int defaultRows = (remaining - 1) / defaultHeight;
                            if (row - defaultRows <= rowIndex)
                            {
                                remaining -= (row - rowIndex) * defaultHeight;
                            }
                            else
                            {
                                remaining -= defaultRows * defaultHeight;
                                position[0] = row - defaultRows;
                                position[1] = defaultHeight - remaining;
                                position[2] = remaining;
                                return;
                            }
                        }
                        int height = converter.ToPixels(Row.GetStoredHeight(store, index));
                        // A stored row shorter than what remains is climbed entirely. Otherwise
                        // the target lies inside it, measured up from its bottom.
                        if (height < remaining)
                        {
                            remaining -= height;
                            row = rowIndex - 1;
                            continue;
                        }
                        position[0] = rowIndex;
                        position[1] = height - remaining;
                        position[2] = remaining;
                        return;
                    }
                }

                // Hidden default rows cannot absorb the rest, so the result is the top of row + 1.
                // That is the last stored row passed, or the starting row if none was passed.
                if (defaultHeight == 0)
                {
                    position[0] = row + 1;
                    position[1] = 0;
                    position[2] = defaultHeight;
                }
                else
                {
                    // Example: from [10, 5, -50] with 20-pixel default rows and no stored rows,
                    // remaining is 45 and row is 9. Then 44 / 20 = 2 rows are passed and 5 is
                    // left, giving [7, 15, 5]. If more rows are needed than exist above, it clamps
                    // to [0, 0, default].
                    int defaultRows = (remaining - 1) / defaultHeight;
                    if (row < defaultRows)
                    {
                        position[0] = 0;
                        position[1] = 0;
                        position[2] = defaultHeight;
                    }
                    else
                    {
                        remaining -= defaultRows * defaultHeight;
                        position[0] = row - defaultRows;
                        position[1] = defaultHeight - remaining;
                        position[2] = remaining;
                    }
                }

                return;
            }

            // Downward case: distance is counted from the top of row position[0].
            int distance = position[1] + position[2];

            int defaultPixels = (cells.IsDefaultRowHidden()) ? 0 : converter.ToPixels(cells.GetDefaultRowHeight());
            RowStore rowStore = cells.GetRowStore();
            // Walks stored rows from row on. Before each one it consumes the default-height gap,
            // and then the stored row itself if that row is shorter than what remains.
            ICellEnumerator forwardCursor = rowStore.CreateRangeView(row, -1, false);
            if (forwardCursor != null)
            {
                int index;
                while ((index = forwardCursor.MoveNext()) >= 0)
                {
                    int rowIndex = rowStore.FindIndex(index);
                    if (rowIndex > row && defaultPixels > 0)
                    {
                        // The -1 keeps an exact boundary in the upper row. Example: distance 40
                        // over 20-pixel rows passes 1 row and leaves 20, giving [row + 1, 20, 0]
                        // rather than the top of the next row.
                        int defaultRows = (distance - 1) / defaultPixels;
                        if (row + defaultRows >= rowIndex)
                        {
                            distance -= (rowIndex - row) * defaultPixels;
                        }
                        else
                        {
                            distance -= defaultRows * defaultPixels;
                            position[0] = row + defaultRows;
                            position[1] = distance;
                            position[2] = defaultPixels - distance;
                            return;
                        }
                    }
                    int height = converter.ToPixels(Row.GetStoredHeight(rowStore, index));
                    if (height < distance)
                    {
                        distance -= height;
                        row = rowIndex + 1;
                        continue;
                    }
                    position[0] = rowIndex;
                    position[1] = distance;
                    position[2] = height - distance;
                    return;
                }
            }

            // Hidden default rows cannot absorb the leftover distance. position[0] steps back one
            // row (not below 0), the leftover goes into position[1], and its negation goes into
            // position[2], which makes the next call take the upward branch.
            if (defaultPixels == 0)
            {
                position[0] = ((row < 1) ? 0 : (row - 1));
                position[1] = distance;
                position[2] = -distance;
            }
            else
            {
                // Example: from row 0 with distance 50 and 20-pixel rows, 49 / 20 = 2 rows are
                // passed and 10 is left, giving [2, 10, 10].
                int defaultRows = (distance - 1) / defaultPixels;
                distance -= defaultRows * defaultPixels;
                position[0] = row + defaultRows;
                position[1] = distance;
                position[2] = defaultPixels - distance;
            }
        }
    }

    internal class ScaledRowHeightUnits : IRowHeightUnits
    {
        double scale;
        double pointsScale;
        double inchesScale;
        /// <summary>
        /// The constructor sets only scale. pointsScale and inchesScale are set only by SetScale,
        /// so SetScale must run before ToPoints or ToInches.
        /// </summary>
        internal ScaledRowHeightUnits(double scale) => this.scale = scale;

        public void SetScale(double scale)
        {
            this.scale = scale;
            this.pointsScale = scale * 20;
            this.inchesScale = scale * 1440;
        }

        /// <summary>
        /// The cast truncates toward zero, dropping fractional pixels.
        /// </summary>
        public int ToPixels(int value) => (int)(value * this.scale);

        /// <summary>
        /// ToUnits and ToTwips return their input unchanged.
        /// </summary>
        public int ToUnits(int value) => value;

        public double ToPoints(int value) => (double)value / this.pointsScale;

        public double ToInches(int value) => (double)value / this.inchesScale;

        public int ToTwips(int value) => value;
    }
}
