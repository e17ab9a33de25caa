using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering;
using ChartRendering.Model;
using ChartRendering.Helpers;
using Aspose.Cells.Render;
using Aspose.Cells.Rendering;
using Xunit;

namespace Cells.Tests
{
	public class GraphicsTests
	{
		/// <summary>
		/// A drawing that draws through the surface it is given as Host, as a shape or chart does.
		/// </summary>
		private class RecordingSink : ISparklineItem
		{
			internal System.Action<IGraphicsContext> drawing;

			public IGraphicsContext Host { get; set; }

			public void Draw()
			{
				this.drawing(this.Host);
			}

			public bool Visible { get; set; }

			public int Priority
			{
				get { return 0; }
			}
		}

		private static IGraphicsContext CreateRaster(int width, int height, ImageFormat format, Stream stream, RecordingSink sink)
		{
			return ImageRenderFactory.CreateRenderer(ImageRenderFactory.RasterMode, width, height, format, new ImageOrPrintOptions(), stream, sink);
		}

		[Fact]
		public void RasterRendererWritesWhatTheSinkDrawsAsPng()
		{
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.FillRect(Brushes.Red, new RectangleF(10f, 10f, 20f, 10f));
				g.DrawLine(new Pen(Color.Blue, 1f), 0f, 25.5f, 40f, 25.5f);
			};
			MemoryStream stream = new MemoryStream();
			IGraphicsContext context = CreateRaster(40, 30, ImageFormat.Png, stream, sink);
			Assert.Same(context, sink.Host);
			context.DrawToStream();
			stream.Position = 0;
			using (Bitmap png = new Bitmap(stream))
			{
				Assert.Equal(new Size(40, 30), png.Size);
				Assert.Equal(Color.Red.ToArgb(), png.GetPixel(20, 15).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), png.GetPixel(5, 25).ToArgb());
				// The surface starts transparent, so untouched pixels have no alpha.
				Assert.Equal(0, png.GetPixel(2, 2).A);
			}
		}

		[Fact]
		public void RotationAboutCentreIsUndoneByRestore()
		{
			// A 40x10 bar rotated 90 degrees about its centre (50, 50), the way a rotated shape is
			// drawn, stands upright; after the state is restored the same bar lies flat again.
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				GraphicsState state = g.Save();
				g.TranslateTransform(50f, 50f);
				g.RotateTransform(90f);
				g.TranslateTransform(-50f, -50f);
				g.FillRectangle(Brushes.Black, 30f, 45f, 40f, 10f);
				g.Restore(state);
				g.FillRectangle(Brushes.Green, 30f, 85f, 40f, 10f);
			};
			Bitmap bitmap = CreateRaster(100, 100, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 33).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 67).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(35, 50).A);
			Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(35, 90).ToArgb());
		}

		[Fact]
		public void ClipToPlotAreaKeepsDrawingInside()
		{
			// A series is clipped to the plot area: a fill over the whole surface only lands inside
			// the clip, and the clip bounds report that area.
			RectangleF clip = RectangleF.Empty;
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.SetClipInt(new Rectangle(10, 10, 20, 20));
				clip = g.GetClipBounds();
				g.FillPath(Brushes.Red, Rect(0, 0, 50, 50));
			};
			Bitmap bitmap = CreateRaster(50, 50, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(new RectangleF(10f, 10f, 20f, 20f), clip);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 20).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(5, 20).A);
			Assert.Equal(0, bitmap.GetPixel(40, 40).A);
		}

		[Fact]
		public void SetTransformReplacesWhileMultiplyComposes()
		{
			// A flip matrix set on the surface replaces an earlier translation; multiplied in, it
			// composes with it.
			Matrix flip = new Matrix(-1f, 0f, 0f, 1f, 20f, 0f);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				g.TranslateTransform(20f, 0f);
				g.SetTransform(flip);
				g.FillRectangle(Brushes.Red, 0f, 0f, 5f, 5f);
				g.ResetTransform();
				g.TranslateTransform(20f, 10f);
				g.MultiplyTransform(flip);
				g.FillRectangle(Brushes.Blue, 0f, 0f, 5f, 5f);
			};
			Bitmap bitmap = CreateRaster(50, 20, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(17, 2).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(22, 2).A);
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(37, 12).ToArgb());
		}

		[Fact]
		public void AutoShadeMovesAwayFromTheColour()
		{
			// 3-D faces are shaded: a light colour is darkened (200 * 0.7 = 140), a dark one is
			// lightened ((255 - 40) * 0.3 + 40 = 104), AutoStrong goes twice as far for dark ones.
			Assert.Equal(Color.FromArgb(140, 140, 140), FillColorResolver.ResolveFillColor(ShadeMode.Auto, Color.FromArgb(200, 200, 200)));
			Assert.Equal(Color.FromArgb(104, 104, 104), FillColorResolver.ResolveFillColor(ShadeMode.Auto, Color.FromArgb(40, 40, 40)));
			Assert.Equal(Color.FromArgb(147, 147, 147), FillColorResolver.ResolveFillColor(ShadeMode.AutoStrong, Color.FromArgb(40, 40, 40)));
			Assert.Equal(Color.Black, FillColorResolver.ResolveFillColor(ShadeMode.Contrast, Color.White));
			Assert.Equal(Color.Transparent, FillColorResolver.ResolveFillColor(ShadeMode.None, Color.Red));
		}

		[Fact]
		public void AxisTickArithmeticIsDecimalExact()
		{
			// Bubble axes add and remove major units and round each tick to the unit's decimals,
			// so 0.1 + 0.2 must land on 0.3 and a unit of 0.25 rounds to two places.
			Assert.Equal(0.3, MathHelper.Add(0.1, 0.2));
			Assert.Equal(0.2, MathHelper.Subtract(0.3, 0.1));
			Assert.Equal(2, MathHelper.CountDecimals(0.25));
			Assert.Equal(0, MathHelper.CountDecimals(5.0));
			Assert.Equal(0.7, MathHelper.RoundToDigits(0.1 * 7, MathHelper.CountDecimals(0.1)));
			// A spline's tension is cut by the number of digits of its spread.
			Assert.Equal(6, MathHelper.CountIntegerDigits(123456.7f));
			Assert.Equal(1, MathHelper.CountIntegerDigits(3f));
		}

		[Fact]
		public void ChartLinesAndFillsFollowTheirFormat()
		{
			// A one-pixel dashed series line runs 19 pixels on and 5 off; a fill whose formatting
			// is None paints nothing; a linear gradient fill runs from its first colour to its second.
			ChartLineFormat dashed = new ChartLineFormat();
			dashed.Formatting = FormattingMode.Custom;
			dashed.Color = Color.Blue;
			dashed.LineStyle.DashStyle = LineDashType.Dash;
			ChartFillFormat none = new ChartFillFormat();
			none.ForegroundColor = Color.Red;
			ChartFillFormat gradient = new ChartFillFormat();
			gradient.Formatting = FormattingMode.Gradient;
			gradient.gradient = new ChartGradient(GradientFillKind.Linear, Color.Black, Color.White, 0f);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g =>
			{
				PenFactory.DrawLine(g, 0f, 5.5f, 48f, 5.5f, dashed);
				BrushFactory.FillRectangle(g, new RectangleF(0f, 10f, 48f, 10f), none);
				BrushFactory.FillRectangle(g, new RectangleF(0f, 20f, 48f, 10f), gradient);
			};
			Bitmap bitmap = CreateRaster(48, 30, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(10, 5).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(21, 5).A);
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(30, 5).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(24, 15).A);
			Assert.True(bitmap.GetPixel(2, 25).R < 40);
			Assert.True(bitmap.GetPixel(45, 25).R > 215);
		}

		[Fact]
		public void ErrorBarsStopAtThePlotAreaAndCapOnlyTrueEnds()
		{
			// A column's error bar recorded at (20, 30) with plus 10 and minus 40 inside a 40x40
			// plot area: the plus bar runs up to y 20 and gets a 6-pixel cap; the minus bar is cut
			// at the plot bottom and, its true end lying outside, gets no cap.
			ErrorBars errorBars = new ErrorBars();
			errorBars.lineFormat.Formatting = FormattingMode.Custom;
			errorBars.lineFormat.Color = Color.Red;
			errorBars.AddAnchor(new PointF(20.5f, 30.5f), 40f, 10f);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g => ChartSeriesHelper.DrawDropLines(g, errorBars, ChartTypeChart.Column, new Rectangle(0, 0, 40, 40));
			Bitmap bitmap = CreateRaster(40, 50, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 25).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(22, 20).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(20, 15).A);
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(20, 38).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(20, 45).A);
			Assert.Equal(0, bitmap.GetPixel(22, 39).A);
		}

		[Fact]
		public void DateAxisStepsByCalendarUnits()
		{
			// A month axis counts calendar months and steps to the first of the next month:
			// 31 Jan 2020 to 1 Mar 2020 is 2 months; 15 Jan plus one month starts 1 Feb.
			int jan31 = (int)Aspose.Cells.CellsHelper.GetDoubleFromDateTime(new System.DateTime(2020, 1, 31), false);
			int mar1 = (int)Aspose.Cells.CellsHelper.GetDoubleFromDateTime(new System.DateTime(2020, 3, 1), false);
			int jan15 = (int)Aspose.Cells.CellsHelper.GetDoubleFromDateTime(new System.DateTime(2020, 1, 15), false);
			Assert.Equal(2, AxisScaleHelper.CountBaseUnits(ScaleUnit.Months, mar1, jan31, false));
			Assert.Equal(30, AxisScaleHelper.CountBaseUnits(ScaleUnit.Days, mar1, jan31, false));
			Assert.Equal(new System.DateTime(2020, 2, 1), Aspose.Cells.CellsHelper.GetDateTimeFromDouble(AxisScaleHelper.NextMajorDate(ScaleUnit.Months, ScaleUnit.Months, 1, jan15, false), false));
			Assert.Equal(new System.DateTime(2020, 1, 1), Aspose.Cells.CellsHelper.GetDateTimeFromDouble(AxisScaleHelper.StartOfBaseUnit(ScaleUnit.Years, mar1, false), false));
		}

		[Fact]
		public void LineSeriesJoinsPointsAtTheirValues()
		{
			// A line of 1 and 3 on a 0..4 axis in a 200x100 plot area: the points sit in the
			// middle of their category slots (x 51 and 151) at heights 25 and 75, and the line
			// passes through the middle (101, 50).
			Chart2 chart = new Chart2();
			chart.Type = ChartTypeChart.Line;
			chart.categoryAxis = new ChartAxis();
			chart.categoryAxis.Chart = chart;
			chart.valueAxis = new ChartAxis();
			chart.valueAxis.Chart = chart;
			chart.valueAxis.MaxValue = 4.0;
			ChartSeries series = new ChartSeries();
			series.Chart = chart;
			series.Type = ChartTypeChart.Line;
			double[] values = new double[] { 1, 3 };
			for (int i = 0; i < values.Length; i++)
			{
				DataPoint2 point = new DataPoint2(series.Points, i);
				point.YValue = values[i];
				point.line.Formatting = FormattingMode.Custom;
				point.line.Color = Color.Red;
				point.line.LineStyle.Width = 3;
				series.Points.Add(point);
			}
			chart.GetSeries().Add(series);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g => StackedChartRenderer.LayoutLineSeries(g, series, new Rectangle(0, 0, 200, 100), 100f, 0.0, 2);
			Bitmap bitmap = CreateRaster(200, 100, ImageFormat.Bmp, null, sink).DrawToBitmap();
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(101, 50).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(140, 30).ToArgb());
			Assert.Equal(0, bitmap.GetPixel(101, 80).A);
			Assert.Equal(0, bitmap.GetPixel(20, 50).A);
		}

		[Fact]
		public void BubbleAreasFollowTheirSizes()
		{
			// Bubbles sized by area: a bubble of size 1 next to one of size 4 has half its radius.
			// On 0..4 axes over a 200x200 plot area the bubble at (3, 3) is centred at (150, 50).
			Chart2 chart = new Chart2();
			chart.Type = ChartTypeChart.Bubble;
			chart.categoryAxis = new ChartAxis();
			chart.categoryAxis.Chart = chart;
			chart.categoryAxis.MaxValue = 4.0;
			chart.categoryAxis.MajorUnit = 1.0;
			chart.valueAxis = new ChartAxis();
			chart.valueAxis.Chart = chart;
			chart.valueAxis.MaxValue = 4.0;
			chart.valueAxis.MajorUnit = 1.0;
			ChartSeries series = new ChartSeries();
			series.Chart = chart;
			series.Type = ChartTypeChart.Bubble;
			for (int i = 0; i < 2; i++)
			{
				DataPoint2 point = new DataPoint2(series.Points, i);
				point.XValue = 1 + 2 * i;
				point.YValue = 1 + 2 * i;
				point.bubbleSize = i == 0 ? 1.0 : 4.0;
				point.fill.Formatting = FormattingMode.Custom;
				point.fill.ForegroundColor = Color.Blue;
				series.Points.Add(point);
			}
			chart.GetSeries().Add(series);
			RecordingSink sink = new RecordingSink();
			sink.drawing = g => BubbleChartRenderer.DrawBubbleSeries(g, series, new Rectangle(0, 0, 200, 200), 200f, 0.0, 2);
			Bitmap bitmap = CreateRaster(200, 200, ImageFormat.Bmp, null, sink).DrawToBitmap();
			RectangleF small = series.Points[0].bounds;
			RectangleF large = series.Points[1].bounds;
			Assert.Equal(large.Width / 2f, small.Width, 2);
			Assert.Equal(150f, large.X, 1);
			Assert.Equal(50f, large.Y, 1);
			Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(150, 50).ToArgb());
		}

		private static GraphicsPath Rect(float x, float y, float width, float height)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new RectangleF(x, y, width, height));
			return path;
		}
	}
}
