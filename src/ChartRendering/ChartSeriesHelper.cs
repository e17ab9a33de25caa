/*
 * Helpers for drawing chart series, each working on series, points or anchors handed in by the
 * caller. DrawDropLines walks the error-bar anchors and draws plus and minus segments clipped to
 * the plot rectangle. FilterPointsByAxis, ApplyLogarithmicScale and the stacking clamps change
 * point collections or point values in place. FilterPointsByAxis removes an out-of-range index
 * from every series at once so that all series keep the same indexes. ComputeFontSize works only
 * from the chart's size.
 */
using System;
using System.Collections;
using System.Drawing;
using Aspose.Cells.Render;
using App.Helpers;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal struct ChartSeriesHelper
	{
		/// <summary>
		/// Returns without drawing when the plot area has no area or errorBars is null; otherwise
		/// each anchor can get a plus segment, a minus segment and a short cross marker at the end
		/// of each.
		/// </summary>
		internal static void DrawDropLines(IGraphicsContext graphics, ErrorBars errorBars, ChartTypeChart chartType, Rectangle plotArea)
		{
			if (MathHelper.HasNoArea(plotArea))
			{
				return;
			}
			if (errorBars == null)
			{
				return;
			}
			for (int i = 0; i < errorBars.anchors.Count; i++)
			{
				DropLinePoint dropLine = (DropLinePoint)errorBars.anchors[i];
				PointF point = dropLine.point;
				float minusLength = dropLine.minusLength;
				float plusLength = dropLine.plusLength;
				// PointF.IsEmpty holds when X and Y are both zero, so an anchor at the origin
				// draws nothing, and neither does a display type of None.
				if (!point.IsEmpty && errorBars.DisplayType != ErrorBarDisplayType2.None)
				{
					// Markers reach 3 units to each side of the bar, so they are 6 units long.
					int markerHalfWidth = 3;
					// When SeriesHelper.IsBarType holds for the chart type, bars run horizontally
					// whatever IsVertical says.
					bool vertical = errorBars.IsVertical();
					if (SeriesHelper.IsBarType(chartType))
					{
						vertical = false;
					}
					float startX = point.X;
					float startY = point.Y;
					float endX;
					float endY;
					if (vertical)
					{
						// In vertical mode an anchor whose X is left or right of the plot is
						// skipped outright, while a Y outside it is pulled onto the nearest edge.
						if (!(startX < plotArea.Left) && !(startX > plotArea.Right))
						{
							if (startY < plotArea.Top)
							{
								startY = plotArea.Top;
							}
							if (startY > plotArea.Bottom)
							{
								startY = plotArea.Bottom;
							}
							if (errorBars.DisplayType == ErrorBarDisplayType2.Both || errorBars.DisplayType == ErrorBarDisplayType2.Plus)
							{
								endX = point.X;
								// Screen Y grows downward, so the plus end lies above the anchor:
								// point.Y 100 with plusLength 20 gives endY 80, and with
								// plotArea.Top 90 it is clamped to 90.
								endY = point.Y - plusLength;
								if (endY < plotArea.Top)
								{
									endY = plotArea.Top;
								}
								if (endY > plotArea.Bottom)
								{
									endY = plotArea.Bottom;
								}
								// A zero length draws no segment, but the marker check below still
								// runs.
								if (plusLength != 0f)
								{
									PenFactory.DrawLine(graphics, startX, startY, endX, endY, errorBars.GetLineFormat());
								}
								// The marker is tested against the unclamped end, so an end
								// outside the plot loses its marker instead of having it moved to
								// the edge; ShowMarkerTTop controls the markers at both ends.
								if (errorBars.ShowMarkerTTop && point.Y - plusLength >= plotArea.Top && point.Y - plusLength <= plotArea.Bottom)
								{
									PenFactory.DrawLine(graphics, point.X - markerHalfWidth, point.Y - plusLength, point.X + markerHalfWidth, point.Y - plusLength, errorBars.GetLineFormat());
								}
							}
							if (errorBars.DisplayType == ErrorBarDisplayType2.Both || errorBars.DisplayType == ErrorBarDisplayType2.Minus)
							{
								endX = point.X;
								endY = point.Y + minusLength;
								if (endY < plotArea.Top)
								{
									endY = plotArea.Top;
								}
								if (endY > plotArea.Bottom)
								{
									endY = plotArea.Bottom;
								}
								if (minusLength != 0f)
								{
									PenFactory.DrawLine(graphics, startX, startY, endX, endY, errorBars.GetLineFormat());
								}
								if (errorBars.ShowMarkerTTop && point.Y + minusLength >= plotArea.Top && point.Y + minusLength <= plotArea.Bottom)
								{
									PenFactory.DrawLine(graphics, point.X - markerHalfWidth, point.Y + minusLength, point.X + markerHalfWidth, point.Y + minusLength, errorBars.GetLineFormat());
								}
							}
						}
					}
					else
					{
						// In horizontal mode the roles swap: X is clamped to the plot's left and
						// right edges, and an anchor above or below the plot is skipped.
						if (startX < plotArea.Left)
						{
							startX = plotArea.Left;
						}
						if (startX > plotArea.Right)
						{
							startX = plotArea.Right;
						}
						if (!(startY < plotArea.Top) && !(startY > plotArea.Bottom))
						{
							if (errorBars.DisplayType == ErrorBarDisplayType2.Both || errorBars.DisplayType == ErrorBarDisplayType2.Plus)
							{
								// The plus end extends to the right and the minus end to the left
								// of the anchor.
								endX = point.X + plusLength;
								endY = point.Y;
								if (endX < plotArea.Left)
								{
									endX = plotArea.Left;
								}
								if (endX > plotArea.Right)
								{
									endX = plotArea.Right;
								}
								if (plusLength != 0f)
								{
									PenFactory.DrawLine(graphics, startX, startY, endX, endY, errorBars.GetLineFormat());
								}
								if (errorBars.ShowMarkerTTop && point.X + plusLength >= plotArea.Left && point.X + plusLength <= plotArea.Right)
								{
									PenFactory.DrawLine(graphics, point.X + plusLength, point.Y - markerHalfWidth, point.X + plusLength, point.Y + markerHalfWidth, errorBars.GetLineFormat());
								}
							}
							if (errorBars.DisplayType == ErrorBarDisplayType2.Both || errorBars.DisplayType == ErrorBarDisplayType2.Minus)
							{
								endX = point.X - minusLength;
								endY = point.Y;
								if (endX < plotArea.Left)
								{
									endX = plotArea.Left;
								}
								if (endX > plotArea.Right)
								{
									endX = plotArea.Right;
								}
								if (minusLength != 0f)
								{
									PenFactory.DrawLine(graphics, startX, startY, endX, endY, errorBars.GetLineFormat());
								}
								// The minus-end marker needs its end at least half a unit inside
								// the left and right edges, while every other marker check uses
								// the edges themselves.
								if (errorBars.ShowMarkerTTop && point.X - minusLength >= plotArea.Left + 0.5f && point.X - minusLength <= plotArea.Right - 0.5f)
								{
									PenFactory.DrawLine(graphics, point.X - minusLength, point.Y - markerHalfWidth, point.X - minusLength, point.Y + markerHalfWidth, errorBars.GetLineFormat());
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Acts only on time-scale axes with numeric categories, a non-empty point list, at least
		/// one series, and at least one fixed axis bound. It removes each point whose category
		/// value is above a fixed max or below a fixed min.
		/// </summary>
		internal static void FilterPointsByAxis(ChartAxis axis, ArrayList points, SeriesCollection seriesCollection)
		{
			if (axis.CategoryType != AxisCategoryType.TimeScale)
			{
				return;
			}
			if (points.Count <= 0)
			{
				return;
			}
			if (seriesCollection.Count <= 0)
			{
				return;
			}
			if (axis.IsAutoMax() && axis.IsAutoMin())
			{
				return;
			}
			if (!SeriesHelper.HasNumericCategories(axis))
			{
				return;
			}
			for (int i = 0; i < points.Count; i++)
			{
				// Category values become numbers using the chart's 1904 date setting, so they can
				// be compared with the axis bounds.
				double value = SeriesHelper.ToNumber(((DataPoint)points[i]).GetValue(), axis.Chart.IsDate1904());
				if (!axis.IsAutoMax() && value > axis.MaxValue)
				{
					RemovePointAt(seriesCollection, i);
					points.RemoveAt(i);
					// Stepping back one re-examines the element that moved into index i after the
					// removal.
					i--;
				}
				if (!axis.IsAutoMin() && value < axis.MinValue)
				{
					RemovePointAt(seriesCollection, i);
					points.RemoveAt(i);
					i--;
				}
			}
		}

		/// <summary>
		/// Removes the point at pointIndex from every series in the collection, keeping their
		/// indexes in step with the filtered category list.
		/// </summary>
		[Enabled(true)]
		private static void RemovePointAt(SeriesCollection seriesCollection, int pointIndex)
		{
			for (int i = 0; i < seriesCollection.Count; i++)
			{
				ChartSeries series = seriesCollection.GetSeries(i);
				DataPointCollection seriesPoints = series.GetPoints();
				// A series with pointIndex or fewer points is left unchanged.
				if (seriesPoints.Count > pointIndex)
				{
					seriesPoints.RemoveAt(pointIndex);
				}
			}
		}

		/// <summary>
		/// Replaces X values (when the category axis is logarithmic and the given series has
		/// numeric X values) and Y values (when the value axis is logarithmic) with base-10 logs.
		/// The checks read the series argument, but every series in the collection is converted.
		/// Percent-stacked series are left alone.
		/// </summary>
		internal static void ApplyLogarithmicScale(ChartAxis categoryAxis, ChartAxis valueAxis, SeriesCollection seriesCollection, ChartSeries series)
		{
			if (series.IsPercentStacked())
			{
				return;
			}
			int logBase = 10;
			if (categoryAxis.IsLogarithmic && series.HasNumericXValues())
			{
				for (int i = 0; i < seriesCollection.Count; i++)
				{
					for (int j = 0; j < seriesCollection[i].Points.Count; j++)
					{
						DataPoint2 point = seriesCollection.GetSeries(i).GetPoints().GetPoint(j);
						if (point != null)
						{
							if (point.XValue > 0.0)
							{
								// The raw value is kept before it is overwritten, e.g. X 1000
								// becomes 3 and X 0.01 becomes -2.
								point.SetOriginalX(point.XValue);
								point.XValue = Math.Log(point.XValue, (double)logBase);
							}
							else
							{
								// Zero and negative values have no logarithm, so the point is
								// flagged unplottable and its value is left as it is.
								point.SetUnplottable(true);
							}
						}
					}
				}
			}
			if (valueAxis.IsLogarithmic)
			{
				for (int i = 0; i < seriesCollection.Count; i++)
				{
					for (int j = 0; j < seriesCollection[i].Points.Count; j++)
					{
						DataPoint2 point = seriesCollection.GetSeries(i).GetPoints().GetPoint(j);
						if (point != null)
						{
							if (point.YValue > 0.0)
							{
								point.SetOriginalY(point.YValue);
								point.YValue = Math.Log(point.YValue, (double)logBase);
							}
							else
							{
								point.SetUnplottable(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Fits the value of the series at displayOrder into a stack bounded by minValue and
		/// maxValue. Zero and positive values stack on earlier positives, negatives on earlier
		/// negatives, and missing points are skipped. valTotal returns the stack edge after this
		/// point; false means the point has no visible segment and pointVal is 0.
		/// </summary>
		internal static bool ClampStackedValue(ref double pointVal, out double valTotal, IList displaySeries, int displayOrder, int pointIndex, double maxValue, double minValue)
		{
			valTotal = 0.0;
			if (pointVal >= 0.0)
			{
				// A positive value with max ≤ 0, or zero with max < 0, lies wholly outside the
				// axis.
				if (pointVal > 0.0 && maxValue <= 0.0 || (pointVal == 0.0 && maxValue < 0.0))
				{
					pointVal = 0.0;
					valTotal = 0.0;
					return false;
				}
				for (int i = 0; i < displayOrder; i++)
				{
					DataPoint2 point = ((ChartSeries)displaySeries[i]).GetPoints().GetPoint(pointIndex);
					if (point != null)
					{
						double yValue = point.YValue;
						if (yValue >= 0.0)
						{
							// Example with max 100: earlier values 60 and 50 reach 110 at the
							// second one, so valTotal becomes 100, pointVal becomes 0 and the
							// result is false.
							if (!(valTotal + yValue <= maxValue))
							{
								valTotal = maxValue;
								pointVal = 0.0;
								return false;
							}
							valTotal += yValue;
						}
					}
				}
				if (pointVal + valTotal <= maxValue)
				{
					valTotal += pointVal;
				}
				else
				{
					// Example with max 100: earlier values 30 and 50 give a total of 80, and
					// pointVal 40 would reach 120, so pointVal becomes 20 and valTotal becomes
					// 100.
					pointVal = maxValue - valTotal;
					valTotal = maxValue;
				}
			}
			else
			{
				// Mirrors the positive branch with minValue as the bound the stack grows down
				// toward.
				if ((pointVal < 0.0 && minValue >= 0.0) || (pointVal == 0.0 && minValue > 0.0))
				{
					pointVal = 0.0;
					valTotal = 0.0;
					return false;
				}
				for (int j = 0; j < displayOrder; j++)
				{
					DataPoint2 point = ((ChartSeries)displaySeries[j]).GetPoints().GetPoint(pointIndex);
					if (point != null)
					{
						double yValue = point.YValue;
						if (yValue < 0.0)
						{
							if (!(valTotal + yValue >= minValue))
							{
								valTotal = minValue;
								pointVal = 0.0;
								return false;
							}
							valTotal += yValue;
						}
					}
				}
				if (pointVal + valTotal >= minValue)
				{
					valTotal += pointVal;
				}
				else
				{
					pointVal = minValue - valTotal;
					valTotal = minValue;
				}
			}
			return true;
		}

		/// <summary>
		/// Adds the absolute Y values at pointIndex across the series and skips missing points; Y
		/// values 10 and -5 plus a missing point give 15.
		/// </summary>
		internal static double SumAbsoluteValues(IList seriesList, int pointIndex)
		{
			double total = 0.0;
			for (int i = 0; i < seriesList.Count; i++)
			{
				DataPoint2 point = ((ChartSeries)seriesList[i]).GetPoints().GetPoint(pointIndex);
				if (point != null)
				{
					double yValue = point.YValue;
					total += Math.Abs(yValue);
				}
			}
			return total;
		}

		internal static bool ClampStackedValuePercent(ref double pointVal, out double valTotal, IList displaySeries, int displayOrder, int pointIndex, ChartAxis valueAxis, double valTotalAll)
		{
			// The axis bounds are percentages of valTotalAll: MaxValue 80 with a total of 250
			// gives a bound of 200, and the plain stacking clamp is then applied.
			double maxValue = valueAxis.MaxValue * valTotalAll / 100.0;
			double minValue = valueAxis.MinValue * valTotalAll / 100.0;
			return ClampStackedValue(ref pointVal, out valTotal, displaySeries, displayOrder, pointIndex, maxValue, minValue);
		}

		/// <summary>
		/// Starts at 250 and drops 100 for each full reference width (480) or height (288) by which
		/// the chart is larger, with a floor of 100. Width 720 gives 250 - 240/480*100 = 200, and a
		/// chart at or below the reference size keeps 250.
		/// </summary>
		internal static float ComputeFontSize(Chart2 chart, bool byWidth)
		{
			System.Drawing.SizeF referenceSize = new System.Drawing.SizeF(480f, 288f);
			float baseSize = 250f;
			float size = baseSize;
			if (byWidth)
			{
				if (chart.Width > referenceSize.Width)
				{
					size -= (chart.Width - referenceSize.Width) / referenceSize.Width * 100f;
				}
			}
			else if (chart.Height > referenceSize.Height)
			{
				size -= (chart.Height - referenceSize.Height) / referenceSize.Height * 100f;
			}
			if (size < 100f)
			{
				size = 100f;
			}
			return size;
		}
	}
}
