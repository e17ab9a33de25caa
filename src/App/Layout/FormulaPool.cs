/*
 * Indexes which formulas of one worksheet read which cells and rectangular ranges, so that a
 * change at a cell can find the formulas that depend on it. A formula records each reference
 * through RegisterCell or RegisterRange. The reference is stored in the pool of the sheet that
 * holds the referenced cell, under a key built from this sheet's index and the formula index. The
 * formula's slot remembers what was added, so ReleaseFormula can undo it. Exact cells live in a
 * row-sorted RowMap of column-sorted ColumnMaps, and ranges live in a RangeMap bucketed by first
 * row; CollectDependents and MarkDirty look a cell up in both maps and pass each formula key to a
 * visitor.
 */
namespace App.Layout {
    using System;
    using System.Collections;
    using Aspose.Cells;
    using App.Formatting.Tokens;
    using ArrayCollections;

    /// <summary>
    /// Pools reach each other through each worksheet's Cells.formulas.Listener. A pool's rowMap and
    /// rangeMap can therefore hold keys of formulas from any sheet, while its slots hold only
    /// references made by formulas of its own list.
    /// </summary>
    internal class FormulaPool {
        /// <summary>
        /// Supplies the owning worksheet and the formula array whose length sizes the slots.
        /// </summary>
        private CellFormulaList formulaList;
        /// <summary>
        /// One slot per formula index. A slot stays null until the formula registers its first
        /// reference and is reset to null by ReleaseFormula.
        /// </summary>
        private FormulaSlot[] slots;
        /// <summary>
        /// Exact single-cell references into this worksheet, organised by row and then column, with
        /// each cell listing the keys of the formulas that read it.
        /// </summary>
        private RowMap rowMap;
        /// <summary>
        /// Rectangular references into this worksheet, grouped by first row. One RangeEntry is
        /// shared by every formula that names the same rectangle.
        /// </summary>
        private RangeMap rangeMap;

        /// <summary>
        /// Slots start sized to the current formula count; EnsureSlot grows the array later if the
        /// list gets longer.
        /// </summary>
        internal FormulaPool(CellFormulaList list) {
            this.formulaList = list;
            this.slots = new FormulaSlot[list.Formulas.Length];
            this.rowMap = new RowMap();
            this.rangeMap = new RangeMap();
        }

        /// <summary>
        /// Records that formula formulaIndex of this sheet reads cell (row, column) on sheet
        /// sheetIndex. The key goes into the RowMap of the sheet holding the cell, because lookups
        /// start from the changed cell. The slot keeps the encoded cell so the entry can be removed
        /// later. Nothing is registered when EnsureSlot reports a closed slot.
        /// </summary>
        internal void RegisterCell(int formulaIndex, int sheetIndex, int row, int column) {
            if (!this.EnsureSlot(formulaIndex)) {
                return;
            }
            // Both branches build the key from this sheet's index; in this first branch sheetIndex
            // already equals it.
            if (sheetIndex == this.formulaList.worksheet.Index) {
                this.rowMap.Add(row, column, CellFormula.MakeKey(sheetIndex, formulaIndex));
            }
            else {
                // The cell lies on another sheet, so the key goes into that sheet's pool, reached
                // through its Listener.
                this.formulaList.worksheet.GetWorksheets()[sheetIndex].Cells.formulas.Listener.rowMap.Add(row, column, CellFormula.MakeKey(this.formulaList.worksheet.Index, formulaIndex));
            }
            // AddCellRef keeps the slot's list unique, and ColumnMap.Add ignores a key already
            // stored for the cell, so registering the same cell twice changes neither.
            this.slots[formulaIndex].AddCellRef(Cell.ToCellKey(sheetIndex, row, column));
        }

        /// <summary>
        /// Range counterpart of RegisterCell. GetOrAdd returns the RangeEntry for the rectangle,
        /// either new or shared. The slot stores that entry together with the sheet index and first
        /// row, which are exactly what Release needs to find the entry's bucket and drop it once
        /// empty.
        /// </summary>
        internal void RegisterRange(int formulaIndex, int sheetIndex, int firstRow, int firstColumn, int lastRow, int lastColumn) {
            if (!this.EnsureSlot(formulaIndex)) {
                return;
            }
            RangeEntry range;
            if (sheetIndex == this.formulaList.worksheet.Index) {
                // Columns are narrowed to short because RangeMap and RangeEntry store them as
                // 16-bit values.
                range = this.rangeMap.GetOrAdd(firstRow, (short) firstColumn, lastRow, (short) lastColumn, CellFormula.MakeKey(sheetIndex, formulaIndex));
            }
            else {
                range = this.formulaList.worksheet.GetWorksheets()[sheetIndex].Cells.formulas.Listener.rangeMap.GetOrAdd(firstRow, (short) firstColumn, lastRow, (short) lastColumn, CellFormula.MakeKey(this.formulaList.worksheet.Index, formulaIndex));
            }
            this.slots[formulaIndex].AddRange(sheetIndex, firstRow, range);
        }

        /// <summary>
        /// Undoes every registration of one formula. The bound and null checks make a repeated
        /// call, or a call for a formula that never registered, do nothing. Nulling the slot
        /// afterwards lets the formula register again through a fresh OpenFormulaSlot.
        /// </summary>
        internal void ReleaseFormula(CellFormula formula) {
            if ((formula.Index < this.slots.Length) && (this.slots[formula.Index] != null)) {
                this.slots[formula.Index].Release(this, formula);
                this.slots[formula.Index] = null;
            }
        }

        /// <summary>
        /// Returns the Cell objects whose formulas read cell (row, column) of this sheet, either
        /// directly or through a covering range. Formulas from any sheet can be returned, since
        /// their keys were stored here by their own pools.
        /// </summary>
        internal ArrayList CollectDependents(int row, int column) {
            DependentCollector collector = new DependentCollector(this.formulaList.worksheet.GetWorksheets());
            ColumnMap columns = this.rowMap.Find(row);
            if (columns != null) {
                columns.Visit(column, collector);
            }
            // Guard before the range scan, which walks the buckets linearly.
            if (this.rangeMap.Count > 0) {
                this.rangeMap.Visit(row, (short) column, collector);
            }
            return collector.GetCollected();
        }

        /// <summary>
        /// Propagates a change at (row, column). Every dependent formula whose type is 2 is
        /// switched to 0, and the change is then pushed from that formula's own cell through its
        /// sheet's pool, so dependents of dependents are reached. Switching before recursing ends
        /// the walk on cycles, because a formula already switched no longer passes the type check.
        /// </summary>
        internal void MarkDirty(int row, int column) {
            IFormulaVisitor marker = new DirtyMarker(this.formulaList.worksheet.GetWorksheets());
            ColumnMap columns = this.rowMap.Find(row);
            if (columns != null) {
                columns.Visit(column, marker);
            }
            if (this.rangeMap.Count > 0) {
                this.rangeMap.Visit(row, (short) column, marker);
            }
        }

        /// <summary>
        /// Returns whether the formula may still add references. A missing slot is created open. An
        /// existing slot answers through IsOpen, which is false for the base FormulaSlot, so its
        /// registrations are skipped rather than reaching the throwing Add methods.
        /// </summary>
        private bool EnsureSlot(int formulaIndex) {
            if (formulaIndex < this.slots.Length) {
                if (this.slots[formulaIndex] == null) {
                    this.slots[formulaIndex] = new OpenFormulaSlot();
                    return true;
                }
                return this.slots[formulaIndex].IsOpen();
            }
            // An index past the end means the formula list has grown since construction. Slots are
            // resized to the list's current length, and existing slots keep their indexes.
            FormulaSlot[] destinationArray = new FormulaSlot[this.formulaList.Formulas.Length];
            Array.Copy(this.slots, 0, destinationArray, 0, this.slots.Length);
            this.slots = destinationArray;
            this.slots[formulaIndex] = new OpenFormulaSlot();
            return true;
        }

        /// <summary>
        /// Base slot: holds the references a formula added and undoes them in Release. Its cellRefs
        /// and rangeRefs are read in full, with no separate count. Its Add methods throw, so only
        /// OpenFormulaSlot accepts new references.
        /// </summary>
        private class FormulaSlot {
            /// <summary>
            /// Encoded cell keys from Cell.ToCellKey, each decodable to a sheet, row and column.
            /// </summary>
            internal long[] cellRefs;
            internal RangeDependency[] rangeRefs;

            /// <summary>
            /// Removes this formula's key from every map it was added to, decoding each cell key to
            /// find the pool of the cell's sheet. A RangeEntry is shared, so only the key is
            /// removed from it. RemoveFormula reports true once no formula is left, and only then
            /// is the entry dropped from its sheet's RangeMap.
            /// </summary>
            public virtual void Release(FormulaPool pool, CellFormula formula) {
                int index = pool.formulaList.worksheet.Index;
                WorksheetCollection sheets = pool.formulaList.worksheet.GetWorksheets();
                // Rebuilds the same key that RegisterCell and RegisterRange stored.
                long key = CellFormula.MakeKey(index, formula.Index);
                if (this.cellRefs != null) {
                    // The base slot has no count, so every element of cellRefs is treated as a
                    // reference.
                    for (int i = this.cellRefs.Length - 1; i > -1; i += -1) {
                        long cellIndex = this.cellRefs[i];
                        int sheetIndex = Cell.SheetIndexOfKey(cellIndex);
                        if (index == sheetIndex) {
                            pool.rowMap.Remove(Cell.RowOfKey(cellIndex), Cell.ColumnOfKey(cellIndex), key);
                        }
                        else {
                            sheets[sheetIndex].Cells.formulas.Listener.rowMap.Remove(Cell.RowOfKey(cellIndex), Cell.ColumnOfKey(cellIndex), key);
                        }
                    }
                }
                if (this.rangeRefs != null) {
                    for (int j = 0; j < this.rangeRefs.Length; j += 1) {
                        RangeDependency dependency = this.rangeRefs[j];
                        if (dependency.range.RemoveFormula(key)) {
                            // dependency.row holds the sheet index and dependency.firstColumn the
                            // first row, as set by the RangeDependency constructor.
                            sheets[dependency.row].Cells.formulas.Listener.rangeMap.RemoveRange(dependency.firstColumn, dependency.range);
                        }
                    }
                }
            }

            public virtual bool IsOpen() {
                return false;
            }

            public virtual void AddCellRef(long cellRef) {
                throw new CellsException(ExceptionType.Formula, "Invalid logic for formula pool, the formula pool has been built.");
            }

            public virtual void AddRange(int sheetIndex, int row, RangeEntry range) {
                throw new CellsException(ExceptionType.Formula, "Invalid logic for formula pool, the formula pool has been built.");
            }
        }

        /// <summary>
        /// Slot used while a formula is collecting references. The arrays may be longer than the
        /// data, so cellCount and rangeCount mark the used prefix. cellRefs is kept sorted and
        /// unique; rangeRefs is kept in insertion order.
        /// </summary>
        private class OpenFormulaSlot : FormulaSlot {
            private int cellCount;
            private int rangeCount;

            /// <summary>
            /// Same removals as the base Release, limited to the used prefix of each array, so
            /// stale places beyond the counts are never read.
            /// </summary>
            public override void Release(FormulaPool pool, CellFormula formula) {
                int index = pool.formulaList.worksheet.Index;
                WorksheetCollection sheets = pool.formulaList.worksheet.GetWorksheets();
                long key = CellFormula.MakeKey(index, formula.Index);
                if (this.cellCount > 0) {
                    for (int i = this.cellCount - 1; i > -1; i += -1) {
                        long cellIndex = this.cellRefs[i];
                        int sheetIndex = Cell.SheetIndexOfKey(cellIndex);
                        if (index == sheetIndex) {
                            pool.rowMap.Remove(Cell.RowOfKey(cellIndex), Cell.ColumnOfKey(cellIndex), key);
                        }
                        else {
                            sheets[sheetIndex].Cells.formulas.Listener.rowMap.Remove(Cell.RowOfKey(cellIndex), Cell.ColumnOfKey(cellIndex), key);
                        }
                    }
                }
                if (this.rangeCount > 0) {
                    for (int j = this.rangeCount - 1; j > -1; j += -1) {
                        RangeDependency dependency = this.rangeRefs[j];
                        if (dependency.range.RemoveFormula(key)) {
                            sheets[dependency.row].Cells.formulas.Listener.rangeMap.RemoveRange(dependency.firstColumn, dependency.range);
                        }
                    }
                }
            }

            public override bool IsOpen() {
                return true;
            }

            /// <summary>
            /// Inserts into the sorted, duplicate-free cellRefs, doubling capacity when full.
            /// Example: cellRefs is [5, 9] with count 2 and 7 is added. BinarySearch returns -2, so
            /// the insertion point is 1. The array is full, so a length-4 array gets 5 at 0 and 9
            /// at 2, then 7 at 1, giving [5, 7, 9] with count 3.
            /// </summary>
            public override void AddCellRef(long cellRef) {
                switch (this.cellCount) {
                    default: {
                        // A non-negative result means the key is already present, so nothing is
                        // added.
                        int index = Array.BinarySearch(this.cellRefs, 0, this.cellCount, cellRef);
                        if (index <= -1) {
                            index = -index - 1;
                            if (this.cellCount == this.cellRefs.Length) {
                                long[] destinationArray = new long[this.cellCount << 1];
                                if (index > 0) {
                                    Array.Copy(this.cellRefs, 0, destinationArray, 0, index);
                                }
                                if (index < this.cellCount) {
                                    Array.Copy(this.cellRefs, index, destinationArray, index + 1, this.cellCount - index);
                                }
                                this.cellRefs = destinationArray;
                            }
                            else if (index < this.cellCount) {
                                Array.Copy(this.cellRefs, index, this.cellRefs, index + 1, this.cellCount - index);
                            }
                            this.cellRefs[index] = cellRef;
                            this.cellCount += 1;
                        }
                        return;
                    }
                    // The first reference allocates two places, so the case-1 branch can write
                    // index 1 without growing.
                    case 0:
                    this.cellRefs = new long[2];
                    this.cellRefs[0] = cellRef;
                    this.cellCount = 1;
                    break;
                    
                    // Two-element ordered insert without a search; an equal key leaves the count
                    // at 1.
                    case 1: {
                        if (this.cellRefs[0] > cellRef) {
                            this.cellRefs[1] = this.cellRefs[0];
                            this.cellRefs[0] = cellRef;
                            this.cellCount = 2;
                            return;
                        }
                        if (this.cellRefs[0] < cellRef) {
                            this.cellRefs[1] = cellRef;
                            this.cellCount = 2;
                        }
                        return;
                    }
                }
            }

            /// <summary>
            /// Adds a range reference unless the same sheet, first row and RangeEntry instance are
            /// already recorded. GetOrAdd returns the shared instance for an equal rectangle in the
            /// same bucket, so comparing by reference catches repeats. The list is unordered, so
            /// the check is a linear scan.
            /// </summary>
            public override void AddRange(int sheetIndex, int row, RangeEntry range) {
                switch (this.rangeCount) {
                    default: {
                        for (int i = this.rangeCount - 1; i > -1; i += -1) {
                            RangeDependency dependency = this.rangeRefs[i];
                            if ((dependency.row == sheetIndex) && (dependency.firstColumn == row) && (dependency.range == range)) {
                                return;
                            }
                        }
                        // Capacity doubles when full, as in AddCellRef.
                        if (this.rangeCount == this.rangeRefs.Length) {
                            RangeDependency[] destinationArray = new RangeDependency[this.rangeCount << 1];
                            Array.Copy(this.rangeRefs, 0, destinationArray, 0, this.rangeCount);
                            this.rangeRefs = destinationArray;
                        }
                        this.rangeRefs[this.rangeCount] = new RangeDependency(sheetIndex, row, range);
                        this.rangeCount += 1;
                        return;
                    }
                    case 0:
                    this.rangeRefs = new RangeDependency[2];
                    this.rangeRefs[0] = new RangeDependency(sheetIndex, row, range);
                    this.rangeCount = 1;
                    return;
                    
                    case 1: {
                        RangeDependency first = this.rangeRefs[0];
                        if (!((first.row == sheetIndex) && (first.firstColumn == row) && (first.range == range))) {
                            this.rangeRefs[1] = new RangeDependency(sheetIndex, row, range);
                            this.rangeCount = 2;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sorted row index of the cell references into a sheet. rows and columns are parallel
        /// arrays, sorted by row over the first count places, with each row owning a ColumnMap.
        /// GetKey lets ArraySearch.BinarySearch search rows directly, and the code treats a
        /// negative result as minus one minus the insertion point.
        /// </summary>
        private class RowMap : IKeyedList {
            private int count;
            /// <summary>
            /// Initial capacity is 16 rows, doubled on demand.
            /// </summary>
            private int[] rows = new int[0x10];
            private ColumnMap[] columns = new ColumnMap[0x10];

            public int Count {
                get {
                    return this.count;
                }
            }

            public int GetKey(int index) {
                return this.rows[index];
            }

            /// <summary>
            /// Adds the formula key under (row, column), creating the row's ColumnMap when the row
            /// is new. Example: rows are [3, 8] and row 5 is added. The search gives -2, so the
            /// index is 1. Row 8 and its ColumnMap shift right, and row 5 takes index 1.
            /// </summary>
            public void Add(int row, int column, long formula) {
                int num;
                // Empty map: place 0 is taken directly, since capacity is at least 16.
                if (this.count < 1) {
                    this.count++;
                    num = 0;
                }
                else {
                    num = ArraySearch.BinarySearch(this, row, 0, this.count - 1);
                    if (num > -1) {
                        this.columns[num].Add(column, formula);
                        return;
                    }
                    num = -num - 1;
                    if (this.rows.Length == this.count) {
                        int[] destinationArray = new int[this.count << 1];
                        ColumnMap[] objArray = new ColumnMap[destinationArray.Length];
                        if (num > 0) {
                            Array.Copy(this.rows, 0, destinationArray, 0, num);
                            Array.Copy(this.columns, 0, objArray, 0, num);
                        }
                        if (num < this.count) {
                            Array.Copy(this.rows, num, destinationArray, num + 1, this.count - num);
                            Array.Copy(this.columns, num, objArray, num + 1, this.count - num);
                        }
                        this.rows = destinationArray;
                        this.columns = objArray;
                    }
                    else if (num < this.count) {
                        Array.Copy(this.rows, num, this.rows, num + 1, this.count - num);
                        Array.Copy(this.columns, num, this.columns, num + 1, this.count - num);
                    }
                    this.count++;
                }
                // Reached only for a new row; an existing row returned above after adding to its
                // ColumnMap.
                this.rows[num] = row;
                this.columns[num] = new ColumnMap();
                this.columns[num].Add(column, formula);
            }

            /// <summary>
            /// Removes the key from the cell. When the row's ColumnMap becomes empty, the row is
            /// cut out and the freed last place is nulled so the ColumnMap can be collected.
            /// Nothing happens when the row or the key is absent.
            /// </summary>
            public void Remove(int row, int column, long formula) {
                if (this.count >= 1) {
                    int index = ArraySearch.BinarySearch(this, row, 0, this.count - 1);
                    // Row removal needs both a successful key removal and an empty ColumnMap.
                    if (((index >= 0) && this.columns[index].Remove(column, formula)) && (this.columns[index].Count < 1)) {
                        this.count--;
                        if (index < this.count) {
                            Array.Copy(this.rows, index + 1, this.rows, index, this.count - index);
                            Array.Copy(this.columns, index + 1, this.columns, index, this.count - index);
                        }
                        this.columns[this.count] = null;
                    }
                }
            }

            /// <summary>
            /// Returns the row's ColumnMap, or null when the row has no cell references.
            /// </summary>
            public ColumnMap Find(int row) {
                if (this.count < 1) {
                    return null;
                }
                int index = ArraySearch.BinarySearch(this, row, 0, this.count - 1);
                if (index < 0) {
                    return null;
                }
                return this.columns[index];
            }
        }

        /// <summary>
        /// Columns of one row, sorted and unique over the first count places, with parallel counts
        /// and key arrays. Each key array is sorted and duplicate-free in its first counts[i]
        /// places.
        /// </summary>
        private class ColumnMap : IKeyedList {
            private int count;
            /// <summary>
            /// Columns are stored as 16-bit values, so the int column is narrowed on add.
            /// </summary>
            private short[] columns = new short[2];
            private int[] counts = new int[2];
            private long[][] formulas = new long[2][];

            public int Count {
                get {
                    return this.count;
                }
            }

            public int GetKey(int index) {
                return this.columns[index];
            }

            /// <summary>
            /// Adds a key under a column. A new column gets a two-place key array holding the key.
            /// An existing column gets a sorted insert that ignores a key already present. Example:
            /// keys [10, 30] and 20 is added; the search gives -2, so the position is 1. The array
            /// is full, so it becomes [10, 20, 30] in a length-4 array with count 3.
            /// </summary>
            public void Add(int column, long formula) {
                int index;
                if (this.count < 1) {
                    this.count += 1;
                    index = 0;
                } else {
                    index = ArraySearch.BinarySearch(this, column, 0, this.count - 1);
                    if (index <= -1) {
                        index = -index - 1;
                        if (this.columns.Length == this.count) {
                            short[] destinationArray = new short[this.count << 1];
                            int[] numArray = new int[destinationArray.Length];
                            long[][] numArray2 = new long[destinationArray.Length][];
                            if (index > 0) {
                                Array.Copy(this.columns, 0, destinationArray, 0, index);
                                Array.Copy(this.counts, 0, numArray, 0, index);
                                Array.Copy(this.formulas, 0, numArray2, 0, index);
                            }
                            if (index < this.count) {
                                Array.Copy(this.columns, index, destinationArray, index + 1, this.count - index);
                                Array.Copy(this.counts, index, numArray, index + 1, this.count - index);
                                Array.Copy(this.formulas, index, numArray2, index + 1, this.count - index);
                            }
                            this.columns = destinationArray;
                            this.counts = numArray;
                            this.formulas = numArray2;
                        } else if (index < this.count) {
                            Array.Copy(this.columns, index, this.columns, index + 1, this.count - index);
                            Array.Copy(this.counts, index, this.counts, index + 1, this.count - index);
                            Array.Copy(this.formulas, index, this.formulas, index + 1, this.count - index);
                        }
                        this.count += 1;
                    } else {
                        long[] numArray3 = this.formulas[index];
                        int length = this.counts[index];
                        int position = Array.BinarySearch(numArray3, 0, length, formula);
                        if (position <= -1) {
                            position = -position - 1;
                            if (length == numArray3.Length) {
                                long[] numArray4 = new long[length << 1];
                                if (position > 0) {
                                    Array.Copy(numArray3, 0, numArray4, 0, position);
                                }
                                if (position < length) {
                                    Array.Copy(numArray3, position, numArray4, position + 1, length - position);
                                }
                                this.formulas[index] = numArray4;
                                numArray3 = numArray4;
                            } else if (position < length) {
                                Array.Copy(numArray3, position, numArray3, position + 1, length - position);
                            }
                            this.counts[index] = length + 1;
                            numArray3[position] = formula;
                        }
                        // Existing column handled; the code after the branches only initialises a
                        // newly opened column.
                        return;
                    }
                }
                this.columns[index] = (short) column;
                this.counts[index] = 1;
                this.formulas[index] = new long[2];
                this.formulas[index][0] = formula;
            }

            /// <summary>
            /// Returns true when the key was removed. With several keys, only the matching key is
            /// removed and the column stays. With one key, the whole column goes only if that key
            /// matches, so RowMap can then see Count drop to zero.
            /// </summary>
            public bool Remove(int column, long formula) {
                int index = ArraySearch.BinarySearch(this, column, 0, this.count - 1);
                if (index < 0) {
                    return false;
                }
                int length = this.counts[index];
                if (length > 1) {
                    long[] array = this.formulas[index];
                    int position = Array.BinarySearch(array, 0, length, formula);
                    if (position > -1) {
                        length -= 1;
                        this.counts[index] = length;
                        if (position < length) {
                            Array.Copy(array, position + 1, array, position, length - position);
                        }
                        return true;
                    }
                    return false;
                }
                if (this.formulas[index][0] == formula) {
                    this.count--;
                    if (index < this.count) {
                        Array.Copy(this.columns, index + 1, this.columns, index, this.count - index);
                        Array.Copy(this.formulas, index + 1, this.formulas, index, this.count - index);
                        Array.Copy(this.counts, index + 1, this.counts, index, this.count - index);
                    }
                    // Clears the freed reference; places of columns and counts beyond count are
                    // simply ignored.
                    this.formulas[this.count] = null;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Calls the visitor for each key on the exact column, last to first, and does nothing
            /// when the column is absent.
            /// </summary>
            public void Visit(int column, IFormulaVisitor visitor) {
                if (this.count >= 1) {
                    int index = ArraySearch.BinarySearch(this, column, 0, this.count - 1);
                    if (index >= 0) {
                        long[] numArray = this.formulas[index];
                        for (int i = this.counts[index] - 1; i > -1; i += -1) {
                            visitor.Visit(numArray[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Range references into a sheet, bucketed by first row in ascending order over the first
        /// count places. Each bucket holds counts[i] unordered RangeEntry objects, each giving a
        /// last row and a column span.
        /// </summary>
        private class RangeMap : IKeyedList {
            private int count;
            private int[] rows = new int[0x10];
            private int[] counts = new int[0x10];
            private RangeEntry[][] ranges = new RangeEntry[0x10][];

            public int Count {
                get {
                    return this.count;
                }
            }

            public int GetKey(int index) {
                return this.rows[index];
            }

            /// <summary>
            /// Finds the entry for the rectangle and adds the formula key to it, or creates a new
            /// entry. The returned instance is what a slot stores for later removal. Cases 0 and 1
            /// avoid the search; when the single bucket has the same first row, index 0 falls
            /// through to the entry-matching code.
            /// </summary>
            public RangeEntry GetOrAdd(int firstRow, short firstColumn, int lastRow, short lastColumn, long formula) {
                int index = -1;
                switch (this.count) {
                    // Two or more buckets: binary search, where a negative result leads to the
                    // new-bucket path below.
                    default:
                    index = ArraySearch.BinarySearch(this, firstRow, 0, this.count - 1);
                    break;
                    
                    case 0:
                    this.count = 1;
                    this.rows[0] = firstRow;
                    this.counts[0] = 1;
                    this.ranges[0] = new RangeEntry[2];
                    this.ranges[0][0] = new RangeEntry(lastRow, firstColumn, lastColumn, formula);
                    return this.ranges[0][0];
                    
                    case 1:
                    if (this.rows[0] < firstRow) {
                        this.count = 2;
                        this.rows[1] = firstRow;
                        this.counts[1] = 1;
                        this.ranges[1] = new RangeEntry[2];
                        this.ranges[1][0] = new RangeEntry(lastRow, firstColumn, lastColumn, formula);
                        return this.ranges[1][0];
                    }
                    // The new first row is smaller, so the existing bucket moves to index 1 and
                    // the new one takes index 0.
                    if (this.rows[0] > firstRow) {
                        this.count = 2;
                        this.rows[1] = this.rows[0];
                        this.counts[1] = this.counts[0];
                        this.ranges[1] = this.ranges[0];
                        this.rows[0] = firstRow;
                        this.counts[0] = 1;
                        this.ranges[0] = new RangeEntry[2];
                        this.ranges[0][0] = new RangeEntry(lastRow, firstColumn, lastColumn, formula);
                        return this.ranges[0][0];
                    }
                    index = 0;
                    break;
                }
                // The bucket exists, so entries are matched on first column, last row and last
                // column; the first row is already equal.
                if (index > -1) {
                    RangeEntry[] array = this.ranges[index];
                    int rangeCount = this.counts[index];
                    if (rangeCount == 1) {
                        RangeEntry first = array[0];
                        if ((first.firstColumn == firstColumn) && (first.row == lastRow) && (first.lastColumn == lastColumn)) {
                            first.AddFormula(formula);
                            return first;
                        }
                    } else {
                        for (int i = rangeCount - 1; i > -1; i += -1) {
                            RangeEntry entry = array[i];
                            if ((entry.firstColumn == firstColumn) && (entry.row == lastRow) && (entry.lastColumn == lastColumn)) {
                                entry.AddFormula(formula);
                                return entry;
                            }
                        }
                    }
                    // No match: append a new entry, doubling the bucket when full.
                    if (rangeCount == array.Length) {
                        RangeEntry[] destinationArray = new RangeEntry[rangeCount << 1];
                        Array.Copy(array, 0, destinationArray, 0, rangeCount);
                        this.ranges[index] = destinationArray;
                        array = destinationArray;
                    }
                    array[rangeCount] = new RangeEntry(lastRow, firstColumn, lastColumn, formula);
                    this.counts[index]++;
                    return array[rangeCount];
                }
                // New first row: decode the insertion point and shift the three parallel arrays,
                // growing all of them together when full.
                index = -index - 1;
                if (this.count == this.rows.Length) {
                    int[] destinationArray = new int[this.count << 1];
                    int[] numArray = new int[destinationArray.Length];
                    RangeEntry[][] objArray = new RangeEntry[destinationArray.Length][];
                    if (index > 0) {
                        Array.Copy(this.rows, 0, destinationArray, 0, index);
                        Array.Copy(this.counts, 0, numArray, 0, index);
                        Array.Copy(this.ranges, 0, objArray, 0, index);
                    }
                    if (index < this.count) {
                        Array.Copy(this.rows, index, destinationArray, index + 1, this.count - index);
                        Array.Copy(this.counts, index, numArray, index + 1, this.count - index);
                        Array.Copy(this.ranges, index, objArray, index + 1, this.count - index);
                    }
                    this.rows = destinationArray;
                    this.counts = numArray;
                    this.ranges = objArray;
                } else if (index < this.count) {
                    Array.Copy(this.rows, index, this.rows, index + 1, this.count - index);
                    Array.Copy(this.counts, index, this.counts, index + 1, this.count - index);
                    Array.Copy(this.ranges, index, this.ranges, index + 1, this.count - index);
                }
                this.count += 1;
                this.rows[index] = firstRow;
                this.counts[index] = 1;
                this.ranges[index] = new RangeEntry[2];
                this.ranges[index][0] = new RangeEntry(lastRow, firstColumn, lastColumn, formula);
                return this.ranges[index][0];
            }

            /// <summary>
            /// Removes one entry instance from the bucket for firstRow, and removes the bucket
            /// itself when that entry was its only one. A missing row or instance is ignored.
            /// </summary>
            public void RemoveRange(int firstRow, RangeEntry range) {
                int index = -1;
                switch (this.count) {
                    case 0:
                    return;
                    
                    default:
                    index = ArraySearch.BinarySearch(this, firstRow, 0, this.count - 1);
                    break;
                    
                    case 1:
                    if (this.rows[0] != firstRow) {
                        return;
                    }
                    index = 0;
                    break;
                }
                if (index >= 0) {
                    RangeEntry[] array = this.ranges[index];
                    int rangeCount = this.counts[index];
                    if (rangeCount == 1) {
                        // Compared by instance, as stored in the slot's RangeDependency.
                        if (array[0] == range) {
                            this.count--;
                            Array.Copy(this.rows, index + 1, this.rows, index, this.count - index);
                            Array.Copy(this.counts, index + 1, this.counts, index, this.count - index);
                            Array.Copy(this.ranges, index + 1, this.ranges, index, this.count - index);
                            this.ranges[this.count] = null;
                        }
                        return;
                    }
                    // Entries are unordered, so the instance is searched linearly from the end.
                    int i = rangeCount - 1;
                    while ((i > -1) && (array[i] != range)) {
                        i += -1;
                    }
                    if (i < 0) {
                        return;
                    }
                    rangeCount--;
                    this.counts[index]--;
                    Array.Copy(array, i + 1, array, i, rangeCount - i);
                    array[rangeCount] = null;
                }
            }

            /// <summary>
            /// Visits every entry covering (row, column). A covering entry may sit in any bucket
            /// whose first row is at most row, so buckets are scanned in ascending order until the
            /// first larger first row. Example: an entry in bucket 2 with last row 5 and columns 1
            /// to 3 is visited for (4, 2), but not for (6, 2), because 5 is below 6.
            /// </summary>
            public void Visit(int row, short column, IFormulaVisitor visitor) {
                if (this.count >= 1) {
                    for (int i = 0; i < this.count; i++) {
                        if (this.rows[i] > row) {
                            break;
                        }
                        int rangeCount = this.counts[i];
                        if (rangeCount >= 1) {
                            RangeEntry[] array = this.ranges[i];
                            for (int j = 0; j < rangeCount; j++) {
                                RangeEntry entry = array[j];
                                if (((entry.row >= row) && (entry.firstColumn <= column)) && (entry.lastColumn >= column)) {
                                    entry.Visit(visitor);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One rectangle of a RangeMap bucket plus the sorted, unique keys of the formulas that
        /// reference it. The row field holds the last row; the first row is the bucket key.
        /// </summary>
        private class RangeEntry {
            internal int row;
            internal short firstColumn;
            internal short lastColumn;
            internal int count;
            internal long[] formulas = new long[2];

            /// <summary>
            /// Leaves count at 0; AddFormula's case 0 then fills the first place.
            /// </summary>
            public RangeEntry() {
            }

            public RangeEntry(int lastRow, short first, short last, long formula) {
                this.row = lastRow;
                this.firstColumn = first;
                this.lastColumn = last;
                this.count = 1;
                this.formulas[0] = formula;
            }

            /// <summary>
            /// Sorted insert that ignores a key already present, the same scheme as
            /// OpenFormulaSlot.AddCellRef, with capacity doubling when full.
            /// </summary>
            public void AddFormula(long formula) {
                switch (this.count) {
                    default: {
                        int index = Array.BinarySearch(this.formulas, 0, this.count, formula);
                        if (index > -1) {
                            break;
                        }
                        index = -index - 1;
                        if (this.count == this.formulas.Length) {
                            long[] destinationArray = new long[this.count << 1];
                            if (index > 0) {
                                Array.Copy(this.formulas, 0, destinationArray, 0, index);
                            }
                            if (index < this.count) {
                                Array.Copy(this.formulas, index, destinationArray, index + 1, this.count - index);
                            }
                            this.formulas = destinationArray;
                        } else if (index < this.count) {
                            Array.Copy(this.formulas, index, this.formulas, index + 1, this.count - index);
                        }
                        this.count += 1;
                        this.formulas[index] = formula;
                        break;
                    }
                    case 0:
                    this.count = 1;
                    this.formulas[0] = formula;
                    break;
                    
                    case 1:
                    if (this.formulas[0] == formula) {
                        break;
                    }
                    this.count = 2;
                    this.formulas[1] = formula;
                    break;
                }
            }

            /// <summary>
            /// Removes a key and returns true only when no key remains, which tells Release to drop
            /// the entry from its bucket. With two or more keys, at least one stays after a
            /// removal, so the result is false. An entry that is already empty returns true.
            /// </summary>
            public bool RemoveFormula(long formula) {
                switch (this.count) {
                    default: {
                        int index = Array.BinarySearch(this.formulas, 0, this.count, formula);
                        if (index >= 0) {
                            this.count += -1;
                            Array.Copy(this.formulas, index + 1, this.formulas, index, this.count - index);
                        }
                        return false;
                    }
                    case 0:
                    return true;
                    
                    case 1:
                    if (this.formulas[0] == formula) {
                        this.count = 0;
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Passes each key to the visitor in ascending order.
            /// </summary>
            public void Visit(IFormulaVisitor visitor) {
                for (int i = 0; i < this.count; i += 1) {
                    visitor.Visit(this.formulas[i]);
                }
            }
        }

        /// <summary>
        /// What a slot remembers per range. By the constructor, row holds the sheet index and
        /// firstColumn the range's first row, which together locate the RangeMap bucket; range is
        /// the shared entry.
        /// </summary>
        private class RangeDependency {
            internal int row;
            internal int firstColumn;
            internal RangeEntry range;

            internal RangeDependency(int sheetIndex, int firstRow, RangeEntry entry) {
                this.row = sheetIndex;
                this.firstColumn = firstRow;
                this.range = entry;
            }
        }

        /// <summary>
        /// Visitor for MarkDirty; resolves each key to its formula and carries the change on to
        /// that formula's cell.
        /// </summary>
        private class DirtyMarker : IFormulaVisitor {
            private WorksheetCollection sheets;

            internal DirtyMarker(WorksheetCollection worksheets) {
                this.sheets = worksheets;
            }

            /// <summary>
            /// GetKeyRow yields the part of the key that indexes the worksheets, and GetKeyColumn
            /// the part that indexes that sheet's formula list, matching the MakeKey(sheet,
            /// formula) calls above.
            /// </summary>
            public void Visit(long key) {
                Cells cells = this.sheets[CellFormula.GetKeyRow(key)].Cells;
                CellFormula formula = cells.formulas[CellFormula.GetKeyColumn(key)];
                if (formula.GetFormulaType() == 2) {
                    formula.SetFormulaType(0);
                    cells.formulas.Listener.MarkDirty(formula.Row, formula.Column);
                }
            }
        }

        /// <summary>
        /// Visitor for CollectDependents; gathers the Cell objects that still hold the visited
        /// formulas.
        /// </summary>
        private class DependentCollector : IFormulaVisitor {
            private ArrayList collected = new ArrayList();
            private WorksheetCollection sheets;

            internal DependentCollector(WorksheetCollection worksheets) {
                this.sheets = worksheets;
            }

            internal ArrayList GetCollected() {
                return this.collected;
            }

            /// <summary>
            /// The cell at the formula's position is kept only if its value is this very formula
            /// object. Otherwise the cell no longer carries the formula, and the formula's index is
            /// passed to RemoveAt on its sheet's list.
            /// </summary>
            public void Visit(long key) {
                Cells cells = this.sheets[CellFormula.GetKeyRow(key)].Cells;
                CellFormula formula = cells.formulas[CellFormula.GetKeyColumn(key)];
                Cell item = cells.CheckCell(formula.Row, formula.Column);
                if ((item != null) && (item.cellValue.Value == (object) formula)) {
                    this.collected.Add(item);
                    return;
                }
                cells.formulas.RemoveAt(formula.Index);
            }
        }

        /// <summary>
        /// Callback taking one encoded formula key, as stored in the maps.
        /// </summary>
        private interface IFormulaVisitor {
            void Visit(long key);
        }
    }
}
