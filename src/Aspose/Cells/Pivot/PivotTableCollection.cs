using System.Collections;

namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The pivot tables of a worksheet.
	/// </summary>
	public class PivotTableCollection
	{
		private Worksheet worksheet;

		internal ArrayList arrayList_0 = new ArrayList();

		internal PivotTableCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public int Count
		{
			get
			{
				return this.arrayList_0.Count;
			}
		}

		public PivotTable this[int index]
		{
			get
			{
				return (PivotTable)this.arrayList_0[index];
			}
		}

		/// <summary>
		/// Adds a pivot table over the source range ("A1:B4" on this sheet, or "Sheet2!A1:B4"),
		/// its first row naming the fields, with its report at the cell named; gives its index.
		/// </summary>
		public int Add(string sourceData, string destCellName, string tableName)
		{
			string text = sourceData.TrimStart('=');
			Worksheet source = this.worksheet;
			int bang = text.LastIndexOf('!');
			if (bang >= 0)
			{
				source = this.worksheet.Workbook.Worksheets[text.Substring(0, bang).Trim('\'')];
				if (source == null)
				{
					throw new CellsException(ExceptionType.InvalidData, "No sheet named " + text.Substring(0, bang) + ".");
				}
				text = text.Substring(bang + 1);
			}
			string[] corners = text.Replace("$", "").Split(':');
			int firstRow;
			int firstColumn;
			CellsHelper.CellNameToIndex(corners[0], out firstRow, out firstColumn);
			int lastRow = firstRow;
			int lastColumn = firstColumn;
			if (corners.Length > 1)
			{
				CellsHelper.CellNameToIndex(corners[1], out lastRow, out lastColumn);
			}
			if (lastRow <= firstRow)
			{
				throw new CellsException(ExceptionType.InvalidData, "The source range needs a header row and a data row.");
			}
			int row;
			int column;
			CellsHelper.CellNameToIndex(destCellName, out row, out column);
			int[] area = new int[] { firstRow, firstColumn, lastRow, lastColumn };
			return this.arrayList_0.Add(new PivotTable(tableName, source, area, row, column));
		}
	}
}
