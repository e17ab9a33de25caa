/*
 * Returns first on the first MoveNext after construction, Reset or SeekTo, and second on every
 * later call; SeekTo ignores its index.
 */
namespace App.Layout
{
	internal class RangeEnumerator : ICellEnumerator
	{
		private bool firstReturned;

		private readonly int first;

		private readonly int second;

		internal RangeEnumerator(int first, int second)
		{
			this.first = first;
			this.second = second;
		}

		public int MoveNext()
		{
			if (firstReturned)
			{
				return second;
			}
			firstReturned = true;
			return first;
		}

		public void SeekTo(int index)
		{
			firstReturned = false;
		}

		public void Reset()
		{
			firstReturned = false;
		}

		public void SetBounds(int start, int end)
		{
		}
	}
}
