/*
 * Plots one radar series around the centre of the plot area. Each data point becomes a spoke whose
 * length is scaled between the value axis minimum and maximum. The outline or filled polygon is
 * drawn immediately, while label positions are only collected into a list. DrawRadarDataLabels
 * then consumes that list, so it must run after BuildRadarDataLabels.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using App.DrawingSurfaces;
using App.Rendering;
using ns44;

namespace ChartRendering2
{
	internal struct RadarChartDrawer
	{
        /// <summary>
        /// Spokes start at the top (angle π/2) and step clockwise by 2π/pointCount. For example, 4
        /// points land at top, right, bottom and left.
        /// </summary>
        internal static ArrayList BuildRadarDataLabels(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, int pointCount)
        {
            ChartModel chart = series.Chart;
            AxisGroup category = series.method_20();
            ChartAxis catAxis;
            ChartAxis valueAxis;
            if (category == AxisGroup.const_0)
            {
                catAxis = chart.method_1();
                valueAxis = chart.method_9();
            }
            else
            {
                catAxis = chart.method_2();
                valueAxis = chart.method_10();
            }
            SeriesCollection categoryLabels = chart.method_7();
            ArrayList labels = new ArrayList();
            double cx = rectangle_X(plotArea) + plotArea.Width / 2d;
            double cy = plotArea.Y + plotArea.Height / 2d;
            // Integer division halves the width before widening, so a 201-pixel width gives radius
            // 100; the height is not consulted.
            double radius = (double)(plotArea.Width / 2);
            double angleStep = 6.2831853071795862 / (double)pointCount;
            int valIndex = series.Index;
            double dblAngle = Math.PI / 2.0;
            ArrayList linePoints = new ArrayList();
            ArrayList fillPoints = new ArrayList();
            DataPointCollection plotPoints = series.method_9();
            for (int i = 0; i < pointCount; i++)
            {
                DataPoint plotPoint = plotPoints.method_1(i);
                if (plotPoint != null)
                {
                    double offset = Math.Abs(plotPoint.YValue - valueAxis.MinValue);
                    // Distance from the centre is linear in the value: with radius 100, min 0, max
                    // 10 and Y 5, the point sits 50 pixels out.
                    double pointRadius = radius * offset / (valueAxis.MaxValue - valueAxis.MinValue);
                    double x = cx + pointRadius * Math.Cos(dblAngle);
                    // Sine is subtracted because screen Y grows downwards.
                    double y = cy - pointRadius * Math.Sin(dblAngle);
                    PointF point = new PointF((float)x, (float)y);
                    linePoints.Add(point);
                    fillPoints.Add(point);
                    series.method_7().method_6((float)x, (float)y);
                    plotPoint.method_6();
                    SizeF labelSize = LabelLayout.smethod_0(graphics, catAxis, categoryLabels, valIndex, i, (int)radius);
                    // The label is pushed outward past the point by half its width plus half its
                    // height, so it sits beyond the plotted point along the same spoke.
                    double labelRadius = pointRadius + (double)(labelSize.Width / 2f) + (double)(labelSize.Height / 2f);
                    double labelX = cx + labelRadius * Math.Cos(dblAngle);
                    double labelY = cy - labelRadius * Math.Sin(dblAngle);
                    // Entry layout is series index, point index, label position, category axis,
                    // radius; DrawRadarDataLabels unpacks it in exactly this order.
                    labels.Add(new object[] { valIndex, i, new PointF((float)labelX, (float)labelY), catAxis, radius });
                }
                else
                {
                    // A missing point leaves a null gap in the outline but collapses to the centre
                    // in the fill, so the polygon keeps one vertex per spoke.
                    linePoints.Add(null);
                    fillPoints.Add(new PointF((float)cx, (float)cy));
                }
                // After the last point, the first point is appended again at π/2 to close the
                // outline; the fill list needs no repeat because a polygon closes itself.
                if (i == pointCount - 1)
                {
                    plotPoint = plotPoints.method_1(0);
                    if (plotPoint != null)
                    {
                        double firstOffset = Math.Abs(plotPoint.YValue - valueAxis.MinValue);
                        double firstRadius = radius * firstOffset / (valueAxis.MaxValue - valueAxis.MinValue);
                        double x = cx + firstRadius * Math.Cos(Math.PI / 2.0);
                        double y = cy - firstRadius * Math.Sin(Math.PI / 2.0);
                        PointF point = new PointF((float)x, (float)y);
                        linePoints.Add(point);
                    }
                    else
                        linePoints.Add(null);
                }
                dblAngle -= angleStep;
            }
            // Filled radar series get only the polygon; every other type draws the outline, and
            // only when it has at least two entries.
            if (series.method_22() != Aspose.Cells.Render.ChartTypeChart.RadarFilled)
            {
                if (linePoints.Count > 1)
                    BarChartLayout.DrawSeriesLines(graphics, series, linePoints, plotArea);
            }
            else
                FillRadarArea(graphics, fillPoints, series);
            return labels;
        }

        private static int rectangle_X(Rectangle plotArea)
        {
            return plotArea.X;
        }

        internal static void DrawRadarDataLabels(IGraphicsContext graphics, ChartModel chart, ArrayList labels)
        {
            for (int i = 0; i < labels.Count; i++)
            {
                object[] entry = (object[])labels[i];
                int sIndex = (int)entry[0];
                int ptIndex = (int)entry[1];
                PointF point = (PointF)entry[2];
                ChartAxis axis = (ChartAxis)entry[3];
                int radius = Convert.ToInt32(entry[4]);
                BarChartLayout.PositionDataLabel(graphics, axis, sIndex, ptIndex, point, radius);
            }
        }

        private static void FillRadarArea(IGraphicsContext graphics, IList pointList, ChartSeries series)
        {
            // Casting every entry to PointF works because BuildRadarDataLabels never puts null in
            // the fill list, substituting the centre instead.
            PointF[] points = new PointF[pointList.Count];
            for (int i = 0; i < pointList.Count; i++)
            {
                PointF point = (PointF)pointList[i];
                points[i] = point;
            }
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(points);
            series.method_6().method_10(graphicsPath);
            series.method_5().method_11(graphicsPath);
        }
	}
}
