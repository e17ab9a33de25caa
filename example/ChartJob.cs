using System;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Rendering;

namespace Example
{
	public static class ChartJob
	{
		/// <summary>
		/// Puts 1, 2 and 3 into A1:A3, adds a 3-D column chart of them over the cells C2:I16
		/// and writes it as a PNG file; then a column chart of them with its data table, and a chart of
		/// each further renderer family.
		/// </summary>
		public static void Run(string outputFolder)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			sheet.Cells["A1"].PutValue(1);
			sheet.Cells["A2"].PutValue(2);
			sheet.Cells["A3"].PutValue(3);
			Chart chart = sheet.Charts[sheet.Charts.Add(ChartType.Column3D, 1, 2, 16, 9)];
			chart.NSeries.Add("A1:A3", true);
			string path = Path.Combine(outputFolder, "chart.png");
			using (FileStream stream = File.Create(path))
			{
				chart.ToImage(stream, new ImageOrPrintOptions());
			}
			Console.WriteLine("Chart: 3-D column chart of " + chart.NSeries[0].Values + " written to " + path + " (" + new FileInfo(path).Length + " bytes), value axis " + chart.ValueAxis.MinValue + " to " + chart.ValueAxis.MaxValue + ", " + chart.Walls.GetCubePointCount() + " corners of the plot box, the first at (" + chart.Walls.GetCubePointXPx(0) + ", " + chart.Walls.GetCubePointYPx(0) + ")");
			Chart tableChart = sheet.Charts[sheet.Charts.Add(ChartType.Column, 1, 2, 16, 9)];
			tableChart.NSeries.Add("A1:A3", true);
			tableChart.ShowDataTable = true;
			string tablePath = Path.Combine(outputFolder, "chart-table.png");
			using (FileStream stream = File.Create(tablePath))
			{
				tableChart.ToImage(stream, new ImageOrPrintOptions());
			}
			Console.WriteLine("Chart: column chart of " + tableChart.NSeries[0].Values + " with its data table written to " + tablePath + " (" + new FileInfo(tablePath).Length + " bytes)");
			// More chart types over 4, 9, 2, 7 in E1:E4 and 3, 1, 5, 2 in F1:F4 (a third series
			// 5, 6, 1, 8 in G1:G4 for the stock chart's high, low and close, and the bubble chart's
			// sizes).
			double[] values = { 4, 9, 2, 7, 3, 1, 5, 2, 5, 6, 1, 8 };
			for (int i = 0; i < values.Length; i++)
			{
				sheet.Cells[i % 4, 4 + i / 4].PutValue(values[i]);
			}
			foreach (ChartType type in new ChartType[] { ChartType.ColumnStacked, ChartType.Area100PercentStacked, ChartType.Scatter, ChartType.Doughnut, ChartType.Cylinder, ChartType.Bar3DStacked, ChartType.StockHighLowClose, ChartType.Bubble })
			{
				Chart each = sheet.Charts[sheet.Charts.Add(type, 1, 2, 16, 9)];
				each.NSeries.Add(type == ChartType.StockHighLowClose ? "E1:G4" : "E1:F4", true);
				for (int i = 0; type == ChartType.Bubble && i < each.NSeries.Count; i++)
				{
					each.NSeries[i].BubbleSizes = "G1:G4";
				}
				string typePath = Path.Combine(outputFolder, "chart-" + type + ".png");
				using (FileStream stream = File.Create(typePath))
				{
					each.ToImage(stream, new ImageOrPrintOptions());
				}
				Console.WriteLine("Chart: " + type + " of " + each.NSeries.Count + " series written to " + typePath + ", value axis " + each.ValueAxis.MinValue + " to " + each.ValueAxis.MaxValue);
			}
		}
	}
}
