/*
 * Keeps one ValueHolder per column in the inclusive range firstColumn..lastColumn and ignores the
 * row. Columns outside the range read back the shared fallback holder, and writes to them are
 * dropped.
 */
namespace Formulas
{
	internal class ColumnCache : ICellCache
	{
		private readonly ValueHolder fallback;

		private readonly ValueHolder[] entries;

		private readonly int firstColumn;

		private readonly int lastColumn;

		private int count;

		public ColumnCache(int firstColumn, int lastColumn, ValueHolder fallback)
		{
			this.fallback = fallback;
			this.firstColumn = firstColumn;
			// For example, a range of 3..7 gives 5 slots, and column 5 maps to slot 2.
			this.entries = new ValueHolder[lastColumn - firstColumn + 1];
			this.lastColumn = lastColumn;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsFull()
		{
			// count goes up on every in-range write, including a repeat write to the same column,
			// so this compares writes against the slot count.
			return this.count >= this.entries.Length;
		}

		public ValueHolder GetCell(int row, int column)
		{
			if (column >= this.firstColumn && column <= this.lastColumn)
			{
				return this.entries[column - this.firstColumn];
			}
			return this.fallback;
		}

		public void SetCell(int row, int column, ValueHolder holder)
		{
			if (column >= this.firstColumn && column <= this.lastColumn)
			{
				this.entries[column - this.firstColumn] = holder;
				this.count++;
			}
		}
	}
}
