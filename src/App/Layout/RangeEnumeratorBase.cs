namespace App.Layout
{
	/// <summary>
	/// A cursor over the entries of an IndexRangeBase between two entry indexes (lowIndex and
	/// highIndex, -1 for the list's edge), with the keys found at them (StartValue and EndValue,
	/// -1 when open). MoveNext gives the next entry index, or a negative end marker.
	/// </summary>
	internal abstract class RangeEnumeratorBase : ICellEnumerator
	{
		protected IndexRangeBase owner;

		protected int lowIndex;

		protected int highIndex;

		protected int StartValue;

		protected int EndValue;

		internal RangeEnumeratorBase(IndexRangeBase owner, int startValue, int startIndex, int endValue, int endIndex)
		{
			this.owner = owner;
			this.StartValue = startValue;
			this.lowIndex = startIndex;
			this.EndValue = endValue;
			this.highIndex = endIndex;
		}

		public abstract int MoveNext();

		public abstract void Reset();

		/// <summary>
		/// Places the cursor so that the next MoveNext gives the first entry whose key is at or
		/// after value in the walking direction.
		/// </summary>
		public abstract void SeekTo(int value);

		protected abstract void SetCurrent(int index);

		/// <summary>
		/// Narrows the cursor to the entries whose keys lie in first..last (-1 for open) and
		/// starts it again.
		/// </summary>
		public void SetBounds(int first, int last)
		{
			this.UpdateBounds(first, last);
			this.Reset();
		}

		/// <summary>
		/// Sets the keys and finds the entry indexes that bound them: the first entry at or after
		/// first and the last entry at or before last.
		/// </summary>
		public virtual void UpdateBounds(int first, int last)
		{
			this.StartValue = first;
			this.EndValue = last;
			if (first < 0)
			{
				this.lowIndex = this.owner.FindEdge(-1, false);
			}
			else
			{
				int index = this.owner.LowerBound(first);
				this.lowIndex = index < 0 ? -index - 1 : index;
			}
			if (last < 0)
			{
				this.highIndex = this.owner.FindEdge(-1, true);
			}
			else
			{
				int index = this.owner.LowerBound(last);
				this.highIndex = index < 0 ? this.owner.FindEdge(-index - 1, true) : index;
			}
		}
	}
}
