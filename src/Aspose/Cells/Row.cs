using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// One row of a worksheet: its index, its height and the cells it holds, ordered by column.
	/// </summary>
	[ComVisible(true)]
	public class Row
	{
		private Cells cells;

		private int index;

		/// <summary>
		/// Height in twips (20 per point); -1 while the row takes the sheet's default height.
		/// </summary>
		private int height = -1;

		private bool isHidden;

		internal SortedList<int, Cell> cellMap = new SortedList<int, Cell>();

		internal Row(Cells cells, int index)
		{
			this.cells = cells;
			this.index = index;
		}

		public int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Height in points.
		/// </summary>
		public double Height
		{
			get
			{
				return this.GetHeightTwips() / 20.0;
			}
			set
			{
				if (value < 0 || value > 409.5)
				{
					throw new CellsException(ExceptionType.InvalidData, "Row height must be between 0 and 409.5 points.");
				}
				this.height = (int)(value * 20.0 + 0.5);
			}
		}

		public bool IsHidden
		{
			get
			{
				return this.isHidden;
			}
			set
			{
				this.isHidden = value;
			}
		}

		/// <summary>
		/// The cell of this row at column, or null when it does not exist.
		/// </summary>
		public Cell GetCellOrNull(int column)
		{
			Cell cell;
			this.cellMap.TryGetValue(column, out cell);
			return cell;
		}

		/// <summary>
		/// The row as the formula evaluator reads its cells (its cell store).
		/// </summary>
		internal Row class6_0
		{
			get
			{
				return this;
			}
		}

		internal RowCollection rowCollection_0
		{
			get
			{
				return this.cells.Rows;
			}
		}

		/// <summary>
		/// Walks the columns of the row's cells from first to last; with onlyValues cells
		/// without a value are passed over.
		/// </summary>
		internal App.Layout.ICellEnumerator vmethod_10(int first, int last, bool onlyValues)
		{
			return new App.Layout.ColumnCursor(this, first, last, onlyValues);
		}

		/// <summary>
		/// What the cell at column holds: Formula for a formula cell, else its value's type;
		/// Blank when there is no cell.
		/// </summary>
		internal App.Layout.CellValueType2 vmethod_25(int column)
		{
			Cell cell = this.GetCellOrNull(column);
			if (cell == null)
			{
				return App.Layout.CellValueType2.Blank;
			}
			return cell.GetFormulaTokens() != null ? App.Layout.CellValueType2.Formula : cell.class972_0.Type;
		}

		/// <summary>
		/// How many cells the row holds, made by a write or a read.
		/// </summary>
		internal int GetEverCreatedCellCount()
		{
			return this.cellMap.Count;
		}

		/// <summary>
		/// The cell at position index (0 to GetEverCreatedCellCount() - 1) in column order.
		/// </summary>
		internal Cell GetCellByIndex(int index)
		{
			return this.cellMap.Values[index];
		}

		internal int GetHeightTwips()
		{
			return this.height < 0 ? this.cells.GetDefaultRowHeight() : this.height;
		}

		internal bool HasCustomHeight()
		{
			return this.height > -1;
		}

		internal Cell GetOrCreateCell(int column)
		{
			Cell cell;
			if (!this.cellMap.TryGetValue(column, out cell))
			{
				cell = new Cell(this.cells, this, column);
				this.cellMap.Add(column, cell);
			}
			return cell;
		}

		/// <summary>
		/// Moves the row to a new index, with its cells.
		/// </summary>
		internal void SetIndex(int index)
		{
			this.index = index;
		}
	}
}
