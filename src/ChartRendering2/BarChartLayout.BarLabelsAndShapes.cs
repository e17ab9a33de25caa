/*
 * Computes screen positions for 3-D bar charts under chart rotation and elevation: label anchors,
 * depth-ordered label insertion, scale fractions for bar side surfaces, and the eight corners of a
 * bar. GetCornerPoint is the shared step: it projects a footprint centred on method_13()'s
 * horizontal midpoint and returns one corner, and the other point calculations here all call it
 * with doubled distances. LayoutBarLabels walks series and categories in an order set by Rotation
 * and gets each bar's two edge points from GetBarEdgePoints. For each series it hands the segments
 * to ConnectSegmentPairs and the labels to PositionDataLabels, which sizes and places each label
 * rectangle. AddBarGeometry and ComputeBarShapeScale pick a polygon, ring, side-surface or ellipse
 * builder by the series' BarShape.
 */
using System;
using System.Collections;
using System.Drawing;
using App.Rendering;
using App.DrawingSurfaces;
using ns24;
using ns25;
using ns44;
using ChartRendering.Helpers;

namespace ChartRendering2
{
	internal partial struct BarChartLayout
	{
		/// <summary>
		/// Builds label anchors and edge segments for each non-empty data point, one series at a
		/// time. Rotation 0–89 and 180–269 use the first loop and 90–179 and 270–359 the second, so
		/// any Rotation outside 0–359 lays out nothing. baseValue is the value level bar heights
		/// are measured from, and top is passed on to GetBarEdgePoints.
		/// </summary>
		private static void LayoutBarLabels(IGraphicsContext graphics, ChartModel chart, float top, double baseValue)
		{
			SeriesCollection seriesCollection = chart.method_7();
			ChartAxis valueAxis = chart.method_9();
			ChartAxis categoryAxis = chart.method_1();
			ChartAxis seriesAxis = chart.method_11();
			float depthRatio = (float)chart.DepthPercent / 100f;
			float gapDepthRatio = (float)chart.GapDepth / 100f;
			ArrayList labels = new ArrayList();
			ScaleUnit scaleUnit = categoryAxis.BaseUnitScale;
			int minCategory = (int)categoryAxis.MinValue;
			int maxCategory = (int)categoryAxis.MaxValue;
			int slotCount = 0;
			// Showing the data table forces the between-categories layout, which adds one slot to
			// smethod_30's count and centres each x in its slot.
			bool betweenCategories = categoryAxis.AxisBetweenCategories || chart.IsDataTableShown;
			bool centerInSlot = betweenCategories;
			if (betweenCategories)
			{
				slotCount = AxisScaleHelper2.smethod_30(scaleUnit, maxCategory, minCategory, chart.vmethod_0()) + 1;
			}
			else
			{
				// When smethod_30 returns 0 the count is raised to 1 so the slotWidth division
				// below stays finite.
				slotCount = AxisScaleHelper2.smethod_30(scaleUnit, maxCategory, minCategory, chart.vmethod_0());
				if (slotCount == 0)
				{
					slotCount = 1;
				}
			}
			float slotWidth = chart.method_13().Width / (float)slotCount;
			// Example: slotWidth 50, DepthPercent 100 and GapDepth 150 give 50 × 1 / 2.5 = 20, so
			// bar depth plus gap depth equals slotWidth times the depth ratio.
			float barDepth = slotWidth * depthRatio / (1f + gapDepthRatio);
			ArrayList segments = new ArrayList();
			IList seriesList = seriesCollection.method_16();
			// Each category entry's text must parse as an int at the int.Parse calls below, or a
			// FormatException is thrown.
			ArrayList categories = SeriesValueHelper.smethod_79(chart.method_7().method_0(), chart.vmethod_0());
			int categoryCount = categories.Count;
			// In this quadrant pair series run from last to first; 180–269 flips that back to
			// first-to-last and also walks categories in reverse, and a reversed series axis flips
			// the series order once more. Example with 3 series at Rotation 200 and no reversal: i
			// = 0 gives position 2, flipped to 0.
			bool frontQuadrant = (chart.Rotation >= 0 && chart.Rotation < 90) || (chart.Rotation >= 180 && chart.Rotation < 270);
			if (frontQuadrant)
			{
				for (int i = 0; i < seriesList.Count; i++)
				{
					int seriesPosition = seriesList.Count - 1 - i;
					bool backRotation = chart.Rotation >= 180 && chart.Rotation < 270;
					if (backRotation)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					bool seriesReversed = seriesAxis.IsPlotOrderReversed;
					if (seriesReversed)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					ChartSeries series = (ChartSeries)seriesList[seriesPosition];
					int seriesIndex = series.Index;
					DataPointCollection points = series.method_9();
					for (int j = 0; j < categoryCount; j++)
					{
						int categoryPosition = j;
						bool reverseCategories = chart.Rotation >= 180 && chart.Rotation < 270;
						if (reverseCategories)
						{
							categoryPosition = categoryCount - 1 - categoryPosition;
						}
						// The category value is adjusted by smethod_33 and turned into a slot
						// index relative to the category axis minimum, so x is the slot's left
						// edge, or its centre when centerInSlot is set.
						int categoryValue = int.Parse(categories[categoryPosition].ToString());
						categoryValue = AxisScaleHelper2.smethod_33(scaleUnit, categoryValue, chart.vmethod_0());
						int slotIndex = AxisScaleHelper2.smethod_30(scaleUnit, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
						float slotOffset = slotWidth * (float)slotIndex;
						float x = chart.method_13().X + slotOffset;
						bool centered = centerInSlot;
						if (centered)
						{
							x += slotWidth / 2f;
						}
						// The point read follows the category axis order: with IsPlotOrderReversed
						// it is mirrored, so 5 categories and categoryPosition 1 read point 3.
						int pointIndex = categoryPosition;
						bool categoriesReversed = categoryAxis.IsPlotOrderReversed;
						if (categoriesReversed)
						{
							pointIndex = categoryCount - 1 - categoryPosition;
						}
						DataPoint dataPoint = points.method_1(pointIndex);
						// A missing point, or one for which imethod_0() is true, adds a null
						// segment and no label, which keeps one segments entry per visited
						// category.
						bool hasValue = dataPoint != null && !dataPoint.imethod_0();
						if (hasValue)
						{
							double scaledValue = valueAxis.method_21(dataPoint.YValue);
							// Height is the scaled value's distance from baseValue as a fraction
							// of the value-axis range, times method_13().Height. Example:
							// baseValue 0, scaled value 25, range 0–100 and Height 200 give −50; a
							// reversed value axis turns it into 50.
							float height = (float)(baseValue - scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
							bool valuesReversed = valueAxis.IsPlotOrderReversed;
							if (valuesReversed)
							{
								height = -height;
							}
							object[] segment = new object[]
							{
								dataPoint,
								BarChartLayout.GetBarEdgePoints(graphics, chart, top, height, x, barDepth, seriesIndex + 1, seriesList.Count)
							};
							segments.Add(segment);
							// The label uses the first edge point outside Rotation 90–269 and the
							// second inside it. The label has three entries and no alignment flag,
							// so PositionDataLabels centres it on this point.
							int labelCorner = 0;
							bool farSide = chart.Rotation >= 90 && chart.Rotation < 270;
							if (farSide)
							{
								labelCorner = 1;
							}
							object[] label = new object[]
							{
								seriesIndex,
								pointIndex,
								((PointF[])segment[1])[labelCorner]
							};
							labels.Add(label);
						}
						else
						{
							segments.Add(null);
						}
					}
					// Segments and labels are flushed after each series, so ConnectSegmentPairs
					// sees points of one series only and both lists start empty for the next one.
					BarChartLayout.ConnectSegmentPairs(graphics, chart, segments);
					segments.Clear();
					BarChartLayout.PositionDataLabels(graphics, chart, labels);
					labels.Clear();
				}
			}
			else
			{
				// Here series run first to last; 270–359 reverses both series and category order,
				// and a reversed series axis flips the series order again. The per-point steps
				// match the first branch.
				bool sideQuadrant = (chart.Rotation >= 90 && chart.Rotation < 180) || (chart.Rotation >= 270 && chart.Rotation < 360);
				if (sideQuadrant)
				{
					for (int i = 0; i < seriesList.Count; i++)
					{
						int seriesPosition = i;
						bool backRotation = chart.Rotation >= 270 && chart.Rotation < 360;
						if (backRotation)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						bool seriesReversed = seriesAxis.IsPlotOrderReversed;
						if (seriesReversed)
						{
							seriesPosition = seriesList.Count - 1 - seriesPosition;
						}
						ChartSeries series = (ChartSeries)seriesList[seriesPosition];
						int seriesIndex = series.Index;
						DataPointCollection points = series.method_9();
						for (int j = 0; j < categoryCount; j++)
						{
							int categoryPosition = j;
							bool reverseCategories = chart.Rotation >= 270 && chart.Rotation < 360;
							if (reverseCategories)
							{
								categoryPosition = categoryCount - 1 - categoryPosition;
							}
							int categoryValue = int.Parse(categories[categoryPosition].ToString());
							categoryValue = AxisScaleHelper2.smethod_33(scaleUnit, categoryValue, chart.vmethod_0());
							int slotIndex = AxisScaleHelper2.smethod_30(scaleUnit, categoryValue, (int)categoryAxis.MinValue, chart.vmethod_0());
							float slotOffset = slotWidth * (float)slotIndex;
							float x = chart.method_13().X + slotOffset;
							bool centered = centerInSlot;
							if (centered)
							{
								x += slotWidth / 2f;
							}
							int pointIndex = categoryPosition;
							bool categoriesReversed = categoryAxis.IsPlotOrderReversed;
							if (categoriesReversed)
							{
								pointIndex = categoryCount - 1 - categoryPosition;
							}
							DataPoint dataPoint = points.method_1(pointIndex);
							bool hasValue = dataPoint != null && !dataPoint.imethod_0();
							if (hasValue)
							{
								double scaledValue = valueAxis.method_21(dataPoint.YValue);
								float height = (float)(baseValue - scaledValue) / (float)(valueAxis.MaxValue - valueAxis.MinValue) * chart.method_13().Height;
								bool valuesReversed = valueAxis.IsPlotOrderReversed;
								if (valuesReversed)
								{
									height = -height;
								}
								object[] segment = new object[]
								{
									dataPoint,
									BarChartLayout.GetBarEdgePoints(graphics, chart, top, height, x, barDepth, seriesIndex + 1, seriesList.Count)
								};
								segments.Add(segment);
								int labelCorner = 0;
								bool farSide = chart.Rotation >= 90 && chart.Rotation < 270;
								if (farSide)
								{
									labelCorner = 1;
								}
								object[] label = new object[]
								{
									seriesIndex,
									pointIndex,
									((PointF[])segment[1])[labelCorner]
								};
								labels.Add(label);
							}
							else
							{
								segments.Add(null);
							}
						}
						BarChartLayout.ConnectSegmentPairs(graphics, chart, segments);
						segments.Clear();
						BarChartLayout.PositionDataLabels(graphics, chart, labels);
						labels.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Inserts label into labels keeping them ordered by a key, label[2] + label[3] rounded by
		/// adding 0.5 and truncating; both entries must be boxed floats or the casts throw. With
		/// Elevation ≥ 0 the largest key comes first, otherwise the smallest. An empty list simply
		/// receives the label.
		/// </summary>
		private static void InsertLabelByPosition(double value, object[] label, ArrayList labels, ChartAxis axis)
		{
			ChartModel chart = axis.Chart;
			int labelDepth = (int)((float)label[2] + (float)label[3] + 0.5);
			bool isEmpty = labels.Count == 0;
			if (isEmpty)
			{
				labels.Add(label);
			}
			else
			{
				for (int i = 0; i < labels.Count; i++)
				{
					object[] existing = (object[])labels[i];
					int existingDepth = (int)((float)existing[2] + (float)existing[3] + 0.5);
					bool viewedFromAbove = chart.Elevation >= 0;
					if (viewedFromAbove)
					{
						bool isDeeper = labelDepth > existingDepth;
						if (isDeeper)
						{
							labels.Insert(i, label);
							break;
						}
						// At an equal key the sign of value and the axis plot order decide whether
						// the new label goes before or after; a zero value always goes after.
						// Example: keys [30, 20], Elevation 10, new key 25: at i = 0 nothing
						// matches and 0 is not last, at i = 1 25 > 20 inserts at 1, giving [30,
						// 25, 20].
						bool isSameDepth = labelDepth == existingDepth;
						if (isSameDepth)
						{
							bool isPlotOrderReversed = axis.IsPlotOrderReversed;
							if (isPlotOrderReversed)
							{
								bool isPositive = value > 0.0;
								if (isPositive)
								{
									labels.Insert(i, label);
								}
								else
								{
									labels.Insert(i + 1, label);
								}
							}
							else
							{
								bool isNegative = value < 0.0;
								if (isNegative)
								{
									labels.Insert(i, label);
								}
								else
								{
									labels.Insert(i + 1, label);
								}
							}
							break;
						}
						// Reaching the last label without a match appends. Without the break, the
						// loop would reach the new label, find an equal key and insert it a second
						// time.
						bool isLast = i == labels.Count - 1;
						if (isLast)
						{
							labels.Add(label);
							break;
						}
					}
					else
					{
						// With negative elevation the order is ascending, and the tie rule is
						// mirrored: a positive value goes first when the axis is not reversed, a
						// negative one when it is.
						bool isShallower = labelDepth < existingDepth;
						if (isShallower)
						{
							labels.Insert(i, label);
							break;
						}
						bool isSameDepth = labelDepth == existingDepth;
						if (isSameDepth)
						{
							bool isInOrder = !axis.IsPlotOrderReversed;
							if (isInOrder)
							{
								bool isPositive = value > 0.0;
								if (isPositive)
								{
									labels.Insert(i, label);
								}
								else
								{
									labels.Insert(i + 1, label);
								}
							}
							else
							{
								bool isNegative = value < 0.0;
								if (isNegative)
								{
									labels.Insert(i, label);
								}
								else
								{
									labels.Insert(i + 1, label);
								}
							}
							break;
						}
						bool isLast = i == labels.Count - 1;
						if (isLast)
						{
							labels.Add(label);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a point level with y = top + height at the bar's horizontal centre. It uses
		/// corner 0 when that centre is at or left of method_3() and corner 1 otherwise, and then
		/// shifts it by a margin. The span is twice the distance from method_3(), since
		/// GetCornerPoint places corners half a span either side of its centre.
		/// </summary>
		private static PointF GetOutsideLabelPoint(ChartModel chart, float x, float width, float depth, float top, float height, bool above)
		{
			float halfWidth = width / 2f;
			float center = chart.method_13().method_3();
			x += halfWidth;
			PointF point = PointF.Empty;
			bool leftOfCenter = x <= center;
			if (leftOfCenter)
			{
				float span = 2f * (center - x);
				point = BarChartLayout.GetCornerPoint(chart, top + height, span, depth, 0);
			}
			else
			{
				float span = 2f * (x - center);
				point = BarChartLayout.GetCornerPoint(chart, top + height, span, depth, 1);
			}
			// The shift is 2 × LabelLayout.int_0 + 1 units in y. It is subtracted when above is
			// true and added otherwise.
			float margin = (float)(2 * LabelLayout.int_0 + 1);
			bool placeAbove = above;
			if (placeAbove)
			{
				point.Y -= margin;
			}
			else
			{
				point.Y += margin;
			}
			return point;
		}

		/// <summary>
		/// Returns a mid-height point (top + height / 2) whose x offset within the bar, depth and
		/// corner depend on the 45-degree octant of Rotation. Octants 1, 2, 5 and 6 zero the depth,
		/// octants 3 and 4 use corners 3 and 2, and the rest use corners 0 and 1. Example: Rotation
		/// 100 is octant 2, so x moves to the bar's right edge and depth becomes 0.
		/// </summary>
		internal static PointF GetRotatedLabelPoint(ChartModel chart, float x, float width, float depth, float top, float height)
		{
			int octant = chart.Rotation / 45;
			float xOffset = 0f;
			int cornerKind = 0;
			switch (octant)
			{
			case 1:
				xOffset = width;
				depth = 0f;
				break;
			case 2:
				xOffset = width;
				depth = 0f;
				break;
			case 3:
				xOffset = width / 2f;
				cornerKind = 1;
				break;
			case 4:
				xOffset = width / 2f;
				cornerKind = 2;
				break;
			case 5:
				xOffset = 0f;
				depth = 0f;
				break;
			case 6:
				xOffset = 0f;
				depth = 0f;
				break;
			case 7:
				xOffset = width / 2f;
				break;
			case 0:
			case 8:
				xOffset = width / 2f;
				break;
			}
			float center = chart.method_13().method_3();
			x += xOffset;
			bool leftOfCenter = x <= center;
			if (leftOfCenter)
			{
				float span = 2f * (center - x);
				int index;
				if (cornerKind == 0)
				{
					index = 0;
				}
				else
				{
					index = 3;
				}
				return BarChartLayout.GetCornerPoint(chart, top + height / 2f, span, depth, index);
			}
			float rightSpan = 2f * (x - center);
			int rightIndex;
			if (cornerKind == 0)
			{
				rightIndex = 1;
			}
			else
			{
				rightIndex = 2;
			}
			return BarChartLayout.GetCornerPoint(chart, top + height / 2f, rightSpan, depth, rightIndex);
		}

		/// <summary>
		/// Each entry is {seriesIndex, pointIndex, anchor} with an optional fourth bool.
		/// Three-entry labels are centred on the anchor. Four-entry labels stay centred in x but
		/// sit above the anchor when the flag is true and below it otherwise. Example: anchor (100,
		/// 50) and size 40 × 20 give left 80 with top 40 centred, 30 above, 50 below.
		/// </summary>
		internal static void PositionDataLabels(IGraphicsContext graphics, ChartModel chart, ArrayList labels)
		{
			SeriesCollection seriesCollection = chart.method_7();
			for (int i = 0; i < labels.Count; i++)
			{
				object[] entry = (object[])labels[i];
				int seriesIndex = (int)entry[0];
				int pointIndex = (int)entry[1];
				PointF anchor = (PointF)entry[2];
				bool alignVertically = false;
				bool above = false;
				bool hasAlignment = entry.Length == 4;
				if (hasAlignment)
				{
					alignVertically = true;
					above = (bool)entry[3];
				}
				DataLabel dataLabel = seriesCollection.method_9(seriesIndex).method_9().method_1(pointIndex)
					.method_6();
				// The label is measured by LabelLayout.smethod_0 with method_13().Width, truncated
				// to int, as the width argument.
				SizeF labelSize = LabelLayout.smethod_0(graphics, chart.method_1(), seriesCollection, seriesIndex, pointIndex, (int)chart.method_13().Width);
				float left = anchor.X - labelSize.Width / 2f;
				float labelTop = anchor.Y - labelSize.Height / 2f;
				bool useAlignment = alignVertically;
				if (useAlignment)
				{
					bool placeAbove = above;
					if (placeAbove)
					{
						labelTop = anchor.Y - labelSize.Height;
					}
					else
					{
						labelTop = anchor.Y;
					}
				}
				// The code sets rectangle_1, then calls method_11(), and passes rectangle_0 to
				// LabelLayout.smethod_1 only after that call; keep this order.
				dataLabel.method_0().rectangle_1 = new Rectangle(MathHelper.smethod_8(left), MathHelper.smethod_8(labelTop), MathHelper.smethod_6(labelSize.Width), MathHelper.smethod_6(labelSize.Height));
				dataLabel.method_0().method_11();
				LabelLayout.smethod_1(graphics, chart.method_1(), seriesCollection, seriesIndex, pointIndex, dataLabel.method_0().rectangle_0);
			}
		}

		/// <summary>
		/// Works out bottomScale and topScale for a bar's surface and passes them to
		/// BuildSideSurface or BuildEllipseSurface, chosen by series.BarShape. Rectangle2 and
		/// Pyramid2 pass 1 and 1, and BarShape values not listed build nothing. A zero Y value
		/// reuses lastScale for both fractions, and a zero total gives 1 so no division by zero
		/// occurs.
		/// </summary>
		private static void ComputeBarShapeScale(IGraphicsContext graphics, DataPoint dataPoint, ChartModel chart, float top, float height, float left, float width, float depth, double stackBase, ref double lastScale)
		{
			ChartSeries series = dataPoint.method_1().method_0();
			double bottomScale = 1.0;
			double topScale = 1.0;
			switch (series.BarShape)
			{
			case BarShape.Rectangle2:
				BarChartLayout.BuildSideSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			// For a stacked series the totals come from SumPointValues, and the origin is the
			// value axis MinValue for FromAxis, MaxValue for ToAxis, otherwise 0; only the first
			// series has the origin subtracted from its Y. Example, not the first series: positive
			// total 100, origin 0, stackBase 60 and Y 40 give bottom (100 − 60) / 100 = 0.4 and
			// top (100 − 20) / 100 = 0.8.
			case BarShape.Stacked:
			{
				bool bStacked = series.method_29();
				bool bPercentStacked = series.method_31();
				if (bStacked)
				{
					SeriesCollection seriesCollection = chart.method_7();
					ArrayList seriesList = seriesCollection.method_16();
					ChartSeries firstSeries = (ChartSeries)seriesList[0];
					StackOrigin stackedType = SeriesValueHelper.smethod_40(seriesList);
					double valueBaseAtOrigin = 0.0;
					bool fromAxis = stackedType == StackOrigin.FromAxis;
					if (fromAxis)
					{
						valueBaseAtOrigin = chart.ValueAxis.MinValue;
					}
					else
					{
						bool toAxis = stackedType == StackOrigin.ToAxis;
						if (toAxis)
						{
							valueBaseAtOrigin = chart.ValueAxis.MaxValue;
						}
					}
					double positiveTotal;
					double negativeTotal;
					BarChartLayout.SumPointValues(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
					bool isZero = dataPoint.YValue == 0.0;
					if (isZero)
					{
						bottomScale = lastScale;
						topScale = lastScale;
					}
					else
					{
						bool isPositive = dataPoint.YValue > 0.0;
						if (isPositive)
						{
							double yValue = dataPoint.YValue;
							bool isFirstSeries = series == firstSeries;
							if (isFirstSeries)
							{
								yValue -= valueBaseAtOrigin;
							}
							bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / (positiveTotal - valueBaseAtOrigin)));
							topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - yValue)) / (positiveTotal - valueBaseAtOrigin)));
						}
						else
						{
							double yValue2 = dataPoint.YValue;
							bool isFirstSeries = series == firstSeries;
							if (isFirstSeries)
							{
								yValue2 -= valueBaseAtOrigin;
							}
							bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / (negativeTotal - valueBaseAtOrigin)));
							topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - yValue2)) / (negativeTotal - valueBaseAtOrigin)));
						}
					}
				}
				else
				{
					// Percent-stacked series divide by the total alone, with no origin term.
					// Series of neither stacked kind get bottomScale 0 and topScale 1.
					bool percentStacked = bPercentStacked;
					if (percentStacked)
					{
						double positiveTotal;
						double negativeTotal;
						BarChartLayout.SumPointValues(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
						bool isZero = dataPoint.YValue == 0.0;
						if (isZero)
						{
							bottomScale = lastScale;
							topScale = lastScale;
						}
						else
						{
							bool isPositive = dataPoint.YValue > 0.0;
							if (isPositive)
							{
								bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
								topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
							}
							else
							{
								bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
								topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
							}
						}
					}
					else
					{
						bottomScale = 0.0;
					}
				}
				BarChartLayout.BuildSideSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			}
			// Unlike Stacked, this case takes a stacked series' totals from GetStackedExtremes. An
			// unstacked series takes bottomScale from CalculateValueRatio, with topScale 1.
			case BarShape.StackedPercent:
			{
				bool bStacked = series.method_29();
				bool bPercentStacked = series.method_31();
				if (bStacked)
				{
					double positiveTotal;
					double negativeTotal;
					BarChartLayout.GetStackedExtremes(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
					bool isZero = dataPoint.YValue == 0.0;
					if (isZero)
					{
						bottomScale = lastScale;
						topScale = lastScale;
					}
					else
					{
						bool isPositive = dataPoint.YValue > 0.0;
						if (isPositive)
						{
							bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
							topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
						}
						else
						{
							bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
							topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
						}
					}
				}
				else
				{
					bool percentStacked = bPercentStacked;
					if (percentStacked)
					{
						double positiveTotal;
						double negativeTotal;
						BarChartLayout.SumPointValues(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
						bool isZero = dataPoint.YValue == 0.0;
						if (isZero)
						{
							bottomScale = lastScale;
							topScale = lastScale;
						}
						else
						{
							bool isPositive = dataPoint.YValue > 0.0;
							if (isPositive)
							{
								bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
								topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
							}
							else
							{
								bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
								topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
							}
						}
					}
					else
					{
						bottomScale = (float)BarChartLayout.CalculateValueRatio(dataPoint);
						topScale = 1.0;
					}
				}
				BarChartLayout.BuildSideSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			}
			case BarShape.Pyramid2:
				BarChartLayout.BuildEllipseSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			// Both stacked kinds use the same total-only formula with SumPointValues; unstacked
			// series get bottomScale 0 and topScale 1.
			case BarShape.Cone2:
			{
				bool bStacked = series.method_29();
				bool bPercentStacked = series.method_31();
				bool anyStacked = bStacked || bPercentStacked;
				if (anyStacked)
				{
					double positiveTotal;
					double negativeTotal;
					BarChartLayout.SumPointValues(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
					bool isZero = dataPoint.YValue == 0.0;
					if (isZero)
					{
						bottomScale = lastScale;
						topScale = lastScale;
					}
					else
					{
						bool isPositive = dataPoint.YValue > 0.0;
						if (isPositive)
						{
							bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
							topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
						}
						else
						{
							bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
							topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
						}
					}
				}
				else
				{
					bottomScale = 0.0;
				}
				BarChartLayout.BuildEllipseSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			}
			// Follows the StackedPercent rules exactly but builds an ellipse surface.
			case BarShape.ConePercent:
			{
				bool bStacked = series.method_29();
				bool bPercentStacked = series.method_31();
				if (bStacked)
				{
					double positiveTotal;
					double negativeTotal;
					BarChartLayout.GetStackedExtremes(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
					bool isZero = dataPoint.YValue == 0.0;
					if (isZero)
					{
						bottomScale = lastScale;
						topScale = lastScale;
					}
					else
					{
						bool isPositive = dataPoint.YValue > 0.0;
						if (isPositive)
						{
							bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
							topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
						}
						else
						{
							bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
							topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
						}
					}
				}
				else
				{
					bool percentStacked = bPercentStacked;
					if (percentStacked)
					{
						double positiveTotal;
						double negativeTotal;
						BarChartLayout.SumPointValues(series.NSeries, dataPoint.Index, out positiveTotal, out negativeTotal);
						bool isZero = dataPoint.YValue == 0.0;
						if (isZero)
						{
							bottomScale = lastScale;
							topScale = lastScale;
						}
						else
						{
							bool isPositive = dataPoint.YValue > 0.0;
							if (isPositive)
							{
								bottomScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - stackBase) / positiveTotal));
								topScale = ((positiveTotal == 0.0) ? 1.0 : ((positiveTotal - (stackBase - dataPoint.YValue)) / positiveTotal));
							}
							else
							{
								bottomScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - stackBase) / negativeTotal));
								topScale = ((negativeTotal == 0.0) ? 1.0 : ((negativeTotal - (stackBase - dataPoint.YValue)) / negativeTotal));
							}
						}
					}
					else
					{
						bottomScale = (float)BarChartLayout.CalculateValueRatio(dataPoint);
						topScale = 1.0;
					}
				}
				BarChartLayout.BuildEllipseSurface(graphics, dataPoint, chart, top, height, left, width, depth, (float)bottomScale, (float)topScale);
				break;
			}
			}
		}

		/// <summary>
		/// Projects a footprint of the given width and depth, centred on method_13().X + Width / 2
		/// at height y, for the current Rotation and Elevation, and returns corner 0–3; any other
		/// index throws. Octants 0, 3, 4, 7 and 8 put width in front, and octants 1, 2, 5 and 6
		/// swap width and depth. An octant outside 0–8 leaves every corner at (0, 0).
		/// </summary>
		internal static PointF GetCornerPoint(ChartModel chart, float y, float width, float depth, int corner)
		{
			PointF center = new PointF(chart.method_13().X + chart.method_13().Width / 2f, y);
			// The angle within the quarter turn is folded to 0–45: Rotation 60 gives 60, folded to
			// 30, in octant 1. The side face spans sideWidth × sin(that angle) across and
			// sideWidth × sin(Elevation) up or down, and each corner sits half of these from the
			// centre.
			int viewAngle = chart.Rotation % 90;
			bool pastDiagonal = viewAngle >= 45;
			if (pastDiagonal)
			{
				viewAngle = 90 - viewAngle;
			}
			int octant = chart.Rotation / 45;
			float frontWidth = 0f;
			float sideWidth = 0f;
			switch (octant)
			{
			case 0:
			case 3:
			case 4:
			case 7:
			case 8:
				frontWidth = width;
				sideWidth = depth;
				break;
			default:
				frontWidth = depth;
				sideWidth = width;
				break;
			}
			float sideOffset = sideWidth * (float)Math.Sin(viewAngle * Math.PI / 180.0);
			float elevationOffset = sideWidth * (float)Math.Sin((double)chart.Elevation * Math.PI / 180.0);
			PointF[] corners = new PointF[4];
			switch (octant)
			{
			case 1:
				corners[0].X = center.X - (frontWidth + sideOffset) / 2f;
				corners[1].X = corners[0].X + sideOffset;
				corners[2].X = corners[1].X + frontWidth;
				corners[3].X = corners[0].X + frontWidth;
				corners[0].Y = center.Y - elevationOffset / 2f;
				corners[1].Y = corners[0].Y + elevationOffset;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 2:
				corners[1].X = center.X - (frontWidth + sideOffset) / 2f;
				corners[0].X = corners[1].X + sideOffset;
				corners[2].X = corners[1].X + frontWidth;
				corners[3].X = corners[0].X + frontWidth;
				corners[0].Y = center.Y - elevationOffset / 2f;
				corners[1].Y = corners[0].Y + elevationOffset;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 3:
				corners[1].X = center.X - (frontWidth + sideOffset) / 2f;
				corners[0].X = corners[1].X + frontWidth;
				corners[2].X = corners[1].X + sideOffset;
				corners[3].X = corners[2].X + frontWidth;
				corners[0].Y = center.Y - elevationOffset / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + elevationOffset;
				corners[3].Y = corners[2].Y;
				break;
			case 4:
				corners[0].X = center.X + (frontWidth + sideOffset) / 2f;
				corners[1].X = corners[0].X - frontWidth;
				corners[2].X = corners[1].X - sideOffset;
				corners[3].X = corners[2].X + frontWidth;
				corners[0].Y = center.Y - elevationOffset / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + elevationOffset;
				corners[3].Y = corners[2].Y;
				break;
			case 5:
				corners[0].X = center.X + (frontWidth + sideOffset) / 2f;
				corners[1].X = corners[0].X - sideOffset;
				corners[2].X = corners[1].X - frontWidth;
				corners[3].X = corners[0].X - frontWidth;
				corners[0].Y = center.Y + elevationOffset / 2f;
				corners[1].Y = corners[0].Y - elevationOffset;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 6:
				corners[1].X = center.X + (frontWidth + sideOffset) / 2f;
				corners[0].X = corners[1].X - sideOffset;
				corners[2].X = corners[1].X - frontWidth;
				corners[3].X = corners[0].X - frontWidth;
				corners[0].Y = center.Y + elevationOffset / 2f;
				corners[1].Y = corners[0].Y - elevationOffset;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 7:
				corners[1].X = center.X + (frontWidth + sideOffset) / 2f;
				corners[0].X = corners[1].X - frontWidth;
				corners[2].X = corners[1].X - sideOffset;
				corners[3].X = corners[2].X - frontWidth;
				corners[0].Y = center.Y + elevationOffset / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - elevationOffset;
				corners[3].Y = corners[2].Y;
				break;
			// Example: width 40, depth 10, Rotation 20 and Elevation 15 give sideOffset ≈ 3.42 and
			// elevationOffset ≈ 2.59. Corners 0 and 1 then lie at centre x − 21.71 and + 18.29
			// with y + 1.29, while corners 2 and 3 are 3.42 further right at y − 1.29.
			case 0:
			case 8:
				corners[0].X = center.X - (frontWidth + sideOffset) / 2f;
				corners[1].X = corners[0].X + frontWidth;
				corners[2].X = corners[1].X + sideOffset;
				corners[3].X = corners[0].X + sideOffset;
				corners[0].Y = center.Y + elevationOffset / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - elevationOffset;
				corners[3].Y = corners[2].Y;
				break;
			}
			return corners[corner];
		}

		/// <summary>
		/// Returns two points at y = top + height on one side of the bar, one bar depth apart, for
		/// a series in a depth slot of method_13().Depth / seriesCount. seriesNumber is 1-based,
		/// and a reversed series axis mirrors it and always takes the second branch.
		/// </summary>
		internal static PointF[] GetBarEdgePoints(IGraphicsContext graphics, ChartModel chart, float top, float height, float x, float barDepth, int seriesNumber, int seriesCount)
		{
			float gap = barDepth * (float)chart.GapDepth / 100f;
			PointF[] points = new PointF[2];
			float center = chart.method_13().method_3();
			ChartAxis seriesAxis = chart.method_11();
			float slotDepth = chart.method_13().Depth / (float)seriesCount;
			float halfCount = (float)seriesCount / 2f;
			bool isPlotOrderReversed = seriesAxis.IsPlotOrderReversed;
			if (isPlotOrderReversed)
			{
				seriesNumber = seriesCount + 1 - seriesNumber;
			}
			// Example: 4 series, slot depth 10, barDepth 5 and GapDepth 100 (gap 5). Series 1
			// takes the first branch with ((2 − 1) × 10 + 2.5 + 5) × 2 = 35 and 25 for its second
			// point, while series 3 gets ((3 − 2) × 10 − 2.5 − 5) × 2 = 5, then 15. The doubling
			// offsets GetCornerPoint's halving.
			bool inFrontHalf = (float)seriesNumber <= halfCount && !seriesAxis.IsPlotOrderReversed;
			if (inFrontHalf)
			{
				float depthOffset = ((halfCount - (float)seriesNumber) * slotDepth + gap / 2f + barDepth) * 2f;
				bool leftOfCenter = x <= center;
				if (leftOfCenter)
				{
					float span = 2f * (center - x);
					points[0] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 0);
					depthOffset -= barDepth * 2f;
					points[1] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 0);
				}
				else
				{
					float span = 2f * (x - center);
					points[0] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 1);
					depthOffset -= barDepth * 2f;
					points[1] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 1);
				}
			}
			else
			{
				float depthOffset = (((float)seriesNumber - halfCount) * slotDepth - gap / 2f - barDepth) * 2f;
				bool leftOfCenter = x <= center;
				if (leftOfCenter)
				{
					float span = 2f * (center - x);
					points[0] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 3);
					depthOffset += barDepth * 2f;
					points[1] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 3);
				}
				else
				{
					float span = 2f * (x - center);
					points[0] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 2);
					depthOffset += barDepth * 2f;
					points[1] = BarChartLayout.GetCornerPoint(chart, top + height, span, depthOffset, 2);
				}
			}
			return points;
		}

		/// <summary>
		/// Rectangle2 and Stacked go to BuildBarPolygon with top ratio 1 and 0, and Pyramid2 and
		/// Cone2 go to BuildRingPoints with 1 and 0. Any other shape adds nothing.
		/// </summary>
		private static void AddBarGeometry(IGraphicsContext graphics, DataPoint dataPoint, ChartModel chart, float top, float height, float left, float width, float depth, int seriesNumber, int seriesCount)
		{
			ChartSeries series = dataPoint.method_1().method_0();
			switch (series.BarShape)
			{
			case BarShape.Rectangle2:
				BarChartLayout.BuildBarPolygon(graphics, dataPoint, chart, top, height, left, width, depth, seriesNumber, seriesCount, 1f);
				break;
			case BarShape.Stacked:
				BarChartLayout.BuildBarPolygon(graphics, dataPoint, chart, top, height, left, width, depth, seriesNumber, seriesCount, 0f);
				break;
			case BarShape.Pyramid2:
				BarChartLayout.BuildRingPoints(graphics, dataPoint, chart, top, height, left, width, depth, seriesNumber, seriesCount, 1f);
				break;
			case BarShape.Cone2:
				BarChartLayout.BuildRingPoints(graphics, dataPoint, chart, top, height, left, width, depth, seriesNumber, seriesCount, 0f);
				break;
			}
		}

		/// <summary>
		/// Computes eight corners of a bar: 0–3 on the base at y = top and 4–7 at y + height, the
		/// top face width × topRatio wide and centred over the base. Example: left 10, width 20 and
		/// topRatio 0 put both top x positions at 20, while topRatio 1 gives a box. Base corners
		/// are appended to arrayList_0 and top ones to arrayList_1 without clearing, then DrawBox3D
		/// is called.
		/// </summary>
		private static void BuildBarPolygon(IGraphicsContext graphics, DataPoint dataPoint, ChartModel chart, float top, float height, float left, float width, float depth, int seriesNumber, int seriesCount, float topRatio)
		{
			float gap = depth * (float)chart.GapDepth / 100f;
			PointF[] corners = new PointF[8];
			float center = chart.method_13().method_3();
			ChartAxis seriesAxis = chart.method_11();
			float bottomX = left;
			float topX = left + width * (1f - topRatio) / 2f;
			float slotDepth = chart.method_13().Depth / (float)seriesCount;
			float halfCount = (float)seriesCount / 2f;
			bool isPlotOrderReversed = seriesAxis.IsPlotOrderReversed;
			if (isPlotOrderReversed)
			{
				seriesNumber = seriesCount + 1 - seriesNumber;
			}
			bool inFront = false;
			bool inFrontHalf = (float)seriesNumber <= halfCount && !seriesAxis.IsPlotOrderReversed;
			if (inFrontHalf)
			{
				inFront = true;
			}
			// This offset, negated for the first branch, equals GetBarEdgePoints' offset for the
			// same values, so both methods put a series at the same depth. It is recomputed after
			// each use because the steps below shift it by twice the depth.
			float depthOffset = ((float)((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
			bool front = inFront;
			int leftCorner;
			int rightCorner;
			if (front)
			{
				depthOffset = -depthOffset;
				leftCorner = 0;
				rightCorner = 1;
			}
			else
			{
				leftCorner = 3;
				rightCorner = 2;
			}
			// The first pass fills corners 0 and 3 at the left x and the second fills 1 and 2 at
			// the right x, so the base runs 0, 1, 2, 3 around the footprint; backIndexOffset moves
			// from 3 to 1 for that pairing.
			int backIndexOffset = 3;
			for (int i = 0; i < 2; i++)
			{
				float span;
				bool bottomLeftOfCenter = bottomX <= center;
				if (bottomLeftOfCenter)
				{
					span = 2f * (center - bottomX);
					corners[i] = BarChartLayout.GetCornerPoint(chart, top, span, depthOffset, leftCorner);
					bool towardFront = inFront;
					if (towardFront)
					{
						depthOffset -= depth * 2f;
					}
					else
					{
						depthOffset += depth * 2f;
					}
					corners[i + backIndexOffset] = BarChartLayout.GetCornerPoint(chart, top, span, depthOffset, leftCorner);
				}
				else
				{
					span = 2f * (bottomX - center);
					corners[i] = BarChartLayout.GetCornerPoint(chart, top, span, depthOffset, rightCorner);
					bool towardFront = inFront;
					if (towardFront)
					{
						depthOffset -= depth * 2f;
					}
					else
					{
						depthOffset += depth * 2f;
					}
					corners[i + backIndexOffset] = BarChartLayout.GetCornerPoint(chart, top, span, depthOffset, rightCorner);
				}
				depthOffset = ((float)((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
				bool flipAgain = inFront;
				if (flipAgain)
				{
					depthOffset = -depthOffset;
				}
				PointF point;
				bool topLeftOfCenter = topX <= center;
				if (topLeftOfCenter)
				{
					span = 2f * (center - topX);
					point = BarChartLayout.GetCornerPoint(chart, top, span, BarChartLayout.ApplyGapOffset(depthOffset, inFront, depth, topRatio), leftCorner);
					corners[i + 4].X = point.X;
					corners[i + 4].Y = point.Y + height;
					// Only a full-width top steps the second top corner by the bar depth. With any
					// other topRatio both top corners use the same depthOffset, passed through
					// ApplyGapOffset.
					bool fullTop = topRatio == 1f;
					if (fullTop)
					{
						bool towardFront = inFront;
						if (towardFront)
						{
							depthOffset -= depth * 2f;
						}
						else
						{
							depthOffset += depth * 2f;
						}
					}
					point = BarChartLayout.GetCornerPoint(chart, top, span, BarChartLayout.ApplyGapOffset(depthOffset, inFront, depth, topRatio), leftCorner);
					corners[i + backIndexOffset + 4].X = point.X;
					corners[i + backIndexOffset + 4].Y = point.Y + height;
				}
				else
				{
					span = 2f * (topX - center);
					point = BarChartLayout.GetCornerPoint(chart, top, span, BarChartLayout.ApplyGapOffset(depthOffset, inFront, depth, topRatio), rightCorner);
					corners[i + 4].X = point.X;
					corners[i + 4].Y = point.Y + height;
					bool fullTop = topRatio == 1f;
					if (fullTop)
					{
						bool towardFront = inFront;
						if (towardFront)
						{
							depthOffset -= depth * 2f;
						}
						else
						{
							depthOffset += depth * 2f;
						}
					}
					point = BarChartLayout.GetCornerPoint(chart, top, span, BarChartLayout.ApplyGapOffset(depthOffset, inFront, depth, topRatio), rightCorner);
					corners[i + backIndexOffset + 4].X = point.X;
					corners[i + backIndexOffset + 4].Y = point.Y + height;
				}
				// For the right edge the base x moves by the full width and the top x by width ×
				// topRatio.
				backIndexOffset = 1;
				bottomX += width;
				topX += width * topRatio;
				depthOffset = ((float)((float)seriesNumber - halfCount) * slotDepth - gap / 2f - depth) * 2f;
				bool resetFront = inFront;
				if (resetFront)
				{
					depthOffset = -depthOffset;
				}
			}
			dataPoint.arrayList_0.Add(new PointF(corners[0].X, corners[0].Y));
			dataPoint.arrayList_0.Add(new PointF(corners[1].X, corners[1].Y));
			dataPoint.arrayList_0.Add(new PointF(corners[2].X, corners[2].Y));
			dataPoint.arrayList_0.Add(new PointF(corners[3].X, corners[3].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
			BarChartLayout.DrawBox3D(graphics, chart, dataPoint, corners, height);
		}
	}
}
