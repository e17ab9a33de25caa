using System;
using System.Collections;
using System.IO;
using Aspose.Cells;

namespace Example
{
	public static class EvaluatorJob
	{
		/// <summary>
		/// Answers MYDOUBLE with twice its argument.
		/// </summary>
		private class Doubler : ICustomFunction
		{
			public object CalculateCustomFunction(string functionName, ArrayList paramsList, ArrayList contextObjects)
			{
				return 2 * Convert.ToDouble(paramsList[0]);
			}
		}

		/// <summary>
		/// Calculates formula text on a sheet with Worksheet.CalculateFormula (the tree-walking
		/// evaluator): cell references, an array formula and a circular reference under iteration
		/// are calculated on the way, and a custom function is handed in. Writes the results to
		/// evaluator.txt.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			Cells cells = sheet.Cells;
			cells["A1"].PutValue(1);
			cells["A2"].PutValue(2);
			cells["A3"].PutValue(3);
			cells["B1"].SetArrayFormula("=A1:A3*10", 3, 1);
			cells["C1"].Formula = "=C2+1";
			cells["C2"].Formula = "=C1/2";
			workbook.Settings.Iteration = true;
			using (StreamWriter writer = new StreamWriter(Path.Combine(outputFolder, "evaluator.txt")))
			{
				foreach (string formula in new string[] { "=A1*A2+SUM(A1:A3)", "=SUM(B1:B3)", "=PMT(0.1/12,12,1000)", "=DEC2BIN(10)", "=EXP(710)", "=ROUND(C1,3)" })
				{
					string line = formula + " gives " + sheet.CalculateFormula(formula);
					Console.WriteLine("Evaluator: " + line);
					writer.WriteLine(line);
				}
				string custom = "=MYDOUBLE(21) gives " + sheet.CalculateFormula("=MYDOUBLE(21)", new Doubler());
				Console.WriteLine("Evaluator: " + custom);
				writer.WriteLine(custom);
			}
		}
	}
}
