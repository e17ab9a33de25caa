using System;
using ArrayCollections;

namespace App.Layout
{
	/// <summary>
	/// An array of items kept in ascending key order; Used items are live. Subclasses hold the
	/// typed array and give each item's key.
	/// </summary>
	internal abstract class RangeListBase : IKeyedList
	{
		internal int Used;

		public int Count
		{
			get
			{
				return this.Used;
			}
		}

		public abstract int GetValueAt(int index);

		protected abstract object[] GetItemsArray();

		protected abstract void SetItemsArray(object[] items);

		protected abstract object[] AllocateItems(int capacity);

		int IKeyedList.GetKey(int index)
		{
			return this.GetValueAt(index);
		}

		/// <summary>
		/// Binary search of the keys of items start..end (-1 for the edge).
		/// </summary>
		internal int BinarySearchRange(int key, int start, int end)
		{
			if (start < 0)
			{
				start = 0;
			}
			if (end < 0 || end >= this.Used)
			{
				end = this.Used - 1;
			}
			return ArraySearch.BinarySearch(this, key, start, end);
		}

		/// <summary>
		/// The item before (backward) or after index; from -1 the last or first item. Stepping
		/// past the end gives -Used - 1, before the start -1.
		/// </summary>
		internal int GetAdjacentIndex(int index, bool backward)
		{
			if (backward)
			{
				if (index < 0)
				{
					return this.Used - 1;
				}
				return index - 1;
			}
			if (index < 0)
			{
				return this.Used > 0 ? 0 : -1;
			}
			index++;
			if (index >= this.Used)
			{
				return -this.Used - 1;
			}
			return index;
		}

		internal ICellEnumerator CreateIterator(IndexRangeBase owner)
		{
			return new AscendingEnumerator(owner, -1, 0, -1, this.Used - 1, 1);
		}

		/// <summary>
		/// A cursor over items start..end (-1 for the edge).
		/// </summary>
		internal ICellEnumerator CreateRangeIterator(IndexRangeBase owner, int start, int end, bool reverse)
		{
			int startValue = -1;
			int endValue = -1;
			if (start < 0)
			{
				start = 0;
			}
			else if (start < this.Used)
			{
				startValue = this.GetValueAt(start);
			}
			if (end < 0 || end >= this.Used)
			{
				end = this.Used - 1;
			}
			else
			{
				endValue = this.GetValueAt(end);
			}
			if (reverse)
			{
				return new DescendingEnumerator(owner, startValue, start, endValue, end, 1);
			}
			return new AscendingEnumerator(owner, startValue, start, endValue, end, 1);
		}

		/// <summary>
		/// Makes room for capacity items.
		/// </summary>
		internal void EnsureCapacity(int capacity)
		{
			object[] items = this.GetItemsArray();
			if (capacity > items.Length)
			{
				int size = items.Length * 2;
				if (size < capacity)
				{
					size = capacity;
				}
				object[] array = this.AllocateItems(size);
				Array.Copy(items, 0, array, 0, this.Used);
				this.SetItemsArray(array);
			}
		}

		/// <summary>
		/// Removes count items from index; a negative count removes backward ending at index.
		/// </summary>
		internal void Remove(int index, int count)
		{
			if (count < 0)
			{
				if (index < 0)
				{
					index = this.Used - 1;
				}
				this.DeleteRange(index + count + 1, index);
				return;
			}
			if (index < 0)
			{
				index = 0;
			}
			this.DeleteRange(index, index + count - 1);
		}

		/// <summary>
		/// Removes items first..last (-1 for the edge) and returns how many went.
		/// </summary>
		internal int DeleteRange(int first, int last)
		{
			if (first < 0)
			{
				first = 0;
			}
			if (last < 0 || last >= this.Used)
			{
				last = this.Used - 1;
			}
			int removed = last - first + 1;
			if (removed < 1)
			{
				return 0;
			}
			object[] items = this.GetItemsArray();
			Array.Copy(items, last + 1, items, first, this.Used - last - 1);
			this.Used -= removed;
			Array.Clear(items, this.Used, removed);
			return removed;
		}

		internal int CountInRange(int first, int last)
		{
			if (first < 0)
			{
				first = 0;
			}
			if (last < 0)
			{
				last = this.Used - 1;
			}
			return last - first + 1;
		}

		/// <summary>
		/// Drops every item; a capacity of 0 or more also resizes the array to it.
		/// </summary>
		internal void Clear(int capacity)
		{
			Array.Clear(this.GetItemsArray(), 0, this.Used);
			this.Used = 0;
			if (capacity > -1)
			{
				this.SetItemsArray(this.AllocateItems(capacity));
			}
		}

		/// <summary>
		/// Shrinks the array to Used plus keep when more than minFree slots are spare (a negative
		/// minFree or keep counts as 0). Returns whether it shrank.
		/// </summary>
		internal bool TryTrimCapacity(int minFree, int keep)
		{
			object[] items = this.GetItemsArray();
			int spare = items.Length - this.Used;
			if (spare <= (minFree < 0 ? 0 : minFree))
			{
				return false;
			}
			if (keep < 0)
			{
				keep = 0;
			}
			if (spare <= keep)
			{
				return false;
			}
			object[] array = this.AllocateItems(this.Used + keep);
			Array.Copy(items, 0, array, 0, this.Used);
			this.SetItemsArray(array);
			return true;
		}

		/// <summary>
		/// Inserts item at index, or appends it when index is negative or past the end; returns
		/// the index used.
		/// </summary>
		internal int InsertItem(int index, object item)
		{
			if (index < 0 || index > this.Used)
			{
				index = this.Used;
			}
			this.EnsureCapacity(this.Used + 1);
			object[] items = this.GetItemsArray();
			if (index < this.Used)
			{
				Array.Copy(items, index, items, index + 1, this.Used - index);
			}
			items[index] = item;
			this.Used++;
			return index;
		}

		/// <summary>
		/// Inserts count items of source from start at index (appending when index is negative)
		/// and returns the index used.
		/// </summary>
		internal int InsertItems(int index, object[] source, int start, int count)
		{
			if (index < 0 || index > this.Used)
			{
				index = this.Used;
			}
			this.EnsureCapacity(this.Used + count);
			object[] items = this.GetItemsArray();
			if (index < this.Used)
			{
				Array.Copy(items, index, items, index + count, this.Used - index);
			}
			Array.Copy(source, start, items, index, count);
			this.Used += count;
			return index;
		}
	}
}
