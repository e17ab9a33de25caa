/*
 * Lays out a point-style chart series in pixel space: each visible data point is mapped into the
 * plot rectangle, its X and Y error bars are sized and arranged at that position, and its data
 * label is queued when the point falls inside both axis ranges. CalculateErrorBars builds a list
 * of locations indexed like the series' data points, with null for empty or hidden points. It then
 * hands that list to the series-line drawing and to ApplyPointLocations, which positions the
 * markers. The queued label items go back to the caller as four-element arrays.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Rendering;
using App.DrawingSurfaces;

namespace ChartRendering2
{
	internal struct ErrorBarLayout
	{
		/// <summary>
		/// Returns label items as {series index, point index, location, category axis}, and along
		/// the way arranges error bars, draws series lines and places markers. baseValue is the
		/// value drawn at the pixel row baseline, so every vertical offset is measured from it.
		/// </summary>
		internal static ArrayList CalculateErrorBars(IGraphicsContext graphics, ns44.ChartSeries series, Rectangle plotArea, float baseline, double baseValue, int pointCount)
		{
			ns44.ChartModel chart = series.Chart;
			AxisGroup axisGroup = series.GetAxisGroup();
			ns44.ChartAxis categoryAxis;
			ns44.ChartAxis valueAxis;
			if (axisGroup == AxisGroup.Primary)
			{
				categoryAxis = chart.GetPrimaryCategoryAxis();
				valueAxis = chart.GetPrimaryValueAxis();
			}
			else
			{
				categoryAxis = chart.GetSecondaryCategoryAxis();
				valueAxis = chart.GetSecondaryValueAxis();
			}
			// On logarithmic axes the bounds and baseValue are moved into log scale before the
			// linear ratios below use them.
			double valueMin = valueAxis.IsLogarithmic ? valueAxis.ToLogScale(valueAxis.MinValue) : valueAxis.MinValue;
			double valueMax = valueAxis.IsLogarithmic ? valueAxis.ToLogScale(valueAxis.MaxValue) : valueAxis.MaxValue;
			baseValue = valueAxis.IsLogarithmic ? valueAxis.ToLogScale(baseValue) : baseValue;
			double categoryMin = categoryAxis.IsLogarithmic ? categoryAxis.ToLogScale(categoryAxis.MinValue) : categoryAxis.MinValue;
			double categoryMax = categoryAxis.IsLogarithmic ? categoryAxis.ToLogScale(categoryAxis.MaxValue) : categoryAxis.MaxValue;
			bool hasDropLines = series.HasDropLines;
			series.EnsureCategories();
			series.EnsureValues();
			series.EnsureXErrorBar();
			series.EnsureYErrorBar();
			ArrayList labelItems = new ArrayList();
			double categoryRange = categoryMax - categoryMin;
			int count = pointCount;
			// For a non-date category axis the loop runs to the axis' maximum category number
			// instead of pointCount, and the span is widened: between-category placement adds one
			// whole slot and edge padding adds half a slot. Example: min 1, max 5, between
			// categories gives a span of 5.
			if (categoryAxis.IsCategoryAxis && !categoryAxis.IsDateAxis)
			{
				count = (int)categoryAxis.MaxValue;
				if (categoryAxis.AxisBetweenCategories)
				{
					categoryRange = categoryMax - categoryMin + 1.0;
				}
				if (categoryAxis.HasEdgePadding && !categoryAxis.AxisBetweenCategories)
				{
					categoryRange += 0.5;
				}
			}
			// Pixels per axis unit; with a width of 500 and a span of 5, each category is 100
			// pixels wide.
			double scale = (double)(float)plotArea.Width / categoryRange;
			ArrayList seriesLines = new ArrayList();
			ArrayList locations = new ArrayList();
			ns44.DataPointCollection dataPoints = series.GetDataPoints();
			for (int i = 0; i < count; i++)
			{
				ns44.DataPoint dataPoint = dataPoints.GetPoint(i);
				if (dataPoint != null && !dataPoint.IsEmpty() && !dataPoint.IsHidden())
				{
					// Continuing the example, XValue 3 sits 200 pixels in, plus half a slot (50)
					// when between categories, giving 250; a reversed axis measures that distance
					// from the right edge instead.
					double x = (float)scale * (dataPoint.XValue - categoryMin);
					if (categoryAxis.AxisBetweenCategories)
					{
						x += (float)scale / 2f;
					}
					x = categoryAxis.IsPlotOrderReversed ? plotArea.X + plotArea.Width - x : plotArea.X + x;
					double y = baseline;
					double yValue = dataPoint.YValue;
					// Fraction of the value span between this point and baseValue: with range
					// 0..100, baseValue 0, yValue 25 and height 400, the offset is 100 pixels,
					// upward from the baseline unless the value axis is reversed.
					double ratio = (yValue - baseValue) / (valueMax - valueMin);
					double offset = ratio * (double)plotArea.Height;
					ns44.ErrorBar xErrorBar = series.GetXErrorBar();
					PointF point = new PointF((float)x, baseline);
					if (!valueAxis.IsPlotOrderReversed)
					{
						// The point's Y is moved before either error bar is arranged, so both
						// error bars are arranged at the data point.
						point.Y -= (float)offset;
					}
					else
					{
						point.Y += (float)offset;
					}
					double amount = 0.0;
					double amount2 = 0.0;
					float minusLength = 0f;
					float plusLength = 0f;
					if (xErrorBar != null)
					{
						switch (xErrorBar.Type)
						{
						case ErrorBarType2.Custom:
							// Custom amounts are per point; a point with no matching entry gets a
							// zero-length bar on that side.
							amount = ((xErrorBar.MinusValue.Count > i) ? xErrorBar.GetNumericValue(xErrorBar.MinusValue[i]) : 0.0);
							amount2 = ((xErrorBar.PlusValue.Count > i) ? xErrorBar.GetNumericValue(xErrorBar.PlusValue[i]) : 0.0);
							break;
						case ErrorBarType2.FixedValue:
							amount = xErrorBar.Amount;
							amount2 = amount;
							break;
						case ErrorBarType2.Percentage:
							amount = xErrorBar.Amount * dataPoint.XValue / 100.0;
							// The plus amount equals the minus amount, as for FixedValue.
							amount2 = amount;
							break;
						}
						// Amounts are turned into pixels with the unpadded category span, not
						// categoryRange.
						minusLength = (float)(amount / (categoryMax - categoryMin) * plotArea.Width);
						plusLength = (float)(amount2 / (categoryMax - categoryMin) * plotArea.Width);
						xErrorBar.Arrange(point, minusLength, plusLength);
					}
					ns44.ErrorBar yErrorBar = series.GetYErrorBar();
					amount = 0.0;
					amount2 = 0.0;
					minusLength = 0f;
					plusLength = 0f;
					if (yErrorBar != null)
					{
						switch (yErrorBar.Type)
						{
						case ErrorBarType2.Custom:
							amount = ((yErrorBar.MinusValue.Count > i) ? yErrorBar.GetNumericValue(yErrorBar.MinusValue[i]) : 0.0);
							amount2 = ((yErrorBar.PlusValue.Count > i) ? yErrorBar.GetNumericValue(yErrorBar.PlusValue[i]) : 0.0);
							break;
						case ErrorBarType2.FixedValue:
							amount = yErrorBar.Amount;
							amount2 = amount;
							break;
						case ErrorBarType2.Percentage:
							// Percentage is taken of the point's own value: 5 percent of a YValue
							// of 40 gives 2 units each way.
							amount = yErrorBar.Amount * dataPoint.YValue / 100.0;
							amount2 = amount;
							break;
						}
						// With range 0..100 and height 400, a fixed amount of 10 becomes 40 pixels
						// on each side.
						minusLength = (float)amount / (float)(valueMax - valueMin) * (float)plotArea.Height;
						plusLength = (float)amount2 / (float)(valueMax - valueMin) * (float)plotArea.Height;
						yErrorBar.Arrange(point, minusLength, plusLength);
					}
					// y gets the same offset as point, so the stored location matches where the
					// error bars were arranged.
					if (!valueAxis.IsPlotOrderReversed)
					{
						y -= offset;
					}
					else
					{
						y += offset;
					}
					PointF location = new PointF((float)x, (float)y);
					locations.Add(location);
					ns44.DataLabel dataLabel = dataPoint.GetDataLabel();
					int xDigits = (categoryAxis.IsLogarithmic ? ChartRendering.Helpers.MathHelper.GetRoundingDigits((double)dataPoint.GetXValue()) : 0);
					int yDigits = (valueAxis.IsLogarithmic ? ChartRendering.Helpers.MathHelper.GetRoundingDigits((double)dataPoint.GetYValue()) : 0);
					bool notInXRange = true;
					bool notInYRange = true;
					// On a category axis a point still counts as in range up to half a category
					// beyond either end; log axes compare log values rounded to xDigits or yDigits
					// rather than raw values.
					if (categoryAxis.IsCategoryAxis)
					{
						if ((categoryAxis.IsLogarithmic && ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(dataPoint.XValue), xDigits) <= ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(categoryMax + 0.5), xDigits) && ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(dataPoint.XValue), xDigits) >= ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(categoryMin - 0.5), xDigits)) || (!categoryAxis.IsLogarithmic && dataPoint.XValue <= categoryMax + 0.5 && dataPoint.XValue >= categoryMin - 0.5))
						{
							notInXRange = false;
						}
					}
					else if ((categoryAxis.IsLogarithmic && ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(dataPoint.XValue), xDigits) <= ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(categoryMax), xDigits) && ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(dataPoint.XValue), xDigits) >= ChartRendering.Helpers.MathHelper.Round(categoryAxis.GetLogValue(categoryMin), xDigits)) || (!categoryAxis.IsLogarithmic && dataPoint.XValue <= categoryMax && dataPoint.XValue >= categoryMin))
					{
						notInXRange = false;
					}
					if ((valueAxis.IsLogarithmic && ChartRendering.Helpers.MathHelper.Round(valueAxis.GetLogValue(dataPoint.YValue), yDigits) <= ChartRendering.Helpers.MathHelper.Round(valueAxis.GetLogValue(valueMax), yDigits) && ChartRendering.Helpers.MathHelper.Round(valueAxis.GetLogValue(dataPoint.YValue), yDigits) >= ChartRendering.Helpers.MathHelper.Round(valueAxis.GetLogValue(valueMin), yDigits)) || (!valueAxis.IsLogarithmic && dataPoint.YValue <= valueMax && dataPoint.YValue >= valueMin))
					{
						notInYRange = false;
					}
					// A label is queued only when it is set to show and the point lies inside both
					// axis ranges.
					if (dataLabel.ShouldShow() && !notInXRange && !notInYRange)
					{
						object[] item = new object[4]
						{
							series.Index,
							i,
							location,
							categoryAxis
						};
						labelItems.Add(item);
					}
				}
				else
				{
					// The null placeholder keeps locations indexed like the data points, which
					// ApplyPointLocations relies on when it looks points up by index.
					locations.Add(null);
				}
			}
			// This count includes the null placeholders.
			if (locations.Count > 1)
			{
				BarChartLayout.DrawSeriesLines(graphics, series, locations, plotArea);
			}
			ApplyPointLocations(graphics, series, locations, plotArea);
			seriesLines.Add(locations);
			return labelItems;
		}

		internal static void ApplyPointLocations(IGraphicsContext graphics, ns44.ChartSeries series, IList points, Rectangle plotArea)
		{
			plotArea = new Rectangle(plotArea.X, plotArea.Y, plotArea.Width, plotArea.Height);
			// Inflating by one pixel lets markers sitting on the plot border still be placed.
			plotArea.Inflate(1, 1);
			GraphicsState graphicsState = graphics.Save();
			// The clip is widened to the whole chart for the marker pass, and the saved state is
			// restored once the loop ends.
			graphics.SetClip(new Rectangle(0, 0, series.Chart.Width, series.Chart.Height));
			for (int i = 0; i < points.Count; i++)
			{
				object obj = points[i];
				if (obj != null)
				{
					ns44.DataPoint dataPoint = series.GetDataPoints().GetPoint(i);
					// Markers are not placed for suppressed, filtered or deleted points.
					if (dataPoint == null || (!dataPoint.IsMarkerSuppressed() && !dataPoint.IsFiltered() && !dataPoint.IsDeleted()))
					{
						PointF location = (PointF)obj;
						if (!(location.X < plotArea.X) && !(location.Y < plotArea.Y) && !(location.X > (float)plotArea.Right) && !(location.Y > (float)plotArea.Bottom) && dataPoint.GetMarker().IsVisible)
						{
							dataPoint.GetMarker().SetLocation(location.X, location.Y);
						}
					}
				}
			}
			graphics.Restore(graphicsState);
		}
	}
}
