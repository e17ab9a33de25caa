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

		private RowCollection rows;

		private ColumnCollection columns;

		/// <summary>
		/// Height in twips (20 per point) of rows without their own: 15 points for a new sheet.
		/// </summary>
		private int defaultRowHeight = 300;

		private bool defaultRowHeightMatched = true;

		private MergedAreaCollection mergedAreas;

		/// <summary>
		/// The sheet's formulas, by the slot their cells hold.
		/// </summary>
		internal App.Formatting.Tokens.CellFormulaList formulas;

		internal Cells(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			this.formulas = new App.Formatting.Tokens.CellFormulaList(worksheet);
			this.rows = new RowCollection(this, this.formulas);
			this.columns = new ColumnCollection();
		}

		/// <summary>
		/// The cell at row and column, made when it is not there yet.
		/// </summary>
		public Cell this[int row, int column]
		{
			get
			{
				if (column < 0 || column > 16383)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid cell position: row " + row + ", column " + column);
				}
				return this.rows.GetOrCreateRow(row).GetOrCreateCell(column);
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

		public RowCollection Rows
		{
			get
			{
				return this.rows;
			}
		}

		public ColumnCollection Columns
		{
			get
			{
				return this.columns;
			}
		}

		/// <summary>
		/// The last row holding a value; -1 when no cell holds one.
		/// </summary>
		public int MaxDataRow
		{
			get
			{
				for (int i = this.rows.Count - 1; i >= 0; i--)
				{
					Row row = this.rows.GetRowByIndex(i);
					for (int j = 0; j < row.GetEverCreatedCellCount(); j++)
					{
						if (row.GetCellByIndex(j).Type != CellValueType.IsNull)
						{
							return row.Index;
						}
					}
				}
				return -1;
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
				foreach (Row row in this.rows)
				{
					for (int i = row.GetEverCreatedCellCount() - 1; i >= 0 && row.rowData.FindIndex(i) > max; i--)
					{
						if (row.GetCellByIndex(i).Type != CellValueType.IsNull)
						{
							max = row.rowData.FindIndex(i);
							break;
						}
					}
				}
				return max;
			}
		}

		/// <summary>
		/// The last row holding any cell, with or without a value; -1 when there is none.
		/// </summary>
		public int MaxRow
		{
			get
			{
				for (int i = this.rows.Count - 1; i >= 0; i--)
				{
					Row row = this.rows.GetRowByIndex(i);
					if (row.GetEverCreatedCellCount() > 0)
					{
						return row.Index;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// The cell at row and column if it exists, else null; nothing is made.
		/// </summary>
		internal Cell CheckCell(int row, int column)
		{
			Row stored = this.rows.GetRowOrNull(row);
			if (stored == null)
			{
				return null;
			}
			return stored.GetCellOrNull(column);
		}

		/// <summary>
		/// Inserts totalRows empty rows at rowIndex; the rows from there move down.
		/// </summary>
		public void InsertRows(int rowIndex, int totalRows)
		{
			if (rowIndex < 0 || rowIndex > 1048575 || totalRows < 0)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid row index or count: " + rowIndex + ", " + totalRows);
			}
			if (totalRows > 0)
			{
				this.rows.InsertRows(rowIndex, totalRows);
				if (this.mergedAreas != null)
				{
					this.mergedAreas.InsertRows(rowIndex, totalRows);
				}
			}
		}

		/// <summary>
		/// Merges the area of totalRows by totalColumns cells from firstRow, firstColumn. The area
		/// may not overlap one already merged; a single cell is left as it is.
		/// </summary>
		public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
		{
			if (firstRow < 0 || firstColumn < 0 || totalRows < 1 || totalColumns < 1 || firstRow + totalRows > 1048576 || firstColumn + totalColumns > 16384)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid merged area: row " + firstRow + ", column " + firstColumn + ", " + totalRows + " x " + totalColumns);
			}
			if (totalRows == 1 && totalColumns == 1)
			{
				return;
			}
			if (this.mergedAreas == null)
			{
				this.mergedAreas = new MergedAreaCollection();
			}
			this.mergedAreas.Add(CellArea.CreateCellArea(firstRow, firstColumn, firstRow + totalRows - 1, firstColumn + totalColumns - 1));
		}

		/// <summary>
		/// The merged areas; null while none was merged.
		/// </summary>
		internal MergedAreaCollection GetMergedAreas()
		{
			return this.mergedAreas;
		}

		/// <summary>
		/// Sets a row's height in points.
		/// </summary>
		public void SetRowHeight(int row, double height)
		{
			this.rows[row].Height = height;
		}

		/// <summary>
		/// A row's height in points; 0 for a hidden row.
		/// </summary>
		public double GetRowHeight(int row)
		{
			return new App.Layout.RowHeightProvider(this, this.rows).GetRowHeightUnits(row);
		}

		/// <summary>
		/// A row's height in whole pixels at the workbook's vertical dpi, a part pixel dropped: 15
		/// points are 20 pixels at 96 dpi, 12.5 points 16.
		/// </summary>
		public int GetRowHeightPixel(int row)
		{
			return new App.Layout.RowHeightProvider(this, this.rows).GetRowHeightPixel(row);
		}

		/// <summary>
		/// Sets a column's width in characters.
		/// </summary>
		public void SetColumnWidth(int column, double width)
		{
			this.columns[column].Width = width;
		}

		/// <summary>
		/// A column's width in characters; 0 for a hidden column.
		/// </summary>
		public double GetColumnWidth(int column)
		{
			return this.columns.GetColumnWidth(column);
		}

		/// <summary>
		/// True while rows without their own height keep the height of the default font.
		/// </summary>
		internal bool IsDefaultRowHeightMatched
		{
			get
			{
				return this.defaultRowHeightMatched;
			}
		}

		internal bool IsDefaultRowHidden()
		{
			return false;
		}

		/// <summary>
		/// A column's width in pixels: its characters times the default font's digit width, plus
		/// the column's padding; 8.43 characters are 64 pixels with a 7-pixel digit.
		/// </summary>
		public int GetColumnWidthPixel(int column)
		{
			return App.Formatting.Tokens.UnitConverter.WidthToPixels(this.GetColumnWidth(column), this.GetWorksheets());
		}

		/// <summary>
		/// Height in twips of rows without their own.
		/// </summary>
		internal int GetDefaultRowHeight()
		{
			return this.defaultRowHeight;
		}

		/// <summary>
		/// Every cell made so far, by row, then column.
		/// </summary>
		internal IEnumerable<Cell> EnumerateCells()
		{
			for (int i = 0; i < this.rows.Count; i++)
			{
				Row row = this.rows.GetRowByIndex(i);
				for (int j = 0; j < row.GetEverCreatedCellCount(); j++)
				{
					yield return row.GetCellByIndex(j);
				}
			}
		}

		/// <summary>
		/// Hands each stored cell of area, from startRow and startColumn on, to visitor row by row.
		/// </summary>
		internal void ProcessArea(CellArea area, int startRow, int startColumn, App.Layout.IFormulaEvaluator visitor, bool flag, bool secondFlag)
		{
			App.Layout.RowStore store = this.rows.rowStore;
			int position = store.LowerBound(startRow);
			for (position = position < 0 ? -position - 1 : position; position < store.Count; position++)
			{
				App.Layout.RowData row = store.GetRow(position);
				int rowIndex = row.Capacity();
				if (rowIndex > area.EndRow)
				{
					break;
				}
				int index = row.LowerBound(rowIndex == startRow ? startColumn : area.StartColumn);
				for (index = index < 0 ? -index - 1 : index; index < row.Count && row.FindIndex(index) <= area.EndColumn; index++)
				{
					visitor.Matches(row, index);
				}
			}
		}

		/// <summary>
		/// The style index of the cell at row and column; 15 for a cell without its own style.
		/// </summary>
		internal int GetStyleIndex(int row, int column)
		{
			Cell cell = this.CheckCell(row, column);
			return cell == null ? 15 : cell.GetStyleIndex();
		}

		internal App.Layout.RowStore GetRowStore()
		{
			return this.rows.rowStore;
		}

		internal RowCollection GetRowCollection()
		{
			return this.rows;
		}

		internal WorksheetCollection GetWorksheets()
		{
			return this.worksheet.GetWorksheets();
		}

		internal Worksheet GetWorksheet()
		{
			return this.worksheet;
		}

		internal Workbook GetWorkbook()
		{
			return this.worksheet.Workbook;
		}

		/// <summary>
		/// Whether values that are not text are saved as the text they show.
		/// </summary>
		internal bool PreserveString;

		/// <summary>
		/// The style index of the column (or of columns without their own settings); -1 when
		/// neither has a style.
		/// </summary>
		internal int GetColumnStyleIndex(int column)
		{
			if (this.columnLookup != null)
			{
				return this.columnLookup.GetWidth(column);
			}
			Column stored = this.Columns.GetColumnOrNull(column) ?? this.Columns.defaultColumn;
			return stored == null ? -1 : stored.GetStyleIndex();
		}

		/// <summary>
		/// The column style lookup a save pass installs for its cell walk; null otherwise.
		/// </summary>
		internal App.Layout.IColumnLookup columnLookup;

		internal void ClearColumnLookup()
		{
			this.columnLookup = null;
		}

	}
}
