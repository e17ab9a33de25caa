using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class RecordsJob
	{
		/// <summary>
		/// Saves a workbook (a number, a bold string, a formula, a date, B1:C2 merged, a defined name Rate used in a
		/// formula) as XLS (BIFF8), once clear and once with a password, and prints the files' sizes, first bytes and
		/// detected formats.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue("abc");
			Style style = cells["A2"].GetStyle();
			style.Font.IsBold = true;
			cells["A2"].SetStyle(style);
			cells["A3"].Formula = "=A1*2";
			workbook.Worksheets.Names[workbook.Worksheets.Names.Add("Rate")].RefersTo = "=Sheet1!$A$1";
			cells["A4"].Formula = "=Rate*2";
			cells["B1"].PutValue(new DateTime(2024, 1, 1));
			cells.Merge(0, 1, 2, 2);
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
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(path);
			Console.WriteLine("Records: " + Path.GetFileName(path) + ", " + bytes.Length + " bytes, starting " + BitConverter.ToString(bytes, 0, 4) + ", detected " + info.LoadFormat + (info.IsEncrypted ? ", encrypted" : ""));
		}
	}
}
