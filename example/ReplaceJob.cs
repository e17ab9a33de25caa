using System;
using Aspose.Cells;

namespace Example
{
	public static class ReplaceJob
	{
		/// <summary>
		/// Puts "foo" into two sheets and "foobar" beside it, replaces "foo" by "bar" across the
		/// workbook and prints the count and the cells.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue("foo");
			workbook.Worksheets[0].Cells["B1"].PutValue("foobar");
			workbook.Worksheets[workbook.Worksheets.Add()].Cells["A1"].PutValue("foo");
			int count = workbook.Replace("foo", "bar");
			Console.WriteLine("Replace: " + count + " cells replaced; Sheet1!A1 = " + workbook.Worksheets[0].Cells["A1"].StringValue
				+ ", Sheet1!B1 = " + workbook.Worksheets[0].Cells["B1"].StringValue + ", Sheet2!A1 = " + workbook.Worksheets[1].Cells["A1"].StringValue);
		}
	}
}
