/*
 * Caches the Cell objects of one row in a singly linked list kept in most-recently-used order:
 * every hit moves to the head, and a miss puts a new cell at the head. If a miss walk reaches the
 * capacity-th node, the list is cut after the previous node and that node is reused for the new
 * cell. When capacity is at least 2, the list therefore never holds more than capacity nodes.
 */
using Aspose.Cells;

namespace App.Layout
{
	internal class CellListCache : CellCacheBase
	{
		private class CellNode
		{
			internal Cell cell;

			internal CellNode next;
		}

		private readonly int capacity;

		private CellNode head;

		private int currentIndex;

		internal CellListCache(int capacity, Row row)
			: base(row)
		{
			this.capacity = capacity;
			currentIndex = -1;
		}

		public override int CurrentIndex
		{
			get
			{
				return currentIndex;
			}
			set
			{
				currentIndex = value;
			}
		}

		public override void Clear()
		{
			head = null;
		}

		/// <summary>
		/// The data index is mapped through RowData.FindIndex and compared with each Column; a hit
		/// gets the new dataIndex and has its value reread into its existing CellValue.
		/// </summary>
		public override Cell GetCell(int index)
		{
			if (head == null)
			{
				head = new CellNode();
				head.cell = new Cell(ownerRow, index);
				return head.cell;
			}
			int num = ownerRow.RowData.FindIndex(index);
			if (head.cell.Column == num)
			{
				head.cell.dataIndex = index;
				head.cell.cellValue = ownerRow.RowData.ReadCell(index, head.cell.cellValue, 7);
				return head.cell;
			}
			CellNode previous = head;
			CellNode node = head.next;
			// count is the list position of node, starting at 2 because head has already been
			// checked.
			int count = 2;
			while (node != null)
			{
				if (node.cell.Column == num)
				{
					previous.next = node.next;
					node.next = head;
					head = node;
					head.cell.dataIndex = index;
					head.cell.cellValue = ownerRow.RowData.ReadCell(index, head.cell.cellValue, 7);
					return head.cell;
				}
				if (count >= capacity)
				{
					previous.next = null;
					node.cell = new Cell(ownerRow, index);
					node.next = head;
					head = node;
					return head.cell;
				}
				previous = node;
				node = node.next;
				count++;
			}
			node = new CellNode();
			node.cell = new Cell(ownerRow, index);
			node.next = head;
			head = node;
			return head.cell;
		}

		/// <summary>
		/// Lookup only: a hit moves to the front, a miss returns null, and nothing is created or
		/// evicted.
		/// </summary>
		public override Cell FindCell(int column)
		{
			if (head == null)
			{
				return null;
			}
			if (head.cell.Column == column)
			{
				return head.cell;
			}
			CellNode previous = head;
			CellNode node = head.next;
			while (node != null)
			{
				if (node.cell.Column == column)
				{
					previous.next = node.next;
					node.next = head;
					head = node;
					return head.cell;
				}
				previous = node;
				node = node.next;
			}
			return null;
		}

		/// <summary>
		/// Same walk, but through the base class's CreateCell and BindCell: a cached cell that
		/// BindCell rejects is unlinked and null is returned, and a null from CreateCell leaves the
		/// list unchanged.
		/// </summary>
		public override Cell GetCell(int column, bool flag, bool secondFlag)
		{
			if (head == null)
			{
				Cell cell = CreateCell(column, flag, secondFlag);
				if (cell == null)
				{
					return null;
				}
				head = new CellNode();
				head.cell = cell;
				return head.cell;
			}
			if (head.cell.Column == column)
			{
				if (BindCell(head.cell, column, flag, secondFlag))
				{
					return head.cell;
				}
				head = head.next;
				return null;
			}
			CellNode previous = head;
			CellNode node = head.next;
			int count = 2;
			while (node != null)
			{
				if (node.cell.Column == column)
				{
					if (BindCell(node.cell, column, flag, secondFlag))
					{
						previous.next = node.next;
						node.next = head;
						head = node;
						return head.cell;
					}
					previous.next = node.next;
					return null;
				}
				if (count >= capacity)
				{
					Cell evictedSlotCell = CreateCell(column, flag, secondFlag);
					if (evictedSlotCell == null)
					{
						return null;
					}
					previous.next = null;
					node.cell = evictedSlotCell;
					node.next = head;
					head = node;
					return evictedSlotCell;
				}
				previous = node;
				node = node.next;
				count++;
			}
			Cell newCell = CreateCell(column, flag, secondFlag);
			if (newCell == null)
			{
				return null;
			}
			node = new CellNode();
			node.next = head;
			node.cell = newCell;
			head = node;
			return newCell;
		}
	}
}
