/*
 * Keeps rows of cells in memory as a list of row records sorted by CellFormat.RowIndex, each
 * record holding its own CellFormat and a list of CellValue objects sorted by Column. GetRow and
 * FindRow wrap a record in a new RowCursor, which forwards per-row operations to that record's
 * cell list. Insert and copy methods either reuse the source's arrays, records and cell objects
 * or, when copyValues is set, make fresh CellValue and CellFormat copies, so without copyValues a
 * change made through one table can appear in the other. String and formula cells resolve indexes
 * against the Strings and Objects lists given to the constructor.
 */
using App.Formatting.Tokens;
using App.Helpers;
using ArrayCollections;

namespace App.Layout {
	internal class ArrayRowTable : global::App.Layout.RowStore {
		/// <summary>
		/// A cursor over one record: Row is the record and rowIndex its last known position in the
		/// table's rowStore. Cell methods take a position within Row.Cells, not a column number;
		/// FindIndex turns a position into its column.
		/// </summary>
		private class RowCursor : global::App.Layout.RowData {
			private ArrayRowTable table;

			internal RowData Row;

			private int rowIndex;

			public override int Count {
				get {
					return Row.Used;
				}
			}

			internal RowCursor(ArrayRowTable owner, int index, RowData row) {
				table = owner;
				rowIndex = index;
				Row = row;
			}

			public override int LowerBound(int column) {
				return ArraySearch.IndexOfSorted(Row, column, -1);
			}

			public override int FindIndexInRange(int column, int start) {
				return ArraySearch.IndexOfSorted(Row, column, start);
			}

			public override int FindIndexFrom(int column, int start, int end) {
				return Row.BinarySearchRange(column, start, end);
			}

			public override int FindNextIndex(int column, int start) {
				return ArraySearch.IndexOfSorted(Row, column, start);
			}

			public override int LastIndexBefore(int index) {
				return index;
			}

			public override int FirstIndexAfter(int index) {
				return index;
			}

			public override int FindEdge(int index, bool forward) {
				return Row.GetAdjacentIndex(index, forward);
			}

			public override ICellEnumerator CreateCursor() {
				return Row.CreateIterator(this);
			}

			public override ICellEnumerator CreateRangeCursor(int start, int end, bool reverse) {
				return Row.CreateRangeIterator(this, start, end, reverse);
			}

			public override void RemoveIndex(int index) {
				Row.EnsureCapacity(index);
			}

			public override void Remove(int index, int count) {
				Row.Remove(index, count);
			}

			public override int CountRange(int start, int end) {
				return Row.DeleteRange(start, end);
			}

			public override int SpanLength(int start, int end) {
				return Row.CountInRange(start, end);
			}

			public override void Clear(int index) {
				Row.Clear(index);
			}

			public override bool ContainsRange(int start, int end) {
				return Row.TryTrimCapacity(start, end);
			}

			public override int FindIndex(int index) {
				return Row.Cells[index].Column;
			}

			/// <summary>
			/// Adds shift to the column of every cell from position index to the end without moving
			/// any cell, so the order is kept: cells at columns 2, 5 and 9 with index 1 and shift 3
			/// become 2, 8 and 12. The shift is cast to short first.
			/// </summary>
			public override void InsertRange(int index, int shift) {
				while (index < Row.Used) {
					Row.Cells[index].Column += (short)shift;
					index++;
				}
			}

			/// <summary>
			/// Stores a copy, so later changes to the caller's cell do not reach the row.
			/// </summary>
			public override int InsertCell(int index, CellValue cell) {
				return Row.InsertItem(index, new CellValue(cell));
			}

			public override int InsertCells(int index, CellValue[] cells, int start, int count) {
				return Row.InsertItems(index, cells, start, count);
			}

			/// <summary>
			/// Copies count cells from source, beginning at position start, into this row at
			/// position index; a RowCursor source is read directly and any other source goes
			/// through the base implementation.
			/// </summary>
			public override int CopyFrom(int index, global::App.Layout.RowData source, int start, int count, bool copyValues) {
				// With nothing to copy, the insert position comes back unchanged.
				if (count < 1) {
					return index;
				}
				if (!(source is RowCursor)) {
					return base.CopyFrom(index, source, start, count, copyValues);
				}
				RowCursor other = (RowCursor)source;
				// When the whole source row goes into an empty row without copying, this row takes
				// the source's cell array itself, and both rows then read and write that same
				// array.
				if (!copyValues && count == other.Row.Used && Row.Used == 0) {
					Row.Cells = other.Row.Cells;
					Row.Used = count;
					return 0;
				}
				int first = (start < 0) ? 0 : start;
				if (copyValues) {
					return Row.InsertItems(index, CopyCells(other.Row.Cells, first, count), 0, count);
				}
				// Without copyValues, the inserted cells are the source's own CellValue objects.
				return Row.InsertItems(index, other.Row.Cells, first, count);
			}

			public override int CopyRowFrom(global::App.Layout.RowData source, bool copyValues) {
				if (!(source is RowCursor)) {
					// Emptying the row first leaves it holding only the source's cells, since the
					// base copy inserts at position 0.
					Row.Used = 0;
					return base.CopyFrom(0, source, -1, source.Count, copyValues);
				}
				return CopyCellsFromRow((RowCursor)source, copyValues);
			}

			public int CopyCellsFromRow(RowCursor other, bool copyValues) {
				if (other.Row == Row) {
					return 0;
				}
				if (copyValues) {
					// If the two rows already share one cell array, this row first gets its own
					// array, so filling it cannot overwrite the other row's cells.
					if (Row.Cells != other.Row.Cells) {
						// Setting Used to 0 discards the old cells, so the row ends up holding
						// exactly the copies.
						Row.Used = 0;
						Row.InsertItems(0, CopyCells(other.Row.Cells, 0, other.Row.Used), 0, other.Row.Used);
					} else {
						Row.Cells = new CellValue[Row.Cells.Length];
						Row.Used = 0;
						Row.InsertItems(0, CopyCells(other.Row.Cells, 0, other.Row.Used), 0, other.Row.Used);
					}
				} else {
					// Both rows now point at one cell array and the same CellValue objects.
					Row.Cells = other.Row.Cells;
					Row.Used = other.Row.Used;
				}
				return 0;
			}

			private static CellValue[] CopyCells(CellValue[] cells, int start, int count) {
				CellValue[] copies = new CellValue[count];
				for (int i = 0; i < count; i++) {
					copies[i] = new CellValue(cells[start + i]);
				}
				return copies;
			}

			public override int FindCellIndex(int index) {
				return Row.Cells[index].StyleIndex;
			}

			public override void SetRange(int index, int value) {
				Row.Cells[index].StyleIndex = value;
			}

			public override CellValueType2 GetCellType(int index) {
				return Row.Cells[index].Type;
			}

			public override object GetCellValue(int index) {
				return Row.Cells[index].Value;
			}

			/// <summary>
			/// Copies into the stored CellValue with mask 4 instead of replacing it, so references
			/// already returned by ReadCell see the change; copying an object onto itself is
			/// skipped.
			/// </summary>
			public override void SetCell(int index, CellValue cell) {
				CellValue current = Row.Cells[index];
				if (current != cell) {
					current.Copy(cell, 4);
				}
			}

			/// <summary>
			/// A string or formula cell returns the Index of its TextValue or CellFormula value,
			/// and any other type returns -1; SwapCells maps such an index back to an object.
			/// </summary>
			public override int GetCellStyleId(int index) {
				switch (Row.Cells[index].Type) {
				case CellValueType2.String:
					return ((TextValue)Row.Cells[index].Value).Index;
				case CellValueType2.Formula:
					return ((CellFormula)Row.Cells[index].Value).Index;
				default:
					return -1;
				}
			}

			/// <summary>
			/// A string cell gets Strings.GetByIndex(value) and a formula cell gets Objects[value];
			/// cells of other types keep their value.
			/// </summary>
			public override void SwapCells(int index, int value) {
				switch (Row.Cells[index].Type) {
				case CellValueType2.String:
					Row.Cells[index].Value = table.Strings.GetByIndex(value);
					break;
				case CellValueType2.Formula:
					Row.Cells[index].Value = table.Objects[value];
					break;
				}
			}

			/// <summary>
			/// Returns the stored cell itself and ignores the buffer; CreateRowData tells this case
			/// apart from a filled buffer by comparing references.
			/// </summary>
			public override CellValue GetCellInto(int index, CellValue cell) {
				return Row.Cells[index];
			}

			public override CellValue ReadCell(int index, CellValue cell, int mask) {
				return Row.Cells[index];
			}

			/// <summary>
			/// Copies only the fields selected by mask into the stored cell.
			/// </summary>
			public override void WriteCell(int index, CellValue cell, int mask) {
				CellValue current = Row.Cells[index];
				if (cell != current) {
					current.Copy(cell, mask);
				}
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override bool IsEmpty() {
				return true;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override bool IsLocked() {
				return true;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override int Capacity() {
				return Row.Format.RowIndex;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override int Count2() {
				return Row.Format.CopyMask;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override void SetCount(int value) {
				Row.Format.CopyMask = value;
			}

			/// <summary>
			/// A which of 0 selects Flags and any other value selects ExtraFlags; SetFlags makes
			/// the same choice.
			/// </summary>
			public override byte GetFlags(int which) {
				if (which != 0) {
					return Row.Format.ExtraFlags;
				}
				return Row.Format.Flags;
			}

			public override void SetFlags(int which, byte flags) {
				if (which == 0) {
					Row.Format.Flags = flags;
				} else {
					Row.Format.ExtraFlags = flags;
				}
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override int FirstIndex() {
				return Row.Format.Height;
			}

			[System.Runtime.CompilerServices.SpecialName]
			public override void SetFirstIndex(int value) {
				Row.Format.Height = (short)value;
			}

			public override bool ContainsRange2(int start, int end) {
				return Row.TryTrimCapacity(start, end);
			}

			/// <summary>
			/// When the caller passes a different object, the fields picked by mask are copied into
			/// it, yet the row's own Format is returned, so the result is the live format rather
			/// than the argument.
			/// </summary>
			public override CellFormat GetFormat(CellFormat format, int mask) {
				if (format != Row.Format) {
					format.Copy(Row.Format, mask);
					return Row.Format;
				}
				return format;
			}

			public override void SetFormat(CellFormat format, int mask) {
				if (format != Row.Format) {
					Row.Format.Copy(format, mask);
				}
			}

			/// <summary>
			/// Returns the raw record; FindRow wraps such an object back into a cursor.
			/// </summary>
			public override object GetData() {
				return Row;
			}

			/// <summary>
			/// Searches the table for this record's RowIndex starting at the cached position and,
			/// on success, reloads Row from the slot found, so a cursor whose record shifted
			/// position finds it again; the search result is returned, and a negative one leaves
			/// Row as it was.
			/// </summary>
			public override int GetCellCount() {
				rowIndex = table.FindNextIndex(Row.Format.RowIndex, rowIndex);
				if (rowIndex > -1) {
					Row = table.rowStore.Rows[rowIndex];
				}
				return rowIndex;
			}

			public override void TruncateAt(int index) {
				rowIndex = index;
				Row = table.rowStore.Rows[rowIndex];
			}

			public override void Compact() {
			}
		}

		/// <summary>
		/// List of row records; GetValueAt exposes each record's RowIndex as the key for the sorted
		/// searches.
		/// </summary>
		private class RowStore : RangeListBase {
			internal RowData[] Rows;

			public override int GetValueAt(int index) {
				return Rows[index].Format.RowIndex;
			}

			internal RowStore(int capacity) {
				Rows = new RowData[capacity];
			}

			[System.Runtime.CompilerServices.SpecialName]
			protected override object[] GetItemsArray() {
				return Rows;
			}

			[System.Runtime.CompilerServices.SpecialName]
			protected override void SetItemsArray(object[] items) {
				// The cast needs a RowData[] array, which AllocateItems provides.
				Rows = (RowData[])items;
			}

			protected override object[] AllocateItems(int capacity) {
				return new RowData[capacity];
			}
		}

		private class RowData : RangeListBase {
			internal CellFormat Format;

			internal CellValue[] Cells;

			public override int GetValueAt(int index) {
				return Cells[index].Column;
			}

			internal RowData(CellFormat format, int capacity) {
				Format = format;
				Cells = new CellValue[capacity];
			}

			[System.Runtime.CompilerServices.SpecialName]
			protected override object[] GetItemsArray() {
				return Cells;
			}

			[System.Runtime.CompilerServices.SpecialName]
			protected override void SetItemsArray(object[] items) {
				Cells = (CellValue[])items;
			}

			protected override object[] AllocateItems(int capacity) {
				return new CellValue[capacity];
			}
		}

		/// <summary>
		/// SwapCells uses these to turn string and formula indexes into objects.
		/// </summary>
		internal SharedStringTable Strings;

		internal CellFormulaList Objects;

		private int defaultCapacity;

		private RowStore rowStore;

		public override int Count {
			get {
				return rowStore.Count;
			}
		}

		internal ArrayRowTable(int capacity, int cellCapacity, SharedStringTable strings, CellFormulaList objects) {
			Strings = strings;
			Objects = objects;
			rowStore = new RowStore(capacity);
			defaultCapacity = cellCapacity;
		}

		public override int LowerBound(int row) {
			return ArraySearch.IndexOfSorted(rowStore, row, -1);
		}

		public override int FindIndexInRange(int row, int start) {
			return ArraySearch.IndexOfSorted(rowStore, row, start);
		}

		public override int FindIndexFrom(int row, int start, int end) {
			return rowStore.BinarySearchRange(row, start, end);
		}

		public override int FindNextIndex(int row, int start) {
			return ArraySearch.IndexOfSorted(rowStore, row, start);
		}

		public override int LastIndexBefore(int index) {
			return index;
		}

		public override int FirstIndexAfter(int index) {
			return index;
		}

		public override int FindEdge(int index, bool forward) {
			return rowStore.GetAdjacentIndex(index, forward);
		}

		public override ICellEnumerator CreateCursor() {
			return rowStore.CreateIterator(this);
		}

		public override ICellEnumerator CreateRangeCursor(int start, int end, bool reverse) {
			return rowStore.CreateRangeIterator(this, start, end, reverse);
		}

		public override void RemoveIndex(int index) {
			rowStore.EnsureCapacity(index);
		}

		public override void Remove(int index, int count) {
			rowStore.Remove(index, count);
		}

		public override int CountRange(int start, int end) {
			return rowStore.DeleteRange(start, end);
		}

		public override int SpanLength(int start, int end) {
			return rowStore.CountInRange(start, end);
		}

		public override void Clear(int index) {
			rowStore.Clear(index);
		}

		public override bool ContainsRange(int start, int end) {
			return rowStore.TryTrimCapacity(start, end);
		}

		public override int FindIndex(int index) {
			return rowStore.Rows[index].Format.RowIndex;
		}

		/// <summary>
		/// Adds shift to the RowIndex of each record from position index to the end: records at
		/// rows 4 and 7 with index 0 and shift 2 become 6 and 9.
		/// </summary>
		public override void InsertRange(int index, int shift) {
			while (index < rowStore.Used) {
				rowStore.Rows[index].Format.RowIndex += shift;
				index++;
			}
		}

		public override void ClearRows(int start, int end) {
		}

		/// <summary>
		/// The new record gets its own copy of format, and a negative capacity falls back to
		/// defaultCapacity.
		/// </summary>
		public override int InsertRow(int index, CellFormat format, int capacity) {
			return rowStore.InsertItem(index, new RowData(new CellFormat(format), (capacity < 0) ? defaultCapacity : capacity));
		}

		public override int InsertRow(int index, global::App.Layout.RowData source, bool copyValues) {
			// Without copyValues, a cursor's record is inserted itself, so both tables share that
			// record, its format and its cells.
			if (!copyValues && source is RowCursor) {
				return rowStore.InsertItem(index, ((RowCursor)source).Row);
			}
			return rowStore.InsertItem(index, CreateRowData(source, copyValues));
		}

		private RowData CreateRowData(global::App.Layout.RowData source, bool copyValues) {
			CellFormat format = new CellFormat();
			// Mask 15 selects the format fields; the result may be the buffer filled by the source
			// or a live format owned by the source.
			CellFormat current = source.GetFormat(format, 15);
			// With copyValues, a returned live format is copied into the new object; without it,
			// the new record shares the source's format object.
			if (copyValues && current != format) {
				format.Copy(current);
				current = format;
			}
			int count = source.Count;
			RowData row = new RowData(current, count);
			if (count > 0) {
				ICellEnumerator cursor = source.CreateRangeCursor(-1, -1, false);
				CellValue buffer = new CellValue();
				for (int i = 0; i < count; i++) {
					// Each position comes from the range cursor, and mask 7 selects the cell
					// fields to read.
					CellValue cell = source.ReadCell(cursor.MoveNext(), buffer, 7);
					// When the source filled the buffer, the buffer is kept and a new one is made,
					// so the next read cannot overwrite this cell.
					if (cell == buffer) {
						row.Cells[i] = cell;
						buffer = new CellValue();
					} else if (copyValues) {
						buffer.Copy(cell);
						row.Cells[i] = buffer;
						buffer = new CellValue();
					} else {
						// Otherwise the live cell is shared with the source.
						row.Cells[i] = cell;
					}
				}
				row.Used = count;
			}
			return row;
		}

		/// <summary>
		/// Inserts count rows taken from source, beginning at position start; a count below 1
		/// returns index unchanged.
		/// </summary>
		public override int InsertRows(int index, global::App.Layout.RowStore source, int start, int count, bool copyValues) {
			if (count < 1) {
				return index;
			}
			// Without copyValues, another ArrayRowTable's records are inserted themselves and
			// shared by both tables; a negative start means 0.
			if (!copyValues && source is ArrayRowTable) {
				return rowStore.InsertItems(index, ((ArrayRowTable)source).rowStore.Rows, (start < 0) ? 0 : start, count);
			}
			int num = count;
			RowData[] array = new RowData[num];
			// Any other source is read row by row through a range cursor and GetRow, and each row
			// is rebuilt by CreateRowData.
			ICellEnumerator cursor = source.CreateRangeCursor(start, -1, false);
			for (int i = 0; i < num; i++) {
				array[i] = CreateRowData(source.GetRow(cursor.MoveNext()), copyValues);
			}
			return rowStore.InsertItems(index, array, 0, array.Length);
		}

		public override global::App.Layout.RowData GetRow(int index) {
			return new RowCursor(this, index, rowStore.Rows[index]);
		}

		/// <summary>
		/// A cursor made from a raw record has position -1 until GetCellCount or TruncateAt sets
		/// one.
		/// </summary>
		public override global::App.Layout.RowData FindRow(object data) {
			return new RowCursor(this, -1, (RowData)data);
		}

		/// <summary>
		/// Applies TryTrimCapacity to the row list with the row bounds first, then to the cell list
		/// of every record left in rowStore with the column bounds.
		/// </summary>
		public override void ShiftRange(int start, int end, int columnStart, int columnEnd) {
			rowStore.TryTrimCapacity(start, end);
			for (int i = 0; i < rowStore.Used; i++) {
				rowStore.Rows[i].TryTrimCapacity(columnStart, columnEnd);
			}
		}

		/// <summary>
		/// Returns the live format and ignores format and mask, so changes made to the result alter
		/// the row.
		/// </summary>
		public override CellFormat GetRowFormat(int index, CellFormat format, int mask) {
			return rowStore.Rows[index].Format;
		}

		public override void SetRowFormat(int index, CellFormat format, int mask) {
			CellFormat current = rowStore.Rows[index].Format;
			if (current != format) {
				current.Copy(format, mask);
			}
		}

		public override byte GetRowFlags(int index, int which) {
			if (which != 0) {
				return rowStore.Rows[index].Format.ExtraFlags;
			}
			return rowStore.Rows[index].Format.Flags;
		}

		public override void SetRowFlags(int index, int which, byte flags) {
			if (which == 0) {
				rowStore.Rows[index].Format.Flags = flags;
			} else {
				rowStore.Rows[index].Format.ExtraFlags = flags;
			}
		}

		public override int GetRowSpanCount(int index) {
			return rowStore.Rows[index].Format.Height;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public override bool CanInsertRows() {
			return false;
		}
	}
}
