using System;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Pivot;

namespace Example
{
	public static class VbaJob
	{
		/// <summary>
		/// Saves a workbook holding a VBA module and a pivot table (the amounts of A1:B4 summed by
		/// name) as XLS and prints the file's size and detected format.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("Name");
			cells["B1"].PutValue("Amount");
			cells["A2"].PutValue("Ann");
			cells["B2"].PutValue(10);
			cells["A3"].PutValue("Bob");
			cells["B3"].PutValue(20);
			cells["A4"].PutValue("Ann");
			cells["B4"].PutValue(5);
			PivotTable pivot = workbook.Worksheets[0].PivotTables[workbook.Worksheets[0].PivotTables.Add("A1:B4", "D1", "Amounts")];
			pivot.AddFieldToArea(PivotFieldType.Row, "Name");
			pivot.AddFieldToArea(PivotFieldType.Data, "Amount");
			workbook.AddVbaModule("Module1", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n");
			string path = Path.Combine(outputFolder, "vba.xls");
			workbook.Save(path, SaveFormat.Excel97To2003);
			Console.WriteLine("Vba: " + Path.GetFileName(path) + ", " + new FileInfo(path).Length + " bytes, detected " + FileFormatUtil.DetectFileFormat(path).LoadFormat);
		}
	}
}
