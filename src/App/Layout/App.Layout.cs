/*
 * Declares the layout contracts for walking sheet data: enumeration modes and cell value types,
 * plus interfaces for row and cell cursors, row and column size lookups, unit conversion and index
 * math. An IRowAccessor hands out records, rows and cells by index and builds an IRowEnumerator
 * over a row range. Callers can then narrow that range with SetBounds or jump with MoveTo. No
 * member here keeps state or runs logic.
 */
namespace App.Layout {
    /// <summary>
    /// None is 0 and the cached modes sit at 16, 17 and 19: 16 plus LoadAll (1), plus LoadAll
    /// and SkipEmpty (3).
    /// </summary>
    internal enum EnumerationMode {
        /// <summary>
        /// The enum has no Flags attribute, so an unnamed union such as Cached with SkipEmpty (18)
        /// still works in bitwise tests but prints as the number.
        /// </summary>
        None, LoadAll = 1, SkipEmpty = 2, Cached = 16, CachedLoadAll = 17, CachedLoadAllSkipEmpty = 19
    }
    internal enum GridDirection {
        Item0, Item1, Item2
    }
    /// <summary>
    /// The type of a stored cell value: 0 blank, 1 double, 2 bool, 3 error code, 4 shared string,
    /// 5 formula, 6 packed number (CompactNumber). Callers name the members three ways.
    /// </summary>
    internal enum CellValueType2 {
        /// <summary>
        /// Because the three naming sets alias the same values 0 to 6, Number, Item1 and const_1
        /// compare equal, and a switch may use only one label per value.
        /// </summary>
        Item0, Item1, Item2, Item3, Item4, Item5, Item6,
        const_0 = 0, const_1, const_2, const_3, const_4, const_5, const_6,
        Blank = 0, Number, Boolean, Error, String, Formula, Integer,
        /// <summary>
        /// Numeric is one more alias of 1, while SharedString and Text2 are further aliases of
        /// String at 4.
        /// </summary>
        Numeric = 1, SharedString = 4, Text2 = 4
    }
    internal interface IIndexMath {
        // Methods
        int GetOffset(int value);
        int GetSpan(int first, int second);
        int GetRange(int first, int second, int third);
        int GetDelta(int first, int second);
        int GetMask(int value, bool flag);
    }
    /// <summary>
    /// Adds row-number, row and record access to the standard IEnumerator. The SpecialName
    /// attribute marks these current-item methods as special-named members for tools.
    /// </summary>
    internal interface IRowEnumerator : System.Collections.IEnumerator {
        // Methods
        [System.Runtime.CompilerServices.SpecialName]
        int CurrentRowNumber();
        [System.Runtime.CompilerServices.SpecialName]
        Aspose.Cells.Row CurrentRow();
        [System.Runtime.CompilerServices.SpecialName]
        RowData CurrentRecord();
        void Resync();
        [System.Runtime.CompilerServices.SpecialName]
        bool HasCurrent();
        void SetBounds(int first, int last);
        void MoveTo(int index);
    }
    internal interface IColumnLookup {
        // Methods
        int GetWidth(int index);
    }
    internal interface IVisibilityCheck {
        // Methods
        bool IsHidden(int index);
        [System.Runtime.CompilerServices.SpecialName]
        int GetVisibleCount();
    }
    internal interface IFormulaEvaluator {
        // Methods
        bool Matches(RowData record, int index);
    }
    internal interface IReservedNameCheck {
        // Methods
        bool IsReserved(string name);
    }
    /// <summary>
    /// This interface does not extend IEnumerator, and its MoveNext returns an int instead of the
    /// bool of the standard interface.
    /// </summary>
    internal interface ICellEnumerator {
        int MoveNext();
        void SeekTo(int position);
        void Reset();
        void SetBounds(int first, int last);
    }
    internal interface IRecordCellCursor : System.Collections.IEnumerator {
        // Methods
        [System.Runtime.CompilerServices.SpecialName]
        RowData CurrentRecord();
        [System.Runtime.CompilerServices.SpecialName]
        CellValue CurrentCell();
    }
    /// <summary>
    /// Pixel widths come back as int and inch or unit widths as double; the two-argument overloads
    /// take two column values.
    /// </summary>
    internal interface IColumnWidthProvider {
        // Methods
        int GetColumnWidthPixel(int column);
        double GetColumnWidthInch(int column);
        double GetColumnWidth(int first, int second);
        int GetColumnWidthPixel(int first, int second);
        void SetColumnWidths(int[] widths);
    }
    internal interface IUnitConverter {
        // Methods
        int ToRowIndex(double value);
    }
    internal interface IRowHeightUnits {
        // Methods
        [System.Runtime.CompilerServices.SpecialName]
        void SetScale(double scale);
        int ToPixels(int value);
        int ToUnits(int value);
        double ToPoints(int value);
        double ToInches(int value);
        int ToTwips(int value);
    }
    internal interface IIndexMetrics {
        // Methods
        int GetRowIndex(int index);
        int GetCellIndex(int first, int second);
        void LoadRowIndexes(int[] values);
    }
    /// <summary>
    /// Follows the same split as IColumnWidthProvider: int for pixels, double for units and inches,
    /// and two-argument overloads taking two row values.
    /// </summary>
    internal interface IRowHeightProvider {
        // Methods
        int GetRowHeightPixel(int row);
        double GetRowHeightUnits(int row);
        double GetRowHeightInch(int row);
        int GetRowHeightPixel(int first, int second);
        double GetRangeHeightUnits(int first, int second);
        void ApplyRowHeights(int[] heights);
    }
    /// <summary>
    /// MaxDataColumn is a method marked SpecialName while MaxDataRow is a property, so callers
    /// reach them with different syntax.
    /// </summary>
    internal interface IRowAccessor {
        // Methods
        [System.Runtime.CompilerServices.SpecialName]
        int MaxDataColumn();
        // Properties
        int MaxDataRow {
            get;
        }
        RowData GetRecord(int row);
        Aspose.Cells.Row GetRow(int row);
        Aspose.Cells.Cell GetCell(int row, int column);
        CellValue GetCellAt(int index, CellValue cell, int position);
        IRowEnumerator GetRowEnumerator(int first, int last, bool flag);
    }
}
