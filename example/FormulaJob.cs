using System;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class FormulaJob
	{
		/// <summary>
		/// Sets formulas and an array formula on cells, reads their text back, shows a formula
		/// that is refused, defines a name a formula uses, writes the formulas to formulas.txt, and
		/// calculates them.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets.Add("Sheet2");
			workbook.Worksheets.Add("My Sheet");
			Cells cells = workbook.Worksheets[0].Cells;
			cells["B1"].Formula = "=SUM(Sheet2!A1:B2)*2";
			cells["B2"].Formula = "=IF(A1>0,\"pos\",\"neg\")";
			cells["B3"].Formula = " = -a1^2 + 'My Sheet'!$A$1";
			cells["B4"].Formula = "={1,2;3,4}";
			cells["B5"].Formula = "=MYFUNC(A1)";
			cells["C1"].SetArrayFormula("=A1:A3*2", 3, 1);
			workbook.Worksheets.Names[workbook.Worksheets.Names.Add("Rate")].RefersTo = "=Sheet2!$A$1";
			cells["B7"].Formula = "=Rate*2";
			Console.WriteLine("Formula: name Rate " + workbook.Worksheets.Names["Rate"].RefersTo + " on " + workbook.Worksheets.GetRangeByName("Rate").Worksheet.Name);
			using (StreamWriter writer = new StreamWriter(Path.Combine(outputFolder, "formulas.txt")))
			{
				foreach (string name in new string[] { "B1", "B2", "B3", "B4", "B5", "B7", "C1", "C2", "C3" })
				{
					string line = name + " " + cells[name].Formula;
					Console.WriteLine("Formula: " + line);
					writer.WriteLine(line);
				}
			}
			cells["A1"].PutValue(1);
			cells["A2"].PutValue(2);
			cells["A3"].PutValue(3);
			cells["D1"].PutValue(2);
			cells["D2"].PutValue(3);
			cells["D3"].Formula = "=D1*D2+1";
			cells["D4"].Formula = "=ROMAN(1999)&\" \"&IMSUM(\"3+4i\",\"1-2i\")";
			workbook.CalculateFormula();
			foreach (string name in new string[] { "B2", "B3", "B5", "C1", "C2", "C3", "D3", "D4" })
			{
				Console.WriteLine("Formula: calculated " + name + " " + cells[name].Formula + " gives " + cells[name].Value);
			}
			try
			{
				cells["B6"].Formula = "=SUM(1,";
			}
			catch (CellsException e)
			{
				Console.WriteLine("Formula: refused (" + e.Code + "): " + e.Message);
			}
		}
	}
}
