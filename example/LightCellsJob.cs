using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class LightCellsJob
	{
		/// <summary>
		/// Gives three rows of two cells (a name and a number) to the first sheet while it is saved.
		/// </summary>
		private class Provider : LightCellsDataProvider
		{
			private int row = -1;

			private int column;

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
			}

			public int NextCell()
			{
				return ++this.column < 2 ? this.column : -1;
			}

			public void StartCell(Cell cell)
			{
				if (cell.Column == 0)
				{
					cell.PutValue("item " + (cell.Row + 1));
				}
				else
				{
					cell.PutValue((cell.Row + 1) * 10);
				}
			}
		}

		/// <summary>
		/// Saves an XLS whose first sheet's cells stream from a LightCellsDataProvider, then prints
		/// the file's size and detected format.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			XlsSaveOptions options = new XlsSaveOptions();
			options.LightCellsDataProvider = new Provider();
			string path = Path.Combine(outputFolder, "lightcells.xls");
			workbook.Save(path, options);
			Console.WriteLine("LightCells: " + Path.GetFileName(path) + ", " + new FileInfo(path).Length + " bytes, detected " + FileFormatUtil.DetectFileFormat(path).LoadFormat + "; the workbook's own A1 stays " + (workbook.Worksheets[0].Cells["A1"].Value ?? "empty"));
		}
	}
}
