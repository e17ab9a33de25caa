/*
 * Reads rows, cells and cell values from a RowCollection and its RowStore. RowAccessor fetches
 * single rows and cells through RowCollection lookups, and it scans the store for the first row
 * with content in MaxDataColumn and MaxDataRow. The nested RowEnumerator walks a range view of the
 * store and yields store positions. It builds RowData and Row objects lazily for the current
 * position, and every move clears them, so Current has to be read after MoveNext.
 */
using System.Collections;
using Aspose.Cells;

namespace App.Layout
{
    internal class RowAccessor : IRowAccessor
    {
        Cells cells;
        RowCollection rows;

        internal RowAccessor(Cells cells, RowCollection rows)
        {
            this.cells = cells;
            this.rows = rows;
        }

        public RowData GetRecord(int rowIndex)
        {
            Row row = this.rows.GetRow(rowIndex, true, true, false);
            if (row == null) return null;
            return row.rowData;
        }

        public Row GetRow(int rowIndex) => this.rows.GetRow(rowIndex, true, true, false);

        public Cell GetCell(int rowIndex, int columnIndex) => this.rows.GetCell(rowIndex, columnIndex, true, true, true);

        /// <summary>
        /// Prefers an existing Cell, refreshing it with UpdateValue before returning its value.
        /// Otherwise it reads the column from the row data into value using options. Returns null
        /// when the row or the column has no entry.
        /// </summary>
        public CellValue GetCellAt(int rowIndex, CellValue value, int options)
        {
            Row row = this.rows.GetRow(rowIndex, true, true, false);
            if (row == null) return null;
            Cell cell = row.cellCollection.FindCell(value.Column);
            if (cell != null)
            {
                cell.UpdateValue();
                return cell.cellValue;
            }

            int index = row.cellCollection.IndexOfColumn(value.Column);
            if (index < 0) return null;
            return row.rowData.ReadCell(index, value, options);
        }

        /// <summary>
        /// Returns Capacity() of the first row the cursor yields that holds at least one entry.
        /// Returns -1 when the store is empty or no row has entries.
        /// </summary>
        public int MaxDataColumn()
        {
            RowStore store = this.rows.rowStore;
            if (store.Count > 0)
            {
                ICellEnumerator cursor = store.CreateRangeCursor(-1, -1, true);
                int index;
                while ((index = cursor.MoveNext()) >= 0)
                {
                    RowData rowData = store.GetRow(index);
                    if (rowData.Count > 0)
                        return rowData.Capacity();
                }
            }

            return -1;
        }

        /// <summary>
        /// Works like MaxDataColumn, but a row counts only if some entry has a cell type other than
        /// 0.
        /// </summary>
        public int MaxDataRow
        {
            get
            {
                RowStore store = this.rows.rowStore;
                if (store.Count > 0)
                {
                    ICellEnumerator cursor = store.CreateRangeCursor(-1, -1, true);
                    int index;
                    while ((index = cursor.MoveNext()) >= 0)
                    {
                        RowData rowData = store.GetRow(index);
                        ICellEnumerator cellCursor = rowData.CreateCursor();

                        int cellIndex;
                        while ((cellIndex = cellCursor.MoveNext()) >= 0)
                            if (rowData.GetCellType(cellIndex) != 0)
                                return rowData.Capacity();
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// 获取行枚举器。
        /// </summary>
        /// <param name="startRow">起始行索引。</param>
        /// <param name="endRow">结束行索引。</param>
        /// <returns>行枚举器。</returns>
        public IRowEnumerator GetRowEnumerator(int startRow, int endRow, bool onlyDataRow) => new RowEnumerator(cells, rows, startRow, endRow, onlyDataRow);

        private class RowEnumerator : IEnumerator, IRowEnumerator
        {
            private Cells cells;
            private RowCollection rows;
            private RowStore store;
            private ICellEnumerator cursor;
            private int index;
            private RowData rowData;
            private Row row;
            internal RowEnumerator(Cells cells, RowCollection rows, int startRow, int endRow, bool onlyDataRow)
            {
                this.cells = cells;
                this.rows = rows;
                this.store = cells.GetRowStore();
                this.cursor = this.store.CreateRangeView(startRow, endRow, onlyDataRow);
                // With no cursor, index is -1, so MoveNext returns false without touching the
                // cursor.
                index = this.cursor == null ? -1 : 0;
            }

            /// <summary>
            /// Returns the cursor's last value, which is the store position CurrentRecord reads and
            /// not a row number mapped through FindIndex.
            /// </summary>
            public int CurrentRowNumber() => this.index;

            public void Reset()
            {
                if (this.cursor != null)
                {
                    this.cursor.Reset();
                    // Setting index to 0 lets MoveNext work again after reaching the end. With no
                    // cursor, Reset and MoveTo do nothing and index stays -1.
                    this.index = 0;
                    this.row = null;
                    this.rowData = null;
                }
            }

            public void MoveTo(int rowIndex)
            {
                if (this.cursor != null)
                {
                    this.index = 0;
                    this.cursor.SeekTo(rowIndex);
                    this.row = null;
                    this.rowData = null;
                }
            }

            public bool MoveNext()
            {
                // Once the cursor returns a negative value, index stays negative and later calls
                // return false.
                if (this.index < 0) return false;
                this.index = this.cursor.MoveNext();
                this.row = null;
                this.rowData = null;
                return this.index > -1;
            }

            public object Current => CurrentRow();

            public RowData CurrentRecord()
            {
                if (this.rowData == null) this.rowData = this.store.GetRow(this.index);
                return this.rowData;
            }

            public Row CurrentRow()
            {
                // A new Row is built once per position and reused until the next move.
                if (this.row == null) this.row = new Row(this.cells, this.rows, CurrentRecord(), false);
                return this.row;
            }

            public void Resync()
            {

            }

            public bool HasCurrent() => false;

            public void SetBounds(int startRow, int endRow) => this.cursor.SetBounds(startRow, endRow);
        }
    }
}
