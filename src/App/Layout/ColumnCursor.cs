using System;
using System.Collections.Generic;
using Aspose.Cells;

namespace App.Layout
{
	/// <summary>
	/// Walks the columns of the cells a row holds between a first and a last column; MoveNext
	/// gives the next column, or -1 at the end. With onlyValues, cells without a value are
	/// passed over.
	/// </summary>
	internal class ColumnCursor : ICellEnumerator
	{
		private Row row;

		private int first;

		private int last;

		private bool onlyValues;

		private int[] columns;

		private int position;

		internal ColumnCursor(Row row, int first, int last, bool onlyValues)
		{
			this.row = row;
			this.onlyValues = onlyValues;
			this.SetBounds(first, last);
		}

		public int MoveNext()
		{
			while (++this.position < this.columns.Length)
			{
				int column = this.columns[this.position];
				if (column >= this.first && column <= this.last && (!this.onlyValues || this.row.GetCellOrNull(column).Type != CellValueType.IsNull))
				{
					return column;
				}
			}
			return -1;
		}

		/// <summary>
		/// Goes back to just before the column given.
		/// </summary>
		public void SeekTo(int position)
		{
			this.position = -1;
			while (this.position + 1 < this.columns.Length && this.columns[this.position + 1] < position)
			{
				this.position++;
			}
		}

		public void Reset()
		{
			this.position = -1;
		}

		public void SetBounds(int first, int last)
		{
			this.first = first;
			this.last = last;
			this.columns = new int[this.row.cellMap.Count];
			this.row.cellMap.Keys.CopyTo(this.columns, 0);
			this.position = -1;
		}
	}
}
