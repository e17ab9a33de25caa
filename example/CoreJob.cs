using System;
using Aspose.Cells;

namespace Example
{
	public static class CoreJob
	{
		/// <summary>
		/// Creates a workbook, puts a few values into its first sheet and prints them back.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(123);
			cells["C1"].PutValue("abc");
			cells[1, 1].PutValue(true);
			cells["A3"].PutValue(1.25);
			cells["D4"].PutValue(new DateTime(2024, 1, 1));
			foreach (string name in new string[] { "A1", "C1", "B2", "A3", "D4" })
			{
				Cell cell = cells[name];
				Console.WriteLine("Core: " + cell.Name + " = " + cell.StringValue + " (" + cell.Type + ")");
			}
			Console.WriteLine("Core: MaxDataRow " + cells.MaxDataRow + ", MaxDataColumn " + cells.MaxDataColumn);
		}
	}
}
