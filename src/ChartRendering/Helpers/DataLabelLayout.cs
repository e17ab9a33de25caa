using System.Drawing;
using App.Formatting.Tokens;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering;
using ChartRendering.Model;
using Aspose.Cells.Render;

namespace ChartRendering.Helpers
{
	/// <summary>
	/// Placement rules of data labels.
	/// </summary>
	internal class DataLabelLayout
	{
		/// <summary>
		/// The gap in pixels between a label and the point or marker it belongs to.
		/// </summary>
		internal static int LabelGap = 2;

		private DataLabelLayout()
		{
		}

		/// <summary>
		/// Where a label goes when its position is left to the chart type: in the middle of
		/// stacked bars and areas, past the end of clustered bars, right of line, scatter,
		/// radar and bubble points.
		/// </summary>
		internal static LabelPosition GetDefaultPosition(ChartTypeChart type)
		{
			switch (type)
			{
				case ChartTypeChart.ColumnStacked:
				case ChartTypeChart.Column100PercentStacked:
				case ChartTypeChart.BarStacked:
				case ChartTypeChart.Bar100PercentStacked:
				case ChartTypeChart.Area:
				case ChartTypeChart.AreaStacked:
				case ChartTypeChart.Area100PercentStacked:
				case ChartTypeChart.Area3D:
				case ChartTypeChart.Area3DStacked:
				case ChartTypeChart.Area3D100PercentStacked:
				case ChartTypeChart.Pie:
				case ChartTypeChart.PieExploded:
				case ChartTypeChart.Pie3D:
				case ChartTypeChart.Pie3DExploded:
				case ChartTypeChart.Doughnut:
				case ChartTypeChart.DoughnutExploded:
					return LabelPosition.Center;
				case ChartTypeChart.Line:
				case ChartTypeChart.LineStacked:
				case ChartTypeChart.Line100PercentStacked:
				case ChartTypeChart.LineWithDataMarkers:
				case ChartTypeChart.LineStackedWithDataMarkers:
				case ChartTypeChart.Line100PercentStackedWithDataMarkers:
				case ChartTypeChart.Line3D:
				case ChartTypeChart.Scatter:
				case ChartTypeChart.ScatterConnectedByLinesWithDataMarker:
				case ChartTypeChart.ScatterConnectedByLinesWithoutDataMarker:
				case ChartTypeChart.ScatterConnectedByCurvesWithDataMarker:
				case ChartTypeChart.ScatterConnectedByCurvesWithoutDataMarker:
				case ChartTypeChart.Radar:
				case ChartTypeChart.RadarWithDataMarkers:
				case ChartTypeChart.RadarFilled:
				case ChartTypeChart.Bubble:
				case ChartTypeChart.Bubble3D:
					return LabelPosition.Right;
			}
			return LabelPosition.OutsideEnd;
		}

		/// <summary>
		/// A value as a label shows it, in the given number format.
		/// </summary>
		internal static string FormatValue(CalculationOptions options, object value, string format, bool isFormatLinked)
		{
			return DisplayFormatter.FormatValue(options, value, format);
		}

		/// <summary>
		/// The size a point's label takes, wrapped to maxWidth.
		/// </summary>
		internal static SizeF MeasureLabel(IGraphicsContext graphics, ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, int maxWidth)
		{
			DataLabel label = GetLabel(seriesCollection, seriesIndex, pointIndex);
			string text = GetText(axis, seriesCollection, seriesIndex, pointIndex, 0.0);
			if (label == null || text.Length == 0)
			{
				return SizeF.Empty;
			}
			Size size = TextMetrics.MeasureText(graphics, text, 0, label.GetFrame().Font, new SizeF((float)maxWidth, (float)axis.Chart.Height), TextPlacement.Center, TextPlacement.Center);
			return new SizeF((float)size.Width, (float)size.Height);
		}

		internal static void DrawWholePixelLabel(IGraphicsContext graphics, ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, Rectangle bounds)
		{
			DrawLabel(graphics, axis, seriesCollection, seriesIndex, pointIndex, new RectangleF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height));
		}

		/// <summary>
		/// Draws a point's label in the bounds: its frame's fill and border, then its text.
		/// </summary>
		internal static void DrawLabel(IGraphicsContext graphics, ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, RectangleF bounds)
		{
			DataLabel label = GetLabel(seriesCollection, seriesIndex, pointIndex);
			string text = GetText(axis, seriesCollection, seriesIndex, pointIndex, 0.0);
			if (label == null || text.Length == 0)
			{
				return;
			}
			ChartBarFormat frame = label.GetFrame();
			BrushFactory.FillRectangle(graphics, bounds, frame.GetFill());
			PenFactory.DrawOutline(graphics, bounds, frame.GetLine());
			using (Brush brush = new SolidBrush(frame.FontColor))
			{
				using (StringFormat format = new StringFormat())
				{
					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;
					graphics.DrawFormattedString(text, frame.Font, brush, bounds, format);
				}
			}
		}

		/// <summary>
		/// The size of a pie slice's label, whose percentage is the slice's share.
		/// </summary>
		internal static SizeF MeasurePieLabel(IGraphicsContext graphics, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, double fraction, float width, float height, double angle)
		{
			DataLabel label = GetLabel(seriesCollection, seriesIndex, pointIndex);
			ChartSeries series = seriesCollection[seriesIndex];
			string text = GetText(series.Chart.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, fraction);
			if (label == null || text.Length == 0)
			{
				return SizeF.Empty;
			}
			Size size = TextMetrics.MeasureText(graphics, text, (int)angle, label.GetFrame().Font, new SizeF(width, height), TextPlacement.Center, TextPlacement.Center);
			return new SizeF((float)size.Width, (float)size.Height);
		}

		private static DataLabel GetLabel(SeriesCollection seriesCollection, int seriesIndex, int pointIndex)
		{
			ChartSeries series = seriesCollection[seriesIndex];
			DataPoint2 point = series.GetPoints().GetPoint(pointIndex);
			DataLabel label = point == null ? null : point.GetDataLabel();
			return label ?? series.GetDataLabel();
		}

		/// <summary>
		/// The text of a point's label: series name, category, value and percentage as the label
		/// shows them, joined by its separator.
		/// </summary>
		private static string GetText(ChartAxis axis, SeriesCollection seriesCollection, int seriesIndex, int pointIndex, double fraction)
		{
			ChartSeries series = seriesCollection[seriesIndex];
			DataPoint2 point = series.GetPoints().GetPoint(pointIndex);
			DataLabel label = GetLabel(seriesCollection, seriesIndex, pointIndex);
			if (point == null || label == null)
			{
				return "";
			}
			CalculationOptions options = series.Chart.GetOptions();
			string format = label.LinkedSource ? point.GetNumberFormat() : label.GetNumberFormat();
			string text = "";
			if (label.IsSeriesNameShown)
			{
				text = series.Name;
			}
			if (label.IsCategoryNameShown && pointIndex < axis.LabelValues.Count)
			{
				text = Join(text, FormatValue(options, axis.LabelValues[pointIndex], "", true), label.SeparatorValue);
			}
			if (label.IsValueShown)
			{
				text = Join(text, FormatValue(options, point.YValue, format, label.LinkedSource), label.SeparatorValue);
			}
			if (label.IsPercentageShown)
			{
				text = Join(text, FormatValue(options, fraction, label.GetNumberFormat() == "" ? "0%" : label.GetNumberFormat(), false), label.SeparatorValue);
			}
			return text;
		}

		private static string Join(string text, string part, string separator)
		{
			return text.Length == 0 ? part : text + separator + part;
		}
	}
}
