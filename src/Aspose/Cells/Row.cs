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
		internal Cells cells;

		private RowCollection rows;

		/// <summary>
		/// The row in the sheet's row store: its index, height and flags in its format, its cells.
		/// </summary>
		internal App.Layout.RowData rowData;

		/// <summary>
		/// The Cell objects handed out over rowData.
		/// </summary>
		internal App.Layout.CellCacheBase cellCollection;

		/// <summary>
		/// With flag, a row the row collection hands out, which keeps the Cell objects of its 16
		/// last used cells; else a passing row (an enumerator's, a text filter's), which keeps one.
		/// </summary>
		internal Row(Cells cells, RowCollection rows, App.Layout.RowData rowData, bool flag)
		{
			this.cells = cells;
			this.rows = rows;
			this.rowData = rowData;
			this.cellCollection = flag ? (App.Layout.CellCacheBase)new App.Layout.CellListCache(16, this) : new App.Layout.SingleCellCache(this);
		}

		public int Index
		{
			get
			{
				return this.rowData.Capacity();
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
				App.Layout.CellFormat format = new App.Layout.CellFormat(this.rowData.GetFormat(new App.Layout.CellFormat(), 15));
				format.Height = (short)(value * 20.0 + 0.5);
				format.SetDefaultHeightMatched(false);
				this.rowData.SetFormat(format, 5);
			}
		}

		public bool IsHidden
		{
			get
			{
				return this.rowData.GetFormat(new App.Layout.CellFormat(), 1).IsHidden();
			}
			set
			{
				App.Layout.CellFormat format = new App.Layout.CellFormat(this.rowData.GetFormat(new App.Layout.CellFormat(), 15));
				format.SetHidden(value);
				this.rowData.SetFormat(format, 1);
			}
		}

		/// <summary>
		/// The cell of this row at column, or null when it does not exist.
		/// </summary>
		public Cell GetCellOrNull(int column)
		{
			return this.cellCollection.GetCell(column, false, false);
		}

		/// <summary>
		/// The row as the formula evaluator reads its cells (its cell store).
		/// </summary>
		internal App.Layout.RowData RowData
		{
			get
			{
				return this.rowData;
			}
		}

		internal RowCollection rowCollection_0
		{
			get
			{
				return this.rows;
			}
		}

		/// <summary>
		/// Walks the columns of the row's cells from first to last; with onlyValues cells
		/// without a value are passed over.
		/// </summary>
		internal App.Layout.ICellEnumerator CreateRangeCursor(int first, int last, bool onlyValues)
		{
			return this.rowData.CreateRangeCursor(first, last, false);
		}

		/// <summary>
		/// What the cell at column holds: Formula for a formula cell, else its value's type;
		/// Blank when there is no cell.
		/// </summary>
		internal App.Layout.CellValueType2 GetCellType(int column)
		{
			Cell cell = this.GetCellOrNull(column);
			if (cell == null)
			{
				return App.Layout.CellValueType2.Blank;
			}
			return cell.GetFormulaTokens() != null ? App.Layout.CellValueType2.Formula : cell.cellValue.Type;
		}

		/// <summary>
		/// How many cells the row holds, made by a write or a read.
		/// </summary>
		internal int GetEverCreatedCellCount()
		{
			return this.rowData.Count;
		}

		/// <summary>
		/// The cell at position index (0 to GetEverCreatedCellCount() - 1) in column order.
		/// </summary>
		internal Cell GetCellByIndex(int index)
		{
			return this.cellCollection.GetCell(index);
		}

		internal int GetHeightTwips()
		{
			return this.rowData.GetFormat(new App.Layout.CellFormat(), 4).Height;
		}

		/// <summary>
		/// Height in twips of the row stored at position index of store; 0 for a hidden row.
		/// </summary>
		internal static int GetStoredHeight(App.Layout.RowStore store, int index)
		{
			App.Layout.CellFormat format = store.GetRowFormat(index, new App.Layout.CellFormat(), 5);
			return format.IsHidden() ? 0 : format.Height;
		}

		internal bool HasCustomHeight()
		{
			return !this.rowData.GetFormat(new App.Layout.CellFormat(), 1).IsDefaultHeightMatched();
		}

		internal Cell GetOrCreateCell(int column)
		{
			return this.cellCollection.GetCell(column, true, false);
		}

		/// <summary>
		/// Whether the row's format flag is set, so its stored style index applies to it.
		/// </summary>
		internal static bool IsStyleDefined(App.Layout.RowData row)
		{
			return App.Layout.CellFormat.ByteIsEmphasized(row.GetFlags(0));
		}

		/// <summary>
		/// The style index of row's own style, or 15 when it has none.
		/// </summary>
		internal static int GetStyleIndex(App.Layout.RowData row)
		{
			return IsStyleDefined(row) ? row.Count2() : 15;
		}

		/// <summary>
		/// Gives the row and each of its cells the settings of style that flag selects; the model's
		/// StyleFlag selects all or none.
		/// </summary>
		public virtual void ApplyStyle(Style style, StyleFlag flag)
		{
			if (!flag.All)
			{
				return;
			}
			Style entry = new Style(this.cells.GetWorksheets());
			entry.Copy(style);
			this.SetFormatted(true);
			this.SetStyleIndex(this.cells.GetWorkbook().GetStyles().IndexOf(entry));
			for (int i = 0; i < this.GetEverCreatedCellCount(); i++)
			{
				this.GetCellByIndex(i).SetStyle(style, flag);
			}
		}

		/// <summary>
		/// Sets whether the row has a style of its own, the style index it keeps.
		/// </summary>
		internal void SetFormatted(bool value)
		{
			App.Layout.CellFormat format = new App.Layout.CellFormat(this.rowData.GetFormat(new App.Layout.CellFormat(), 15));
			format.SetEmphasized(value);
			this.rowData.SetFormat(format, 1);
		}

		/// <summary>
		/// Keeps styleIndex, an index of the workbook's style table, as the row's style index.
		/// </summary>
		internal void SetStyleIndex(int styleIndex)
		{
			this.rowData.SetCount(styleIndex);
		}
	}
}
