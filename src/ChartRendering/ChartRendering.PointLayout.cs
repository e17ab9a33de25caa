/*
 * Maps each plottable point of a chart series to pixel coordinates in the plot area, using either
 * the primary or the secondary axis pair, and then draws the series line and markers through
 * StackedChartRenderer. While walking the points, it passes each point's position and its pixel
 * error extents to the series' X and Y error bars. It also gathers leader-line label records for
 * the caller. Skipped points stay in the point list as null entries, so list positions keep
 * matching point indices.
 */
using System.Collections;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal struct PointLayout
	{
		/// <summary>
		/// Returns one object[] for each drawn point whose data label shows a leader line, holding
		/// the series index, the point index, the pixel PointF and the category axis, in that
		/// order. baseY is the pixel row at which baseValue sits.
		/// </summary>
		internal static ArrayList CollectPointLabels(IGraphicsContext graphics, ChartSeries series, Rectangle plotArea, float baseY, double baseValue, int pointCount)
		{
			ChartAxis categoryAxis;
			ChartAxis valueAxis;
			DataPoint2 dataPoint;
			DataLabel dataLabel;
			double minusError = 0.0;
			double plusError = 0.0;
			float minusOffset = 0.0f;
			float plusOffset = 0.0f;
			double pointX;
			double pointY;
			double pointValue;
			double pointHeight;
			Chart2 chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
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
			// On logarithmic axes, the bounds and baseValue are converted to log10, so the spans
			// below are measured in log units.
			double valueMin = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue;
			double valueMax = valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue;
			baseValue = valueAxis.IsLogarithmic ? MathHelper.Log10(baseValue) : baseValue;
			double categoryMin = categoryAxis.IsLogarithmic ? MathHelper.Log10(categoryAxis.MinValue) : categoryAxis.MinValue;
			double categoryMax = categoryAxis.IsLogarithmic ? MathHelper.Log10(categoryAxis.MaxValue) : categoryAxis.MaxValue;
			bool hasDropLines = series.HasDropLines;
			series.GetDropLines();
			series.GetHighLowLines();
			series.GetUpBars();
			series.GetDownBars();
			ArrayList labels = new ArrayList();
			// Pixels per category unit: a Width of 400 over a 0..4 range gives 100.
			double scale = (double)plotArea.Width / (categoryMax - categoryMin);
			int count = pointCount;
			if (categoryAxis.CategoryCountFromMaxValue)
			{
				// When the category axis sets CategoryCountFromMaxValue, its MaxValue decides how many points are
				// visited instead of pointCount.
				count = (int)categoryAxis.MaxValue;
				if (categoryAxis.AxisBetweenCategories)
				{
					// The extra unit leaves half a slot at each edge. 400 over 0..4 then gives 80,
					// and a point at X 2 lands at 160 + 40 = 200 pixels from the left edge.
					scale = (double)plotArea.Width / (categoryMax - categoryMin + 1.0);
				}
			}
			Pen pen = null;
			ArrayList points = new ArrayList();
			DataPointCollection dataPoints = series.GetPoints();
			for (int i = 0; i < count; i++)
			{
				dataPoint = dataPoints.GetPoint(i);
				// Blank, unplottable or non-numeric points get a null placeholder instead of a
				// position.
				if (dataPoint != null && !dataPoint.IsBlank() && !dataPoint.IsUnplottable() && !dataPoint.IsNotNumeric())
				{
					if (pen != null)
					{
						pen.Dispose();
					}
					// The pen is replaced for each valid point, so the whole series is drawn with
					// the line of the last valid point. The previous pen is disposed before its
					// replacement is made.
					pen = PenFactory.CreatePen(dataPoint.GetLine());
					pointX = (float)scale * (dataPoint.XValue - categoryMin);
					if (categoryAxis.AxisBetweenCategories)
					{
						pointX += (float)scale / 2f;
					}
					// A reversed category axis measures the same offset from the right edge
					// instead of the left.
					pointX = ((!categoryAxis.IsPlotOrderReversed) ? ((double)plotArea.X + pointX) : ((double)(plotArea.X + plotArea.Width) - pointX));
					pointY = baseY;
					pointValue = dataPoint.YValue;
					// Height above the base in pixels: a value of 50, a base of 0, a range of
					// 0..100 and a Height of 200 give 100. The point then sits 100 pixels above
					// baseY, or below it when the value axis is reversed.
					pointHeight = (pointValue - baseValue) / (valueMax - valueMin) * (double)plotArea.Height;
					ErrorBars xErrorBars = series.GetXErrorBars();
					PointF errorOrigin = new PointF((float)pointX, baseY);
					// Both error bars are anchored at the point's height.
					if (!valueAxis.IsPlotOrderReversed)
					{
						errorOrigin.Y -= (float)pointHeight;
					}
					else
					{
						errorOrigin.Y += (float)pointHeight;
					}
					minusError = 0.0;
					plusError = 0.0;
					minusOffset = 0f;
					plusOffset = 0f;
					if (xErrorBars != null)
					{
						switch (xErrorBars.Type)
						{
						case ErrorBarType2.Custom:
							// Custom amounts are read by point index. A list shorter than the
							// point count yields 0 for the missing side.
							minusError = (xErrorBars.MinusValue.Count > i) ? xErrorBars.ToAmount(xErrorBars.MinusValue[i]) : 0.0;
							plusError = (xErrorBars.PlusValue.Count > i) ? xErrorBars.ToAmount(xErrorBars.PlusValue[i]) : 0.0;
							break;
						case ErrorBarType2.FixedValue:
							minusError = xErrorBars.Amount;
							plusError = minusError;
							break;
						case ErrorBarType2.Percentage:
							// The percentage is taken of the point's own X value: an Amount of 10
							// at X 50 gives 5 units each way.
							minusError = xErrorBars.Amount * dataPoint.XValue / 100.0;
							plusError = minusError;
							break;
						}
						// Error amounts in axis units are converted to pixels by the same span as
						// the axis, then registered against the point's anchor.
						minusOffset = (float)(minusError / (categoryMax - categoryMin) * (double)plotArea.Width);
						plusOffset = (float)(plusError / (categoryMax - categoryMin) * (double)plotArea.Width);
						xErrorBars.AddAnchor(errorOrigin, minusOffset, plusOffset);
					}
					ErrorBars yErrorBars = series.GetYErrorBars();
					// These are reset so that a Y error bar type matching none of the cases does
					// not reuse the X bar's values.
					minusError = 0.0;
					plusError = 0.0;
					minusOffset = 0f;
					plusOffset = 0f;
					if (yErrorBars != null)
					{
						switch (yErrorBars.Type)
						{
						case ErrorBarType2.Custom:
							minusError = (yErrorBars.MinusValue.Count > i) ? yErrorBars.ToAmount(yErrorBars.MinusValue[i]) : 0.0;
							plusError = (yErrorBars.PlusValue.Count > i) ? yErrorBars.ToAmount(yErrorBars.PlusValue[i]) : 0.0;
							break;
						case ErrorBarType2.FixedValue:
							minusError = yErrorBars.Amount;
							plusError = minusError;
							break;
						case ErrorBarType2.Percentage:
							minusError = yErrorBars.Amount * dataPoint.YValue / 100.0;
							plusError = minusError;
							break;
						}
						minusOffset = (float)minusError / (float)(valueMax - valueMin) * (float)plotArea.Height;
						plusOffset = (float)plusError / (float)(valueMax - valueMin) * (float)plotArea.Height;
						yErrorBars.AddAnchor(errorOrigin, minusOffset, plusOffset);
					}
					if (!valueAxis.IsPlotOrderReversed)
					{
						pointY -= pointHeight;
					}
					else
					{
						pointY += pointHeight;
					}
					PointF point = new PointF((float)pointX, (float)pointY);
					points.Add(point);
					dataLabel = dataPoint.GetDataLabel();
					if (dataLabel.ShowsLeaderLine())
					{
						object[] value = new object[4]
						{
							series.Index,
							i,
							point,
							categoryAxis
						};
						labels.Add(value);
					}
				}
				else
				{
					points.Add(null);
				}
			}
			// When no point was valid, the series' own line supplies the pen.
			if (pen == null)
			{
				pen = PenFactory.CreatePen(series.GetLine());
			}
			StackedChartRenderer.DrawLineSeries(graphics, series, points, pen, plotArea);
			StackedChartRenderer.DrawMarkers(graphics, series, points, plotArea);
			if (pen != null)
			{
				pen.Dispose();
			}
			return labels;
		}
	}
}
