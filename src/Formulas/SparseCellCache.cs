/*
 * Holds one ValueHolder per cell of a fixed rectangle in a dense two-dimensional array and counts
 * stores so a caller can tell when every cell has been filled.
 */
namespace Formulas
{
	internal class SparseCellCache : ICellCache
	{
		public SparseCellCache(int firstRow, int firstColumn, int lastRow, int lastColumn, ValueHolder emptyValue)
		{
			this.firstRow = firstRow;
			this.firstColumn = firstColumn;
			this.lastRow = lastRow;
			this.lastColumn = lastColumn;
			this.emptyValue = emptyValue;
			// Bounds are inclusive: rows 2..4 and columns 1..3 give a 3 by 3 array and capacity 9.
			this.cells = new ValueHolder[lastRow - firstRow + 1, lastColumn - firstColumn + 1];
			this.capacity = (lastRow - firstRow + 1) * (lastColumn - firstColumn + 1);
		}

		public bool IsFull()
		{
			// The count rises on every in-range SetCell, overwrites included, so IsFull is exact
			// only if each cell is stored once.
			return this.count >= this.capacity;
		}

		public ValueHolder GetCell(int row, int column)
		{
			if (row >= this.firstRow && column >= this.firstColumn && row <= this.lastRow && column <= this.lastColumn)
			{
				// A cell never stored returns null here; outside the rectangle the shared empty
				// holder comes back instead.
				return this.cells[row - this.firstRow, column - this.firstColumn];
			}
			return this.emptyValue;
		}

		public void SetCell(int row, int column, ValueHolder value)
		{
			if (row >= this.firstRow && column >= this.firstColumn && row <= this.lastRow && column <= this.lastColumn)
			{
				// Stores outside the rectangle are dropped and not counted.
				this.cells[row - this.firstRow, column - this.firstColumn] = value;
				this.count++;
			}
		}

		private readonly ValueHolder emptyValue;

		private readonly ValueHolder[,] cells;

		private readonly int capacity;

		private readonly int firstRow;

		private readonly int firstColumn;

		private readonly int lastRow;

		private readonly int lastColumn;

		private int count;
	}
}
