using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class XlsxJob
	{
		/// <summary>
		/// Puts "a", "b", "a" in A1:A3 and =LEN(A1) in A4, saves the workbook as xlsx, detects the
		/// saved file's format and opens it again, printing its data connections.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Cells cells = workbook.Worksheets[0].Cells;
			cells["A1"].PutValue("a");
			cells["A2"].PutValue("b");
			cells["A3"].PutValue("a");
			cells["A4"].Formula = "=LEN(A1)";
			string path = Path.Combine(outputFolder, "cells.xlsx");
			workbook.Save(path, SaveFormat.Xlsx);
			FileFormatInfo info = FileFormatUtil.DetectFileFormat(path);
			Console.WriteLine("Xlsx: saved " + Path.GetFileName(path) + " (" + new FileInfo(path).Length + " bytes), detected as " + info.FileFormatType);
			Workbook opened = new Workbook(path);
			Console.WriteLine("Xlsx: opened again, " + opened.DataConnections.Count + " data connections");
		}
	}
}
