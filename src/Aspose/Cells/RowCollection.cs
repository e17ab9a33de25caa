using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The rows of a worksheet that hold cells or settings, ordered by index.
	/// </summary>
	[ComVisible(true)]
	public class RowCollection : IEnumerable
	{
		private Cells cells;

		private SortedList<int, Row> rows = new SortedList<int, Row>();

		internal RowCollection(Cells cells)
		{
			this.cells = cells;
		}

		/// <summary>
		/// The row at index, made when it is not there yet.
		/// </summary>
		public Row this[int rowIndex]
		{
			get
			{
				return this.GetOrCreateRow(rowIndex);
			}
		}

		public int Count
		{
			get
			{
				return this.rows.Count;
			}
		}

		/// <summary>
		/// The row stored at position (0 to Count - 1) in index order.
		/// </summary>
		public Row GetRowByIndex(int position)
		{
			return this.rows.Values[position];
		}

		public IEnumerator GetEnumerator()
		{
			return this.rows.Values.GetEnumerator();
		}

		/// <summary>
		/// The rows as the formula evaluator reads them (its row store).
		/// </summary>
		internal RowCollection interface9_0
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// The last row holding a value; -1 when none does.
		/// </summary>
		internal int MaxDataRow
		{
			get
			{
				return this.cells.MaxDataRow;
			}
		}

		/// <summary>
		/// The last row holding any cell; -1 when none does.
		/// </summary>
		internal int imethod_1()
		{
			return this.cells.MaxRow;
		}

		/// <summary>
		/// The cell at row and column if it exists, else null.
		/// </summary>
		internal Cell GetCell(int rowIndex, int column)
		{
			Row row = this.GetRowOrNull(rowIndex);
			return row == null ? null : row.GetCellOrNull(column);
		}

		/// <summary>
		/// Walks the stored rows from first to last; with onlyDataRows rows without cells are
		/// passed over.
		/// </summary>
		internal App.Layout.IRowEnumerator GetRowEnumerator(int first, int last, bool onlyDataRows)
		{
			return new App.Layout.RowRangeEnumerator(this, first, last, onlyDataRows);
		}

		internal Row GetRowOrNull(int rowIndex)
		{
			Row row;
			this.rows.TryGetValue(rowIndex, out row);
			return row;
		}

		internal Row GetOrCreateRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex > 1048575)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid row index: " + rowIndex);
			}
			Row row;
			if (!this.rows.TryGetValue(rowIndex, out row))
			{
				row = new Row(this.cells, rowIndex);
				this.rows.Add(rowIndex, row);
			}
			return row;
		}

		/// <summary>
		/// Shifts the rows from rowIndex on down by count; rows pushed past the last row are
		/// dropped.
		/// </summary>
		internal void InsertRows(int rowIndex, int count)
		{
			List<Row> moved = new List<Row>();
			for (int i = this.rows.Count - 1; i >= 0; i--)
			{
				Row row = this.rows.Values[i];
				if (row.Index < rowIndex)
				{
					break;
				}
				this.rows.RemoveAt(i);
				if (row.Index + count <= 1048575)
				{
					row.SetIndex(row.Index + count);
					moved.Add(row);
				}
			}
			foreach (Row row in moved)
			{
				this.rows.Add(row.Index, row);
			}
		}
	}
}
