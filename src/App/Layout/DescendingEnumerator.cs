namespace App.Layout
{
	/// <summary>
	/// Walks the contiguous entry indexes highIndex..lowIndex downward by step. Past the end it
	/// gives -lowIndex - 1.
	/// </summary>
	internal class DescendingEnumerator : RangeEnumeratorBase
	{
		private int current;

		private int step;

		internal DescendingEnumerator(IndexRangeBase owner, int startValue, int startIndex, int endValue, int endIndex, int step)
			: base(owner, startValue, startIndex, endValue, endIndex)
		{
			this.step = step;
			this.Reset();
		}

		public override void Reset()
		{
			this.current = this.highIndex + this.step;
		}

		public override int MoveNext()
		{
			int next = this.current - this.step;
			int low = this.lowIndex < 0 ? 0 : this.lowIndex;
			if (next >= low && next <= this.highIndex)
			{
				this.current = next;
				return next;
			}
			return -low - 1;
		}

		public override void SeekTo(int value)
		{
			if (this.EndValue > -1 && value > this.EndValue)
			{
				this.Reset();
				return;
			}
			int index = this.owner.FindIndexFrom(value, this.lowIndex, this.highIndex);
			// On a miss the insertion point lies one above the nearest lower entry.
			this.current = index < 0 ? -index - 1 : index + this.step;
		}

		protected override void SetCurrent(int index)
		{
			this.current = index < 0 ? -index - 1 : index;
		}
	}
}
