using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class VbaJob
	{
		/// <summary>
		/// Saves a workbook holding a VBA module as XLS and prints the file's size and detected format.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue("Macro");
			workbook.AddVbaModule("Module1", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n");
			string path = Path.Combine(outputFolder, "vba.xls");
			workbook.Save(path, SaveFormat.Excel97To2003);
			Console.WriteLine("Vba: " + Path.GetFileName(path) + ", " + new FileInfo(path).Length + " bytes, detected " + FileFormatUtil.DetectFileFormat(path).LoadFormat);
		}
	}
}
