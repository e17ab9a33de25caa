using System.Collections;
using System.Runtime.InteropServices;
using App.Layout;

namespace Aspose.Cells
{
	/// <summary>
	/// The rows of a worksheet that hold cells or settings, ordered by index, kept in a row store:
	/// PackedRowStore under MemoryPreference, else ArrayRowTable.
	/// </summary>
	[ComVisible(true)]
	public class RowCollection : IEnumerable
	{
		private Cells cells;

		internal RowStore rowStore;

		/// <summary>
		/// The Row objects handed out over the store.
		/// </summary>
		private RowCollectionBase rowCache;

		private IRowAccessor accessor;

		internal RowCollection(Cells cells, App.Formatting.Tokens.CellFormulaList formulas)
		{
			this.cells = cells;
			App.Formatting.Tokens.SharedStringTable strings = cells.GetWorksheets().sharedStrings;
			if (cells.GetWorkbook().Settings.MemorySetting == MemorySetting.MemoryPreference)
			{
				this.rowStore = new PackedRowStore(16, 16, 16, 16, strings, formulas);
				// Only the last used Row object is kept, as the packed store keeps one row's view.
				this.rowCache = new SingleRowCache(cells, this);
			}
			else
			{
				this.rowStore = new ArrayRowTable(16, 16, strings, formulas);
				this.rowCache = new RowListCache(16, cells, this);
			}
			this.accessor = this.rowStore.CreateRowEnumerator(cells, this, EnumerationMode.None);
		}

		/// <summary>
		/// The row at index, made when it is not there yet.
		/// </summary>
		public Row this[int rowIndex]
		{
			get
			{
				return this.GetOrCreateRow(rowIndex);
			}
		}

		public int Count
		{
			get
			{
				return this.rowStore.Count;
			}
		}

		/// <summary>
		/// The row stored at position (0 to Count - 1) in index order.
		/// </summary>
		public Row GetRowByIndex(int position)
		{
			return this.rowCache.GetRow(this.rowStore.GetRow(position).Capacity(), false, false, true);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < this.Count; i++)
			{
				yield return this.GetRowByIndex(i);
			}
		}

		/// <summary>
		/// The rows as the formula evaluator reads them.
		/// </summary>
		internal IRowAccessor Accessor
		{
			get
			{
				return this.accessor;
			}
		}

		/// <summary>
		/// The row with index; with create a missing row is added.
		/// </summary>
		internal Row GetRow(int rowIndex, bool create, bool secondFlag, bool thirdFlag)
		{
			return this.rowCache.GetRow(rowIndex, create, secondFlag, thirdFlag);
		}

		/// <summary>
		/// The cell at row and column; with create a missing one is made.
		/// </summary>
		internal Cell GetCell(int rowIndex, int column, bool create, bool secondFlag, bool thirdFlag)
		{
			Row row = this.GetRow(rowIndex, create, secondFlag, thirdFlag);
			return row == null ? null : row.cellCollection.GetCell(column, create, false);
		}

		/// <summary>
		/// The position of the row with rowIndex in the store; -1 when it is not stored.
		/// </summary>
		internal int IndexOfRow(int rowIndex)
		{
			int position = this.rowStore.LowerBound(rowIndex);
			return position < 0 ? -1 : position;
		}

		internal Row GetRowOrNull(int rowIndex)
		{
			return this.GetRow(rowIndex, false, false, true);
		}

		internal Row GetOrCreateRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex > 1048575)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid row index: " + rowIndex);
			}
			return this.GetRow(rowIndex, true, false, true);
		}

		/// <summary>
		/// Shifts the rows from rowIndex on down by count; rows pushed past the last row are
		/// dropped.
		/// </summary>
		internal void InsertRows(int rowIndex, int count)
		{
			int position = this.rowStore.LowerBound(rowIndex);
			if (position < 0)
			{
				position = -position - 1;
			}
			int last = this.rowStore.LowerBound(1048576 - count);
			if (last < 0)
			{
				last = -last - 1;
			}
			if (last < this.rowStore.Count)
			{
				this.rowStore.Remove(last, this.rowStore.Count - last);
			}
			// A packed store's row is a view that reads its index once: the rows handed out are
			// attached again after the shift.
			ArrayList moved = new ArrayList();
			for (int i = position; i < this.rowStore.Count; i++)
			{
				Row row = this.rowCache.GetRowAt(this.rowStore.GetRow(i).Capacity());
				if (row != null)
				{
					moved.Add(row);
					moved.Add(row.Index + count);
				}
			}
			this.rowStore.InsertRange(position, count);
			for (int i = 0; i < moved.Count; i += 2)
			{
				((Row)moved[i]).rowData = this.rowStore.GetRow(this.rowStore.LowerBound((int)moved[i + 1]));
			}
		}
	}
}
