using System.Runtime.InteropServices;

namespace Aspose.Cells
{
	/// <summary>
	/// Supplies cell data while a workbook is saved, in place of the cells held in memory.
	/// </summary>
	[ComVisible(true)]
	public interface LightCellsDataProvider
	{
		/// <summary>
		/// Called before a sheet is written; true streams its cells from this provider.
		/// </summary>
		bool StartSheet(int sheetIndex);

		/// <summary>
		/// The index of the next row to write, greater than the last one; -1 when the sheet has no
		/// more.
		/// </summary>
		int NextRow();

		/// <summary>
		/// Lets the provider set the row given by NextRow.
		/// </summary>
		void StartRow(Row row);

		/// <summary>
		/// The column of the next cell of the row, greater than the last one; -1 when the row has
		/// no more.
		/// </summary>
		int NextCell();

		/// <summary>
		/// Lets the provider put the value and style of the cell given by NextCell.
		/// </summary>
		void StartCell(Cell cell);
	}
}
