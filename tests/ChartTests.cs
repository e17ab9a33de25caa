using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class ChartTests
	{
		/// <summary>
		/// The first colour of the default chart palette, which the first series (or a pie's first
		/// slice) takes.
		/// </summary>
		private static readonly Color First = Color.FromArgb(0x99, 0x99, 0xFF);

		private static Chart MakeChart(ChartType type, params double[] values)
		{
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			for (int i = 0; i < values.Length; i++)
			{
				sheet.Cells[i, 0].PutValue(values[i]);
			}
			Chart chart = sheet.Charts[sheet.Charts.Add(type, 1, 2, 16, 9)];
			if (values.Length > 0)
			{
				chart.NSeries.Add("A1:A" + values.Length, true);
			}
			return chart;
		}

		private static Bitmap DrawPng(Chart chart)
		{
			MemoryStream stream = new MemoryStream();
			chart.ToImage(stream, new ImageOrPrintOptions());
			stream.Position = 0;
			return new Bitmap(stream);
		}

		[Fact]
		public void ClusteredColumnBarsStandInTheRatioOfTheirCells()
		{
			// A1:A3 = 1, 2, 3: three bars of the first palette colour stand on one baseline, their
			// heights 1:2:3, on the grey plot area of a new column chart.
			using (Bitmap bitmap = DrawPng(MakeChart(ChartType.Column, 1, 2, 3)))
			{
				// The chart area's black outline shows on its right and bottom edges too.
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(bitmap.Width - 1, bitmap.Height / 2).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(bitmap.Width / 2, bitmap.Height - 1).ToArgb());
				int[] heights = new int[3];
				int[] bottoms = new int[3];
				int[] lefts = new int[3];
				int bars = 0;
				bool inBar = false;
				for (int x = 0; x < bitmap.Width; x++)
				{
					int top = -1;
					int bottom = -1;
					for (int row = 0; row < bitmap.Height; row++)
					{
						if (bitmap.GetPixel(x, row).ToArgb() == First.ToArgb())
						{
							if (top < 0)
							{
								top = row;
							}
							bottom = row;
						}
					}
					if (top >= 0 && !inBar)
					{
						Assert.True(bars < 3);
						heights[bars] = bottom - top;
						bottoms[bars] = bottom;
						lefts[bars] = x;
						bars++;
					}
					inBar = top >= 0;
				}
				Assert.Equal(3, bars);
				Assert.InRange(bottoms[1] - bottoms[0], -1, 1);
				Assert.InRange(bottoms[2] - bottoms[0], -1, 1);
				Assert.InRange(heights[1] - 2 * heights[0], -2, 2);
				Assert.InRange(heights[2] - 3 * heights[0], -2, 2);
				Assert.Equal(Color.FromArgb(192, 192, 192).ToArgb(), bitmap.GetPixel(lefts[0] + 5, bottoms[0] - heights[0] - 5).ToArgb());
			}
		}

		[Fact]
		public void BarLengthsFollowTheirValuesFromOneAxis()
		{
			// Horizontal bars of 1, 2, 3 start at one left edge and are 1:2:3 long.
			using (Bitmap bitmap = MakeChart(ChartType.Bar, 1, 2, 3).ToImage(new ImageOrPrintOptions()))
			{
				int[] lefts = new int[3];
				int[] lengths = new int[3];
				int bars = 0;
				bool inBar = false;
				for (int y = 0; y < bitmap.Height; y++)
				{
					int left = -1;
					int right = -1;
					for (int x = 0; x < bitmap.Width; x++)
					{
						if (bitmap.GetPixel(x, y).ToArgb() == First.ToArgb())
						{
							if (left < 0)
							{
								left = x;
							}
							right = x;
						}
					}
					if (left >= 0 && !inBar)
					{
						Assert.True(bars < 3);
						lefts[bars] = left;
						// The fill sits inside a one-pixel border at each end.
						lengths[bars] = right - left + 2;
						bars++;
					}
					inBar = left >= 0;
				}
				Assert.Equal(3, bars);
				Assert.InRange(lefts[1] - lefts[0], -1, 1);
				Assert.InRange(lefts[2] - lefts[0], -1, 1);
				// The first category is drawn at the bottom, so the longest bar is the first found.
				Assert.InRange(lengths[1] - 2 * lengths[2], -2, 2);
				Assert.InRange(lengths[0] - 3 * lengths[2], -2, 2);
			}
		}

		[Fact]
		public void RadarPointsLieAtTheirValuesFromTheCentre()
		{
			// A radar of 1, 2, 3 on a 0..3 scale: the first spoke points up, so the series line
			// crosses the vertical through the centre at a third of the radius. The circle takes
			// the largest square in the middle of the plot area (the middle eight tenths of the
			// chart).
			Chart chart = MakeChart(ChartType.Radar, 1, 2, 3);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				AssertFirstSeriesCrossesAtAThird(bitmap);
			}
			// A second series shorter than the first (B1:B2 = 2, 2) draws its line up to its last
			// value in the second palette colour; the first series stays where it was.
			chart.Worksheet.Cells["B1"].PutValue(2);
			chart.Worksheet.Cells["B2"].PutValue(2);
			chart.NSeries.Add("B1:B2", true);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				AssertFirstSeriesCrossesAtAThird(bitmap);
				Assert.True(CountColor(bitmap, Second) > 20);
			}

			void AssertFirstSeriesCrossesAtAThird(Bitmap bitmap)
			{
				int side = Math.Min(bitmap.Width * 8 / 10, bitmap.Height * 8 / 10);
				int centerX = bitmap.Width / 10 + bitmap.Width * 8 / 10 / 2;
				int centerY = bitmap.Height / 10 + bitmap.Height * 8 / 10 / 2;
				int top = 0;
				while (top < centerY && bitmap.GetPixel(centerX, top).ToArgb() != First.ToArgb())
				{
					top++;
				}
				Assert.InRange(centerY - top, side / 6 - 2, side / 6 + 2);
			}
		}

		[Fact]
		public void FilledRadarOfOnePointDraws()
		{
			// One value gives no area to fill (GDI+ refused the one-point polygon).
			using (Bitmap bitmap = DrawPng(MakeChart(ChartType.RadarFilled, 4)))
			{
				Assert.True(bitmap.Width > 0);
			}
		}

		[Fact]
		public void LineWithDataMarkersMarksEachPoint()
		{
			// Three points, each marked by a square of the series' colour over its line.
			int[] counts = new int[2];
			ChartType[] types = { ChartType.Line, ChartType.LineWithDataMarkers };
			for (int k = 0; k < 2; k++)
			{
				using (Bitmap bitmap = DrawPng(MakeChart(types[k], 1, 3, 2)))
				{
					counts[k] = CountColor(bitmap, First);
				}
			}
			Assert.True(counts[1] > counts[0] + 60, counts[0] + " " + counts[1]);
		}

		[Fact]
		public void PieSlicesTakeTheirShareOfTheCircle()
		{
			// 1, 1, 2: clockwise from twelve o'clock slices of 90, 90 and 180 degrees in the first
			// three palette colours, on a plot area left white.
			using (Bitmap bitmap = DrawPng(MakeChart(ChartType.Pie, 1, 1, 2)))
			{
				int left = bitmap.Width;
				int right = 0;
				int top = bitmap.Height;
				int bottom = 0;
				for (int x = 2; x < bitmap.Width - 2; x++)
				{
					for (int y = 2; y < bitmap.Height - 2; y++)
					{
						if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
							top = Math.Min(top, y);
							bottom = Math.Max(bottom, y);
						}
					}
				}
				Rectangle pie = new Rectangle(left, top, right - left, bottom - top);
				Color second = Color.FromArgb(0x99, 0x33, 0x66);
				Color third = Color.FromArgb(0xFF, 0xFF, 0xCC);
				Assert.Equal(First.ToArgb(), RimColor(bitmap, pie, 10).ToArgb());
				Assert.Equal(First.ToArgb(), RimColor(bitmap, pie, 80).ToArgb());
				Assert.Equal(second.ToArgb(), RimColor(bitmap, pie, 100).ToArgb());
				Assert.Equal(second.ToArgb(), RimColor(bitmap, pie, 170).ToArgb());
				Assert.Equal(third.ToArgb(), RimColor(bitmap, pie, 190).ToArgb());
				Assert.Equal(third.ToArgb(), RimColor(bitmap, pie, 350).ToArgb());
				// A flat pie is round on a chart wider than it is high.
				Assert.InRange(pie.Width - pie.Height, -2, 2);
			}
		}

		/// <summary>
		/// The pixel at four fifths of the radius of a pie drawn in a box, at an angle clockwise
		/// from twelve o'clock.
		/// </summary>
		private static Color RimColor(Bitmap bitmap, Rectangle pie, double degrees)
		{
			double radians = degrees * Math.PI / 180.0;
			double centerX = pie.X + pie.Width / 2.0;
			double centerY = pie.Y + pie.Height / 2.0;
			return bitmap.GetPixel((int)(centerX + 0.4 * pie.Width * Math.Sin(radians)), (int)(centerY - 0.4 * pie.Height * Math.Cos(radians)));
		}

		[Theory]
		[InlineData(ChartType.Line)]
		[InlineData(ChartType.Area)]
		public void LineAndAreaChartsDrawTheirSeriesOnThePlotArea(ChartType type)
		{
			// A chart without series leaves its plot area plain; a line or area of 1, 3, 2 draws on
			// it in the first palette colour.
			using (Bitmap blank = MakeChart(type).ToImage(new ImageOrPrintOptions()))
			using (Bitmap line = MakeChart(type, 1, 3, 2).ToImage(new ImageOrPrintOptions()))
			{
				Assert.Equal(blank.Size, line.Size);
				Assert.Equal(0, CountColor(blank, First));
				Assert.True(CountColor(line, First) > 100);
			}
		}

		private static int CountColor(Bitmap bitmap, Color color)
		{
			int count = 0;
			for (int x = 0; x < bitmap.Width; x++)
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
					{
						count++;
					}
				}
			}
			return count;
		}

		[Fact]
		public void Column3DChartDrawsItsColumnsInAPlotBoxOfEightCorners()
		{
			// A 3-D column chart of 1, 2, 3 draws its columns in the first palette colour on the
			// grey walls, where a chart without series draws no column; the walls then report the
			// eight corners of the plot box, the top four straight above the floor's, and refuse
			// a ninth with the chart error text.
			Chart chart = MakeChart(ChartType.Column3D, 1, 2, 3);
			Assert.Equal(0, chart.Walls.GetCubePointCount());
			using (Bitmap blank = MakeChart(ChartType.Column3D).ToImage(new ImageOrPrintOptions()))
			using (Bitmap columns = chart.ToImage(new ImageOrPrintOptions()))
			{
				Assert.Equal(0, CountColor(blank, First));
				Assert.True(CountColor(columns, First) > 1000);
				Assert.True(CountColor(columns, Color.FromArgb(192, 192, 192)) > 1000);
			}
			Assert.Equal(8, chart.Walls.GetCubePointCount());
			for (int i = 0; i < 4; i++)
			{
				Assert.Equal(chart.Walls.GetCubePointXPx(i), chart.Walls.GetCubePointXPx(i + 4));
				Assert.True(chart.Walls.GetCubePointYPx(i + 4) < chart.Walls.GetCubePointYPx(i));
			}
			CellsException error = Assert.Throws<CellsException>(() => chart.Walls.GetCubePointXPx(8));
			Assert.Equal("index must be less than GetCubePointCount()", error.Message);
			Assert.Equal(ExceptionType.Chart, error.Code);
		}

		/// <summary>
		/// A chart of one series per column: 4, 9, 2, 7 in A1:A4, then 3, 1, 5, 2 in B, then 5, 6,
		/// 1, 8 in C, as many as asked for.
		/// </summary>
		private static Chart MakeSeriesChart(ChartType type, int seriesCount)
		{
			double[][] columns = { new double[] { 4, 9, 2, 7 }, new double[] { 3, 1, 5, 2 }, new double[] { 5, 6, 1, 8 } };
			Chart chart = MakeChart(type);
			for (int column = 0; column < seriesCount; column++)
			{
				for (int row = 0; row < 4; row++)
				{
					chart.Worksheet.Cells[row, column].PutValue(columns[column][row]);
				}
			}
			chart.NSeries.Add("A1:" + (char)('A' + seriesCount - 1) + "4", true);
			return chart;
		}

		/// <summary>
		/// For each run of columns that hold a pixel of the given colour, the top and bottom rows
		/// of the given colours in its middle column.
		/// </summary>
		private static int[][] ColumnSpans(Bitmap bitmap, Color find, params Color[] colors)
		{
			System.Collections.Generic.List<int[]> spans = new System.Collections.Generic.List<int[]>();
			int start = -1;
			for (int x = 0; x <= bitmap.Width; x++)
			{
				bool here = false;
				for (int y = 0; x < bitmap.Width && y < bitmap.Height && !here; y++)
				{
					here = bitmap.GetPixel(x, y).ToArgb() == find.ToArgb();
				}
				if (here && start < 0)
				{
					start = x;
				}
				if (!here && start >= 0)
				{
					int middle = (start + x) / 2;
					int top = -1;
					int bottom = -1;
					for (int y = 0; y < bitmap.Height; y++)
					{
						if (Array.Exists(colors, c => c.ToArgb() == bitmap.GetPixel(middle, y).ToArgb()))
						{
							top = top < 0 ? y : top;
							bottom = y;
						}
					}
					spans.Add(new int[] { middle, top, bottom });
					start = -1;
				}
			}
			return spans.ToArray();
		}

		private static readonly Color Second = Color.FromArgb(0x99, 0x33, 0x66);

		[Fact]
		public void StackedColumnsStandOnEachOtherToTheirSums()
		{
			// 4, 9, 2, 7 under 3, 1, 5, 2: four columns of both colours, 7 : 10 : 7 : 9 high, on a
			// value axis that reaches the highest sum.
			Chart chart = MakeSeriesChart(ChartType.ColumnStacked, 2);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int[][] columns = ColumnSpans(bitmap, First, First, Second);
				Assert.Equal(4, columns.Length);
				double unit = (columns[1][2] - columns[1][1]) / 10.0;
				Assert.InRange(columns[0][2] - columns[0][1] - 7 * unit, -3, 3);
				Assert.InRange(columns[2][2] - columns[2][1] - 7 * unit, -3, 3);
				Assert.InRange(columns[3][2] - columns[3][1] - 9 * unit, -3, 3);
				foreach (int[] column in columns)
				{
					Assert.Equal(Second.ToArgb(), bitmap.GetPixel(column[0], column[1] + 2).ToArgb());
					Assert.Equal(First.ToArgb(), bitmap.GetPixel(column[0], column[2] - 2).ToArgb());
				}
			}
			Assert.Equal(10.0, chart.ValueAxis.MaxValue);
		}

		[Fact]
		public void PercentStackedColumnsAllReachTheTop()
		{
			// Each column is its category's whole, so all four are equally high on a 0 to 100 axis,
			// the first series' share (4 of 7, 9 of 10, ...) at the bottom.
			Chart chart = MakeSeriesChart(ChartType.Column100PercentStacked, 2);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int[][] columns = ColumnSpans(bitmap, First, First, Second);
				Assert.Equal(4, columns.Length);
				int[][] firsts = ColumnSpans(bitmap, First, First);
				for (int i = 0; i < 4; i++)
				{
					Assert.InRange(columns[i][1] - columns[0][1], -1, 1);
					Assert.InRange(columns[i][2] - columns[0][2], -1, 1);
				}
				int height = columns[0][2] - columns[0][1];
				Assert.InRange(firsts[1][2] - firsts[1][1] - height * 9 / 10, -3, 3);
				Assert.InRange(firsts[2][2] - firsts[2][1] - height * 2 / 7, -3, 3);
			}
			Assert.Equal(100.0, chart.ValueAxis.MaxValue);
		}

		[Fact]
		public void ScatterMarkersStandAtTheirValues()
		{
			// Four markers of 4, 9, 2, 7 at the X values 0, 1, 4, 5 in B1:B4, joined by no line:
			// the second gap three times the first, 9 highest, 2 lowest.
			Chart chart = MakeSeriesChart(ChartType.Scatter, 1);
			double[] x = { 0, 1, 4, 5 };
			for (int i = 0; i < 4; i++)
			{
				chart.Worksheet.Cells[i, 1].PutValue(x[i]);
			}
			chart.NSeries[0].XValues = "B1:B4";
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int[][] markers = ColumnSpans(bitmap, First, First);
				Assert.Equal(4, markers.Length);
				Assert.InRange(markers[2][0] - markers[1][0] - 3 * (markers[1][0] - markers[0][0]), -3, 3);
				Assert.InRange(markers[3][0] - markers[2][0] - (markers[1][0] - markers[0][0]), -2, 2);
				Assert.True(markers[1][1] < markers[3][1] && markers[3][1] < markers[0][1] && markers[0][1] < markers[2][1]);
				// A marker is a small square, so no line runs between them.
				Assert.InRange(markers[0][2] - markers[0][1], 3, 12);
			}
		}

		[Fact]
		public void BubblesGrowWithTheirSizes()
		{
			// Bubbles of 4, 9, 2, 7 at 1 to 4 with the sizes 1, 2, 3, 4 in B1:B4: each wider than
			// the one before, the 9 highest. The axes widen to fit them, else the last is cut in half
			// at the plot's edge.
			Chart chart = MakeSeriesChart(ChartType.Bubble, 1);
			for (int i = 0; i < 4; i++)
			{
				chart.Worksheet.Cells[i, 1].PutValue(i + 1);
			}
			chart.NSeries[0].BubbleSizes = "B1:B4";
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int[][] bubbles = ColumnSpans(bitmap, First, First);
				Assert.Equal(4, bubbles.Length);
				for (int i = 1; i < 4; i++)
				{
					Assert.True(bubbles[i][2] - bubbles[i][1] > bubbles[i - 1][2] - bubbles[i - 1][1] + 4);
					Assert.True(bubbles[1][1] + bubbles[1][2] < bubbles[i == 1 ? 0 : i][1] + bubbles[i == 1 ? 0 : i][2]);
				}
			}
		}

		[Fact]
		public void DoughnutSlicesRingAHole()
		{
			// 4, 9, 2, 7 of 22 clockwise from twelve o'clock: 65, 147, 33 and 115 degrees of a ring
			// whose middle is left white.
			using (Bitmap bitmap = MakeSeriesChart(ChartType.Doughnut, 1).ToImage(new ImageOrPrintOptions()))
			{
				Rectangle ring = Rectangle.Empty;
				for (int x = 2; x < bitmap.Width - 2; x++)
				{
					for (int y = 2; y < bitmap.Height - 2; y++)
					{
						if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
						{
							ring = ring.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(ring, new Rectangle(x, y, 1, 1));
						}
					}
				}
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(ring.X + ring.Width / 2, ring.Y + ring.Height / 2).ToArgb());
				Assert.Equal(First.ToArgb(), RingColor(bitmap, ring, 60).ToArgb());
				Assert.Equal(Second.ToArgb(), RingColor(bitmap, ring, 71).ToArgb());
				Assert.Equal(Second.ToArgb(), RingColor(bitmap, ring, 207).ToArgb());
				Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0xCC).ToArgb(), RingColor(bitmap, ring, 218).ToArgb());
				Assert.Equal(Color.FromArgb(0xFF, 0xFF, 0xCC).ToArgb(), RingColor(bitmap, ring, 240).ToArgb());
				Assert.Equal(Color.FromArgb(0xCC, 0xFF, 0xFF).ToArgb(), RingColor(bitmap, ring, 251).ToArgb());
			}
		}

		/// <summary>
		/// The pixel three quarters of the way out along the ray at an angle clockwise from twelve
		/// o'clock, from the middle of an ellipse drawn in a box (slices end at true angles).
		/// </summary>
		private static Color RingColor(Bitmap bitmap, Rectangle box, double degrees)
		{
			double radians = degrees * Math.PI / 180.0;
			double a = box.Width / 2.0;
			double b = box.Height / 2.0;
			double r = 0.75 / Math.Sqrt(Math.Pow(Math.Sin(radians) / a, 2) + Math.Pow(Math.Cos(radians) / b, 2));
			return bitmap.GetPixel((int)(box.X + a + r * Math.Sin(radians)), (int)(box.Y + b - r * Math.Cos(radians)));
		}

		[Theory]
		[InlineData(ChartType.Cylinder)]
		[InlineData(ChartType.Pyramid)]
		[InlineData(ChartType.Line3D)]
		[InlineData(ChartType.Area3D)]
		public void ThreeDShapesStandInThePlotBoxTallestAtTheNine(ChartType type)
		{
			// The series' shapes, in shades of its colour, stand in the box ChartPlacer lays out;
			// the highest reaches up in the second of the four categories.
			Chart chart = MakeSeriesChart(type, 1);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int left = bitmap.Width;
				int right = 0;
				int peakX = 0;
				int peakY = bitmap.Height;
				for (int x = 0; x < bitmap.Width; x++)
				{
					for (int y = 0; y < peakY; y++)
					{
						Color pixel = bitmap.GetPixel(x, y);
						if (pixel.B > pixel.R + 40)
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
							peakX = x;
							peakY = y;
						}
					}
					for (int y = peakY; y < bitmap.Height; y++)
					{
						Color pixel = bitmap.GetPixel(x, y);
						if (pixel.B > pixel.R + 40)
						{
							left = Math.Min(left, x);
							right = Math.Max(right, x);
						}
					}
				}
				Assert.True(right - left > bitmap.Width / 3);
				Assert.InRange((double)(peakX - left) / (right - left), 0.15, 0.55);
			}
			Assert.Equal(8, chart.Walls.GetCubePointCount());
		}

		[Fact]
		public void StockHighLowLinesSpanEachCategory()
		{
			// Highs and lows of 4, 9, 2, 7 / 3, 1, 5, 2 / 5, 6, 1, 8: black lines 2, 8, 4 and 6 long
			// and no series line.
			using (Bitmap bitmap = MakeSeriesChart(ChartType.StockHighLowClose, 3).ToImage(new ImageOrPrintOptions()))
			{
				Bitmap inner = bitmap.Clone(new Rectangle(bitmap.Width / 10 + 3, bitmap.Height / 10 + 3, bitmap.Width * 8 / 10 - 6, bitmap.Height * 8 / 10 - 6), bitmap.PixelFormat);
				int[][] lines = ColumnSpans(inner, Color.Black, Color.Black);
				Assert.Equal(4, lines.Length);
				int unit = lines[0][2] - lines[0][1];
				Assert.InRange(lines[1][2] - lines[1][1] - 4 * unit, -4, 4);
				Assert.InRange(lines[3][2] - lines[3][1] - 3 * unit, -4, 4);
				Assert.Equal(0, CountColor(inner, First));
			}
		}

		[Theory]
		[InlineData(new double[] { 1, 2, 3 }, 0.0, 3.0)]
		[InlineData(new double[] { 0.3, 7 }, 0.0, 8.0)]
		[InlineData(new double[] { -3, 7 }, -4.0, 8.0)]
		[InlineData(new double[] { -1, -23 }, -25.0, 0.0)]
		public void ValueAxisTakesWholeStepsAroundTheValues(double[] values, double min, double max)
		{
			// Steps of 1, 2 or 5 times a power of ten, about a fifth of the range from zero.
			Chart chart = MakeChart(ChartType.Column, values);
			chart.ToImage(new ImageOrPrintOptions()).Dispose();
			Assert.Equal(min, chart.ValueAxis.MinValue, 9);
			Assert.Equal(max, chart.ValueAxis.MaxValue, 9);
		}

		[Fact]
		public void CellsNeverWrittenLeaveAGapAndStayUnwritten()
		{
			// A1 = 2 and A3 = 2 with A2 never written: two columns, and A2 is still not there.
			Workbook workbook = new Workbook();
			Worksheet sheet = workbook.Worksheets[0];
			sheet.Cells["A1"].PutValue(2);
			sheet.Cells["A3"].PutValue(2);
			Chart chart = sheet.Charts[sheet.Charts.Add(ChartType.Column, 1, 2, 16, 9)];
			chart.NSeries.Add("A1:A3", true);
			using (Bitmap bitmap = chart.ToImage(new ImageOrPrintOptions()))
			{
				int y = bitmap.Height * 8 / 10;
				int bars = 0;
				bool inBar = false;
				for (int x = 0; x < bitmap.Width; x++)
				{
					bool here = bitmap.GetPixel(x, y).ToArgb() == First.ToArgb();
					if (here && !inBar)
					{
						bars++;
					}
					inBar = here;
				}
				Assert.Equal(2, bars);
			}
			Assert.Null(sheet.Cells.CheckCell(1, 0));
		}

		[Fact]
		public void DataTableTakesTheBottomOfThePlotWithOneCellAValue()
		{
			// A column chart of 4, 9, 2, 7 with its data table: the grey plot area ends higher than
			// without it, and below it a row of 4 value cells, each with its value's text, is
			// closed by black lines over the row's full height.
			Chart chart = MakeChart(ChartType.Column, 4, 9, 2, 7);
			using (Bitmap plain = chart.ToImage(new ImageOrPrintOptions()))
			{
				chart.ShowDataTable = true;
				using (Bitmap table = chart.ToImage(new ImageOrPrintOptions()))
				{
					int plotBottom = PlotBottom(table);
					Assert.True(plotBottom < PlotBottom(plain) - 20);
					// The rows of black lines below the plot (whose border covers the table's top):
					// the top and the bottom of the value row.
					int black = Color.Black.ToArgb();
					List<int> lines = new List<int>();
					for (int y = plotBottom + 1; y < table.Height - 1; y++)
					{
						int run = 0;
						for (int x = 0; x < table.Width; x++)
						{
							run += table.GetPixel(x, y).ToArgb() == black ? 1 : 0;
						}
						if (run > table.Width / 2)
						{
							lines.Add(y);
						}
					}
					Assert.Equal(2, lines.Count);
					int top = lines[0] + 2;
					int bottom = lines[1] - 2;
					// Columns black over the value row's full height, inside the chart's border:
					// the name cell's left edge, then the 5 edges of the 4 value cells.
					List<int> edges = new List<int>();
					for (int x = 1; x < table.Width - 1; x++)
					{
						bool full = true;
						for (int y = top; y <= bottom && full; y++)
						{
							full = table.GetPixel(x, y).ToArgb() == black;
						}
						if (full)
						{
							edges.Add(x);
						}
					}
					Assert.Equal(6, edges.Count);
					for (int i = 1; i < 5; i++)
					{
						Assert.InRange(edges[i + 1] - edges[i] - (edges[2] - edges[1]), -1, 1);
						int dark = 0;
						for (int x = edges[i] + 1; x < edges[i + 1]; x++)
						{
							for (int y = top; y <= bottom; y++)
							{
								dark += table.GetPixel(x, y).GetBrightness() < 0.5f ? 1 : 0;
							}
						}
						Assert.True(dark > 5);
					}
				}
			}
		}

		/// <summary>
		/// The lowest row of the grey plot area.
		/// </summary>
		private static int PlotBottom(Bitmap bitmap)
		{
			int bottom = -1;
			for (int y = 0; y < bitmap.Height; y++)
			{
				for (int x = 0; x < bitmap.Width; x++)
				{
					if (bitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(192, 192, 192).ToArgb())
					{
						bottom = y;
					}
				}
			}
			return bottom;
		}

		[Fact]
		public void SeriesFollowColumnsOrRowsOfTheRange()
		{
			Chart chart = MakeChart(ChartType.Column);
			Assert.Equal(0, chart.NSeries.Add("A1:B3", true));
			Assert.Equal(2, chart.NSeries.Add("A1:B3", false));
			Assert.Equal(5, chart.NSeries.Count);
			Assert.Equal("A1:A3", chart.NSeries[0].Values);
			Assert.Equal("B1:B3", chart.NSeries[1].Values);
			Assert.Equal("A3:B3", chart.NSeries[4].Values);
			Assert.Throws<CellsException>(() => chart.Worksheet.Charts.Add(ChartType.Pie, 5, 5, 5, 9));
		}
	
		[Fact]
		public void FallbackMetricsMeasureByArialAdvanceWidths()
		{
			// Arial's advance widths in 2048 units to the em: each digit 1139, "A" 1366. At 2048
			// pixels per em a width is its advance; at 11, "A0" is 2505 * 11 / 2048 = 13.45 pixels.
			Assert.Equal(1139f, App.Helpers.GraphicsPathHelper.MeasureMaxDigitWidth("Arial", 2048, FontStyle.Regular));
			Assert.Equal(13, App.Helpers.GraphicsPathHelper.MeasureTextWidth("A0", "Arial", 11f, FontStyle.Regular));
			Assert.Equal(FontStyle.Regular, FontData.FontFallbackResolver.GetFallbackFont("No Such Font", FontStyle.Bold, false).Style);
		}
	}
}
