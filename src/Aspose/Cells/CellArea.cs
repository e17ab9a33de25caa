/*
 * CellArea describes a rectangle of cells by zero-based, inclusive start and end rows and columns.
 * It supports ordering, overlap and containment tests, A1-style reference text through
 * CellsHelper, and building areas from indexes, cell names or a reference string. TryParseRange is
 * the forgiving parser. It widens whole-row or whole-column references to the full bounds 1048575
 * and 16383 and swaps reversed bounds. The other factories store their inputs exactly as given.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;
using Aspose.Cells;
using App.Formatting.Tokens;
namespace Aspose.Cells
{
    [ComVisible(true)]
    public struct CellArea : IComparable
    {
        public int StartRow;
        public int EndRow;
        public int StartColumn;
        public int EndColumn;
        /// <summary>
        /// Sorts by StartRow and then StartColumn only. Two areas with the same top-left corner but
        /// different sizes compare as 0. Passing a non-CellArea throws on the cast, and passing
        /// null throws when null is unboxed.
        /// </summary>
        public int CompareTo(Object obj)
        {
            CellArea cellArea = (CellArea)obj;
            if (StartRow > cellArea.StartRow) return 1;
            if (StartRow < cellArea.StartRow) return -1;
            if (StartColumn > cellArea.StartColumn) return 1;
            if (StartColumn < cellArea.StartColumn) return -1;
            return 0;
        }
        /// <summary>
        /// The bracketed part lists StartRow, StartColumn, EndRow, EndColumn, which differs from
        /// the field order. For example, rows 0 to 2 and columns 0 to 1 end in "[0,0,2,1]".
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Aspose.Cells.CellArea(");
            stringBuilder.Append(CellsHelper.CellIndexToName(StartRow, StartColumn));
            stringBuilder.Append(":");
            stringBuilder.Append(CellsHelper.CellIndexToName(EndRow, EndColumn));
            stringBuilder.Append(")");
            stringBuilder.Append("[");
            stringBuilder.Append(StartRow);
            stringBuilder.Append(",");
            stringBuilder.Append(StartColumn);
            stringBuilder.Append(",");
            stringBuilder.Append(EndRow);
            stringBuilder.Append(",");
            stringBuilder.Append(EndColumn);
            stringBuilder.Append("]");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Bounds are inclusive, so touching counts as overlap: rows 0 to 2 and rows 2 to 5
        /// intersect when their columns also meet.
        /// </summary>
        internal bool IsIntersect(CellArea other)
        {
            if (EndRow >= other.StartRow && StartRow <= other.EndRow && EndColumn >= other.StartColumn && StartColumn <= other.EndColumn) return true;
            return false;
        }

        /// <summary>
        /// Describes this area relative to other. Contains means this encloses other, Inside means
        /// other encloses this, and Equal means both match exactly. After the same overlap test as
        /// IsIntersect, the branches split on how the start rows compare. A start row below other's
        /// can only give Contains or Intersect, and a start row after other's can only give Inside
        /// or Intersect.
        /// </summary>
        internal AreaRelation GetRelation(CellArea other)
        {
            if (EndRow >= other.StartRow && StartRow <= other.EndRow && EndColumn >= other.StartColumn && StartColumn <= other.EndColumn)
            {
                if (StartRow < other.StartRow)
                {
                    if (EndRow >= other.EndRow && StartColumn <= other.StartColumn && EndColumn >= other.EndColumn) return AreaRelation.Contains;
                    return AreaRelation.Intersect;
                }
                if (StartRow == other.StartRow)
                {
                    if (EndRow < other.EndRow)
                    {
                        if (StartColumn >= other.StartColumn && EndColumn <= other.EndColumn) return AreaRelation.Inside;
                        return AreaRelation.Intersect;
                    }
                    if (EndRow == other.EndRow)
                    {
                        // With identical row spans, the columns alone decide the result.
                        if (StartColumn < other.StartColumn)
                        {
                            if (EndColumn >= other.EndColumn) return AreaRelation.Contains;
                            return AreaRelation.Intersect;
                        }
                        if (StartColumn == other.StartColumn)
                        {
                            if (EndColumn < other.EndColumn) return AreaRelation.Inside;
                            if (EndColumn == other.EndColumn) return AreaRelation.Equal;
                            return AreaRelation.Contains;
                        }
                        // Here StartColumn is greater than other.StartColumn, so this can only sit
                        // inside other.
                        if (EndColumn <= other.EndColumn) return AreaRelation.Inside;
                        return AreaRelation.Intersect;
                    }
                    // Same start row but a longer row span, so this can only contain other.
                    if (StartColumn <= other.StartColumn && EndColumn >= other.EndColumn) return AreaRelation.Contains;
                    return AreaRelation.Intersect;
                }
                // For example, rows 1 to 3 and columns 1 to 3 against rows 0 to 5 and columns 0 to
                // 5: the start row 1 is after 0 and every bound lies within, so the result is
                // Inside.
                if (EndRow <= other.EndRow && StartColumn >= other.StartColumn && EndColumn <= other.EndColumn) return AreaRelation.Inside;
                return AreaRelation.Intersect;
            }
            return AreaRelation.None;
        }

        internal bool IsSingleCell()
        {
            if (StartRow == EndRow) return StartColumn == EndColumn;
            return false;
        }

        internal bool IsSingleRow()
        {
            return StartRow == EndRow;
        }

        internal bool IsSingleColumn()
        {
            return StartColumn == EndColumn;
        }

        /// <summary>
        /// Inclusive on all four edges.
        /// </summary>
        internal bool Contains(int row, int column)
        {
            if (row >= StartRow && row <= EndRow && column >= StartColumn) return column <= EndColumn;
            return false;
        }

        /// <summary>
        /// Inclusive count: rows 2 to 4 give 3. Reversed bounds are not checked and give a value of
        /// zero or less.
        /// </summary>
        internal int Height
        {
            get
            {
                return EndRow - StartRow + 1;
            }
        }

        internal int Width
        {
            get
            {
                return EndColumn - StartColumn + 1;
            }
        }

        /// <summary>
        /// Picks a form in a fixed order: single cell, then whole columns (StartRow 0 and EndRow at
        /// or past maxRow), then whole rows, then a full range. An area covering the whole sheet
        /// therefore takes the column form. absolute adds "$" before each column and row part. For
        /// example, rows 0 to maxRow and columns 1 to 2 give "$B:$C", and full-width rows 4 to 6 in
        /// relative form give "5:7".
        /// </summary>
        internal string FormatReference(int maxRow, int maxColumn, bool absolute)
        {
            if (absolute)
            {
                StringBuilder stringBuilder = new StringBuilder();
                if (StartRow == EndRow && StartColumn == EndColumn)
                {
                    stringBuilder.Append("$");
                    stringBuilder.Append(CellsHelper.ColumnIndexToName(StartColumn));
                    stringBuilder.Append("$");
                    stringBuilder.Append(StartRow + 1);
                }
                else if (StartRow == 0 && EndRow >= maxRow)
                {
                    stringBuilder.Append("$");
                    stringBuilder.Append(CellsHelper.ColumnIndexToName(StartColumn));
                    stringBuilder.Append(":$");
                    stringBuilder.Append(CellsHelper.ColumnIndexToName(EndColumn));
                }
                else if (StartColumn == 0 && EndColumn >= maxColumn)
                {
                    stringBuilder.Append("$");
                    stringBuilder.Append(StartRow + 1);
                    stringBuilder.Append(":$");
                    stringBuilder.Append(EndRow + 1);
                }
                else
                {
                    stringBuilder.Append("$");
                    stringBuilder.Append(CellsHelper.ColumnIndexToName(StartColumn));
                    stringBuilder.Append("$");
                    stringBuilder.Append(StartRow + 1);
                    stringBuilder.Append(":");
                    stringBuilder.Append("$");
                    stringBuilder.Append(CellsHelper.ColumnIndexToName(EndColumn));
                    stringBuilder.Append("$");
                    stringBuilder.Append(EndRow + 1);
                }
                return stringBuilder.ToString();
            }
            if (StartRow == EndRow && StartColumn == EndColumn) return CellsHelper.CellIndexToName(StartRow, StartColumn);
            if (StartRow == 0 && EndRow >= maxRow) return CellsHelper.ColumnIndexToName(StartColumn) + ":" + CellsHelper.ColumnIndexToName(EndColumn);
            if (StartColumn == 0 && EndColumn >= maxColumn) return (StartRow + 1) + ":" + (EndRow + 1);
            return CellsHelper.CellIndexToName(StartRow, StartColumn) + ":" + CellsHelper.CellIndexToName(EndRow, EndColumn);
        }

        /// <summary>
        /// Uses the same test as the whole-row branch of FormatReference.
        /// </summary>
        internal bool IsFullRow(int maxColumn)
        {
            if (StartColumn == 0) return EndColumn >= maxColumn;
            return false;
        }

        /// <summary>
        /// Uses the same test as the whole-column branch of FormatReference.
        /// </summary>
        internal bool IsFullColumn(int maxRow)
        {
            if (StartRow == 0) return EndRow >= maxRow;
            return false;
        }

        /// <summary>
        /// Copies the four bounds field by field into a new value.
        /// </summary>
        internal static CellArea CreateCellArea(CellArea source)
        {
            CellArea result = new CellArea();
            result.StartRow = source.StartRow;
            result.StartColumn = source.StartColumn;
            result.EndRow = source.EndRow;
            result.EndColumn = source.EndColumn;
            return result;
        }
        /// <summary>
        /// Does not check or reorder the bounds, so a start after the end is stored as given.
        /// </summary>
        public static CellArea CreateCellArea(int startRow, int startColumn, int endRow, int endColumn)
        {
            CellArea result = new CellArea();
            result.StartRow = startRow;
            result.StartColumn = startColumn;
            result.EndRow = endRow;
            result.EndColumn = endColumn;
            return result;
        }
        /// <summary>
        /// Strips "$" so that absolute names are accepted. Unlike TryParseRange, it does not swap
        /// an end cell that comes before the start.
        /// </summary>
        public static CellArea CreateCellArea(string startCellName, string endCellName)
        {
            startCellName = startCellName.Replace("$", "");
            endCellName = endCellName.Replace("$", "");
            CellArea result;
            result = default(CellArea);
            int row, column;
            CellsHelper.CellNameToIndex(startCellName, out row, out column);
            result.StartRow = row;
            result.StartColumn = column;
            CellsHelper.CellNameToIndex(endCellName, out row, out column);
            result.EndRow = row;
            result.EndColumn = column;
            return result;
        }

        /// <summary>
        /// Returns a boxed CellArea on success. On a parse failure it returns null, or a boxed
        /// default CellArea when defaultOnFailure is true. A null or empty reference returns null
        /// whatever the flag.
        /// </summary>
        internal static Object TryParseRange(string reference, bool defaultOnFailure)
        {
            if (reference != null && reference != "")
            {
                char[] chars = reference.ToCharArray();
                CellArea result;
                result = default(CellArea);
                Object failure = null;
                if (defaultOnFailure) failure = result;
                int colonIndex = reference.IndexOf(':');
                if (colonIndex == -1)
                {
                    // Without a colon, the text is read as one cell, and start and end both take
                    // its row and column.
                    int[] indexes = CellsHelper.ParseCellReference(chars, 0, chars.Length - 1, false, 1048575, 16383);
                    if (indexes == null) return failure;
                    result.StartColumn = (result.EndColumn = indexes[1]);
                    result.StartRow = (result.EndRow = indexes[0]);
                }
                else
                {
                    // Each side of the colon is parsed separately over inclusive character spans,
                    // stopping before and resuming after the colon.
                    int[] bounds = CellsHelper.ParseCellReference(chars, 0, colonIndex - 1, true, 1048575, 16383);
                    if (bounds == null) return failure;
                    result.StartColumn = bounds[1];
                    result.StartRow = bounds[0];
                    bounds = CellsHelper.ParseCellReference(chars, colonIndex + 1, chars.Length - 1, true, 1048575, 16383);
                    if (bounds == null) return failure;
                    result.EndColumn = bounds[1];
                    result.EndRow = bounds[0];
                    // A -1 column on both sides widens the columns to 0 through 16383. A -1 on
                    // only one side is a failure, and rows follow the same rule below.
                    if (result.StartColumn == -1)
                    {
                        if (result.EndColumn != -1) return failure;
                        result.StartColumn = 0;
                        result.EndColumn = 16383;
                    }
                    else if (result.EndColumn == -1) return failure;
                    if (result.StartRow == -1)
                    {
                        if (result.EndRow != -1) return failure;
                        result.StartRow = 0;
                        result.EndRow = 1048575;
                    }
                    else if (result.EndRow == -1) return failure;
                    // Reversed bounds are swapped so that start never exceeds end: start column 5
                    // and end column 2 become 2 and 5.
                    if (result.StartColumn > result.EndColumn)
                    {
                        int startColumn = result.StartColumn;
                        result.StartColumn = result.EndColumn;
                        result.EndColumn = startColumn;
                    }
                    if (result.StartRow > result.EndRow)
                    {
                        int startRow2 = result.StartRow;
                        result.StartRow = result.EndRow;
                        result.EndRow = startRow2;
                    }
                }
                return result;
            }
            return null;
        }
    }
}
