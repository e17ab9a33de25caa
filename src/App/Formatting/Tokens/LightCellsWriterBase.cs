using System.Collections;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// Streams a sheet's rows and cells from a LightCellsDataProvider while the file is written:
	/// each row and cell is made, filled by the provider and handed on, and is kept nowhere.
	/// </summary>
	internal abstract class LightCellsWriterBase
	{
		private LightCellsDataProvider dataProvider;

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
		/// in ascending order. A cell's string goes back to the shared-string table once the next
		/// item is asked for.
		/// </summary>
		internal IEnumerable ReadRows(Cells cells)
		{
			int lastRow = -1;
			App.Layout.RowStore scratch = new App.Layout.ArrayRowTable(1, 16, cells.GetWorksheets().class1755_0, cells.class977_0);
			for (int rowIndex = this.dataProvider.NextRow(); rowIndex > -1; rowIndex = this.dataProvider.NextRow())
			{
				if (rowIndex <= lastRow || rowIndex > 1048575)
				{
					throw new CellsException(ExceptionType.InvalidData, "Invalid light cells row " + rowIndex + " after row " + lastRow);
				}
				lastRow = rowIndex;
				App.Layout.CellFormat format = new App.Layout.CellFormat();
				format.LoadFromRow(rowIndex, cells);
				scratch.Remove(0, scratch.Count);
				Row row = new Row(cells, cells.Rows, scratch.GetRow(scratch.InsertRow(0, format, -1)), false);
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
					Cell cell = row.GetOrCreateCell(column);
					this.dataProvider.StartCell(cell);
					yield return cell;
					cell.ClearValue();
				}
			}
		}
	}
}
