/*
 * Keeps a sorted, lazily filled array of row data arrays taken from the row store, and serves
 * rows, cells and cell values by row key. The constructor loads every row, or only the rows from
 * the end back to the last row with a non-zero cell type; the rest are added by InsertRow. Both
 * LoadRow and the enumerators can insert, so the array grows while rows are read. Binary searches
 * use IKeyedList.GetKey, which returns the second-to-last element of each entry, so entries must
 * stay ascending by that key. GetRow keeps the three most recently used Row objects in a small
 * LRU.
 */
using Aspose.Cells;
using ArrayCollections;
using App.Helpers;
using System;
using System.Collections;
namespace App.Layout
{
	internal class RowCache : IKeyedList, IRowAccessor
	{
		/// <summary>
		/// Walks a slice [startIndex, endIndex) of the cache and, when the cache holds fewer rows
		/// than the range has, merges rows from a store cursor into the cache as it goes. It does
		/// this with InsertRow, in key order.
		/// </summary>
		private abstract class RowEnumeratorBase : IEnumerator, IRowEnumerator
		{
			protected RowCache owner;

			/// <summary>
			/// Store cursor over the same range, or null when the cache already holds every row of
			/// the range.
			/// </summary>
			protected ICellEnumerator rowIterator;

			protected readonly int startRow;

			protected readonly int endRow;

			/// <summary>
			/// Number of rows the range should yield; while endIndex - startIndex is below it, the
			/// store cursor is still needed and its rows must be merged in.
			/// </summary>
			protected readonly int expectedCount;

			protected int startIndex;

			protected int endIndex;

			protected int currentRowIndex;

			protected int position;

			/// <summary>
			/// Store position of the next row still to be merged, or -1 when nothing is pending.
			/// </summary>
			protected int nextIteratorRow;

			protected RowData currentRowData;

			protected Aspose.Cells.Row currentRowObject;

			public object Current
			{
				get
				{
					return CurrentRow();
				}
			}

			internal RowEnumeratorBase(RowCache cache, int fromRow, int toRow, bool reverse)
			{
				this.owner = cache;
				this.currentRowIndex = -1;
				// Both bounds negative means the whole sheet; the expected count is the full array
				// size, so a partly loaded cache forces a merge.
				if (fromRow < 0 && toRow < 0)
				{
					this.expectedCount = this.owner.rowEntries.Length;
					this.startIndex = 0;
					this.endIndex = this.owner.count;
					if (this.owner.count < this.expectedCount)
					{
						this.rowIterator = this.owner.rowStore.CreateRangeCursor(-1, -1, reverse);
						this.nextIteratorRow = this.rowIterator.MoveNext();
						if (reverse)
						{
							// FindIndex turns store positions into the same key space as
							// GetFirstColumn; in reverse the cursor's first row is the high end.
							this.endRow = this.owner.rowStore.FindIndex(this.nextIteratorRow);
							this.startRow = this.owner.rowStore.FindIndex(this.owner.rowStore.FindEdge(-1, false));
							return;
						}
						this.startRow = this.owner.rowStore.FindIndex(this.nextIteratorRow);
						this.endRow = this.owner.rowStore.FindIndex(this.owner.rowStore.FindEdge(-1, true));
						return;
					}
					else
					{
						// Every row is cached, so no cursor is kept and the stored bounds stay
						// negative.
						this.nextIteratorRow = -1;
						this.startRow = fromRow;
						this.endRow = toRow;
						return;
					}
				}
				else
				{
					this.nextIteratorRow = -1;
					// -1 means the cache is complete and no store view was used; 0 means the range
					// has no rows; a positive value counts the store rows in the range.
					int num = -1;
					int num2 = fromRow;
					int num3 = toRow;
					if (owner.count < owner.rowEntries.Length)
					{
						this.rowIterator = cache.rowStore.CreateRangeView(fromRow, toRow, reverse);
						if (this.rowIterator != null)
						{
							this.nextIteratorRow = this.rowIterator.MoveNext();
							if (this.nextIteratorRow < 0)
							{
								num = 0;
							}
							else
							{
								if (reverse)
								{
									num3 = this.owner.rowStore.FindIndex(this.nextIteratorRow);
								}
								else
								{
									num2 = this.owner.rowStore.FindIndex(this.nextIteratorRow);
								}
								num = 1;
								int next;
								// Drains the view just to count its rows and remember the last
								// one, whose key becomes the far bound.
								while ((next = this.rowIterator.MoveNext()) >= 0)
								{
									num++;
									this.nextIteratorRow = next;
								}
								if (reverse)
								{
									num2 = this.owner.rowStore.FindIndex(this.nextIteratorRow);
								}
								else
								{
									num3 = this.owner.rowStore.FindIndex(this.nextIteratorRow);
								}
							}
						}
						else
						{
							num = 0;
						}
					}
					if (num == 0)
					{
						this.expectedCount = 0;
						this.startRow = fromRow;
						this.endRow = toRow;
						this.startIndex = -1;
						this.endIndex = -1;
						return;
					}
					this.endIndex = -1;
					if (fromRow < 0)
					{
						this.startIndex = 0;
					}
					else
					{
						// A miss returns -(insertion point)-1; e.g. keys [2,5,9] and fromRow 3
						// give -2, so startIndex becomes 1. For a single-row range that is absent,
						// endIndex equals startIndex, which makes the slice empty.
						this.startIndex = ArraySearch.IndexOfSorted(cache, fromRow, -1);
						if (this.startIndex < 0)
						{
							this.startIndex = -this.startIndex - 1;
							if (toRow == fromRow)
							{
								this.endIndex = this.startIndex;
							}
						}
						else if (toRow == fromRow)
						{
							this.endIndex = this.startIndex + 1;
						}
					}
					if (toRow < 0)
					{
						this.endIndex = cache.count;
					}
					else if (this.endIndex < 0)
					{
						// endIndex is exclusive: a hit is bumped by one, a miss is already the
						// first index past toRow; with keys [2,5,9] and toRow 9 the slice becomes
						// [1,3).
						this.endIndex = ArraySearch.IndexOfSorted(cache, toRow, -1);
						if (this.endIndex < 0)
						{
							this.endIndex = -this.endIndex - 1;
						}
						else
						{
							this.endIndex++;
						}
					}
					if (num < 0)
					{
						this.expectedCount = this.endIndex - this.startIndex;
						if (this.expectedCount > 1)
						{
							// With a complete cache the key bounds come from the first and last
							// cached entries of the slice; an empty slice keeps fromRow and toRow.
							num2 = this.owner.GetFirstColumn(this.startIndex);
							num3 = this.owner.GetFirstColumn(this.endIndex - 1);
						}
						else if (this.expectedCount == 1)
						{
							num2 = this.owner.GetFirstColumn(this.startIndex);
							num3 = num2;
						}
					}
					else
					{
						this.expectedCount = num;
						// The counting loop consumed the view, so it is rewound and its first row
						// read again before merging starts.
						if (this.endIndex - this.startIndex < this.expectedCount)
						{
							this.rowIterator.Reset();
							this.nextIteratorRow = this.rowIterator.MoveNext();
						}
					}
					this.startRow = num2;
					this.endRow = num3;
					return;
				}
			}

			public abstract bool MoveNext();

			/// <summary>
			/// Loads the RowData for the current position on first call and keeps it until the next
			/// move.
			/// </summary>
			public RowData CurrentRecord()
			{
				if (this.currentRowData == null)
				{
					this.currentRowData = this.owner.GetRowDataAt(this.position);
				}
				return this.currentRowData;
			}

			/// <summary>
			/// Fills the cached RowData and Row fields. The value it returns is a new Row from
			/// CreateRowAt, which carries the stored cell hint for that entry.
			/// </summary>
			public Aspose.Cells.Row CurrentRow()
			{
				if (this.currentRowObject == null)
				{
					if (this.currentRowData == null)
					{
						this.currentRowData = this.owner.GetRowDataAt(this.position);
					}
					this.currentRowObject = this.owner.GetRow(this.currentRowData);
				}
				return this.owner.CreateRowAt(this.position);
			}

			/// <summary>
			/// Re-finds the slice after the cache array has shifted, using the current indices as
			/// search hints.
			/// </summary>
			public void Resync()
			{
				if (this.endIndex - this.startIndex < this.expectedCount)
				{
					// While merging is incomplete both key bounds are searched again; the end
					// becomes exclusive as in the constructor. The current position is then
					// re-found by its key.
					this.startIndex = ArraySearch.IndexOfSorted(this.owner, this.startRow, this.startIndex);
					if (this.startIndex < 0)
					{
						this.startIndex = -this.startIndex - 1;
					}
					this.endIndex = ArraySearch.IndexOfSorted(this.owner, this.endRow, this.endIndex);
					if (this.endIndex < 0)
					{
						this.endIndex = -this.endIndex - 1;
					}
					else
					{
						this.endIndex++;
					}
					if (this.currentRowIndex > -1)
					{
						this.position = ArraySearch.IndexOfSorted(this.owner, this.currentRowIndex, this.position);
					}
					return;
				}
				// For a complete slice only the distance startRow moved is measured. A positive
				// shift moves start, end and position together; e.g. startIndex 4, with startRow
				// now found at 6, shifts all three by 2.
				int num = ArraySearch.IndexOfSorted(this.owner, this.startRow, this.startIndex) - this.startIndex;
				if (num > 0)
				{
					this.startIndex += num;
					this.endIndex += num;
					this.position += num;
				}
			}

			public bool HasCurrent()
			{
				return true;
			}

			public void SetBounds(int fromRow, int toRow)
			{
				ExceptionHelper.Log("Check the logic of using CellsAccessorImmutableCache.RowEnumerator, it should not be synchronized.");
			}

			public int CurrentRowNumber()
			{
				// Returns the last element of the current entry's array.
				return this.owner.GetLastColumn(this.position);
			}

			/// <summary>
			/// Re-seeks the store cursor when merging is still pending, otherwise drops it. Clears
			/// per-row caches; subclasses then place position just before the target.
			/// </summary>
			public virtual void MoveTo(int row)
			{
				if (this.endIndex - this.startIndex < this.expectedCount)
				{
					this.rowIterator.SeekTo(row);
					this.nextIteratorRow = this.rowIterator.MoveNext();
				}
				else
				{
					this.rowIterator = null;
					this.nextIteratorRow = -1;
				}
				this.currentRowData = null;
				this.currentRowObject = null;
			}

			public virtual void Reset()
			{
				if (this.endIndex - this.startIndex < this.expectedCount)
				{
					this.rowIterator.Reset();
					this.nextIteratorRow = this.rowIterator.MoveNext();
				}
				else
				{
					this.rowIterator = null;
					this.nextIteratorRow = -1;
				}
				this.currentRowData = null;
				this.currentRowObject = null;
			}
		}

		private class ForwardRowEnumerator : RowCache.RowEnumeratorBase
		{
			internal ForwardRowEnumerator(RowCache cache, int fromRow, int toRow) : base(cache, fromRow, toRow, false)
			{
				// Starts one before the slice so the first MoveNext lands on startIndex.
				this.position = this.startIndex - 1;
			}

			public override bool MoveNext()
			{
				this.currentRowData = null;
				this.currentRowObject = null;
				this.position++;
				// With nothing left to merge this is a plain walk over the slice.
				if (this.nextIteratorRow < 0)
				{
					if (this.position < this.endIndex)
					{
						this.currentRowIndex = this.owner.GetFirstColumn(this.position);
						return true;
					}
					return false;
				}
				else
				{
					if (this.position < this.endIndex)
					{
						// Merge step: a pending store row whose key is below the current entry's
						// key (or any pending row once past the end) is inserted here, and the
						// slice grows. An equal key means the row is already cached, so only the
						// cursor advances. E.g. cached keys [2,9] and store rows 2,5,9 yield 2,
						// then 5 (inserted), then 9.
						if (this.owner.rowStore.FindIndex(this.nextIteratorRow) < this.owner.GetFirstColumn(this.position))
						{
							this.owner.InsertRow(this.nextIteratorRow, this.position);
							this.endIndex++;
						}
					}
					else
					{
						this.owner.InsertRow(this.nextIteratorRow, this.position);
						this.endIndex++;
					}
					this.nextIteratorRow = this.rowIterator.MoveNext();
					this.currentRowIndex = this.owner.GetFirstColumn(this.position);
					return true;
				}
			}

			public override void Reset()
			{
				base.Reset();
				this.position = this.startIndex - 1;
			}

			public override void MoveTo(int row)
			{
				base.MoveTo(row);
				// A miss gives -(insertion)-1; -position-2 is insertion-1, so the next MoveNext
				// returns the first key above row. A hit steps back one so MoveNext returns row
				// itself.
				this.position = ArraySearch.IndexOfSorted(this.owner, row, this.position);
				if (this.position < 0)
				{
					this.position = -this.position - 2;
					return;
				}
				this.position--;
			}
		}

		private class ReverseRowEnumerator : RowCache.RowEnumeratorBase
		{
			internal ReverseRowEnumerator(RowCache cache, int fromRow, int toRow) : base(cache, fromRow, toRow, true)
			{
				// Starts past the slice end so the first MoveNext lands on endIndex-1.
				this.position = this.endIndex;
			}

			public override bool MoveNext()
			{
				this.currentRowData = null;
				this.currentRowObject = null;
				this.position--;
				if (this.nextIteratorRow < 0)
				{
					if (this.position >= this.startIndex)
					{
						this.currentRowIndex = this.owner.GetFirstColumn(this.position);
						return true;
					}
					return false;
				}
				else
				{
					if (this.position >= this.startIndex)
					{
						// Moving downward, a pending row whose key is above the current entry
						// belongs just after it. It is inserted at position+1 and returned there.
						if (this.owner.rowStore.FindIndex(this.nextIteratorRow) > this.owner.GetFirstColumn(this.position))
						{
							this.position++;
							this.owner.InsertRow(this.nextIteratorRow, this.position);
							this.endIndex++;
						}
					}
					else
					{
						// Below the slice start, the pending row is inserted at startIndex and
						// becomes the current entry.
						this.owner.InsertRow(this.nextIteratorRow, this.startIndex);
						this.position++;
						this.endIndex++;
					}
					this.nextIteratorRow = this.rowIterator.MoveNext();
					this.currentRowIndex = this.owner.GetFirstColumn(this.position);
					return true;
				}
			}

			public override void Reset()
			{
				base.Reset();
				this.position = this.endIndex;
			}

			public override void MoveTo(int row)
			{
				base.MoveTo(row);
				// A miss leaves the insertion point, so MoveNext then lands on the last key below
				// row. A hit steps forward one so MoveNext returns row itself.
				this.position = ArraySearch.IndexOfSorted(this.owner, row, this.position);
				if (this.position < 0)
				{
					this.position = -this.position - 1;
					return;
				}
				this.position++;
			}
		}

		/// <summary>
		/// Value of Capacity() for the last row found with a cell of non-zero type, or -1 if none.
		/// </summary>
		private readonly int maxDataRow;

		/// <summary>
		/// Value of Capacity() for the last non-empty row checked; MaxDataColumn returns it.
		/// </summary>
		private readonly int maxRow;

		private Cells cells;

		private RowCollection rows;

		private RowStore rowStore;

		/// <summary>
		/// Result of the latest LoadRow search, reused as the next search hint and as the slot
		/// GetCell writes its hint to.
		/// </summary>
		private int lastIndex;

		/// <summary>
		/// Hint for searches in the row store, kept between LoadRow calls.
		/// </summary>
		private int storeIndex;

		/// <summary>
		/// Cached row arrays in ascending key order; the first count slots are in use. When count
		/// equals the length, every row is cached.
		/// </summary>
		private int[][] rowEntries;

		/// <summary>
		/// Per-entry cell hints, parallel to rowEntries; -1 means none.
		/// </summary>
		private int[] cellHints;

		private int count;

		private Aspose.Cells.Row cachedRow0;

		private Aspose.Cells.Row cachedRow1;

		private Aspose.Cells.Row cachedRow2;

		/// <summary>
		/// 0 means empty; 1 means only cachedRow0 is filled; 2 and 3 mean two rows are filled, with
		/// 0 or 1 most recent. States 4 to 9 mean all three are filled, one state per
		/// most-recent-first order: 4 is 0,1,2; 5 is 0,2,1; 6 is 1,0,2; 7 is 1,2,0; 8 is 2,0,1; 9
		/// is 2,1,0.
		/// </summary>
		private int cacheState;

		public int Count
		{
			get
			{
				return this.count;
			}
		}

		public int MaxDataRow
		{
			get
			{
				return this.maxDataRow;
			}
		}

		internal RowCache(Cells sheetCells, RowCollection rowCollection, EnumerationMode mode)
		{
			int num = -1;
			int num2 = -1;
			this.cells = sheetCells;
			this.rows = rowCollection;
			this.rowStore = rowCollection.rowStore;
			this.rowEntries = new int[this.rowStore.Count][];
			this.count = 0;
			if (this.rowEntries.Length > 0)
			{
				if ((mode & EnumerationMode.LoadAll) != EnumerationMode.None)
				{
					// Without SkipEmpty, rows with no cells are kept too.
					bool flag = (mode & EnumerationMode.SkipEmpty) == EnumerationMode.None;
					ICellEnumerator rowCursor = this.rowStore.CreateRangeCursor(-1, -1, false);
					RowData rowData = null;
					int num3;
					while ((num3 = rowCursor.MoveNext()) >= 0)
					{
						rowData = this.rowStore.GetRow(num3);
						if (flag || rowData.Count > 0)
						{
							this.rowEntries[this.count++] = (int[])rowData.GetData();
						}
					}
					// Trimming makes count equal the array length, which later code reads as 'all
					// rows cached', so LoadRow never asks the store again.
					if (this.count < this.rowEntries.Length)
					{
						int[][] array2 = new int[this.count][];
						Array.Copy(this.rowEntries, 0, array2, 0, this.count);
						this.rowEntries = array2;
					}
					if (this.count > 0)
					{
						// rowData is the last row the cursor visited. If it has cells it is
						// checked first, and the backward scan below starts one entry earlier.
						int num5 = this.count - 1;
						if (rowData.Count > 0)
						{
							num5--;
							num2 = rowData.Capacity();
							ICellEnumerator cellCursor = rowData.CreateCursor();
							while ((num3 = cellCursor.MoveNext()) >= 0)
							{
								if ((int)rowData.GetCellType(num3) != 0)
								{
									num = rowData.Capacity();
									break;
								}
							}
						}
						if (num < 0 && num5 > -1)
						{
							// Walks entries backward until a row holds a cell whose type is not 0;
							// the first row checked sets maxRow.
							rowData = this.rowStore.FindRow(this.rowEntries[num5]);
							num2 = rowData.Capacity();
							while (true)
							{
								ICellEnumerator cellCursor = rowData.CreateCursor();
								while ((num3 = cellCursor.MoveNext()) >= 0)
								{
									if ((int)rowData.GetCellType(num3) != 0)
									{
										num = rowData.Capacity();
										break;
									}
								}
								if (num > -1)
								{
									break;
								}
								num5--;
								if (num5 < 0)
								{
									break;
								}
								rowData = this.rowStore.FindRow(this.rowEntries[num5]);
							}
						}
					}
				}
				else
				{
					// Lazy mode reads from the end and stops at the first row with a cell of
					// non-zero type. The array keeps its full size so InsertRow has room to add
					// the earlier rows.
					ICellEnumerator rowCursor = this.rowStore.CreateRangeCursor(-1, -1, true);
					int num3;
					while ((num3 = rowCursor.MoveNext()) >= 0)
					{
						RowData rowData3 = this.rowStore.GetRow(num3);
						this.rowEntries[this.count++] = (int[])rowData3.GetData();
						if (rowData3.Count <= 0)
						{
							continue;
						}
						if (num2 < 0)
						{
							num2 = rowData3.Capacity();
						}
						ICellEnumerator cellCursor = rowData3.CreateCursor();
						while ((num3 = cellCursor.MoveNext()) >= 0)
						{
							if ((int)rowData3.GetCellType(num3) != 0)
							{
								num = rowData3.Capacity();
								break;
							}
						}
						if (num > -1)
						{
							break;
						}
					}
					int i;
					// Reverses the collected entries into ascending order; e.g. with count 5,
					// slots 1 and 3 swap, then 0 and 4, and 2 stays.
					for (i = (this.count >> 1) - 1; i > -1; i--)
					{
						int[] array8 = this.rowEntries[i];
						this.rowEntries[i] = this.rowEntries[this.count - 1 - i];
						this.rowEntries[this.count - 1 - i] = array8;
					}
				}
			}
			this.maxRow = num2;
			this.maxDataRow = num;
			this.cellHints = new int[this.rowEntries.Length];
			for (int num3 = 0; num3 < this.cellHints.Length; num3++)
			{
				this.cellHints[num3] = -1;
			}
		}

		/// <summary>
		/// Returns the second-to-last element of an entry; every binary search uses it as the sort
		/// key.
		/// </summary>
		public int GetFirstColumn(int index)
		{
			int[] array = this.rowEntries[index];
			return array[array.Length - 2];
		}

		int IKeyedList.GetKey(int index)
		{
			return this.GetFirstColumn(index);
		}

		public int GetLastColumn(int index)
		{
			int[] array = this.rowEntries[index];
			return array[array.Length - 1];
		}

		private RowData GetRowDataAt(int index)
		{
			return this.rowStore.FindRow(this.rowEntries[index]);
		}

		private Aspose.Cells.Row CreateRowAt(int index)
		{
			Aspose.Cells.Row row = new Aspose.Cells.Row(this.cells, this.rows, this.GetRowDataAt(index), false);
			row.cellCollection.SetHint(this.cellHints[index]);
			return row;
		}

		private Aspose.Cells.Row GetRow(RowData rowData)
		{
			return new Aspose.Cells.Row(this.cells, this.rows, rowData, false);
		}

		/// <summary>
		/// Shifts entries and hints right from index to open a slot, then stores the store row's
		/// data there. Needs count below the array length.
		/// </summary>
		private RowData InsertRow(int storeRow, int index)
		{
			RowData result = this.rowStore.GetRow(storeRow);
			if (index < this.count)
			{
				Array.Copy(this.rowEntries, index, this.rowEntries, index + 1, this.count - index);
				Array.Copy(this.cellHints, index, this.cellHints, index + 1, this.count - index);
			}
			this.rowEntries[index] = (int[])result.GetData();
			this.count++;
			return result;
		}

		public int MaxDataColumn()
		{
			return this.maxRow;
		}

		public RowData GetRecord(int rowIndex)
		{
			Aspose.Cells.Row row = this.GetRow(rowIndex);
			if (row == null)
			{
				return null;
			}
			return row.rowData;
		}

		/// <summary>
		/// Each hit moves the slot to the front of the state's order. A miss reloads the least
		/// recent slot. A null load leaves the state unchanged. Slots match when rowData.Capacity()
		/// equals rowIndex.
		/// </summary>
		public Aspose.Cells.Row GetRow(int rowIndex)
		{
			switch (this.cacheState)
			{
			default:
			{
				Aspose.Cells.Row row = this.LoadRow(rowIndex);
				if (row != null)
				{
					this.cacheState = 1;
					this.cachedRow0 = row;
				}
				return row;
			}
			case 1:
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow0;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 3;
						this.cachedRow1 = row;
					}
					return row;
				}
			case 2:
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow0;
				}
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 3;
					return this.cachedRow1;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 8;
						this.cachedRow2 = row;
					}
					return row;
				}
			case 3:
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow1;
				}
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 2;
					return this.cachedRow0;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 9;
						this.cachedRow2 = row;
					}
					return row;
				}
			case 4:
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow0;
				}
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 6;
					return this.cachedRow1;
				}
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 8;
					return this.cachedRow2;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 8;
						this.cachedRow2 = row;
					}
					return row;
				}
			case 5:
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow0;
				}
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 8;
					return this.cachedRow2;
				}
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 6;
					return this.cachedRow1;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 6;
						this.cachedRow1 = row;
					}
					return row;
				}
			case 6:
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow1;
				}
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 4;
					return this.cachedRow0;
				}
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 9;
					return this.cachedRow2;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 9;
						this.cachedRow2 = row;
					}
					return row;
				}
			case 7:
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow1;
				}
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 9;
					return this.cachedRow2;
				}
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 4;
					return this.cachedRow0;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 4;
						this.cachedRow0 = row;
					}
					return row;
				}
			case 8:
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow2;
				}
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 5;
					return this.cachedRow0;
				}
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 7;
					return this.cachedRow1;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 7;
						this.cachedRow1 = row;
					}
					return row;
				}
			case 9:
				if (this.cachedRow2.rowData.Capacity() == rowIndex)
				{
					return this.cachedRow2;
				}
				if (this.cachedRow1.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 7;
					return this.cachedRow1;
				}
				if (this.cachedRow0.rowData.Capacity() == rowIndex)
				{
					this.cacheState = 5;
					return this.cachedRow0;
				}
				{
					Aspose.Cells.Row row = this.LoadRow(rowIndex);
					if (row != null)
					{
						this.cacheState = 5;
						this.cachedRow0 = row;
					}
					return row;
				}
			}
		}

		private Aspose.Cells.Row LoadRow(int rowIndex)
		{
			// lastIndex is the search hint; a hit builds a Row that carries the entry's cell hint.
			this.lastIndex = ArraySearch.IndexOfSorted(this, rowIndex, this.lastIndex);
			if (this.lastIndex > -1)
			{
				return this.CreateRowAt(this.lastIndex);
			}
			this.lastIndex = -this.lastIndex - 1;
			// With every row cached a miss means no such row; lastIndex is clamped to count-1 so
			// it stays a valid index.
			if (this.count == this.rowEntries.Length)
			{
				if (this.lastIndex == this.count)
				{
					this.lastIndex--;
				}
				return null;
			}
			// Store miss keeps its insertion point as the next hint; a hit is inserted at the
			// cache's insertion point so order holds.
			this.storeIndex = this.rowStore.FindIndexInRange(rowIndex, this.storeIndex);
			if (this.storeIndex < 0)
			{
				this.storeIndex = -this.storeIndex - 1;
				return null;
			}
			return new Aspose.Cells.Row(this.cells, this.rows, this.InsertRow(this.storeIndex, this.lastIndex), false);
		}

		public Aspose.Cells.Cell GetCell(int rowIndex, int column)
		{
			Aspose.Cells.Row row = this.GetRow(rowIndex);
			if (row == null)
			{
				return null;
			}
			Aspose.Cells.Cell result = row.cellCollection.GetCell(column, true, false);
			// Saves the cell collection's hint so a later CreateRowAt for this entry starts from
			// it.
			this.cellHints[this.lastIndex] = row.cellCollection.GetHint();
			return result;
		}

		public CellValue GetCellAt(int rowIndex, CellValue cellValue, int options)
		{
			Aspose.Cells.Row row = this.GetRow(rowIndex);
			if (row != null)
			{
				// An existing Cell object is refreshed and its value returned. Otherwise the value
				// is read from the raw row data into the given cellValue. It returns null when the
				// row or column is absent.
				Aspose.Cells.Cell cell = row.cellCollection.FindCell(cellValue.Column);
				if (cell != null)
				{
					cell.UpdateValue();
					return cell.cellValue;
				}
				int num = row.cellCollection.IndexOfColumn(cellValue.Column);
				if (num >= 0)
				{
					return row.rowData.ReadCell(num, cellValue, options);
				}
			}
			return null;
		}

		public IRowEnumerator GetRowEnumerator(int fromRow, int toRow, bool reverse)
		{
			if (reverse)
			{
				return new RowCache.ReverseRowEnumerator(this, fromRow, toRow);
			}
			return new RowCache.ForwardRowEnumerator(this, fromRow, toRow);
		}
	}
}
