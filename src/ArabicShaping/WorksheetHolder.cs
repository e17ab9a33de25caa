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
			this.worksheet_0 = worksheet;
			this.int_0 = firstRow;
			this.int_1 = lastRow;
			this.int_2 = firstColumn;
			this.int_3 = lastColumn;
		}

		internal Worksheet worksheet_0;

		internal int int_0;

		internal int int_1;

		internal int int_2;

		internal int int_3;
	}
}
