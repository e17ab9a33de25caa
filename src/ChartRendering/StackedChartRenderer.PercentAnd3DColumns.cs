/*
 * Computes screen geometry for column-style chart shapes and passes it to the renderer's drawing
 * and label helpers. The 2D paths walk categories, or category dates on a time-scale axis. For
 * each slot they collect one entry per series into an ordered shape list, draw that list with a
 * scale shared by reference, and then place the labels collected for that slot. The 3D paths
 * compute each point's height from the axis crossing value. They choose a series-first or
 * category-first loop order from the quadrant of the chart rotation, which decides which shapes
 * are painted over which. The logarithmic 3D path gathers endpoint pairs per series and draws them
 * as connected segments, and the category-axis entry points hand over to a time-scale counterpart
 * when the category axis is a time scale.
 */
using System;
using App.Rendering;
using App.DrawingSurfaces;
using ChartRendering.Model;
using ChartRendering.Helpers;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Stacked 2D columns on a time-scale category axis, with a stack offset. Each category
		/// date is placed by how many base units it lies after the category axis minimum. Within a
		/// slot, every series contributes one clamped rectangle measured from baseline. stackOffset
		/// is always subtracted from the stacked value, so the whole stack is measured from the
		/// offset instead of from zero.
		/// </summary>
		private static void DrawBarsOnValueAxis(IGraphicsContext graphics, Chart2 chart, float baseline, double crossesAt, int stackMode, double stackOffset)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			int maxValue = (int)categoryAxis.MaxValue;
			int minValue = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// The plot width is split into CountBaseUnits + 1 equal slots. For example, a count of
			// 4 between minimum and maximum gives 5 slots, each Width / 5 wide, so dates at both
			// ends still get a slot.
			int unitCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxValue, minValue, chart.IsDate1904()) + 1;
			float unitWidth = chart.GetPlotBox().Width / (float)unitCount;
			float barWidth = chart.GetPlotBox().GetBarThickness(false, unitCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			// gap is GapWidth percent of the bar thickness, and half of it is used as a leading
			// inset inside the slot. For example, barWidth 40 with GapWidth 50 gives a gap of 20
			// and an inset of 10.
			float gap = barWidth * (float)chart.GapWidth / 100f;
			System.Collections.ArrayList dates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int count = dates.Count;
			for (int i = 0; i < count; i++)
			{
				int index = i;
				// For rotations above 180 the dates are visited last to first. Only the visiting
				// order changes, because each x is derived from the date itself.
				if (chart.Rotation > 180)
				{
					index = count - 1 - i;
				}
				// The date entry is turned into an integer serial through its string form and
				// snapped to the start of its base unit. It is then placed by its unit count from
				// the axis minimum. For example, unitOffset 3 with unitWidth 50 puts the slot 150
				// to the right of the plot X, plus the inset.
				int date = int.Parse(dates[index].ToString());
				date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, chart.IsDate1904());
				int unitOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, (int)categoryAxis.MinValue, chart.IsDate1904());
				float offsetX = (float)(unitWidth * (float)unitOffset);
				float x = chart.GetPlotBox().X + gap / 2f + offsetX;
				System.Collections.ArrayList shapes = new System.Collections.ArrayList();
				System.Collections.IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					// A reversed category axis reads the point from the other end of the series,
					// so the first slot shows the last point. index still decides the slot, and
					// pointIndex only selects the data.
					int pointIndex = index;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = count - 1 - index;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int seriesPosition = j;
					// Null, blank and non-numeric points produce no shape and no label. The
					// remaining series are still laid out in the same slot.
					if (point != null && !point.IsBlank() && !point.IsNotNumeric())
					{
						double value = (double)point.YValue;
						double stackedValue;
						// ClampStackedValue may adjust value against the value-axis limits and
						// assigns stackedValue. When it returns false the point is skipped, with
						// no shape and no label.
						if (ChartSeriesHelper.ClampStackedValue(ref value, out stackedValue, seriesList, seriesPosition, pointIndex, valueAxis.MaxValue, valueAxis.MinValue))
						{
							// In stack modes 1 and 2 only the first series has stackOffset taken
							// off its own value. This matches the offset taken off stackedValue
							// below, so the first segment starts at the offset. Both branches do
							// the same thing.
							if (stackMode == 1 && j == 0)
							{
								value -= stackOffset;
							}
							else if (stackMode == 2 && j == 0)
							{
								value -= stackOffset;
							}
							// Value units become screen units through the ratio to the value-axis
							// range. For example, 25 on a 0..100 axis with plot Height 400 gives
							// 100.
							float height = (float)value / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							float stackHeight = (float)(stackedValue - stackOffset) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							float top;
							// Both orientations put one edge of the segment at stackHeight -
							// height from baseline and the other edge at stackHeight from it. A
							// reversed axis measures in the positive direction and the normal axis
							// in the negative direction, which is why height is negated there.
							// Example: baseline 500, height 100 and stackHeight 250 give edges 350
							// and 250 in the normal case.
							if (valueAxis.IsPlotOrderReversed)
							{
								top = baseline + (stackHeight - height);
							}
							else
							{
								top = baseline - (stackHeight - height);
								height = -height;
							}
							float bottom = top + height;
							// Both edges are clamped into the band from Y - Height to Y of the
							// plot box, and height is then recomputed from the clamped edges. A
							// segment past the axis limits is therefore cut at the plot edge.
							// Example: edges 350 and 250 with Y 500 and Height 200 give the band
							// 300..500, so 250 becomes 300 and height becomes -50.
							if (top > chart.GetPlotBox().Y)
							{
								top = chart.GetPlotBox().Y;
							}
							if (top < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
							{
								top = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
							}
							if (bottom > chart.GetPlotBox().Y)
							{
								bottom = chart.GetPlotBox().Y;
							}
							if (bottom < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
							{
								bottom = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
							}
							height = bottom - top;
							// The drawing loop below reads the shape entry back by position
							// (point, x, top, height, stackedValue) and unboxes it with fixed
							// casts. The order and the boxed types here must match those casts.
							object[] entry = new object[]
							{
								point,
								x,
								top,
								height,
								stackedValue
							};
							// InsertOrdered places the entry among this slot's shapes according to
							// value and the value axis. Shapes are drawn in the order of that
							// list, not in series order.
							StackedChartRenderer.InsertOrdered(value, entry, shapes, valueAxis);
							// The label anchor is computed from the clamped rectangle, not from
							// the raw stack position.
							System.Drawing.PointF anchor = StackedChartRenderer.GetAlignedLabelAnchor(chart, x, barWidth, barDepth, top, height);
							entry = new object[]
							{
								seriesIndex,
								pointIndex,
								anchor
							};
							// Labels are only collected here. They are positioned after every
							// shape of the slot has been drawn.
							labels.Add(entry);
						}
					}
				}
				// shapeScale restarts at 1 for each slot and is passed by reference, so
				// DrawBarShape can carry a changed value from one shape to the next within the
				// same slot.
				double shapeScale = 1.0;
				for (int k = 0; k < shapes.Count; k++)
				{
					object[] shape = (object[])shapes[k];
					DataPoint2 shapePoint = (DataPoint2)shape[0];
					StackedChartRenderer.DrawBarShape(graphics, shapePoint, chart, (float)shape[1], barWidth, barDepth, (float)shape[2], (float)shape[3], (double)shape[4], ref shapeScale);
				}
				shapes.Clear();
				StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
				// labels is created once for the whole method and reused for every slot. Clearing
				// it keeps earlier slots' labels from being positioned again.
				labels.Clear();
			}
		}

		/// <summary>
		/// Percent-stacked 2D columns on an ordinary category axis. Each point is drawn as its
		/// share of the sum of absolute values of all series at that category, scaled to the
		/// value-axis range. A time-scale category axis is handed to DrawColumnsOnValueAxis with
		/// the same baseline.
		/// </summary>
		internal static void DrawColumns(IGraphicsContext graphics, Chart2 chart, double crossesAt, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			float baseline;
			// baseline is where value zero falls: the fraction |Max / (Max - Min)| of the plot
			// height, measured from one edge of the plot box. For example, an axis of -50..50 with
			// Height 400 puts it 200 from the edge. An axis of 0..100 puts it at Y when not
			// reversed, and at Y - Height when reversed.
			if (chart.GetValueAxis().IsPlotOrderReversed)
			{
				baseline = chart.GetPlotBox().Y - (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Height;
			}
			else
			{
				baseline = chart.GetPlotBox().Y - chart.GetPlotBox().Height + (float)Math.Abs(valueAxis.MaxValue / (float)(valueAxis.MaxValue - valueAxis.MinValue)) * chart.GetPlotBox().Height;
			}
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				StackedChartRenderer.DrawColumnsOnValueAxis(graphics, chart, baseline, crossesAt);
				return;
			}
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			// Slots are equal divisions of the plot width, one per category. With categoryCount 0
			// the category loop below does not run.
			float categoryWidth = chart.GetPlotBox().Width / (float)categoryCount;
			float barWidth = chart.GetPlotBox().GetBarThickness(false, categoryCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			for (int i = 0; i < categoryCount; i++)
			{
				int index = i;
				// Rotations above 180 only change the visiting order. The x position still comes
				// from index.
				if (chart.Rotation > 180)
				{
					index = categoryCount - 1 - i;
				}
				// x is the slot's left edge plus half the gap. Example: plot X 20, categoryWidth
				// 60, gap 20 and index 2 give 20 + 120 + 10 = 150.
				float x = chart.GetPlotBox().X + categoryWidth * (float)index + gap / 2f;
				System.Collections.ArrayList shapes = new System.Collections.ArrayList();
				System.Collections.IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					int pointIndex = index;
					if (categoryAxis.IsPlotOrderReversed)
					{
						pointIndex = categoryCount - 1 - index;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int seriesPosition = j;
					if (point != null && !point.IsBlank() && !point.IsNotNumeric())
					{
						// The total is the sum of absolute values of all series at this point
						// index, so negative values count toward the 100 percent. A zero total
						// skips the point, which keeps the division below from being by zero.
						double total = ChartSeriesHelper.SumAbsoluteValues(seriesList, pointIndex);
						if (total != 0.0)
						{
							double value = (double)point.YValue;
							double stackedValue;
							if (ChartSeriesHelper.ClampStackedValuePercent(ref value, out stackedValue, seriesList, seriesPosition, pointIndex, valueAxis, total))
							{
								// Example: values 30 and 70 give a total of 100. On a 0..100 axis
								// with Height 400, the 70 point gets 70 * 100 / 100 / 100 * 400 =
								// 280. With -20 and 60 the total is 80, so the 60 point is 75
								// percent, or 300.
								float height = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
								float stackHeight = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
								float top;
								if (valueAxis.IsPlotOrderReversed)
								{
									top = baseline + (stackHeight - height);
								}
								else
								{
									top = baseline - (stackHeight - height);
									height = -height;
								}
								float bottom = top + height;
								if (top > chart.GetPlotBox().Y)
								{
									top = chart.GetPlotBox().Y;
								}
								if (top < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
								{
									top = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
								}
								if (bottom > chart.GetPlotBox().Y)
								{
									bottom = chart.GetPlotBox().Y;
								}
								if (bottom < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
								{
									bottom = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
								}
								height = bottom - top;
								object[] entry = new object[]
								{
									point,
									x,
									top,
									height,
									stackedValue
								};
								// The shape entry layout must match the casts in the drawing loop
								// below (point, x, top, height, stackedValue).
								StackedChartRenderer.InsertOrdered(value, entry, shapes, valueAxis);
								System.Drawing.PointF anchor = StackedChartRenderer.GetAlignedLabelAnchor(chart, x, barWidth, barDepth, top, height);
								entry = new object[]
								{
									seriesIndex,
									pointIndex,
									anchor
								};
								labels.Add(entry);
							}
						}
					}
				}
				// The scale is shared by reference across the shapes of this category only.
				double shapeScale = 1.0;
				for (int k = 0; k < shapes.Count; k++)
				{
					object[] shape = (object[])shapes[k];
					DataPoint2 shapePoint = (DataPoint2)shape[0];
					StackedChartRenderer.DrawBarShape(graphics, shapePoint, chart, (float)shape[1], barWidth, barDepth, (float)shape[2], (float)shape[3], (double)shape[4], ref shapeScale);
				}
				shapes.Clear();
				StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
				labels.Clear();
			}
		}

		/// <summary>
		/// Time-scale counterpart of the percent-stacked path in DrawColumns. It runs the same
		/// per-slot pipeline of total, clamp, rectangle, ordered shapes and labels. The slot
		/// position comes from each category date's unit offset from the category axis minimum, and
		/// the slot width from the base-unit count.
		/// </summary>
		private static void DrawColumnsOnValueAxis(IGraphicsContext graphics, Chart2 chart, float baseline, double crossesAt)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			int maxValue = (int)categoryAxis.MaxValue;
			int minValue = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// The width is split into base-unit slots, including one extra slot for the last unit.
			// Dates that fall in the same unit land on the same x.
			int unitCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxValue, minValue, chart.IsDate1904()) + 1;
			float unitWidth = chart.GetPlotBox().Width / (float)unitCount;
			float barWidth = chart.GetPlotBox().GetBarThickness(false, unitCount, 1);
			float barDepth = chart.GetPlotBox().GetBarDepth();
			float gap = barWidth * (float)chart.GapWidth / 100f;
			System.Collections.ArrayList dates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int count = dates.Count;
			for (int i = 0; i < count; i++)
			{
				int index = i;
				if (chart.Rotation > 180)
				{
					index = count - 1 - i;
				}
				// Each date is parsed from its string form and snapped to the start of its base
				// unit before it is measured against the axis minimum.
				int date = int.Parse(dates[index].ToString());
				date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, chart.IsDate1904());
				int unitOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, (int)categoryAxis.MinValue, chart.IsDate1904());
				float offsetX = (float)(unitWidth * (float)unitOffset);
				float x = chart.GetPlotBox().X + gap / 2f + offsetX;
				System.Collections.ArrayList shapes = new System.Collections.ArrayList();
				System.Collections.IList seriesList = seriesCollection.GetList();
				for (int j = 0; j < seriesList.Count; j++)
				{
					ChartSeries series = (ChartSeries)seriesList[j];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					int pointIndex = index;
					if (categoryAxis.IsPlotOrderReversed)
					{
						// Point selection reverses against the number of dates, not against a
						// category count.
						pointIndex = count - 1 - index;
					}
					DataPoint2 point = points.GetPoint(pointIndex);
					int seriesPosition = j;
					if (point != null && !point.IsBlank() && !point.IsNotNumeric())
					{
						// The sum of absolute values is taken over all series at this point. A
						// zero total skips the point.
						double total = ChartSeriesHelper.SumAbsoluteValues(seriesList, pointIndex);
						if (total != 0.0)
						{
							double value = (double)point.YValue;
							double stackedValue;
							if (ChartSeriesHelper.ClampStackedValuePercent(ref value, out stackedValue, seriesList, seriesPosition, pointIndex, valueAxis, total))
							{
								float height = (float)value * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
								float stackHeight = (float)stackedValue * 100f / (float)total / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
								float top;
								if (valueAxis.IsPlotOrderReversed)
								{
									top = baseline + (stackHeight - height);
								}
								else
								{
									top = baseline - (stackHeight - height);
									height = -height;
								}
								// The edges are clamped to the plot band from Y - Height to Y, and
								// height is recomputed from them, as in DrawColumns.
								float bottom = top + height;
								if (top > chart.GetPlotBox().Y)
								{
									top = chart.GetPlotBox().Y;
								}
								if (top < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
								{
									top = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
								}
								if (bottom > chart.GetPlotBox().Y)
								{
									bottom = chart.GetPlotBox().Y;
								}
								if (bottom < chart.GetPlotBox().Y - chart.GetPlotBox().Height)
								{
									bottom = chart.GetPlotBox().Y - chart.GetPlotBox().Height;
								}
								height = bottom - top;
								object[] entry = new object[]
								{
									point,
									x,
									top,
									height,
									stackedValue
								};
								StackedChartRenderer.InsertOrdered(value, entry, shapes, valueAxis);
								System.Drawing.PointF anchor = StackedChartRenderer.GetAlignedLabelAnchor(chart, x, barWidth, barDepth, top, height);
								entry = new object[]
								{
									seriesIndex,
									pointIndex,
									anchor
								};
								labels.Add(entry);
							}
						}
					}
				}
				double shapeScale = 1.0;
				for (int k = 0; k < shapes.Count; k++)
				{
					object[] shape = (object[])shapes[k];
					DataPoint2 shapePoint = (DataPoint2)shape[0];
					StackedChartRenderer.DrawBarShape(graphics, shapePoint, chart, (float)shape[1], barWidth, barDepth, (float)shape[2], (float)shape[3], (double)shape[4], ref shapeScale);
				}
				shapes.Clear();
				StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
				labels.Clear();
			}
		}

		/// <summary>
		/// 3D columns on an ordinary category axis, one shape per point with no stacking. Height
		/// runs from the crossing value to the point's scaled value. The nesting of the series and
		/// category loops, and their directions, come from the rotation quadrant.
		/// BuildShapeGeometry draws each shape, and that point's label is positioned immediately
		/// after it.
		/// </summary>
		internal static void DrawColumns3D(IGraphicsContext graphics, Chart2 chart, float baseline, double crossesAt, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int count = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				StackedChartRenderer.DrawColumns3DOnValueAxis(graphics, chart, baseline, crossesAt);
				return;
			}
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			float gapWidthRatio = (float)chart.GapWidth / 100f;
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			float categoryWidth = chart.GetPlotBox().Width / (float)categoryCount;
			// barWidth plus gap fills the category exactly. Example: categoryWidth 60 with
			// GapWidth 50 gives barWidth 40 and gap 20.
			float barWidth = categoryWidth / (1f + gapWidthRatio);
			float gap = barWidth * gapWidthRatio;
			// Depth is DepthPercent of the category width, divided by 1 plus the gap-depth ratio.
			// Example: 60 with DepthPercent 100 and GapDepth 50 gives 40.
			float depth = categoryWidth * depthRatio / (1f + gapDepthRatio);
			System.Collections.IList seriesList = seriesCollection.GetList();
			// Rotations 0..90 and 180..270 loop series outermost. Rotations 90..180 and 270..360
			// loop categories outermost. A rotation outside 0..360 matches neither branch, and
			// nothing is drawn.
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// The default visits series last to first. The 180..270 quadrant flips that
					// back to first to last, and a reversed series axis flips it once more. Each
					// flip is a mirror, so two flips cancel.
					int seriesPosition = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.GetSeriesAxis().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					for (int j = 0; j < categoryCount; j++)
					{
						int categoryIndex = j;
						// In the 180..270 quadrant categories are visited right to left. x follows
						// categoryIndex, so positions do not move.
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							categoryIndex = categoryCount - 1 - categoryIndex;
						}
						float x = categoryWidth * (float)categoryIndex + gap / 2f;
						x = chart.GetPlotBox().X + x;
						int pointIndex = categoryIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank() && !point.IsNotNumeric())
						{
							// Height is the distance from crossesAt to the point's value after
							// ToScale, in plot units. Example: crossesAt 0, a value of 50 and an
							// axis of 0..100 with Height 400 give -200, which is negated for a
							// reversed axis.
							double axisValue = valueAxis.ToScale((double)point.YValue);
							float height = (float)(crossesAt - axisValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							// The one-based series index and the series count are passed so that
							// the geometry helpers can place the shape within the chart depth.
							StackedChartRenderer.BuildShapeGeometry(graphics, point, chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							System.Drawing.PointF anchor = StackedChartRenderer.GetLabelAnchorPoint(chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							// labels holds one entry at a time. Each label is positioned right
							// after its own shape, so the next shapes drawn can cover it.
							labels.Clear();
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								anchor
							};
							labels.Add(entry);
							StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
						}
					}
				}
				return;
			}
			// Category-first order: every series of a category is drawn before the next category.
			// Both loops run backwards in 270..360.
			if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				for (int k = 0; k < categoryCount; k++)
				{
					int categoryIndex = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						categoryIndex = categoryCount - 1 - categoryIndex;
					}
					for (int l = 0; l < seriesList.Count; l++)
					{
						int seriesPosition = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						if (chart.GetSeriesAxis().IsPlotOrderReversed)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						ChartSeries series = (ChartSeries)seriesList[seriesPosition];
						int seriesIndex = series.Index;
						float x = categoryWidth * (float)categoryIndex + gap / 2f;
						x = chart.GetPlotBox().X + x;
						DataPointCollection points = series.GetPoints();
						int pointIndex = categoryIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						// Only null and blank points are skipped in this branch before the value
						// is scaled.
						if (point != null && !point.IsBlank())
						{
							double axisValue = valueAxis.ToScale((double)point.YValue);
							float height = (float)(crossesAt - axisValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							StackedChartRenderer.BuildShapeGeometry(graphics, point, chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							System.Drawing.PointF anchor = StackedChartRenderer.GetLabelAnchorPoint(chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							labels.Clear();
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								anchor
							};
							labels.Add(entry);
							StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
						}
					}
				}
			}
		}

		/// <summary>
		/// Time-scale counterpart of DrawColumns3D. It uses the same rotation-dependent loop order
		/// and per-point height from crossesAt. The x position comes from each category date
		/// snapped to its base unit and offset from the category axis minimum.
		/// </summary>
		private static void DrawColumns3DOnValueAxis(IGraphicsContext graphics, Chart2 chart, float baseline, double crossesAt)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			int count = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			float gapWidthRatio = (float)chart.GapWidth / 100f;
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			int maxValue = (int)categoryAxis.MaxValue;
			int minValue = (int)categoryAxis.MinValue;
			ScaleUnit baseUnitScale = categoryAxis.BaseUnitScale;
			// The plot width is divided into base-unit slots plus one. Bar width, gap and depth
			// are derived from the slot width, the same way they are derived from the category
			// width in DrawColumns3D.
			int unitCount = AxisScaleHelper.CountBaseUnits(baseUnitScale, maxValue, minValue, chart.IsDate1904()) + 1;
			float unitWidth = chart.GetPlotBox().Width / (float)unitCount;
			float barWidth = unitWidth / (1f + gapWidthRatio);
			float gap = barWidth * gapWidthRatio;
			float depth = unitWidth * depthRatio / (1f + gapDepthRatio);
			System.Collections.IList seriesList = seriesCollection.GetList();
			System.Collections.ArrayList dates = SeriesHelper.GetCategoryDates(chart.GetSeries().GetCategories(), chart.IsDate1904());
			int dateCount = dates.Count;
			// Series-first order. The series direction flips for 180..270 and for a reversed
			// series axis, and the date direction flips for 180..270.
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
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
					DataPointCollection points = series.GetPoints();
					for (int j = 0; j < dateCount; j++)
					{
						int dateIndex = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							dateIndex = dateCount - 1 - dateIndex;
						}
						// Each date is snapped to its base unit, and the slot x is its unit count
						// from the axis minimum times unitWidth, plus half the gap.
						int date = int.Parse(dates[dateIndex].ToString());
						date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, chart.IsDate1904());
						int unitOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, (int)categoryAxis.MinValue, chart.IsDate1904());
						float offsetX = (float)(unitWidth * (float)unitOffset);
						float x = chart.GetPlotBox().X + offsetX + gap / 2f;
						int pointIndex = dateIndex;
						// pointIndex reverses over the date count for a reversed category axis,
						// while x stays tied to dateIndex.
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = dateCount - 1 - dateIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank())
						{
							double axisValue = valueAxis.ToScale((double)point.YValue);
							float height = (float)(crossesAt - axisValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							StackedChartRenderer.BuildShapeGeometry(graphics, point, chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							System.Drawing.PointF anchor = StackedChartRenderer.GetLabelAnchorPoint(chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							// A single-entry label list is placed right after each shape.
							labels.Clear();
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								anchor
							};
							labels.Add(entry);
							StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
						}
					}
				}
				return;
			}
			// Date-first order. x is computed once per date, and every series is drawn at that x
			// before moving on.
			if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				for (int k = 0; k < dateCount; k++)
				{
					int dateIndex = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						dateIndex = dateCount - 1 - dateIndex;
					}
					int date = int.Parse(dates[dateIndex].ToString());
					date = AxisScaleHelper.StartOfBaseUnit(baseUnitScale, date, chart.IsDate1904());
					int unitOffset = AxisScaleHelper.CountBaseUnits(baseUnitScale, date, (int)categoryAxis.MinValue, chart.IsDate1904());
					float offsetX = (float)(unitWidth * (float)unitOffset);
					float x = chart.GetPlotBox().X + offsetX + gap / 2f;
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
						DataPointCollection points = series.GetPoints();
						int pointIndex = dateIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = dateCount - 1 - dateIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank())
						{
							double axisValue = valueAxis.ToScale((double)point.YValue);
							float height = (float)(crossesAt - axisValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							StackedChartRenderer.BuildShapeGeometry(graphics, point, chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							System.Drawing.PointF anchor = StackedChartRenderer.GetLabelAnchorPoint(chart, baseline, height, x, barWidth, depth, seriesIndex + 1, seriesList.Count);
							labels.Clear();
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								anchor
							};
							labels.Add(entry);
							StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
						}
					}
				}
			}
		}

		/// <summary>
		/// 3D logarithmic variant that draws each series as connected segments instead of separate
		/// columns. Each valid point yields an endpoint pair from GetBarEndpoints, and each missing
		/// point yields a null entry. After every series the segments are drawn and that series'
		/// labels are positioned. A time-scale category axis is handed to LayoutSeriesBars.
		/// </summary>
		internal static void DrawColumns3DLogarithmic(IGraphicsContext graphics, Chart2 chart, float baseline, double crossesAt, int categoryCount)
		{
			SeriesCollection seriesCollection = chart.GetSeries();
			_ = seriesCollection.Count;
			ChartAxis valueAxis = chart.GetValueAxis();
			ChartAxis categoryAxis = chart.GetCategoryAxis();
			if (categoryAxis.CategoryType == AxisCategoryType.TimeScale)
			{
				StackedChartRenderer.LayoutSeriesBars(graphics, chart, baseline, crossesAt);
				return;
			}
			float depthRatio = chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			System.Collections.ArrayList labels = new System.Collections.ArrayList();
			// On a logarithmic axis, the limits and the crossing are converted with the same
			// helper as the point values from ToScale, so that all the height arithmetic happens
			// in one space.
			double axisMax = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MaxValue) : valueAxis.MaxValue);
			double axisMin = (valueAxis.IsLogarithmic ? MathHelper.Log10(valueAxis.MinValue) : valueAxis.MinValue);
			crossesAt = (valueAxis.IsLogarithmic ? MathHelper.Log10(crossesAt) : crossesAt);
			int slotCount = 0;
			// With the axis between categories, or with a data table shown, there is one slot per
			// category and points sit at slot centers. Otherwise points sit on slot boundaries,
			// with one fewer slot than categories. Example: 5 categories give 4 slots, and a
			// single category still gets 1 slot.
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			if (betweenCategories)
			{
				slotCount = categoryCount;
			}
			else
			{
				slotCount = categoryCount - 1;
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			float slotWidth = chart.GetPlotBox().Width / (float)slotCount;
			// Depth uses the slot width, so switching between the two slot modes changes both the
			// spacing and the depth.
			float depth = slotWidth * depthRatio / (1f + gapDepthRatio);
			System.Collections.ArrayList segments = new System.Collections.ArrayList();
			System.Collections.IList seriesList = seriesCollection.GetList();
			if ((chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270))
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					// Both rotation branches loop series outermost. They differ only in the series
					// and category directions.
					int seriesPosition = seriesList.Count - 1 - i;
					if (chart.Rotation >= 180 && chart.Rotation < 270)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.GetSeriesAxis().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					for (int j = 0; j < categoryCount; j++)
					{
						int categoryIndex = j;
						if (chart.Rotation >= 180 && chart.Rotation < 270)
						{
							categoryIndex = categoryCount - 1 - categoryIndex;
						}
						// x is the slot boundary, shifted by half a slot when the axis lies
						// between categories. Example: slotWidth 80 and categoryIndex 1 give X +
						// 80, or X + 120 when between categories.
						float x = slotWidth * (float)categoryIndex;
						x = chart.GetPlotBox().X + x;
						if (betweenCategories)
						{
							x += slotWidth / 2f;
						}
						int pointIndex = categoryIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank())
						{
							double axisValue = valueAxis.ToScale((double)point.YValue);
							// Height divides by the range in the converted space, so a logarithmic
							// axis uses log10(max) - log10(min). An axis of 1..1000 gives a range
							// of 3, and a value of 100 with crossesAt 1 gives (0 - 2) / 3 of the
							// plot height.
							float height = (float)(crossesAt - axisValue) / (float)(axisMax - axisMin) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							// A segment pairs the data point with the endpoints computed for it.
							// DrawConnectedSegments receives them in category order.
							object[] segment = new object[2];
							segment[0] = point;
							System.Drawing.PointF[] endpoints = StackedChartRenderer.GetBarEndpoints(graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count);
							segment[1] = endpoints;
							segments.Add(segment);
							// The label anchors on the first endpoint for rotations outside
							// 90..270 and on the second inside it.
							int endpointIndex = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								endpointIndex = 1;
							}
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								endpoints[endpointIndex]
							};
							labels.Add(entry);
						}
						else
						{
							// A null is added for a missing point, so the segment list keeps one
							// entry per category in visiting order.
							segments.Add(null);
						}
					}
					// Segments and labels are flushed once per series, so each series is drawn and
					// labelled before the next one is processed.
					StackedChartRenderer.DrawConnectedSegments(graphics, chart, segments);
					segments.Clear();
					StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
					labels.Clear();
				}
				return;
			}
			// In this branch series are visited first to last by default. 270..360 reverses both
			// the series and the categories, and a reversed series axis flips the series order
			// again.
			if ((chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360))
			{
				for (int k = 0; k < seriesList.Count; k++)
				{
					int seriesPosition = k;
					if (chart.Rotation >= 270 && chart.Rotation < 360)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chart.GetSeriesAxis().IsPlotOrderReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection points = series.GetPoints();
					for (int l = 0; l < categoryCount; l++)
					{
						int categoryIndex = l;
						if (chart.Rotation >= 270 && chart.Rotation < 360)
						{
							categoryIndex = categoryCount - 1 - categoryIndex;
						}
						float x = slotWidth * (float)categoryIndex;
						x = chart.GetPlotBox().X + x;
						if (betweenCategories)
						{
							x += slotWidth / 2f;
						}
						int pointIndex = categoryIndex;
						if (categoryAxis.IsPlotOrderReversed)
						{
							pointIndex = categoryCount - 1 - categoryIndex;
						}
						DataPoint2 point = points.GetPoint(pointIndex);
						if (point != null && !point.IsBlank())
						{
							double axisValue = valueAxis.ToScale((double)point.YValue);
							float height = (float)(crossesAt - axisValue) / (float)(axisMax - axisMin) * chart.GetPlotBox().Height;
							if (valueAxis.IsPlotOrderReversed)
							{
								height = -height;
							}
							object[] segment = new object[2];
							segment[0] = point;
							System.Drawing.PointF[] endpoints = StackedChartRenderer.GetBarEndpoints(graphics, chart, baseline, height, x, depth, seriesIndex + 1, seriesList.Count);
							segment[1] = endpoints;
							segments.Add(segment);
							// Rotations 90..180 always anchor on the second endpoint here, and
							// 270..360 always on the first.
							int endpointIndex = 0;
							if (chart.Rotation >= 90 && chart.Rotation < 270)
							{
								endpointIndex = 1;
							}
							object[] entry = new object[]
							{
								seriesIndex,
								pointIndex,
								endpoints[endpointIndex]
							};
							labels.Add(entry);
						}
						else
						{
							segments.Add(null);
						}
					}
					// The segments of this series are drawn before its labels, and both lists are
					// cleared for the next series.
					StackedChartRenderer.DrawConnectedSegments(graphics, chart, segments);
					segments.Clear();
					StackedChartRenderer.PositionDataLabels(graphics, chart, labels);
					labels.Clear();
				}
			}
		}
	}
}
