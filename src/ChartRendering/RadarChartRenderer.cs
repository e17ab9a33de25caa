/*
 * Draws one radar series as a polygon around the centre of the given bounds, with a marker at each
 * numeric point, and returns label positions for a later pass. DrawRadarSeries walks the points
 * clockwise from the top. It builds a line list with null gaps and an area list where blank points
 * fall to the centre. It then strokes the line through StackedChartRenderer or fills the area
 * through FillRadarArea. DrawDataLabels unpacks each returned object array by position, so both
 * methods must keep the same element order.
 */
using System;
using System.Drawing;
using System.Collections;
using Aspose.Cells.Render;
using App.DrawingSurfaces;
using ChartRendering.Model;
using App.Rendering;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal struct RadarChartRenderer
	{
		internal static ArrayList DrawRadarSeries(IGraphicsContext graphics, ChartSeries series, Rectangle bounds, int pointCount)
		{
			Chart2 chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetCategoryAxis();
				valueAxis = chart.GetValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondCategoryAxis();
				valueAxis = chart.GetSecondValueAxis();
			}
			// On a logarithmic axis the bounds go through MathHelper.Log10 before they are
			// used as the scale.
			double maxValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue;
			double minValue = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue;
			SeriesCollection seriesCollection = chart.GetSeries();
			ArrayList labels = new ArrayList();
			double centerX = (double)bounds.X + (double)bounds.Width / 2.0;
			double centerY = (double)bounds.Y + (double)bounds.Height / 2.0;
			// Only the width sets the radius, and integer division drops the remainder: a width of
			// 201 gives 100.
			double radius = bounds.Width / 2;
			// A full turn (2π) split evenly, so 4 points give a step of π/2 and spokes at top,
			// right, bottom and left.
			double angleStep = 6.2831853071795862 / (double)pointCount;
			int seriesIndex = series.Index;
			Pen pen = null;
			ArrayList linePoints = new ArrayList();
			ArrayList areaPoints = new ArrayList();
			DataPointCollection dataPoints = series.GetPoints();
			// Starts at π/2, straight up. The angle shrinks each pass and Y is subtracted, so the
			// points run clockwise.
			double angle = 1.5707963267948966;
			for (int i = 0; i < pointCount; i++)
			{
				DataPoint2 dataPoint = dataPoints.GetPoint(i);
				if (dataPoint != null && !dataPoint.IsBlank() && !dataPoint.IsNotNumeric())
				{
					// The pen is rebuilt for each numeric point, so the line style of the last
					// such point is used for the whole series line.
					if (pen != null)
					{
						pen.Dispose();
					}
					pen = PenFactory.CreatePen(dataPoint.GetLine());
					double offset = Math.Abs(dataPoint.YValue - minValue);
					// The offset is scaled to the radius: with min 0, max 10, value 5 and radius
					// 100, the distance is 50.
					double distance = radius * offset / (maxValue - minValue);
					double pointX = centerX + distance * Math.Cos(angle);
					double pointY = centerY - distance * Math.Sin(angle);
					PointF point = new PointF((float)pointX, (float)pointY);
					linePoints.Add(point);
					areaPoints.Add(point);
					MarkerPainter.DrawMarker(graphics, (float)pointX, (float)pointY, series.GetMarker(), series.GetMarker().MarkerSize, false);
					dataPoint.GetDataLabel();
					SizeF labelSize = DataLabelLayout.MeasureLabel(graphics, categoryAxis, seriesCollection, seriesIndex, i, (int)radius);
					// Pushes the label outward past the point by half its width plus half its
					// height.
					double labelDistance = distance + (double)(labelSize.Width / 2f) + (double)(labelSize.Height / 2f);
					double labelX = centerX + labelDistance * Math.Cos(angle);
					double labelY = centerY - labelDistance * Math.Sin(angle);
					object[] label = new object[]
					{
						seriesIndex,
						i,
						new PointF((float)labelX, (float)labelY),
						categoryAxis,
						radius
					};
					labels.Add(label);
				}
				else
				{
					// A null entry breaks the line here, while the filled area is pinned to the
					// centre.
					linePoints.Add(null);
					areaPoints.Add(new PointF((float)centerX, (float)centerY));
				}
				// On the last pass the first point is appended again so the outline closes back at
				// the top.
				if (i == pointCount - 1)
				{
					dataPoint = dataPoints.GetPoint(0);
					if (dataPoint != null && !dataPoint.IsBlank())
					{
						double offset = Math.Abs(dataPoint.YValue - minValue);
						double firstDistance = radius * offset / (maxValue - minValue);
						double firstX = centerX + firstDistance * Math.Cos(1.5707963267948966);
						double firstY = centerY - firstDistance * Math.Sin(1.5707963267948966);
						PointF firstPoint = new PointF((float)firstX, (float)firstY);
						linePoints.Add(firstPoint);
					}
					else
					{
						linePoints.Add(null);
					}
				}
				angle -= angleStep;
			}
			if (series.GetChartType() != ChartTypeChart.RadarFilled)
			{
				// With no numeric points no pen was made, so the series line style is used
				// instead.
				if (pen == null)
				{
					pen = PenFactory.CreatePen(series.GetLine());
				}
				StackedChartRenderer.DrawLineSeries(graphics, series, linePoints, pen, bounds);
			}
			else if (areaPoints.Count > 1)
			{
				RadarChartRenderer.FillRadarArea(graphics, areaPoints, series);
			}
			if (pen != null)
			{
				pen.Dispose();
			}
			return labels;
		}

		internal static void DrawDataLabels(IGraphicsContext graphics, Chart2 chart, ArrayList labels)
		{
			for (int i = 0; i < labels.Count; i++)
			{
				object[] label = (object[])labels[i];
				int seriesIndex = (int)label[0];
				int pointIndex = (int)label[1];
				PointF position = (PointF)label[2];
				ChartAxis axis = (ChartAxis)label[3];
				// The radius was stored as a double, so it is converted back to an int here.
				int radius = Convert.ToInt32(label[4]);
				StackedChartRenderer.PositionDataLabel(graphics, axis, seriesIndex, pointIndex, position, radius);
			}
		}

		private static void FillRadarArea(IGraphicsContext graphics, IList points, ChartSeries series)
		{
			PointF[] array = new PointF[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				PointF point = (PointF)points[i];
				array[i] = point;
			}
			// The bounding box of the points sets the area the fill brush covers.
			RectangleF area = ChartSeriesGeometry.GetPointsBounds(array);
			using (Brush brush = BrushFactory.CreateBrush(series.GetFill(), area))
			{
				graphics.FillPolygon(brush, array);
			}
			using (Pen pen = PenFactory.CreatePen(series.GetLine()))
			{
				graphics.DrawPolygon(pen, array);
			}
		}
	}
}
