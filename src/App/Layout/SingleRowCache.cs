/*
 * Keeps only the most recent Row: a lookup reuses it when its RowData.Capacity() matches, and
 * otherwise builds or fetches a replacement.
 */
using Aspose.Cells;

namespace App.Layout
{
	internal class SingleRowCache : RowCollectionBase
	{
		private Row row;

		private int currentIndex;

		internal SingleRowCache(Cells cells, RowCollection rowCollection)
			: base(cells, rowCollection)
		{
			currentIndex = -1;
		}

		public override int GetCurrentIndex()
		{
			return currentIndex;
		}

		public override void SetCurrentIndex(int index)
		{
			currentIndex = index;
		}

		public override void Clear()
		{
			row = null;
		}

		public override Row GetRowAt(int index)
		{
			if (row != null && row.RowData.Capacity() == index)
			{
				return row;
			}
			return null;
		}

		/// <summary>
		/// Sets the current index, then reuses the row if Capacity() equals
		/// rowStore.FindIndex(index), truncating its data at index.
		/// </summary>
		public override Row GetRow(int index, bool flag)
		{
			currentIndex = index;
			if (row != null && row.RowData.Capacity() == Rows.rowStore.FindIndex(index))
			{
				row.RowData.TruncateAt(index);
				return row;
			}
			row = new Row(OwnerSheet, Rows, Rows.rowStore.GetRow(index), flag);
			return row;
		}

		/// <summary>
		/// On a match, the cached row is returned only when AttachRow accepts it, and it stays
		/// cached either way; on a miss, the result of GetOrCreateRow is cached, even when it is
		/// null.
		/// </summary>
		public override Row GetRow(int index, bool flag, bool secondFlag, bool thirdFlag)
		{
			if (row != null && row.RowData.Capacity() == index)
			{
				if (AttachRow(row, flag, secondFlag))
				{
					return row;
				}
				return null;
			}
			return row = GetOrCreateRow(index, flag, secondFlag, thirdFlag);
		}
	}
}
