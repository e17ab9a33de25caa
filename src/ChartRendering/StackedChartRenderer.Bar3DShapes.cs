/*
 * Projects bars of a 3D chart onto the 2D plot area and lays out their data labels, using the
 * chart's Rotation (split into 45-degree octants and folded into a 0–45 angle) and Elevation.
 * LayoutSeriesBars walks the series and categories in an order chosen by rotation and computes
 * each bar's height from the value axis. It gets two projected endpoints per bar from
 * GetBarEndpoints, then draws each series' segments and places its labels before moving on to the
 * next series. GetRotatedPoint is the shared projection behind GetBarEndpoints, BuildBarFaces and
 * both label-anchor methods: callers pass a doubled distance from the plot's horizontal center
 * plus a doubled depth offset, and pick a corner by the side the point lies on. DrawBarShape
 * derives taper ratios from stack totals, and BuildShapeGeometry chooses box faces or ring
 * segments by bar shape.
 */
namespace ChartRendering
{
	using App.DrawingSurfaces;
	using App.Rendering;
	using ChartRendering.Model;
	using ChartRendering.Helpers;
	using System;
	using System.Collections;
	using System.Drawing;

	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// baseY is the screen y of the value baseline and baseValue the scaled value there.
		/// Rotations in [0,90) or [180,270) go through the first loop and rotations in [90,180) or
		/// [270,360) through the second; any other rotation draws nothing. Each series is fully
		/// drawn and labelled before the next starts, so the series order chosen below is the
		/// drawing order.
		/// </summary>
		private static void LayoutSeriesBars(IGraphicsContext graphics, Chart2 chart, float baseY, double baseValue)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			// Both chart settings are percentages: DepthPercent 100 and GapDepth 150 give
			// depthRatio 1 and gapRatio 1.5.
			float depthRatio = (float)chart.DepthPercent / 100f;
			float gapRatio = (float)chart.GapDepth / 100f;
			ArrayList labelEntries = new ArrayList();
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			int minCategory = (int)categoryAxis.MinValue;
			int maxCategory = (int)categoryAxis.MaxValue;
			int categoryCount = 0;
			// With betweenCategories set, the slot count gains one and each bar is shifted to the
			// middle of its slot at the barX step.
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			bool centerInCategory = betweenCategories;
			if (betweenCategories)
			{
				categoryCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxCategory, minCategory, chart.IsDate1904()) + 1;
			}
			else
			{
				categoryCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxCategory, minCategory, chart.IsDate1904());
				// A zero count is raised to 1 so the width division below never divides by zero.
				if (categoryCount == 0)
				{
					categoryCount = 1;
				}
			}
			float categoryWidth = chart.GetPlotBox().Width / (float)categoryCount;
			// Example: plot width 400 over 4 slots gives categoryWidth 100; with depthRatio 1 and
			// gapRatio 1.5, barDepth is 100 * 1 / 2.5 = 40.
			float barDepth = categoryWidth * depthRatio / (1f + gapRatio);
			ArrayList barEntries = new ArrayList();
			IList seriesList = seriesCollection.GetList();
			// Each category entry is later read with int.Parse on its string form, so every entry
			// must print as an integer or a FormatException is thrown.
			ArrayList categoryValues = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int categoryTotal = categoryValues.Count;
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// Series run from last to first. Rotations in [180,270) turn this back to
					// first-to-last, and a reversed series axis flips the order again. Example
					// with 3 series at rotation 30 and no reversal: indices 2, 1, 0.
					int seriesIndex = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesIndex = seriesList.Count - 1 - seriesIndex;
					}
					if (seriesAxis.IsPlotOrderReversed)
					{
						seriesIndex = seriesList.Count - 1 - seriesIndex;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesIndex];
					int seriesNumber = series.Index;
					DataPointCollection points = series.GetPoints();
					for (int j = 0; j < categoryTotal; j++)
					{
						int categoryIndex = j;
						// In [180,270), categories are walked from last to first so the drawing
						// order matches the turned view.
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							categoryIndex = categoryTotal - 1 - categoryIndex;
						}
						int categoryValue = int.Parse(categoryValues[categoryIndex].ToString());
						// The category value is snapped to the start of its base unit. The count
						// of units from the axis minimum then picks the slot, and barX is the plot
						// X plus slot * categoryWidth.
						categoryValue = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, categoryValue, chart.IsDate1904());
						int categoryOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.IsDate1904());
						float offsetX = (float)((double)categoryWidth * (double)categoryOffset);
						float barX = chart.GetPlotBox().X + offsetX;
						if (centerInCategory)
						{
							barX += categoryWidth / 2f;
						}
						int pointIndex = categoryIndex;
						// A reversed category axis mirrors which point is read, while the slot
						// still comes from categoryValues[categoryIndex]. Example: with 5
						// categories, slot 0 shows point 4.
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryTotal - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						// Points that are missing or excluded by IsBlank still add a null to the
						// bar list in this branch, so segment drawing sees a gap.
						if (point != null && !point.IsBlank())
						{
							double scaledValue = valueAxis.ToScale(point.YValue);
							// Example: baseValue 0, scaled value 50, axis 0..100 and plot height
							// 200 give barHeight -100, so baseY + barHeight lies 100 units toward
							// smaller y.
							float barHeight = (float)(baseValue - scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								barHeight = -barHeight;
							}
							// Entry layout is [point, PointF[2] endpoints]. The series index is
							// made 1-based because GetBarEndpoints compares it against half the
							// series count.
							object[] barEntry = new object[]
							{
								point,
								StackedChartRenderer.GetBarEndpoints(graphics, chart, baseY, barHeight, barX, barDepth, seriesNumber + 1, seriesList.Count)
							};
							barEntries.Add(barEntry);
							// For rotations in [90,270), the label sits on the second endpoint
							// instead of the first. In this loop that applies only to [180,270).
							int labelCorner = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								labelCorner = 1;
							}
							object[] labelEntry = new object[]
							{
								seriesNumber,
								pointIndex,
								((PointF[])barEntry[1])[labelCorner]
							};
							labelEntries.Add(labelEntry);
						}
						else
						{
							barEntries.Add(null);
						}
					}
					// The bar and label lists are cleared after each series, so every series is
					// drawn and labelled from its own entries only.
					StackedChartRenderer.DrawConnectedSegments(graphics, chart, barEntries);
					barEntries.Clear();
					StackedChartRenderer.PositionDataLabels(graphics, chart, labelEntries);
					labelEntries.Clear();
				}
				return;
			}
			if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				// Series run first to last here, and [270,360) reverses the order. Example with 3
				// series: rotation 100 gives 0, 1, 2 and rotation 300 gives 2, 1, 0. The rest of
				// the loop matches the first branch, with [270,360) also reversing the categories.
				for (int k = 0; k < seriesList.Count; k++)
				{
					int seriesIndex = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						seriesIndex = seriesList.Count - 1 - seriesIndex;
					}
					if (seriesAxis.IsPlotOrderReversed)
					{
						seriesIndex = seriesList.Count - 1 - seriesIndex;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesIndex];
					int seriesNumber = series.Index;
					DataPointCollection points = series.GetPoints();
					for (int l = 0; l < categoryTotal; l++)
					{
						int categoryIndex = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							categoryIndex = categoryTotal - 1 - categoryIndex;
						}
						int categoryValue = int.Parse(categoryValues[categoryIndex].ToString());
						categoryValue = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, categoryValue, chart.IsDate1904());
						int categoryOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.IsDate1904());
						float offsetX = (float)((double)categoryWidth * (double)categoryOffset);
						float barX = chart.GetPlotBox().X + offsetX;
						if (centerInCategory)
						{
							barX += categoryWidth / 2f;
						}
						int pointIndex = categoryIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryTotal - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank())
						{
							double scaledValue = valueAxis.ToScale(point.YValue);
							float barHeight = (float)(baseValue - scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								barHeight = -barHeight;
							}
							object[] barEntry = new object[]
							{
								point,
								StackedChartRenderer.GetBarEndpoints(graphics, chart, baseY, barHeight, barX, barDepth, seriesNumber + 1, seriesList.Count)
							};
							barEntries.Add(barEntry);
							int labelCorner = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								labelCorner = 1;
							}
							object[] labelEntry = new object[]
							{
								seriesNumber,
								pointIndex,
								((PointF[])barEntry[1])[labelCorner]
							};
							labelEntries.Add(labelEntry);
						}
						else
						{
							barEntries.Add(null);
						}
					}
					StackedChartRenderer.DrawConnectedSegments(graphics, chart, barEntries);
					barEntries.Clear();
					StackedChartRenderer.PositionDataLabels(graphics, chart, labelEntries);
					labelEntries.Clear();
				}
			}
		}

		/// <summary>
		/// Keeps entries sorted by a rounded depth taken from elements 2 and 3, which must be boxed
		/// floats or the casts throw. With Elevation &gt;= 0 the list is in descending depth: the
		/// entry goes before the first entry of smaller depth, or is appended if there is none.
		/// Example: depths [30, 20] plus 25 gives [30, 25, 20]. With negative elevation the list is
		/// ascending. On a depth tie, the sign of value and the axis reversal decide whether the
		/// entry goes just before or just after the first equal entry.
		/// </summary>
		private static void InsertOrdered(double value, object[] entry, ArrayList entries, ChartAxis axis)
		{
			Chart2 chart = axis.Chart;
			// Adding 0.5 and then truncating rounds a non-negative sum to the nearest integer:
			// 12.4 + 0.3 gives 13.
			int depth = (int)((float)entry[2] + (float)entry[3] + 0.5);
			if (entries.Count == 0)
			{
				entries.Add(entry);
				return;
			}
			for (int i = 0; i < entries.Count; i++)
			{
				object[] current = (object[])entries[i];
				int currentDepth = (int)((float)current[2] + (float)current[3] + 0.5);
				if (chart.Elevation >= 0)
				{
					if (depth >= currentDepth)
					{
						if (depth != currentDepth)
						{
							entries.Insert(i, entry);
							break;
						}
						if (axis.IsPlotOrderReversed)
						{
							if (value > 0.0)
							{
								entries.Insert(i, entry);
								break;
							}
							entries.Insert(i + 1, entry);
							break;
						}
						else
						{
							if (value < 0.0)
							{
								entries.Insert(i, entry);
								break;
							}
							entries.Insert(i + 1, entry);
							break;
						}
					}
					else if (i == entries.Count - 1)
					{
						entries.Add(entry);
						break;
					}
				}
				else if (depth <= currentDepth)
				{
					if (depth != currentDepth)
					{
						entries.Insert(i, entry);
						break;
					}
					if (!axis.IsPlotOrderReversed)
					{
						if (value > 0.0)
						{
							entries.Insert(i, entry);
							break;
						}
						entries.Insert(i + 1, entry);
						break;
					}
					else
					{
						if (value < 0.0)
						{
							entries.Insert(i, entry);
							break;
						}
						entries.Insert(i + 1, entry);
						break;
					}
				}
				else if (i == entries.Count - 1)
				{
					entries.Add(entry);
					break;
				}
			}
		}

		/// <summary>
		/// Picks a point along the bar width by octant: the right edge in octants 1–2, the left
		/// edge in 5–6, and the middle otherwise. Octants 1, 2, 5 and 6 also halve the height. With
		/// zero depth, GetRotatedPoint centres a span of 2 * |x - centerX| on the plot centre, so
		/// corner 0 (left side) or corner 1 (right side) lands back on x, at y + height.
		/// </summary>
		private static PointF GetLabelAnchor(Chart2 chart, float x, float width, float y, float height)
		{
			int octant = chart.Rotation / 45;
			float offset = 0f;
			switch (octant)
			{
			case 1:
				offset = width;
				height /= 2f;
				break;
			case 2:
				offset = width;
				height /= 2f;
				break;
			case 3:
				offset = width / 2f;
				break;
			case 4:
				offset = width / 2f;
				break;
			case 5:
				offset = 0f;
				height /= 2f;
				break;
			case 6:
				offset = 0f;
				height /= 2f;
				break;
			case 7:
				offset = width / 2f;
				break;
			case 0:
			case 8:
				offset = width / 2f;
				break;
			}
			float centerX = chart.GetPlotBox().GetCenterX();
			x += offset;
			if (x <= centerX)
			{
				float distance = 2f * (centerX - x);
				return StackedChartRenderer.GetRotatedPoint(chart, y + height, distance, 0f, 0);
			}
			float farDistance = 2f * (x - centerX);
			return StackedChartRenderer.GetRotatedPoint(chart, y + height, farDistance, 0f, 1);
		}

		/// <summary>
		/// Works like GetLabelAnchor but anchors at y + height / 2 and keeps the depth, except in
		/// octants 1, 2, 5 and 6 where depth is zeroed. Octants 3 and 4 take corners 3 and 2
		/// instead of 0 and 1.
		/// </summary>
		internal static PointF GetAlignedLabelAnchor(Chart2 chart, float x, float width, float depth, float y, float height)
		{
			int octant = chart.Rotation / 45;
			float offset = 0f;
			int cornerMode = 0;
			switch (octant)
			{
			case 1:
				offset = width;
				depth = 0f;
				break;
			case 2:
				offset = width;
				depth = 0f;
				break;
			case 3:
				offset = width / 2f;
				cornerMode = 1;
				break;
			case 4:
				offset = width / 2f;
				cornerMode = 2;
				break;
			case 5:
				offset = 0f;
				depth = 0f;
				break;
			case 6:
				offset = 0f;
				depth = 0f;
				break;
			case 7:
				offset = width / 2f;
				break;
			case 0:
			case 8:
				offset = width / 2f;
				break;
			}
			float centerX = chart.GetPlotBox().GetCenterX();
			x += offset;
			if (x <= centerX)
			{
				float distance = 2f * (centerX - x);
				int corner;
				if (cornerMode == 0)
				{
					corner = 0;
				}
				else
				{
					corner = 3;
				}
				return StackedChartRenderer.GetRotatedPoint(chart, y + height / 2f, distance, depth, corner);
			}
			float farDistance = 2f * (x - centerX);
			int farCorner;
			if (cornerMode == 0)
			{
				farCorner = 1;
			}
			else
			{
				farCorner = 2;
			}
			return StackedChartRenderer.GetRotatedPoint(chart, y + height / 2f, farDistance, depth, farCorner);
		}

		/// <summary>
		/// Each entry is [seriesIndex, pointIndex, anchor]; LayoutSeriesBars adds entries only for
		/// non-null points, which the point lookup relies on. The label is centred on the anchor:
		/// position rounded away from zero, size rounded up. Example: anchor (100, 50) and size
		/// 30x12 give Rectangle(85, 44, 30, 12). layoutBounds must be set before ApplyOffset,
		/// because drawBounds is read only after that call.
		/// </summary>
		internal static void PositionDataLabels(IGraphicsContext graphics, Chart2 chart, ArrayList labelEntries)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			for (int i = 0; i < labelEntries.Count; i++)
			{
				object[] entry = (object[])labelEntries[i];
				int seriesIndex = (int)entry[0];
				int pointIndex = (int)entry[1];
				PointF anchor = (PointF)entry[2];
				DataLabel label = seriesCollection.GetSeries(seriesIndex).GetPoints().GetPoint(pointIndex).GetDataLabel();
				SizeF labelSize = DataLabelLayout.MeasureLabel(graphics, chart.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, (int)chart.GetPlotBox().Width);
				float x = anchor.X - labelSize.Width / 2f;
				float y = anchor.Y - labelSize.Height / 2f;
				label.GetFrame().layoutBounds = new Rectangle(MathHelper.RoundAwayFromZero(x), MathHelper.RoundAwayFromZero(y), MathHelper.CeilingToInt(labelSize.Width), MathHelper.CeilingToInt(labelSize.Height));
				label.GetFrame().ApplyOffset();
				DataLabelLayout.DrawWholePixelLabel(graphics, chart.GetCategoryAxis(), seriesCollection, seriesIndex, pointIndex, label.GetFrame().drawBounds);
			}
		}

		/// <summary>
		/// Computes the bottom and top ratios passed to the cap or circle builders. previousRatio
		/// is carried by reference across successive calls, so a zero-valued point reuses the last
		/// ratio for both ends and stays flat. Rectangle2 keeps both ratios at 1 and leaves
		/// previousRatio untouched.
		/// </summary>
		private static void DrawBarShape(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float baseY, float barHeight, float left, float width, float depth, double stackedValue, ref double previousRatio)
		{
			ChartSeries series = point.GetCollection().GetSeries();
			double bottomRatio = 1.0;
			double topRatio = 1.0;
			switch (series.BarShape)
			{
			case BarShape.Rectangle2:
				StackedChartRenderer.AddCapSurfacePoints(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			case BarShape.Stacked:
			{
				// For a stacked series, the ratios come from the stack totals at this point's
				// index. Positive values use the positive total and negative values the negative
				// total. A zero total gives 1.0 instead of dividing by zero.
				if (series.IsStacked() || series.IsPercentStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						// Example: positiveTotal 10, stackedValue 6, YValue 4 give bottomRatio (10
						// - 6) / 10 = 0.4 and topRatio (10 - 2) / 10 = 0.8.
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					// A non-stacked series gets bottom 0 and top 1.
					bottomRatio = 0.0;
				}
				previousRatio = bottomRatio;
				StackedChartRenderer.AddCapSurfacePoints(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			}
			// For this shape, a plain stacked series is scaled by GetMaxStackedTotals instead of
			// the per-index totals. A non-stacked series takes its bottom ratio from
			// GetYValueRatio, with top 1.
			case BarShape.StackedPercent:
			{
				if (series.IsStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetMaxStackedTotals(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else if (series.IsPercentStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					bottomRatio = (double)((float)StackedChartRenderer.GetYValueRatio(point));
					topRatio = 1.0;
				}
				previousRatio = bottomRatio;
				StackedChartRenderer.AddCapSurfacePoints(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			}
			// Pyramid2 passes 1 for both ratios and resets previousRatio to 1.
			case BarShape.Pyramid2:
				previousRatio = bottomRatio;
				StackedChartRenderer.BuildCircleOutline(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			// Same ratio rules as Stacked, but the result feeds BuildCircleOutline.
			case BarShape.Cone2:
			{
				if (series.IsStacked() || series.IsPercentStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					bottomRatio = 0.0;
				}
				previousRatio = bottomRatio;
				StackedChartRenderer.BuildCircleOutline(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			}
			// Same ratio rules as StackedPercent, but the result feeds BuildCircleOutline.
			case BarShape.ConePercent:
			{
				if (series.IsStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetMaxStackedTotals(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else if (series.IsPercentStacked())
				{
					double positiveTotal;
					double negativeTotal;
					StackedChartRenderer.GetStackedTotalsAtIndex(series.NSeries, point.Index, out positiveTotal, out negativeTotal);
					if (point.YValue == 0.0)
					{
						bottomRatio = previousRatio;
						topRatio = previousRatio;
					}
					else if (point.YValue > 0.0)
					{
						bottomRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackedValue) / positiveTotal));
						topRatio = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackedValue - point.YValue)) / positiveTotal));
					}
					else
					{
						bottomRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackedValue) / negativeTotal));
						topRatio = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackedValue - point.YValue)) / negativeTotal));
					}
				}
				else
				{
					bottomRatio = (double)((float)StackedChartRenderer.GetYValueRatio(point));
					topRatio = 1.0;
				}
				previousRatio = bottomRatio;
				StackedChartRenderer.BuildCircleOutline(graphics, point, chart, baseY, barHeight, left, width, depth, (float)bottomRatio, (float)topRatio);
				break;
			}
			}
		}

		/// <summary>
		/// Builds a parallelogram centred at the plot's horizontal centre and the given y, then
		/// returns corners[corner], so corner must be 0 to 3. Octants 0, 3, 4, 7 and 8 lay width
		/// across the screen with foreshortened depth; the others swap the two. Example: rotation
		/// 20, elevation 15, width 100, depth 40, centre (200, 150) give depth shifts 13.68 and
		/// 10.35, and corners (143.2, 155.2), (243.2, 155.2), (256.8, 144.8), (156.8, 144.8).
		/// </summary>
		internal static PointF GetRotatedPoint(Chart2 chart, float y, float width, float depth, int corner)
		{
			PointF center = new PointF(chart.GetPlotBox().X + chart.GetPlotBox().Width / 2f, y);
			// Folds the rotation into 0–45: rotation 70 gives 20, and rotation 120 gives 30.
			int angle = chart.Rotation % 90;
			if (angle >= 45)
			{
				angle = 90 - angle;
			}
			int octant = chart.Rotation / 45;
			float faceWidth;
			float faceDepth;
			switch (octant)
			{
			case 0:
			case 3:
			case 4:
			case 7:
			case 8:
				faceWidth = width;
				faceDepth = depth;
				break;
			default:
				faceWidth = depth;
				faceDepth = width;
				break;
			}
			float depthShiftX = faceDepth * (float)Math.Sin((double)angle * Math.PI / 180.0);
			float depthShiftY = faceDepth * (float)Math.Sin((double)chart.Elevation * Math.PI / 180.0);
			PointF[] corners = new PointF[4];
			switch (octant)
			{
			case 1:
				corners[0].X = center.X - (faceWidth + depthShiftX) / 2f;
				corners[1].X = corners[0].X + depthShiftX;
				corners[2].X = corners[1].X + faceWidth;
				corners[3].X = corners[0].X + faceWidth;
				corners[0].Y = center.Y - depthShiftY / 2f;
				corners[1].Y = corners[0].Y + depthShiftY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 2:
				corners[1].X = center.X - (faceWidth + depthShiftX) / 2f;
				corners[0].X = corners[1].X + depthShiftX;
				corners[2].X = corners[1].X + faceWidth;
				corners[3].X = corners[0].X + faceWidth;
				corners[0].Y = center.Y - depthShiftY / 2f;
				corners[1].Y = corners[0].Y + depthShiftY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 3:
				corners[1].X = center.X - (faceWidth + depthShiftX) / 2f;
				corners[0].X = corners[1].X + faceWidth;
				corners[2].X = corners[1].X + depthShiftX;
				corners[3].X = corners[2].X + faceWidth;
				corners[0].Y = center.Y - depthShiftY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + depthShiftY;
				corners[3].Y = corners[2].Y;
				break;
			case 4:
				corners[0].X = center.X + (faceWidth + depthShiftX) / 2f;
				corners[1].X = corners[0].X - faceWidth;
				corners[2].X = corners[1].X - depthShiftX;
				corners[3].X = corners[2].X + faceWidth;
				corners[0].Y = center.Y - depthShiftY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + depthShiftY;
				corners[3].Y = corners[2].Y;
				break;
			case 5:
				corners[0].X = center.X + (faceWidth + depthShiftX) / 2f;
				corners[1].X = corners[0].X - depthShiftX;
				corners[2].X = corners[1].X - faceWidth;
				corners[3].X = corners[0].X - faceWidth;
				corners[0].Y = center.Y + depthShiftY / 2f;
				corners[1].Y = corners[0].Y - depthShiftY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 6:
				corners[1].X = center.X + (faceWidth + depthShiftX) / 2f;
				corners[0].X = corners[1].X - depthShiftX;
				corners[2].X = corners[1].X - faceWidth;
				corners[3].X = corners[0].X - faceWidth;
				corners[0].Y = center.Y + depthShiftY / 2f;
				corners[1].Y = corners[0].Y - depthShiftY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 7:
				corners[1].X = center.X + (faceWidth + depthShiftX) / 2f;
				corners[0].X = corners[1].X - faceWidth;
				corners[2].X = corners[1].X - depthShiftX;
				corners[3].X = corners[2].X - faceWidth;
				corners[0].Y = center.Y + depthShiftY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - depthShiftY;
				corners[3].Y = corners[2].Y;
				break;
			case 0:
			case 8:
				corners[0].X = center.X - (faceWidth + depthShiftX) / 2f;
				corners[1].X = corners[0].X + faceWidth;
				corners[2].X = corners[1].X + depthShiftX;
				corners[3].X = corners[0].X + depthShiftX;
				corners[0].Y = center.Y + depthShiftY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - depthShiftY;
				corners[3].Y = corners[2].Y;
				break;
			}
			return corners[corner];
		}

		/// <summary>
		/// Returns the two projected ends of a bar's depth span at height baseY + barHeight.
		/// seriesNumber is 1-based, and a reversed series axis mirrors it and always sends it to
		/// the second branch. Example: 4 series, plot depth 200, gap 0, barDepth 40: slotDepth is
		/// 50; series 1 gives depth offsets 180 and 100 (corner 0 or 1), series 3 gives 20 and 100
		/// (corner 3 or 2). Offsets are doubled because GetRotatedPoint halves spans around the
		/// centre.
		/// </summary>
		internal static PointF[] GetBarEndpoints(IGraphicsContext graphics, Chart2 chart, float baseY, float barHeight, float barX, float barDepth, int seriesNumber, int seriesCount)
		{
			float gap = barDepth * (float)chart.GapDepth / 100f;
			PointF[] endpoints = new PointF[2];
			float centerX = chart.GetPlotBox().GetCenterX();
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			float slotDepth = (float)(chart.GetPlotBox().Depth / seriesCount);
			float halfCount = (float)seriesCount / 2f;
			if (seriesAxis.IsPlotOrderReversed)
			{
				seriesNumber = seriesCount + 1 - seriesNumber;
			}
			if ((float)seriesNumber <= halfCount && !seriesAxis.IsPlotOrderReversed)
			{
				float depthOffset = ((halfCount - (float)seriesNumber) * slotDepth + gap / 2f + barDepth) * 2f;
				if (barX <= centerX)
				{
					float distance = 2f * (centerX - barX);
					endpoints[0] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 0);
					depthOffset -= barDepth * 2f;
					endpoints[1] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 0);
				}
				else
				{
					float distance = 2f * (barX - centerX);
					endpoints[0] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 1);
					depthOffset -= barDepth * 2f;
					endpoints[1] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 1);
				}
			}
			else
			{
				float depthOffset = (((float)seriesNumber - halfCount) * slotDepth - gap / 2f - barDepth) * 2f;
				if (barX <= centerX)
				{
					float distance = 2f * (centerX - barX);
					endpoints[0] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 3);
					depthOffset += barDepth * 2f;
					endpoints[1] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 3);
				}
				else
				{
					float distance = 2f * (barX - centerX);
					endpoints[0] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 2);
					depthOffset += barDepth * 2f;
					endpoints[1] = StackedChartRenderer.GetRotatedPoint(chart, baseY + barHeight, distance, depthOffset, 2);
				}
			}
			return endpoints;
		}

		/// <summary>
		/// Rectangle2 and Stacked build box faces with a top scale of 1 or 0. Pyramid2 and Cone2
		/// build ring segments with the same two scales. StackedPercent and unlisted shapes build
		/// nothing here.
		/// </summary>
		private static void BuildShapeGeometry(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float baseY, float barHeight, float left, float width, float depth, int seriesNumber, int seriesCount)
		{
			switch (point.GetCollection().GetSeries().BarShape)
			{
			case BarShape.Rectangle2:
				StackedChartRenderer.BuildBarFaces(graphics, point, chart, baseY, barHeight, left, width, depth, seriesNumber, seriesCount, 1f);
				break;
			case BarShape.Stacked:
				StackedChartRenderer.BuildBarFaces(graphics, point, chart, baseY, barHeight, left, width, depth, seriesNumber, seriesCount, 0f);
				break;
			case BarShape.StackedPercent:
				break;
			case BarShape.Pyramid2:
				StackedChartRenderer.BuildRingSegments(graphics, point, chart, baseY, barHeight, left, width, depth, seriesNumber, seriesCount, 1f);
				break;
			case BarShape.Cone2:
				StackedChartRenderer.BuildRingSegments(graphics, point, chart, baseY, barHeight, left, width, depth, seriesNumber, seriesCount, 0f);
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Fills eight corners: 0–3 on the base and 4–7 on the top. Each top corner is projected at
		/// baseY and then moved by barHeight. topScale narrows the top around the middle of the
		/// width: with width 40 and topScale 0, both top x positions sit at left + 20. The depth
		/// offset uses the same formula as GetBarEndpoints, negated for the front half.
		/// </summary>
		private static void BuildBarFaces(IGraphicsContext graphics, DataPoint2 point, Chart2 chart, float baseY, float barHeight, float left, float width, float depth, int seriesNumber, int seriesCount, float topScale)
		{
			float gap = depth * (float)chart.GapDepth / 100f;
			PointF[] corners = new PointF[8];
			float centerX = chart.GetPlotBox().GetCenterX();
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			float bottomLeft = left;
			float topLeft = left + width * (1f - topScale) / 2f;
			float slotDepth = (float)(chart.GetPlotBox().Depth / seriesCount);
			float halfCount = (float)seriesCount / 2f;
			if (seriesAxis.IsPlotOrderReversed)
			{
				seriesNumber = seriesCount + 1 - seriesNumber;
			}
			bool frontHalf = false;
			if ((float)seriesNumber <= halfCount && !seriesAxis.IsPlotOrderReversed)
			{
				frontHalf = true;
			}
			float depthOffset = (((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
			int nearCorner;
			int farCorner;
			if (frontHalf)
			{
				depthOffset = -depthOffset;
				nearCorner = 0;
				farCorner = 1;
			}
			else
			{
				nearCorner = 3;
				farCorner = 2;
			}
			// The loop runs once for the left edge and once for the right. backOffset 3 and then 1
			// makes the first pass write corners 0 and 3 and the second write 1 and 2, so the base
			// is ordered near-left, near-right, far-right, far-left.
			int backOffset = 3;
			for (int i = 0; i < 2; i++)
			{
				if (bottomLeft <= centerX)
				{
					float distance = 2f * (centerX - bottomLeft);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, depthOffset, nearCorner);
					if (frontHalf)
					{
						depthOffset -= depth * 2f;
					}
					else
					{
						depthOffset += depth * 2f;
					}
					corners[i + backOffset] = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, depthOffset, nearCorner);
				}
				else
				{
					float distance = 2f * (bottomLeft - centerX);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, depthOffset, farCorner);
					if (frontHalf)
					{
						depthOffset -= depth * 2f;
					}
					else
					{
						depthOffset += depth * 2f;
					}
					corners[i + backOffset] = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, depthOffset, farCorner);
				}
				// The offset is recomputed here because the base step above moved it to the far
				// side.
				depthOffset = (((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
				if (frontHalf)
				{
					depthOffset = -depthOffset;
				}
				if (topLeft <= centerX)
				{
					float distance = 2f * (centerX - topLeft);
					PointF topPoint = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, StackedChartRenderer.ApplyGapOffset(depthOffset, frontHalf, depth, topScale), nearCorner);
					corners[i + 4].X = topPoint.X;
					corners[i + 4].Y = topPoint.Y + barHeight;
					// The top's far depth is advanced only at full scale. Otherwise both top
					// points share one depth, which ApplyGapOffset then adjusts.
					if (topScale == 1f)
					{
						if (frontHalf)
						{
							depthOffset -= depth * 2f;
						}
						else
						{
							depthOffset += depth * 2f;
						}
					}
					topPoint = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, StackedChartRenderer.ApplyGapOffset(depthOffset, frontHalf, depth, topScale), nearCorner);
					corners[i + backOffset + 4].X = topPoint.X;
					corners[i + backOffset + 4].Y = topPoint.Y + barHeight;
				}
				else
				{
					float distance = 2f * (topLeft - centerX);
					PointF topPoint = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, StackedChartRenderer.ApplyGapOffset(depthOffset, frontHalf, depth, topScale), farCorner);
					corners[i + 4].X = topPoint.X;
					corners[i + 4].Y = topPoint.Y + barHeight;
					if (topScale == 1f)
					{
						if (frontHalf)
						{
							depthOffset -= depth * 2f;
						}
						else
						{
							depthOffset += depth * 2f;
						}
					}
					topPoint = StackedChartRenderer.GetRotatedPoint(chart, baseY, distance, StackedChartRenderer.ApplyGapOffset(depthOffset, frontHalf, depth, topScale), farCorner);
					corners[i + backOffset + 4].X = topPoint.X;
					corners[i + backOffset + 4].Y = topPoint.Y + barHeight;
				}
				backOffset = 1;
				bottomLeft += width;
				topLeft += width * topScale;
				// The offset is reset again so the right edge starts from the near depth, as the
				// left edge did.
				depthOffset = (((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
				if (frontHalf)
				{
					depthOffset = -depthOffset;
				}
			}
			// Base corners go to OutlinePoints and top corners to arrayList_1 before the faces are
			// drawn.
			point.OutlinePoints.Add(new PointF(corners[0].X, corners[0].Y));
			point.OutlinePoints.Add(new PointF(corners[1].X, corners[1].Y));
			point.OutlinePoints.Add(new PointF(corners[2].X, corners[2].Y));
			point.OutlinePoints.Add(new PointF(corners[3].X, corners[3].Y));
			point.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
			point.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
			point.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
			point.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
			// Both point lists are filled before DrawBoxFaces runs, and DrawBoxFaces receives the
			// same eight corners.
			StackedChartRenderer.DrawBoxFaces(graphics, chart, point, corners, barHeight);
		}
	}
}
