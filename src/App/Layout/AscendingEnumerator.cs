namespace App.Layout
{
	/// <summary>
	/// Walks the contiguous entry indexes lowIndex..highIndex upward by step. Past the end it
	/// gives -highIndex - 2.
	/// </summary>
	internal class AscendingEnumerator : RangeEnumeratorBase
	{
		private int current;

		private int step;

		internal AscendingEnumerator(IndexRangeBase owner, int startValue, int startIndex, int endValue, int endIndex, int step)
			: base(owner, startValue, startIndex, endValue, endIndex)
		{
			this.step = step;
			this.Reset();
		}

		public override void Reset()
		{
			this.current = (this.lowIndex < 0 ? 0 : this.lowIndex) - this.step;
		}

		public override int MoveNext()
		{
			int next = this.current + this.step;
			if (next <= this.highIndex)
			{
				this.current = next;
				return next;
			}
			return -this.highIndex - 2;
		}

		public override void SeekTo(int value)
		{
			if (value <= this.StartValue)
			{
				this.Reset();
				return;
			}
			int index = this.owner.FindIndexFrom(value, this.lowIndex, this.highIndex);
			this.current = (index < 0 ? -index - 1 : index) - this.step;
		}

		protected override void SetCurrent(int index)
		{
			this.current = index < 0 ? -index - 2 : index;
		}
	}
}
