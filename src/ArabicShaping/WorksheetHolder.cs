using Aspose.Cells;

namespace ArabicShaping
{
	/// <summary>
	/// One printed page: its worksheet and the rows and columns it shows.
	/// </summary>
	internal class WorksheetHolder
	{
		internal WorksheetHolder(Worksheet worksheet, int firstRow, int lastRow, int firstColumn, int lastColumn)
		{
			this.worksheet = worksheet;
			this.firstRow = firstRow;
			this.lastRow = lastRow;
			this.firstColumn = firstColumn;
			this.lastColumn = lastColumn;
		}

		internal Worksheet worksheet;

		internal int firstRow;

		internal int lastRow;

		internal int firstColumn;

		internal int lastColumn;
	}
}
