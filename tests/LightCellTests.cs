using System.IO;
using Aspose.Cells;
using Xunit;

namespace Cells.Tests
{
	public class LightCellTests
	{
		/// <summary>
		/// Rows 1-3 of the first sheet, a number in columns A and B of each: A1 takes the format
		/// "0.000" of its own, row 2 the style "0.00%" for its cells without one.
		/// </summary>
		private class StyledProvider : LightCellsDataProvider
		{
			private int row = -1;

			private int column;

			private Workbook workbook;

			internal StyledProvider(Workbook workbook)
			{
				this.workbook = workbook;
			}

			public bool StartSheet(int sheetIndex)
			{
				return sheetIndex == 0;
			}

			public int NextRow()
			{
				this.column = -1;
				return ++this.row < 3 ? this.row : -1;
			}

			public void StartRow(Row row)
			{
				if (row.Index == 1)
				{
					Style style = new Style(this.workbook.Worksheets);
					style.Number = 10;
					StyleFlag flag = new StyleFlag();
					flag.All = true;
					row.ApplyStyle(style, flag);
				}
			}

			public int NextCell()
			{
				return ++this.column < 2 ? this.column : -1;
			}

			public void StartCell(Cell cell)
			{
				cell.PutValue(cell.Column == 0 ? cell.Row + 0.5 : 2);
				if (cell.Row == 0 && cell.Column == 0)
				{
					Style style = cell.GetStyle();
					style.Custom = "0.000";
					cell.SetStyle(style);
				}
			}
		}

		[Fact]
		public void LightCellAndRowStylesReachTheFile()
		{
			LibreOffice.InTempFolder(delegate(string folder)
			{
				Workbook workbook = new Workbook();
				int styles = workbook.GetStyles().Count;
				XlsSaveOptions options = new XlsSaveOptions();
				options.LightCellsDataProvider = new StyledProvider(workbook);
				string path = Path.Combine(folder, "styled.xls");
				workbook.Save(path, options);
				// The values as their formats show them (the ninth filter option).
				LibreOffice.Convert(path, folder, "\"csv:Text - txt - csv (StarCalc):44,34,76,1,,0,false,true,true\"");
				Assert.Equal(new string[] { "0.500,2", "150.00%,200.00%", "2.5,2" }, File.ReadAllText(Path.Combine(folder, "styled.csv")).Trim().Replace("\r", "").Split('\n'));
				// The cell's and the row's styles take one entry of the style table, the row's
				// serving again for the cell's.
				Assert.Equal(styles + 1, workbook.GetStyles().Count);
			});
		}
	}
}
