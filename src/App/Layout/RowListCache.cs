/*
 * Caches Row objects in a most-recently-used singly linked list: every hit moves to the head, and
 * when a miss walk reaches the capacity-th node, the list is cut there and that node is reused for
 * the new row.
 */
using Aspose.Cells;

namespace App.Layout
{
	internal class RowListCache : RowCollectionBase
	{
		private class RowNode
		{
			internal Aspose.Cells.Row row;

			internal RowNode next;
		}

		private readonly int capacity;

		private int currentIndex;

		private RowNode head;

		internal RowListCache(int capacity, Cells cells, RowCollection rowCollection)
			: base(cells, rowCollection)
		{
			this.capacity = capacity;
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

		/// <summary>
		/// Clears each cached row's cell collection while advancing head, so head ends null and the
		/// list is emptied too.
		/// </summary>
		public override void Clear()
		{
			for (; head != null; head = head.next)
			{
				head.row.cellCollection.Clear();
			}
		}

		/// <summary>
		/// Matches on Row.Index and moves a hit to the front; it never creates a row.
		/// </summary>
		public override Row GetRowAt(int index)
		{
			if (head == null)
			{
				return null;
			}
			if (head.row.Index == index)
			{
				return head.row;
			}
			RowNode previous = head;
			for (RowNode node = head.next; node != null; node = node.next)
			{
				if (node.row.Index == index)
				{
					previous.next = node.next;
					node.next = head;
					head = node;
					return head.row;
				}
				previous = node;
			}
			return null;
		}

		/// <summary>
		/// Records index as current, then compares each cached Index with
		/// rowStore.FindIndex(index); a hit has its RowData truncated at index before it is
		/// returned.
		/// </summary>
		public override Row GetRow(int index, bool flag)
		{
			currentIndex = index;
			if (head == null)
			{
				head = new RowNode();
				head.row = new Row(OwnerSheet, Rows, Rows.rowStore.GetRow(index), flag);
				return head.row;
			}
			int num = Rows.rowStore.FindIndex(index);
			if (head.row.Index == num)
			{
				head.row.RowData.TruncateAt(index);
				return head.row;
			}
			RowNode previous = head;
			RowNode node = head.next;
			// count is the list position of node, starting at 2 because head has already been
			// checked.
			int count = 2;
			while (node != null)
			{
				if (node.row.Index == num)
				{
					node.row.RowData.TruncateAt(index);
					previous.next = node.next;
					node.next = head;
					head = node;
					return head.row;
				}
				if (count >= capacity)
				{
					previous.next = null;
					node.row = new Row(OwnerSheet, Rows, Rows.rowStore.GetRow(index), true);
					node.next = head;
					head = node;
					return head.row;
				}
				previous = node;
				node = node.next;
				count++;
			}
			node = new RowNode();
			node.row = new Row(OwnerSheet, Rows, Rows.rowStore.GetRow(index), true);
			node.next = head;
			head = node;
			return head.row;
		}

		/// <summary>
		/// A cached row rejected by AttachRow is unlinked and null is returned; a null from
		/// GetOrCreateRow leaves the list unchanged.
		/// </summary>
		public override Row GetRow(int index, bool flag, bool secondFlag, bool thirdFlag)
		{
			if (head == null)
			{
				Row row = GetOrCreateRow(index, flag, secondFlag, thirdFlag);
				if (row == null)
				{
					return null;
				}
				head = new RowNode();
				head.row = row;
				return row;
			}
			// This overload matches on RowData.Capacity() rather than Index.
			if (head.row.RowData.Capacity() == index)
			{
				if (AttachRow(head.row, flag, secondFlag))
				{
					return head.row;
				}
				head = head.next;
				return null;
			}
			RowNode previous = head;
			RowNode node = head.next;
			int count = 2;
			while (node != null)
			{
				if (node.row.RowData.Capacity() == index)
				{
					if (AttachRow(node.row, flag, secondFlag))
					{
						previous.next = node.next;
						node.next = head;
						head = node;
						return head.row;
					}
					previous.next = node.next;
					return null;
				}
				if (count >= capacity)
				{
					Row evictedSlotRow = GetOrCreateRow(index, flag, secondFlag, thirdFlag);
					if (evictedSlotRow == null)
					{
						return null;
					}
					previous.next = null;
					node.row = evictedSlotRow;
					node.next = head;
					head = node;
					return evictedSlotRow;
				}
				previous = node;
				node = node.next;
				count++;
			}
			Row newRow = GetOrCreateRow(index, flag, secondFlag, thirdFlag);
			if (newRow == null)
			{
				return null;
			}
			node = new RowNode();
			node.next = head;
			node.row = newRow;
			head = node;
			return newRow;
		}
	}
}
