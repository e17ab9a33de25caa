using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Aspose.Cells;

namespace Example
{
	public static class NumberFormatJob
	{
		/// <summary>
		/// Shows values through custom and built-in number formats, puts text with conversion, and
		/// writes what the cells show to number-formats.txt.
		/// </summary>
		public static void Run(string outputFolder)
		{
			CultureInfo previous = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			try
			{
				Workbook workbook = new Workbook();
				Cells cells = workbook.Worksheets[0].Cells;
				Put(cells["A1"], 1234.567, "#,##0.00", 0);
				Put(cells["A2"], 0.256, null, 10);
				Put(cells["A3"], 45000.0, "yyyy-mm-dd", 0);
				Put(cells["A4"], 0.75, "h:mm AM/PM", 0);
				Put(cells["A5"], 1.5, "[h]:mm", 0);
				Put(cells["A6"], -5.0, "[>0]\"pos\";[<0]\"neg\"", 0);
				Put(cells["A7"], 0.5, "# ?/?", 0);
				Put(cells["A8"], "abc", "@\" kg\"", 0);
				cells["A9"].PutValue("12.5%", true);
				cells["A10"].PutValue("2023-03-15", true);
				using (StreamWriter writer = new StreamWriter(Path.Combine(outputFolder, "number-formats.txt")))
				{
					for (int row = 0; row < 10; row++)
					{
						Cell cell = cells[row, 0];
						Style style = cell.GetStyle();
						string format = style.Custom != null ? style.Custom : "built-in " + style.Number;
						string line = cell.Name + ": " + Convert.ToString(cell.Value, CultureInfo.InvariantCulture) + " with " + format + " shows \"" + cell.StringValue + "\"";
						Console.WriteLine("NumberFormat: " + line);
						writer.WriteLine(line);
					}
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = previous;
			}
		}

		private static void Put(Cell cell, object value, string custom, int number)
		{
			if (value is string)
			{
				cell.PutValue((string)value);
			}
			else
			{
				cell.PutValue((double)value);
			}
			Style style = cell.GetStyle();
			if (custom != null)
			{
				style.Custom = custom;
			}
			else
			{
				style.Number = number;
			}
			cell.SetStyle(style);
		}
	}
}
