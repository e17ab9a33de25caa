using Aspose.Cells;

namespace App.Layout
{
	/// <summary>
	/// Row objects a row collection hands out over its row store; subclasses decide how many are
	/// kept.
	/// </summary>
	internal abstract class RowCollectionBase
	{
		private readonly Cells cells;

		private readonly RowCollection rows;

		protected RowCollectionBase(Cells cells, RowCollection rows)
		{
			this.cells = cells;
			this.rows = rows;
		}

		protected Cells OwnerSheet
		{
			get
			{
				return cells;
			}
		}

		protected RowCollection Rows
		{
			get
			{
				return rows;
			}
		}

		public abstract int GetCurrentIndex();

		public abstract void SetCurrentIndex(int index);

		public abstract void Clear();

		/// <summary>
		/// The cached row with index, or null.
		/// </summary>
		public abstract Row GetRowAt(int index);

		/// <summary>
		/// The row at position index of the row store.
		/// </summary>
		public abstract Row GetRow(int index, bool flag);

		/// <summary>
		/// The row with index; with create a missing row is added to the store, else null.
		/// </summary>
		public abstract Row GetRow(int index, bool create, bool secondFlag, bool thirdFlag);

		/// <summary>
		/// Points a cached row at its row data again; false when the store no longer holds it and
		/// none is made.
		/// </summary>
		protected bool AttachRow(Row row, bool create, bool secondFlag)
		{
			RowData data = FindRowData(row.rowData.Capacity(), create);
			if (data == null)
			{
				return false;
			}
			row.rowData = data;
			return true;
		}

		/// <summary>
		/// A new Row over the row data of index, or null when the store holds none and none is made.
		/// </summary>
		protected Row GetOrCreateRow(int index, bool create, bool secondFlag, bool thirdFlag)
		{
			RowData data = FindRowData(index, create);
			if (data == null)
			{
				return null;
			}
			return new Row(cells, rows, data, thirdFlag);
		}

		private RowData FindRowData(int index, bool create)
		{
			RowStore store = rows.rowStore;
			int position = store.LowerBound(index);
			if (position < 0)
			{
				if (!create)
				{
					return null;
				}
				CellFormat format = new CellFormat();
				format.LoadFromRow(index, cells);
				position = store.InsertRow(-position - 1, format, -1);
			}
			return store.GetRow(position);
		}
	}
}
