using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// The cells of a worksheet, addressed by zero-based row and column or by name.
	/// </summary>
	[ComVisible(true)]
	public class Cells
	{
		private Worksheet worksheet;

		private SortedDictionary<int, SortedDictionary<int, Cell>> rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();

		internal Cells(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// The cell at row and column, made when it is not there yet.
		/// </summary>
		public Cell this[int row, int column]
		{
			get
			{
				if (row < 0 || row > 1048575 || column < 0 || column > 16383)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid cell position: row " + row + ", column " + column);
				}
				SortedDictionary<int, Cell> cells;
				if (!this.rows.TryGetValue(row, out cells))
				{
					cells = new SortedDictionary<int, Cell>();
					this.rows.Add(row, cells);
				}
				Cell cell;
				if (!cells.TryGetValue(column, out cell))
				{
					cell = new Cell(this, row, column);
					cells.Add(column, cell);
				}
				return cell;
			}
		}

		public Cell this[string cellName]
		{
			get
			{
				int row, column;
				CellsHelper.CellNameToIndex(cellName, out row, out column);
				return this[row, column];
			}
		}

		/// <summary>
		/// The last row holding a value; -1 when no cell holds one.
		/// </summary>
		public int MaxDataRow
		{
			get
			{
				int max = -1;
				foreach (KeyValuePair<int, SortedDictionary<int, Cell>> row in this.rows)
				{
					foreach (Cell cell in row.Value.Values)
					{
						if (cell.Value != null)
						{
							max = row.Key;
							break;
						}
					}
				}
				return max;
			}
		}

		/// <summary>
		/// The last column holding a value; -1 when no cell holds one.
		/// </summary>
		public int MaxDataColumn
		{
			get
			{
				int max = -1;
				foreach (SortedDictionary<int, Cell> row in this.rows.Values)
				{
					foreach (Cell cell in row.Values)
					{
						if (cell.Value != null && cell.Column > max)
						{
							max = cell.Column;
						}
					}
				}
				return max;
			}
		}

		internal Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}
	}
}
