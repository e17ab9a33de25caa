namespace App.Layout
{
	/// <summary>
	/// An ordered list of entries, each with an int key (a row number for a row store, a column
	/// for a row's cells), addressed by entry index. Searches give an index on a hit and
	/// -(insertion point) - 1 on a miss; a negative index argument means the list's edge.
	/// </summary>
	internal abstract class IndexRangeBase
	{
		public abstract int Count
		{
			get;
		}

		/// <summary>
		/// Finds key over the whole list.
		/// </summary>
		public abstract int LowerBound(int key);

		/// <summary>
		/// Finds key starting from the entry at hint.
		/// </summary>
		public abstract int FindIndexInRange(int key, int hint);

		/// <summary>
		/// Finds key among the entries low..high.
		/// </summary>
		public abstract int FindIndexFrom(int key, int low, int high);

		/// <summary>
		/// Finds key by stepping from start.
		/// </summary>
		public abstract int FindNextIndex(int key, int start);

		public abstract int LastIndexBefore(int index);

		public abstract int FirstIndexAfter(int index);

		/// <summary>
		/// The neighbouring entry index, before index when backward is set; from -1 it gives the
		/// last (backward) or first entry.
		/// </summary>
		public abstract int FindEdge(int index, bool backward);

		public abstract ICellEnumerator CreateCursor();

		/// <summary>
		/// A cursor over the entries first..last (indexes; -1 for the edge).
		/// </summary>
		public abstract ICellEnumerator CreateRangeCursor(int first, int last, bool descending);

		/// <summary>
		/// Makes room for count entries.
		/// </summary>
		public abstract void RemoveIndex(int count);

		public abstract void Remove(int index, int count);

		/// <summary>
		/// Removes the entries first..last and returns how many went.
		/// </summary>
		public abstract int CountRange(int first, int last);

		/// <summary>
		/// How many entries lie in first..last.
		/// </summary>
		public abstract int SpanLength(int first, int last);

		public abstract void Clear(int capacity);

		/// <summary>
		/// Gives back spare room over minFree, keeping keep.
		/// </summary>
		public abstract bool ContainsRange(int minFree, int keep);

		/// <summary>
		/// The key of the entry at index.
		/// </summary>
		public abstract int FindIndex(int index);

		/// <summary>
		/// Adds delta to the keys of the entries from start on.
		/// </summary>
		public abstract void InsertRange(int start, int delta);

		/// <summary>
		/// A cursor over the entries first..last whose keys are startValue and endValue (-1 when
		/// open).
		/// </summary>
		public virtual ICellEnumerator CreateRangeViewFromBounds(int startValue, int first, int endValue, int last, bool descending)
		{
			if (descending)
			{
				return new DescendingEnumerator(this, startValue, first, endValue, last, 1);
			}
			return new AscendingEnumerator(this, startValue, first, endValue, last, 1);
		}

		/// <summary>
		/// A cursor over the entries whose keys lie in startValue..endValue (-1 for open), or null
		/// when none does.
		/// </summary>
		public ICellEnumerator CreateRangeView(int startValue, int endValue, bool descending)
		{
			int[] bounds = new int[2];
			if (!this.FindIndexRange(startValue, endValue, bounds))
			{
				return null;
			}
			return this.CreateRangeViewFromBounds(startValue, bounds[0], endValue, bounds[1], descending);
		}

		/// <summary>
		/// Puts the first and last entry indexes whose keys lie in startValue..endValue (-1 for
		/// open) into bounds; false when no entry does.
		/// </summary>
		public bool FindIndexRange(int startValue, int endValue, int[] bounds)
		{
			if (this.Count < 1)
			{
				return false;
			}
			int first;
			if (startValue < 0)
			{
				first = this.FindEdge(-1, false);
			}
			else
			{
				first = this.LowerBound(startValue);
				if (first < 0)
				{
					first = -first - 1;
				}
			}
			int last;
			if (endValue < 0)
			{
				last = this.FindEdge(-1, true);
			}
			else
			{
				last = this.FindIndexFrom(endValue, first, -1);
				if (last < 0)
				{
					last = this.FindEdge(-last - 1, true);
				}
			}
			bounds[0] = first;
			bounds[1] = last;
			return last >= first;
		}
	}
}
