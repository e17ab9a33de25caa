using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class RecordsJob
	{
		/// <summary>
		/// Saves a workbook as XLS (BIFF8), once clear and once with a password, and prints the
		/// files' sizes and first bytes.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue("abc");
			cells["B1"].PutValue(new DateTime(2024, 1, 1));
			workbook.Worksheets.Add("Second");
			workbook.Worksheets[1].Cells["B2"].PutValue(true);
			string path = Path.Combine(outputFolder, "records.xls");
			workbook.Save(path, SaveFormat.Excel97To2003);
			Print(path);
			workbook.Settings.Password = "secret";
			path = Path.Combine(outputFolder, "records-password.xls");
			workbook.Save(path, SaveFormat.Excel97To2003);
			Print(path);
		}

		private static void Print(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			Console.WriteLine("Records: " + Path.GetFileName(path) + ", " + bytes.Length + " bytes, starting " + BitConverter.ToString(bytes, 0, 4));
		}
	}
}
