/*
 * Lays out and draws column-style series for stacked, percent-stacked, 3D column and 3D area
 * charts, each method walking the series from seriesCollection.method_16() and their data points
 * category by category. Values become pixels by dividing by the value axis range and multiplying
 * by the Height of chart.method_13(), and category positions come either from equal slots or, on
 * time-scale category axes, from unit offsets computed by AxisScaleHelper2. The 2D stacked methods
 * collect every bar of a category first, then pass them to ComputeBarShapeScale and place labels
 * with PositionDataLabels; the 3D methods hand each point straight to AddBarGeometry or
 * GetBarEdgePoints and label as they go. Chart.Rotation and the plot-order flags of the axes
 * decide the order in which series and categories are visited.
 */
using System;
using System.Collections;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using ns44;
using ChartRendering.Helpers;

namespace ChartRendering2
{
	internal partial struct BarChartLayout
	{
		/// <summary>
		/// Draws stacked columns on a time-scale category axis: each category sits at the unit
		/// offset of its parsed category value, and within it every series adds one segment after
		/// the earlier ones. baseLine is the pixel position of the stack origin and baseValue the
		/// value it stands for; stackMode 1 or 2 also shifts the first series' own value by
		/// baseValue.
		/// </summary>
		private static void DrawStackedColumns(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue, int stackMode, double baseValue)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			ArrayList labels = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// The slot count is smethod_30 of the axis max and min plus one, and the method_13()
			// width is split evenly over those slots.
			int unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxCategory, minCategory, chart.vmethod_0()) + 1;
			float width = chart.method_13().Width / (float)unitCount;
			float barWidth = chart.method_13().method_4(false, unitCount, 1);
			float barShift = chart.method_13().method_5();
			// gap is GapWidth percent of the bar width: barWidth 40 and GapWidth 150 give 60, and
			// half of it (30) is added before each bar at x.
			float gap = barWidth * (float)chart.GapWidth / 100f;
			ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = categories.Count;
			for (int i = 0; i < categoryCount; i++)
			{
				int index = i;
				// Rotation above 180 only changes the order in which categories are visited, last
				// to first; index still names the same category entry.
				if (chart.Rotation > 180)
				{
					index = categoryCount - 1 - i;
				}
				// The entry's text must parse as an integer or int.Parse throws FormatException;
				// smethod_33 converts it for the base unit and smethod_30 measures it from the
				// axis minimum, and that count times the slot width is the x offset.
				int categoryValue = int.Parse(categories[index].ToString());
				categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, chart.vmethod_0());
				int unitIndex = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
				float offset = width * (float)unitIndex;
				float x = chart.method_13().X + gap / 2f + offset;
				ArrayList bars = new ArrayList();
				IList seriesList = seriesCollection.method_16();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int depth = series.Index;
					DataPointCollection dataPoints = series.method_9();
					int pointIndex = index;
					// A reversed category axis mirrors the point index, so with 4 categories index
					// 0 reads point 3; that pointIndex goes to the stacking helper and into the
					// label entry.
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - index;
					}
					DataPoint dataPoint = dataPoints.method_1(pointIndex);
					int seriesIndex = j;
					// Null points and points for which imethod_0 returns true get neither a bar
					// nor a label.
					if (dataPoint != null && !dataPoint.imethod_0())
					{
						double yValue = dataPoint.YValue;
						double stackedValue;
						// smethod_5 may adjust yValue and supplies the cumulative stacked value
						// for this series at the point; when it returns false the point is skipped
						// entirely.
						if (PathHelper.smethod_5(ref yValue, out stackedValue, seriesList, seriesIndex, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
						{
							// Only the first series has baseValue removed from its own value in
							// stack modes 1 and 2, while stackedHeight below always subtracts
							// baseValue from the cumulative value.
							if (stackMode == 1 && j == 0)
							{
								yValue -= baseValue;
							}
							else if (stackMode == 2 && j == 0)
							{
								yValue -= baseValue;
							}
							// Example with axis range 100, Height 200, baseValue 0, yValue 20 and
							// stackedValue 50: height is 40 and stackedHeight 100, so this segment
							// starts 60 pixels from baseLine, the space taken by the segments
							// stacked before it.
							float height = (float)yValue / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							float stackedHeight = (float)(stackedValue - baseValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							float top;
							if (valueAxis.IsPlotOrderReversed)
							{
								top = baseLine + (stackedHeight - height);
							}
							else
							{
								// In normal order the segment starts stackedHeight - height pixels
								// above baseLine (smaller y) and height is negated so top + height
								// goes further up: with the numbers above, top is baseLine - 60
								// and bottom baseLine - 100. A reversed value axis grows downward
								// and keeps height positive.
								top = baseLine - (stackedHeight - height);
								height = -height;
							}
							float bottom = top + height;
							// Both ends are clamped into the band from method_13().Y - Height to
							// method_13().Y and height is recomputed from the clamped ends, so a
							// segment partly outside shrinks and one wholly outside collapses to
							// zero height on the edge.
							if (top > chart.method_13().Y)
							{
								top = chart.method_13().Y;
							}
							if (top < chart.method_13().Y - chart.method_13().Height)
							{
								top = chart.method_13().Y - chart.method_13().Height;
							}
							if (bottom > chart.method_13().Y)
							{
								bottom = chart.method_13().Y;
							}
							if (bottom < chart.method_13().Y - chart.method_13().Height)
							{
								bottom = chart.method_13().Y - chart.method_13().Height;
							}
							height = bottom - top;
							// Entry read back by the drawing loop below: point, then x, top and
							// height as boxed floats and stackedValue as a boxed double; the
							// unboxing casts there need exactly these types or they throw
							// InvalidCastException.
							object[] value = new object[]
							{
								dataPoint,
								x,
								top,
								height,
								stackedValue
							};
							// InsertLabelByPosition puts the entry into bars using yValue and the
							// value axis, and the resulting list order is the order in which
							// ComputeBarShapeScale receives the category's segments.
							BarChartLayout.InsertLabelByPosition(yValue, value, bars, valueAxis);
							// The label anchor is computed from the clamped top and height, not
							// from the unclamped values.
							PointF labelPoint = BarChartLayout.GetRotatedLabelPoint(chart, x, barWidth, barShift, top, height);
							// Label entry: series.Index, the point index and the anchor, in the
							// layout PositionDataLabels receives from these stacked methods.
							object[] value2 = new object[]
							{
								depth,
								pointIndex,
								labelPoint
							};
							labels.Add(value2);
						}
					}
				}
				// lineWidth starts at 1.0 for each category and is passed by reference through
				// every ComputeBarShapeScale call of that category, so a change made for one
				// segment carries into the later segments of the same category only.
				double lineWidth = 1.0;
				for (int k = 0; k < bars.Count; k++)
				{
					object[] bar = (object[])bars[k];
					DataPoint point = (DataPoint)bar[0];
					BarChartLayout.ComputeBarShapeScale(graphics, point, chart, (float)bar[1], barWidth, barShift, (float)bar[2], (float)bar[3], (double)bar[4], ref lineWidth);
				}
				// Segments are drawn only after all series of the category are collected; labels
				// follow the bars of the same category, and the list is emptied so each label is
				// positioned once.
				bars.Clear();
				BarChartLayout.PositionDataLabels(graphics, chart, labels);
				labels.Clear();
			}
			return;
		}

		/// <summary>
		/// Draws 100 percent stacked columns: each series' value at a point is shown as its share
		/// of the total PathHelper.smethod_6 gives for that point. The baseline is derived here
		/// from the value axis; time-scale category axes go to DrawPercentStackedColumnsByCategory
		/// with that baseline, otherwise categoryCount equal slots are used.
		/// </summary>
		internal static void DrawPercentStackedColumns(IGraphicsContext graphics, ChartModel chart, double crossValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			float baseLine = 0f;
			// The baseline sits |max/(max-min)| of the height from one edge of method_13(): with
			// max 100, min 0, Y 400 and Height 300 the fraction is 1, so normal order gives 400 -
			// 300 + 300 = 400 and reversed order gives 400 - 300 = 100.
			if (chart.method_9().IsPlotOrderReversed)
			{
				baseLine = chart.method_13().Y - (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Height;
			}
			else
			{
				baseLine = chart.method_13().Y - chart.method_13().Height + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.method_13().Height;
			}
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				BarChartLayout.DrawPercentStackedColumnsByCategory(graphics, chart, baseLine, crossValue);
				return;
			}
			ArrayList labels = new ArrayList();
			// Each category gets an equal slot: Width 600 over 4 categories gives 150, and the bar
			// starts at X + 150 * category + gap / 2.
			float categoryWidth = chart.method_13().Width / (float)categoryCount;
			float barWidth = chart.method_13().method_4(false, categoryCount, 1);
			float barShift = chart.method_13().method_5();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			IList seriesList = seriesCollection.method_16();
			for (int i = 0; i < categoryCount; i++)
			{
				int category = i;
				// Rotation above 180 visits categories last to first without changing which point
				// a category reads.
				if (chart.Rotation > 180)
				{
					category = categoryCount - 1 - i;
				}
				float x = chart.method_13().X + categoryWidth * (float)category + gap / 2f;
				ArrayList bars = new ArrayList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int depth = series.Index;
					DataPointCollection dataPoints = series.method_9();
					int pointIndex = category;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - category;
					}
					DataPoint dataPoint = dataPoints.method_1(pointIndex);
					int seriesIndex = j;
					if (dataPoint != null && !dataPoint.imethod_0())
					{
						// The total is recomputed for every series at the same point; a zero total
						// skips the point because it is the divisor of both heights below.
						double total = PathHelper.smethod_6(seriesList, pointIndex);
						if (total != 0.0)
						{
							double yValue = dataPoint.YValue;
							double stackedValue;
							// smethod_7 works from the point's total and the value axis, may
							// adjust yValue, and returns false for points that get no segment or
							// label.
							if (PathHelper.smethod_7(ref yValue, out stackedValue, seriesList, seriesIndex, pointIndex, valueAxis, total))
							{
								// Values become percentages of the total before axis scaling:
								// yValue 50 of total 200 is 25, and on an axis from 0 to 100 with
								// Height 300 that is 25 / 100 * 300 = 75 pixels; stackedHeight
								// does the same with the cumulative value.
								float height = (float)yValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
								float stackedHeight = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
								float top;
								// Placement and clamping match DrawStackedColumns: the segment
								// starts where the earlier segments end and both ends are limited
								// to the band from Y - Height to Y.
								if (valueAxis.IsPlotOrderReversed)
								{
									top = baseLine + (stackedHeight - height);
								}
								else
								{
									top = baseLine - (stackedHeight - height);
									height = -height;
								}
								float bottom = top + height;
								if (top > chart.method_13().Y)
								{
									top = chart.method_13().Y;
								}
								if (top < chart.method_13().Y - chart.method_13().Height)
								{
									top = chart.method_13().Y - chart.method_13().Height;
								}
								if (bottom > chart.method_13().Y)
								{
									bottom = chart.method_13().Y;
								}
								if (bottom < chart.method_13().Y - chart.method_13().Height)
								{
									bottom = chart.method_13().Y - chart.method_13().Height;
								}
								height = bottom - top;
								// Same boxed float and double layout as in DrawStackedColumns,
								// required by the casts in the drawing loop.
								object[] value = new object[]
								{
									dataPoint,
									x,
									top,
									height,
									stackedValue
								};
								BarChartLayout.InsertLabelByPosition(yValue, value, bars, valueAxis);
								PointF labelPoint = BarChartLayout.GetRotatedLabelPoint(chart, x, barWidth, barShift, top, height);
								object[] value2 = new object[]
								{
									depth,
									pointIndex,
									labelPoint
								};
								labels.Add(value2);
							}
						}
					}
				}
				// lineWidth is shared by reference among the segments of this category only.
				double lineWidth = 1.0;
				for (int k = 0; k < bars.Count; k++)
				{
					object[] bar = (object[])bars[k];
					DataPoint point = (DataPoint)bar[0];
					BarChartLayout.ComputeBarShapeScale(graphics, point, chart, (float)bar[1], barWidth, barShift, (float)bar[2], (float)bar[3], (double)bar[4], ref lineWidth);
				}
				bars.Clear();
				BarChartLayout.PositionDataLabels(graphics, chart, labels);
				labels.Clear();
			}
			return;
		}

		/// <summary>
		/// Time-scale variant of the percent-stacked layout: share computation, clamping and
		/// drawing order match DrawPercentStackedColumns, but x comes from the unit offset of each
		/// parsed category value and baseLine is taken from the caller.
		/// </summary>
		private static void DrawPercentStackedColumnsByCategory(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			ArrayList labels = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// Slots are base units between the axis limits, smethod_30 plus one, not the number of
			// categories.
			int unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxCategory, minCategory, chart.vmethod_0()) + 1;
			float width = chart.method_13().Width / (float)unitCount;
			float barWidth = chart.method_13().method_4(false, unitCount, 1);
			float barShift = chart.method_13().method_5();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = categories.Count;
			for (int i = 0; i < categoryCount; i++)
			{
				int index = i;
				// Rotation above 180 reverses only the visiting order of categories.
				if (chart.Rotation > 180)
				{
					index = categoryCount - 1 - i;
				}
				// Each entry must be integer text or int.Parse throws; smethod_33 and smethod_30
				// turn it into a unit count from the axis minimum that sets x.
				int categoryValue = int.Parse(categories[index].ToString());
				categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, chart.vmethod_0());
				int unitIndex = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
				float offset = width * (float)unitIndex;
				float x = chart.method_13().X + gap / 2f + offset;
				ArrayList bars = new ArrayList();
				IList seriesList = seriesCollection.method_16();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int depth = series.Index;
					DataPointCollection dataPoints = series.method_9();
					int pointIndex = index;
					// pointIndex mirrors over the number of parsed categories, not the number of
					// units, so empty units on the time scale do not change which point is read.
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - index;
					}
					DataPoint dataPoint = dataPoints.method_1(pointIndex);
					int seriesIndex = j;
					if (dataPoint != null && !dataPoint.imethod_0())
					{
						// A zero total would be the divisor below, so such points are skipped.
						double total = PathHelper.smethod_6(seriesList, pointIndex);
						if (total != 0.0)
						{
							double yValue = dataPoint.YValue;
							double stackedValue;
							if (PathHelper.smethod_7(ref yValue, out stackedValue, seriesList, seriesIndex, pointIndex, valueAxis, total))
							{
								// Share of the total as a percentage, scaled by the axis range and
								// method_13().Height exactly as in the equal-slot version.
								float height = (float)yValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
								float stackedHeight = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
								float top;
								if (valueAxis.IsPlotOrderReversed)
								{
									top = baseLine + (stackedHeight - height);
								}
								else
								{
									top = baseLine - (stackedHeight - height);
									height = -height;
								}
								float bottom = top + height;
								// Ends are clamped to Y - Height through Y and height rebuilt from
								// them.
								if (top > chart.method_13().Y)
								{
									top = chart.method_13().Y;
								}
								if (top < chart.method_13().Y - chart.method_13().Height)
								{
									top = chart.method_13().Y - chart.method_13().Height;
								}
								if (bottom > chart.method_13().Y)
								{
									bottom = chart.method_13().Y;
								}
								if (bottom < chart.method_13().Y - chart.method_13().Height)
								{
									bottom = chart.method_13().Y - chart.method_13().Height;
								}
								height = bottom - top;
								// Boxed types must stay float for x, top and height and double for
								// stackedValue to match the casts below.
								object[] value = new object[]
								{
									dataPoint,
									x,
									top,
									height,
									stackedValue
								};
								BarChartLayout.InsertLabelByPosition(yValue, value, bars, valueAxis);
								PointF labelPoint = BarChartLayout.GetRotatedLabelPoint(chart, x, barWidth, barShift, top, height);
								object[] value2 = new object[]
								{
									depth,
									pointIndex,
									labelPoint
								};
								labels.Add(value2);
							}
						}
					}
				}
				// lineWidth restarts at 1.0 per category and flows through that category's
				// segments.
				double lineWidth = 1.0;
				for (int k = 0; k < bars.Count; k++)
				{
					object[] bar = (object[])bars[k];
					DataPoint point = (DataPoint)bar[0];
					BarChartLayout.ComputeBarShapeScale(graphics, point, chart, (float)bar[1], barWidth, barShift, (float)bar[2], (float)bar[3], (double)bar[4], ref lineWidth);
				}
				// Labels are positioned once per category, after that category's segments.
				bars.Clear();
				BarChartLayout.PositionDataLabels(graphics, chart, labels);
				labels.Clear();
			}
			return;
		}

		/// <summary>
		/// Draws clustered 3D columns, one per series and category, sending time-scale category
		/// axes to DrawColumns3DByCategory. Each bar's footprint comes from the slot width,
		/// GapWidth, DepthPercent and GapDepth, and its 1-based depth slot, series.Index + 1 of
		/// seriesList.Count, goes to AddBarGeometry and GetLabelAnchor. Rotation picks series-major
		/// order for 0–89 and 180–269 degrees and category-major order for 90–179 and 270–359;
		/// other rotations draw nothing.
		/// </summary>
		internal static void DrawColumns3D(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				BarChartLayout.DrawColumns3DByCategory(graphics, chart, baseLine, crossValue);
				return;
			}
			float depthRatio = (float)chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			float gapWidthRatio = (float)chart.GapWidth / 100f;
			ArrayList points = new ArrayList();
			float categoryWidth = chart.method_13().Width / (float)categoryCount;
			// barWidth plus gap equals the slot width: slot 150 with GapWidth 150 (ratio 1.5)
			// gives barWidth 60 and gap 90, and x adds half the gap, 45, to the slot start.
			float barWidth = categoryWidth / (1f + gapWidthRatio);
			float gap = barWidth * gapWidthRatio;
			// Depth uses the same slot width: DepthPercent 100 and GapDepth 150 give 150 * 1 / 2.5
			// = 60.
			float barDepth = categoryWidth * depthRatio / (1f + gapDepthRatio);
			IList seriesList = seriesCollection.method_16();
			if (chart.Rotation >= 0 && chart.Rotation < 90 || chart.Rotation >= 180 && chart.Rotation < 270)
			{
				for (int s = 0; s < seriesList.Count; s++)
				{
					// Series run last to first, the 180–269 range flips this back to first to
					// last, and a reversed series axis (method_11) flips it once more; with 3
					// series at rotation 45 and no reversal the order is 2, 1, 0.
					int seriesPosition = seriesList.Count - 1 - s;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.method_11().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection dataPoints = series.method_9();
					for (int i = 0; i < categoryCount; i++)
					{
						int category = i;
						// Only the 180–269 range walks categories last to first; the category axis
						// reversal is applied on top when choosing pointIndex.
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							category = categoryCount - 1 - i;
						}
						float x = categoryWidth * (float)category + gap / 2f;
						x = chart.method_13().X + x;
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							// The point value passes through valueAxis.method_21, and height is
							// MathHelper.smethod_23(crossValue, yValue) over the axis range times
							// method_13().Height; a reversed value axis negates it.
							double yValue = valueAxis.method_21(dataPoint.YValue);
							float height = (float)MathHelper.smethod_23(crossValue, yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							// seriesIndex + 1 and seriesList.Count travel together, giving a
							// 1-based depth slot out of the number of series.
							BarChartLayout.AddBarGeometry(graphics, dataPoint, chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
							bool isNegative;
							// isNegative is set when smethod_23(height, 0) is below zero and goes
							// both to GetLabelAnchor and into the label entry.
							if (MathHelper.smethod_23((double)height, 0.0) < 0.0)
							{
								isNegative = true;
							}
							else
							{
								isNegative = false;
							}
							PointF labelPoint = BarChartLayout.GetLabelAnchor(chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count, isNegative);
							// The list is cleared and refilled with this single entry, so each
							// label is positioned right after its own bar; the entry holds
							// series.Index, the point index, the anchor and isNegative.
							points.Clear();
							object[] value = new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint,
								isNegative
							};
							points.Add(value);
							BarChartLayout.PositionDataLabels(graphics, chart, points);
						}
					}
				}
				return;
			}
			if (chart.Rotation >= 90 && chart.Rotation < 180 || chart.Rotation >= 270 && chart.Rotation < 360)
			{
				// Category-major order finishes each category for all series before the next; in
				// the 270–359 range both categories and series run last to first, and a reversed
				// series axis flips the series order again.
				for (int j = 0; j < categoryCount; j++)
				{
					int category = j;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						category = categoryCount - 1 - category;
					}
					for (int k = 0; k < seriesList.Count; k++)
					{
						int seriesPosition = k;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						if (chart.method_11().IsPlotOrderReversed)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						ChartSeries series = (ChartSeries)seriesList[seriesPosition];
						int seriesIndex = series.Index;
						float x = categoryWidth * (float)category + gap / 2f;
						x = chart.method_13().X + x;
						DataPointCollection dataPoints = series.method_9();
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							double yValue = valueAxis.method_21(dataPoint.YValue);
							float height = (float)MathHelper.smethod_23(crossValue, yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							BarChartLayout.AddBarGeometry(graphics, dataPoint, chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
							bool isNegative;
							if (MathHelper.smethod_23((double)height, 0.0) < 0.0)
							{
								isNegative = true;
							}
							else
							{
								isNegative = false;
							}
							PointF labelPoint = BarChartLayout.GetLabelAnchor(chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count, isNegative);
							// One-entry label list, so the label is positioned immediately after
							// this bar.
							points.Clear();
							object[] value = new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint,
								isNegative
							};
							points.Add(value);
							BarChartLayout.PositionDataLabels(graphics, chart, points);
						}
					}
				}
				return;
			}
		}

		/// <summary>
		/// Time-scale variant of DrawColumns3D: bar size, depth, height, label handling and
		/// rotation-dependent order are the same, but slots are base units counted by
		/// AxisScaleHelper2.smethod_30 and x is the unit offset of each parsed category value.
		/// </summary>
		private static void DrawColumns3DByCategory(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			ChartAxis seriesAxis = chart.method_11();
			float depthRatio = (float)chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			float gapWidthRatio = (float)chart.GapWidth / 100f;
			ArrayList points = new ArrayList();
			int maxCategory = (int)categoryAxis.MaxValue;
			int minCategory = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// Slot count is the unit distance between the axis limits plus one; bar width, gap and
			// depth are all derived from the resulting unitWidth.
			int unitCount = AxisScaleHelper2.smethod_30(baseUnitScale, maxCategory, minCategory, chart.vmethod_0()) + 1;
			float unitWidth = chart.method_13().Width / (float)unitCount;
			float barWidth = unitWidth / (1f + gapWidthRatio);
			float gap = barWidth * gapWidthRatio;
			float barDepth = unitWidth * depthRatio / (1f + gapDepthRatio);
			IList seriesList = seriesCollection.method_16();
			// Entries must be integer text for the int.Parse calls below.
			ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = categories.Count;
			if (chart.Rotation >= 0 && chart.Rotation < 90 || chart.Rotation >= 180 && chart.Rotation < 270)
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// Series order follows the same flips as DrawColumns3D: last to first,
					// reversed for 180–269, reversed again when the series axis is reversed.
					int seriesPosition = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (seriesAxis.IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection dataPoints = series.method_9();
					for (int j = 0; j < categoryCount; j++)
					{
						int category = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							category = categoryCount - 1 - category;
						}
						// Categories are the inner loop here, so the value is parsed and converted
						// once per series and category.
						int categoryValue = int.Parse(categories[category].ToString());
						categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, chart.vmethod_0());
						int unitIndex = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
						float offset = unitWidth * (float)unitIndex;
						float x = chart.method_13().X + offset + gap / 2f;
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							// The mirror uses categories.Count, so it matches the parsed list
							// rather than the unit count.
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							double yValue = valueAxis.method_21(dataPoint.YValue);
							float height = (float)MathHelper.smethod_23(crossValue, yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							BarChartLayout.AddBarGeometry(graphics, dataPoint, chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
							bool isNegative;
							if (MathHelper.smethod_23((double)height, 0.0) < 0.0)
							{
								isNegative = true;
							}
							else
							{
								isNegative = false;
							}
							PointF labelPoint = BarChartLayout.GetLabelAnchor(chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count, isNegative);
							// Single-entry label list: each label is positioned straight after its
							// bar.
							points.Clear();
							object[] value = new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint,
								isNegative
							};
							points.Add(value);
							BarChartLayout.PositionDataLabels(graphics, chart, points);
						}
					}
				}
				return;
			}
			if (chart.Rotation >= 90 && chart.Rotation < 180 || chart.Rotation >= 270 && chart.Rotation < 360)
			{
				// Category-major order; x depends only on the category, so it is computed once
				// before the series loop.
				for (int k = 0; k < categoryCount; k++)
				{
					int category = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						category = categoryCount - 1 - category;
					}
					// Integer text required; the unit count from the axis minimum becomes the x
					// offset.
					int categoryValue = int.Parse(categories[category].ToString());
					categoryValue = AxisScaleHelper2.smethod_33(baseUnitScale, categoryValue, chart.vmethod_0());
					int unitIndex = AxisScaleHelper2.smethod_30(baseUnitScale, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
					float offset = unitWidth * (float)unitIndex;
					float x = chart.method_13().X + offset + gap / 2f;
					for (int l = 0; l < seriesList.Count; l++)
					{
						int seriesPosition = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						if (seriesAxis.IsPlotOrderReversed)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						ChartSeries series = (ChartSeries)seriesList[seriesPosition];
						int seriesIndex = series.Index;
						DataPointCollection dataPoints = series.method_9();
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							double yValue = valueAxis.method_21(dataPoint.YValue);
							float height = (float)MathHelper.smethod_23(crossValue, yValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							BarChartLayout.AddBarGeometry(graphics, dataPoint, chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count);
							bool isNegative;
							if (MathHelper.smethod_23((double)height, 0.0) < 0.0)
							{
								isNegative = true;
							}
							else
							{
								isNegative = false;
							}
							PointF labelPoint = BarChartLayout.GetLabelAnchor(chart, baseLine, height, x, barWidth, barDepth, seriesIndex + 1, seriesList.Count, isNegative);
							// The label is positioned immediately after its bar, as in the other
							// 3D column paths.
							points.Clear();
							object[] value = new object[]
							{
								seriesIndex,
								pointIndex,
								labelPoint,
								isNegative
							};
							points.Add(value);
							BarChartLayout.PositionDataLabels(graphics, chart, points);
						}
					}
				}
				return;
			}
		}

		/// <summary>
		/// Lays out 3D area series: for each series it collects one entry per category holding the
		/// data point and the edge points from GetBarEdgePoints, hands the list to
		/// ConnectSegmentPairs, then positions that series' labels. Time-scale category axes go to
		/// LayoutBarLabels instead. Series are the outer loop in both rotation branches.
		/// </summary>
		internal static void DrawArea3D(IGraphicsContext graphics, ChartModel chart, float baseLine, double crossValue, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.method_7();
			int seriesCount = seriesCollection.Count;
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				BarChartLayout.LayoutBarLabels(graphics, chart, baseLine, crossValue);
				return;
			}
			float depthRatio = (float)chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			ArrayList segments = new ArrayList();
			double maxValue;
			// On a logarithmic axis max, min and crossValue go through method_9, point values go
			// through method_21 below, and the height divides by the converted max minus min.
			if (valueAxis.IsLogarithmic)
			{
				maxValue = valueAxis.method_9(valueAxis.MaxValue);
			}
			else
			{
				maxValue = valueAxis.MaxValue;
			}
			double minValue;
			if (valueAxis.IsLogarithmic)
			{
				minValue = valueAxis.method_9(valueAxis.MinValue);
			}
			else
			{
				minValue = valueAxis.MinValue;
			}
			if (valueAxis.IsLogarithmic)
			{
				crossValue = valueAxis.method_9(crossValue);
			}
			int intervalCount = 0;
			// Between categories, or with the data table shown, the width is split into
			// categoryCount intervals with points at their centres; otherwise points sit on
			// boundaries of categoryCount - 1 intervals. Width 400 and 5 categories give centres
			// 40, 120, ... or points 0, 100, ..., 400.
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (betweenCategories)
			{
				intervalCount = categoryCount;
			}
			else
			{
				intervalCount = categoryCount - 1;
				// One category would give zero intervals and a division by zero; raising it to one
				// puts the lone point on the left edge.
				if (intervalCount == 0)
				{
					intervalCount = 1;
				}
			}
			float intervalWidth = chart.method_13().Width / (float)intervalCount;
			// Depth follows the interval width: 80 wide, DepthPercent 100 and GapDepth 150 give 80
			// * 1 / 2.5 = 32.
			float areaDepth = intervalWidth * depthRatio / (1f + gapDepthRatio);
			ArrayList points = new ArrayList();
			IList seriesList = seriesCollection.method_16();
			if (chart.Rotation >= 0 && chart.Rotation < 90 || chart.Rotation >= 180 && chart.Rotation < 270)
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// Series order flips as in the 3D columns; categories run last to first only
					// for rotations 180–269.
					int seriesPosition = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.method_11().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection dataPoints = series.method_9();
					for (int j = 0; j < categoryCount; j++)
					{
						int category = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							category = categoryCount - 1 - category;
						}
						float x = intervalWidth * (float)category;
						x = chart.method_13().X + x;
						if (betweenCategories)
						{
							x += intervalWidth / 2f;
						}
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							double yValue = valueAxis.method_21(dataPoint.YValue);
							// Height is (crossValue - yValue) over the converted range times
							// Height: crossValue 0, yValue 25, range 100 and Height 200 give -50,
							// negated for a reversed value axis.
							float height = (float)(crossValue - yValue) / (float)(maxValue - minValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							// The entry keeps the edge point array so the label below can read one
							// of its points.
							object[] value = new object[]
							{
								dataPoint,
								BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, areaDepth, seriesIndex + 1, seriesList.Count)
							};
							segments.Add(value);
							// Rotations from 90 to 269 anchor the label at edge point 1, all
							// others at edge point 0.
							int edge = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								edge = 1;
							}
							object[] value2 = new object[]
							{
								seriesIndex,
								pointIndex,
								((PointF[])value[1])[edge]
							};
							points.Add(value2);
						}
						else
						{
							// A missing or excluded point adds null, so the list keeps one slot
							// per visited category; no label is added for it.
							segments.Add(null);
						}
					}
					// Each series' segments are connected and its labels positioned before the
					// next series, and both lists are cleared so entries never carry over between
					// series.
					BarChartLayout.ConnectSegmentPairs(graphics, chart, segments);
					segments.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, points);
					points.Clear();
				}
				return;
			}
			if (chart.Rotation >= 90 && chart.Rotation < 180 || chart.Rotation >= 270 && chart.Rotation < 360)
			{
				// Series stay the outer loop here: forward for 90–179, backward for 270–359, with
				// a reversed series axis flipping the order again.
				for (int k = 0; k < seriesList.Count; k++)
				{
					int seriesPosition = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.method_11().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection dataPoints = series.method_9();
					for (int l = 0; l < categoryCount; l++)
					{
						int category = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							category = categoryCount - 1 - category;
						}
						float x = intervalWidth * (float)category;
						x = chart.method_13().X + x;
						if (betweenCategories)
						{
							x += intervalWidth / 2f;
						}
						int pointIndex = category;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - category;
						}
						DataPoint dataPoint = dataPoints.method_1(pointIndex);
						if (dataPoint != null && !dataPoint.imethod_0())
						{
							double yValue = valueAxis.method_21(dataPoint.YValue);
							float height = (float)(crossValue - yValue) / (float)(maxValue - minValue) * chart.method_13().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							object[] value3 = new object[]
							{
								dataPoint,
								BarChartLayout.GetBarEdgePoints(graphics, chart, baseLine, height, x, areaDepth, seriesIndex + 1, seriesList.Count)
							};
							segments.Add(value3);
							// Edge point 1 for rotations 90–269 and edge point 0 otherwise, as in
							// the first branch.
							int edge = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								edge = 1;
							}
							object[] value4 = new object[]
							{
								seriesIndex,
								pointIndex,
								((PointF[])value3[1])[edge]
							};
							points.Add(value4);
						}
						else
						{
							// null holds the slot of a point without a value, keeping the list
							// aligned with the visited categories.
							segments.Add(null);
						}
					}
					// Connection and labels happen per series, with both lists emptied afterwards.
					BarChartLayout.ConnectSegmentPairs(graphics, chart, segments);
					segments.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, points);
					points.Clear();
				}
			}
			return;
		}
	}
}
