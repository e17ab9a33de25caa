using System.Collections;
using Aspose.Cells;
using App.Layout;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Streams a sheet's rows and cells from a LightCellsDataProvider while the file is written:
	/// each row (a LightRow) and cell (a LightCell) is made, filled by the provider and handed on,
	/// and is kept nowhere.
	/// </summary>
	internal abstract class LightCellsWriterBase
	{
		private LightCellsDataProvider dataProvider;

		/// <summary>
		/// The worksheets of the sheet being written, whose style table the light cells' styles
		/// go into.
		/// </summary>
		internal WorksheetCollection worksheets;

		/// <summary>
		/// The style-table entries the light cells have taken; the first usedStyles of them belong
		/// to the row being written.
		/// </summary>
		private ArrayList styleEntries = new ArrayList();

		private int usedStyles;

		/// <summary>
		/// The table the light rows of a ReadRows pass take their row data from: it holds the row
		/// being written, and is cleared for each row.
		/// </summary>
		private RowStore rowTable;

		internal LightCellsWriterBase(LightCellsDataProvider dataProvider)
		{
			this.dataProvider = dataProvider;
		}

		/// <summary>
		/// True when the provider gives the cells of the sheet.
		/// </summary>
		internal bool StartSheet(int sheetIndex)
		{
			return this.dataProvider.StartSheet(sheetIndex);
		}

		/// <summary>
		/// Each row the provider gives, followed by its cells; rows and the cells of a row must come
		/// in ascending order.
		/// </summary>
		internal IEnumerable ReadRows(Cells cells)
		{
			this.worksheets = cells.GetWorksheets();
			this.rowTable = new ArrayRowTable(1, 0, this.worksheets.sharedStrings, cells.formulas);
			int lastRow = -1;
			for (int rowIndex = this.dataProvider.NextRow(); rowIndex > -1; rowIndex = this.dataProvider.NextRow())
			{
				if (rowIndex <= lastRow || rowIndex > 1048575)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid light cells row " + rowIndex + " after row " + lastRow);
				}
				lastRow = rowIndex;
				// The cells of the last row are written: its style entries serve again.
				this.usedStyles = 0;
				CellFormat format = new CellFormat();
				format.LoadFromRow(rowIndex, cells);
				LightRow row = new LightRow(cells, cells.Rows, this);
				row.RowData.SetFormat(format, 15);
				this.dataProvider.StartRow(row);
				yield return row;
				int lastColumn = -1;
				for (int column = this.dataProvider.NextCell(); column > -1; column = this.dataProvider.NextCell())
				{
					if (column <= lastColumn || column > 16383)
					{
						throw new CellsException(ExceptionType.InvalidData, "Invalid light cells column " + column + " after column " + lastColumn + " in row " + rowIndex);
					}
					lastColumn = column;
					LightCell cell = new LightCell(row, this, column, new CellValue(column));
					this.dataProvider.StartCell(cell);
					yield return cell;
				}
			}
		}

		/// <summary>
		/// The row data of a light row: a new row, which keeps no cells, in place of the last one
		/// in the pass's table. The last row's cells are written before the next row comes.
		/// </summary>
		internal RowData CreateRowData()
		{
			this.rowTable.Remove(0, this.rowTable.Count);
			return this.rowTable.GetRow(this.rowTable.InsertRow(0, new CellFormat(), 0));
		}

		/// <summary>
		/// The entry at index of the style table.
		/// </summary>
		internal Style GetStyle(int index)
		{
			return this.worksheets.Workbook.GetStyles()[index];
		}

		/// <summary>
		/// The index of a style-table entry that takes style's settings. A row's cells are written
		/// before the next row comes, so the entries the light cells take serve again from each
		/// row on: the table grows by the most styles one row sets, not by one for each cell.
		/// </summary>
		internal int StoreStyle(Style style)
		{
			StyleCollection styles = this.worksheets.Workbook.GetStyles();
			if (this.usedStyles == this.styleEntries.Count)
			{
				this.styleEntries.Add(styles.IndexOf(new Style(this.worksheets)));
			}
			int index = (int)this.styleEntries[this.usedStyles++];
			styles[index].Copy(style);
			return index;
		}
	}
}
