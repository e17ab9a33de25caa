/*
 * Same scheme as ColumnCache, but keyed by row: one ValueHolder per row in firstRow..lastRow with
 * the column ignored. Other rows read the fallback holder, and writes to them are dropped.
 */
namespace Formulas
{
	internal class RowCache : ICellCache
	{
		private readonly ValueHolder fallback;

		private readonly ValueHolder[] entries;

		private readonly int firstRow;

		private readonly int lastRow;

		private int count;

		public RowCache(int firstRow, int lastRow, ValueHolder fallback)
		{
			this.fallback = fallback;
			this.firstRow = firstRow;
			this.entries = new ValueHolder[lastRow - firstRow + 1];
			this.lastRow = lastRow;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsFull()
		{
			// Counts in-range writes, repeats included, against the slot count.
			return this.count >= this.entries.Length;
		}

		public ValueHolder GetCell(int row, int column)
		{
			if (row >= this.firstRow && row <= this.lastRow)
			{
				return this.entries[row - this.firstRow];
			}
			return this.fallback;
		}

		public void SetCell(int row, int column, ValueHolder holder)
		{
			if (row >= this.firstRow && row <= this.lastRow)
			{
				this.entries[row - this.firstRow] = holder;
				this.count++;
			}
		}
	}
}
