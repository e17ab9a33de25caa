using App.Layout;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Walks the cells an ElementStore row keeps between two columns, in column order; GetCurrent
	/// gives the cell reached.
	/// </summary>
	internal class CellEnumerator
	{
		private ElementStore store;

		private int startColumn;

		private int endColumn;

		private int offset;

		private CellValue cell = new CellValue();

		internal CellEnumerator(ElementStore store, int startColumn, int endColumn)
		{
			this.store = store;
			this.startColumn = startColumn;
			this.endColumn = endColumn;
			this.Reset();
		}

		internal void Reset()
		{
			// Entries start after the 10-byte row header; a cell without its own column follows the
			// one before it.
			this.offset = 10;
			this.cell.Column = -1;
		}

		internal bool MoveNext()
		{
			while (this.offset < this.store.RecordSize())
			{
				this.offset = this.store.SeekCell(this.offset, this.cell);
				if (this.cell.Column > this.endColumn)
				{
					this.offset = this.store.RecordSize();
					return false;
				}
				if (this.cell.Column >= this.startColumn)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves to the first cell at or after column.
		/// </summary>
		internal bool MoveTo(int column)
		{
			this.Reset();
			while (this.MoveNext())
			{
				if (this.cell.Column >= column)
				{
					return true;
				}
			}
			return false;
		}

		internal CellValue GetCurrent()
		{
			return this.cell;
		}
	}
}
