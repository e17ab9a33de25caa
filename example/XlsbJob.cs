using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class XlsbJob
	{
		/// <summary>
		/// Puts 1 in A1 and "abc" in A2, merges B1:C2, saves the workbook as xlsb and detects the
		/// saved file's format.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue("abc");
			cells.Merge(0, 1, 2, 2);
			string path = Path.Combine(outputFolder, "cells.xlsb");
			workbook.Save(path, SaveFormat.Xlsb);
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(path);
			Console.WriteLine("Xlsb: saved " + Path.GetFileName(path) + " (" + new FileInfo(path).Length + " bytes), detected as " + info.FileFormatType);
		}
	}
}
