using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class XlsbJob
	{
		/// <summary>
		/// Puts 1 in A1 and "abc" in A2, merges B1:C2, saves the workbook as xlsb and detects the
		/// saved file's format; then saves an array formula, a comment, a styled
		/// rule and the calculation settings as xlsb.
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
			// An array formula {=A1:A3*2} over C1:C3 and a comment on B2.
			workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			for (int i = 0; i < 3; i++)
			{
				sheet.Cells[i, 0].PutValue(i + 1);
			}
			sheet.Cells["C1"].SetArrayFormula("=A1:A3*2", 3, 1);
			sheet.Comments[sheet.Comments.Add("B2")].Note = "note";
			// A rule over A1:A3 (greater than 1: a solid fill and a bold font) and iterative
			// calculation, written to the styles part's DXF list and the calculation settings.
			FormatConditionCollection conditions = sheet.ConditionalFormattings[sheet.ConditionalFormattings.Add()];
			conditions.AddArea(new CellArea { StartRow = 0, EndRow = 2, StartColumn = 0, EndColumn = 0 });
			conditions.AddCondition(FormatConditionType.CellValue, OperatorType.GreaterThan, "1", null);
			conditions[0].Style.Pattern = BackgroundType.Solid;
			conditions[0].Style.ForegroundColor = System.Drawing.Color.FromArgb(0x12, 0x34, 0x56);
			conditions[0].Style.Font.IsBold = true;
			workbook.Settings.Iteration = true;
			workbook.Settings.MaxIteration = 50;
			path = Path.Combine(outputFolder, "array.xlsb");
			workbook.Save(path, SaveFormat.Xlsb);
			Console.WriteLine("Xlsb: saved " + Path.GetFileName(path) + " with {=A1:A3*2} in C1:C3, the comment \"note\" on B2, a rule over A1:A3 with its style and iteration (50)");
		}
	}
}
