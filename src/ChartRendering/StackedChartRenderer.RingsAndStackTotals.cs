/*
 * Builds the 3D outline geometry for stacked chart points and supplies the value helpers used
 * alongside it. The geometry methods share one pattern: a position along the category direction is
 * measured against the plot box's center X, that distance is doubled, and the point is placed by
 * GetRotatedPoint with a side index (0 or 1 in front, 3 or 2 behind) picked by which side of the
 * pivot it falls on. Ring and cap builders store two point sets on the data point before handing
 * off to the drawing helpers. GetYValueRatio and the stacked-total helpers only read series values
 * and draw nothing.
 */
using App.Helpers;
using ChartRendering.Model;
using App.DrawingSurfaces;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Traces an outer ellipse and an inner one scaled by innerRatio for one point, keyed by
		/// whole degrees. Each angle's along-axis position comes from a cosine and its depth swing
		/// from a sine. Both rings are copied onto the data point and then drawn in six
		/// DrawSeriesRing passes.
		/// </summary>
		private static void BuildRingSegments(IGraphicsContext graphics, DataPoint2 dataPoint, Chart2 chart, float left, float offsetY, float start, float length, float depth, int seriesIndex, int seriesCount, float innerRatio)
		{
			float pivot = chart.GetPlotBox().GetCenterX();
			// Keys are integer degrees 0 to 360, and each value is a PointF. The map lets both
			// halves of the ellipse be filled from one half-turn loop.
			Hashtable outerPoints = new Hashtable();
			Hashtable innerPoints = new Hashtable();
			float center = start + length / 2f;
			// GapDepth is a percentage of the point depth. For example, depth 8 with GapDepth 50
			// gives gap 4.
			float gap = depth * (float)chart.GapDepth / 100f;
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			float seriesDepth = chart.GetPlotBox().Depth / (float)seriesCount;
			float halfCount = (float)seriesCount / 2f;
			if (seriesAxis.IsPlotOrderReversed)
			{
				// Mirrors the series slot when plot order is reversed. With 4 series, index 1
				// becomes 4 and index 4 becomes 1.
				seriesIndex = seriesCount + 1 - seriesIndex;
			}
			bool isFront = false;
			// A reversed axis never yields a front series. After mirroring, every series uses the
			// back sides 3 and 2.
			if ((float)seriesIndex <= halfCount && !seriesAxis.IsPlotOrderReversed)
			{
				isFront = true;
			}
			// Centre depth offset of this series' slot. With 4 series, plot depth 40 (slot 10),
			// index 1, depth 8 and gap 4, it is ((1 - 2) * 10 - 2 - 4) * 2 = -32. Front series
			// negate it, so this one ends at 32.
			float offset = ((float)seriesIndex - halfCount) * seriesDepth - gap / 2f - depth / 2f;
			offset *= 2f;
			int nearSide;
			int farSide;
			if (isFront)
			{
				offset = -offset;
				nearSide = 0;
				farSide = 1;
			}
			else
			{
				nearSide = 3;
				farSide = 2;
			}
			// Each step i writes keys i and 360 - i, so 181 steps cover 0 to 360. Keys 0 and 360
			// come from the same step, and at i = 180 both keys are 180. The ContainsKey checks
			// keep Hashtable.Add from throwing on that duplicate.
			for (int i = 0; i <= 180; i++)
			{
				double angle = (double)i * Math.PI / 180.0;
				float sweep = (float)((double)depth * Math.Sin(angle));
				// At i = 0 the position is start + length, and at i = 180 it is start. The sweep
				// is 0 at both ends and reaches the full depth at i = 90.
				float position = (float)((double)center + (double)(length / 2f) * Math.Cos(angle));
				// Positions at or left of the pivot use the near side index, and the rest use the
				// far side. The distance passed on is twice the gap to the pivot.
				if (position <= pivot)
				{
					float distance = 2f * (pivot - position);
					if (!outerPoints.ContainsKey(360 - i))
					{
						outerPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(360 - i, isFront, offset, sweep), nearSide));
					}
					if (!outerPoints.ContainsKey(i))
					{
						outerPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(i, isFront, offset, sweep), nearSide));
					}
				}
				else
				{
					float distance = 2f * (position - pivot);
					if (!outerPoints.ContainsKey(360 - i))
					{
						outerPoints.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(360 - i, isFront, offset, sweep), farSide));
					}
					if (!outerPoints.ContainsKey(i))
					{
						outerPoints.Add(i, StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(i, isFront, offset, sweep), farSide));
					}
				}
				// The inner ring shrinks both the half-length and the sweep by innerRatio. Only
				// the inner points are moved down by offsetY.
				position = (float)((double)center + (double)(length / 2f) * (double)innerRatio * Math.Cos(angle));
				sweep = (float)((double)depth * (double)innerRatio * Math.Sin(angle));
				if (position <= pivot)
				{
					float distance = 2f * (pivot - position);
					if (!innerPoints.ContainsKey(360 - i))
					{
						PointF mirroredPoint = StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(360 - i, isFront, offset, sweep), nearSide);
						mirroredPoint.Y += offsetY;
						innerPoints.Add(360 - i, mirroredPoint);
					}
					if (!innerPoints.ContainsKey(i))
					{
						PointF anglePoint = StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(i, isFront, offset, sweep), nearSide);
						anglePoint.Y += offsetY;
						innerPoints.Add(i, anglePoint);
					}
				}
				else
				{
					float distance = 2f * (position - pivot);
					if (!innerPoints.ContainsKey(360 - i))
					{
						PointF mirroredPoint = StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(360 - i, isFront, offset, sweep), farSide);
						mirroredPoint.Y += offsetY;
						innerPoints.Add(360 - i, mirroredPoint);
					}
					if (!innerPoints.ContainsKey(i))
					{
						PointF anglePoint = StackedChartRenderer.GetRotatedPoint(chart, left, distance, StackedChartRenderer.AdjustAngleForDirection(i, isFront, offset, sweep), farSide);
						anglePoint.Y += offsetY;
						innerPoints.Add(i, anglePoint);
					}
				}
			}
			// Only keys 0 to 359 are copied, because key 360 repeats key 0. Outer points go to
			// arrayList_1 and inner points to OutlinePoints, both in angle order.
			for (int j = 0; j < 360; j++)
			{
				dataPoint.arrayList_1.Add(outerPoints[j]);
				dataPoint.OutlinePoints.Add(innerPoints[j]);
			}
			// Six passes run in this order, with the angle bounds narrowing by one at each end per
			// call, from (175, 365) to (180, 360).
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 175, 365);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 176, 364);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 177, 363);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 178, 362);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 179, 361);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, outerPoints, innerPoints, offsetY, 180, 360);
		}

		/// <summary>
		/// Splits the sweep to opposite sides of the slot offset for the two halves of the ellipse.
		/// Front and back series use opposite signs. With front offset 32 and sweep 5, angle 90
		/// gives 27 and angle 270 gives 37.
		/// </summary>
		private static float AdjustAngleForDirection(int angle, bool isFront, float offset, float sweep)
		{
			if (isFront)
			{
				if (angle <= 180)
				{
					return offset - sweep;
				}
				return offset + sweep;
			}
			else
			{
				if (angle <= 180)
				{
					return offset + sweep;
				}
				return offset - sweep;
			}
		}

		/// <summary>
		/// Moves the value by the part of the gap not covered by ratio. For gap 10 and ratio 0.25
		/// the shift is 7.5, subtracted or added depending on subtract.
		/// </summary>
		private static float ApplyGapOffset(float value, bool subtract, float gap, float ratio)
		{
			if (subtract)
			{
				value -= gap * (1f - ratio);
			}
			else
			{
				value += gap * (1f - ratio);
			}
			return value;
		}

		/// <summary>
		/// Each non-null entry is an object[] holding a DataPoint2 and a PointF[]. A side face is
		/// drawn between each entry and the non-null entry just before it, using the later entry's
		/// point for fill and line. A list with fewer than two entries draws nothing.
		/// </summary>
		private static void DrawConnectedSegments(IGraphicsContext graphics, Chart2 chart, IList segments)
		{
			if (segments.Count > 1)
			{
				PointF[] previousPoints = null;
				int i;
				for (i = 0; i < segments.Count; i++)
				{
					if (segments[i] != null)
					{
						break;
					}
				}
				// The first non-null entry only seeds previousPoints, and the loop below starts
				// after it.
				if (i < segments.Count)
				{
					object[] entry = (object[])segments[i];
					previousPoints = (PointF[])entry[1];
					i++;
				}
				for (int j = i; j < segments.Count; j++)
				{
					if (segments[j] != null)
					{
						object[] entry = (object[])segments[j];
						DataPoint2 dataPoint = (DataPoint2)entry[0];
						PointF[] currentPoints = (PointF[])entry[1];
						StackedChartRenderer.DrawSideFace(graphics, chart, dataPoint, previousPoints, currentPoints);
						previousPoints = currentPoints;
					}
					else
					{
						// A null entry breaks the chain. The next non-null entry reaches
						// DrawSideFace with null start points, which draws nothing, and then
						// becomes the new seed.
						previousPoints = null;
					}
				}
			}
		}

		/// <summary>
		/// Fills and outlines the quad start[0], end[0], end[1], start[1]. The chart rotation and
		/// the quad's orientation decide between a plain brush and a shaded brush with factor
		/// 0.6666667. Nothing is drawn if any argument is null.
		/// </summary>
		private static void DrawSideFace(IGraphicsContext graphics, Chart2 chart, DataPoint2 dataPoint, PointF[] startPoints, PointF[] endPoints)
		{
			if (startPoints != null && endPoints != null && dataPoint != null)
			{
				ChartFillFormat fill = dataPoint.GetFill();
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddPolygon(new PointF[]
				{
					startPoints[0],
					endPoints[0],
					endPoints[1],
					startPoints[1]
				});
				graphicsPath.CloseAllFigures();
				Brush brush = null;
				using (Pen pen = PenFactory.CreatePen(dataPoint.GetLine()))
				{
					// At rotations 0, 360 and 180, the test is whether end[1] lies lower on screen
					// than end[0]. Rotation 180 picks the opposite brush from 0 and 360. At 90 and
					// 270 the test compares end[0] with start[0] vertically.
					if (chart.Rotation == 0 || chart.Rotation == 360 || chart.Rotation == 180)
					{
						if (endPoints[1].Y > endPoints[0].Y)
						{
							if (chart.Rotation == 0 || chart.Rotation == 360)
							{
								brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath), 0.6666667f);
							}
							else
							{
								brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
							}
						}
						else if (chart.Rotation == 0 || chart.Rotation == 360)
						{
							brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
						}
						else
						{
							brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath), 0.6666667f);
						}
					}
					else if (chart.Rotation == 90 || chart.Rotation == 270)
					{
						if (endPoints[0].Y > startPoints[0].Y)
						{
							brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
						}
						else
						{
							brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath), 0.6666667f);
						}
					}
					else if (startPoints[1].X != endPoints[1].X && startPoints[1].Y != endPoints[1].Y)
					{
						// Y values are negated so the line through start[1] and end[1] is fitted
						// upward-positive. pointY > lineY then means end[0] sits above that line
						// on screen. That comparison is read one way for rotations in (0,90) or
						// (270,360) and the opposite way for (90,270).
						float origin = 0f;
						float slope = (origin - startPoints[1].Y - (origin - endPoints[1].Y)) / (startPoints[1].X - endPoints[1].X);
						float intercept = origin - endPoints[1].Y - slope * endPoints[1].X;
						float pointY = origin - endPoints[0].Y;
						float lineY = slope * endPoints[0].X + intercept;
						if ((chart.Rotation > 0 && chart.Rotation < 90) || (chart.Rotation > 270 && chart.Rotation < 360))
						{
							if (pointY > lineY)
							{
								brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath), 0.6666667f);
							}
							else
							{
								brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
							}
						}
						else if (chart.Rotation > 90 && chart.Rotation < 270)
						{
							if (pointY < lineY)
							{
								brush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath), 0.6666667f);
							}
							else
							{
								brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
							}
						}
					}
					// Reached when start[1] and end[1] share an X or a Y, or when the rotation
					// matches no branch, for example above 360. A plain brush is used.
					if (brush == null)
					{
						brush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(graphicsPath));
					}
					graphics.FillPath(brush, graphicsPath);
					graphics.DrawLineBetween(pen, startPoints[0], endPoints[0]);
					graphics.DrawLineBetween(pen, endPoints[0], endPoints[1]);
					graphics.DrawLineBetween(pen, endPoints[1], startPoints[1]);
					graphics.DrawLineBetween(pen, startPoints[1], startPoints[0]);
					if (brush != null)
					{
						brush.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Finds a label anchor point for one series slot of a box. The chart rotation, in
		/// 45-degree steps, decides how far along the box width and depth the anchor is moved. The
		/// side index and slot offset follow the same front/back rules as BuildRingSegments.
		/// </summary>
		private static PointF GetLabelAnchorPoint(Chart2 chart, float left, float width, float top, float boxWidth, float boxDepth, int seriesIndex, int seriesCount)
		{
			// For example, rotation 100 gives octant 2, so the anchor moves the full boxWidth
			// along and half of boxDepth into the box. Rotation 405 or more gives no case, so both
			// offsets stay 0.
			int octant = chart.Rotation / 45;
			float offsetX = 0f;
			float offsetDepth = 0f;
			switch (octant)
			{
			case 0:
			case 8:
				offsetX = boxWidth / 2f;
				break;
			case 1:
				offsetX = boxWidth;
				offsetDepth = boxDepth / 2f;
				break;
			case 2:
				offsetX = boxWidth;
				offsetDepth = boxDepth / 2f;
				break;
			case 3:
				offsetX = boxWidth / 2f;
				offsetDepth = boxDepth;
				break;
			case 4:
				offsetX = boxWidth / 2f;
				offsetDepth = boxDepth;
				break;
			case 5:
				offsetX = 0f;
				offsetDepth = boxDepth / 2f;
				break;
			case 6:
				offsetX = 0f;
				offsetDepth = boxDepth / 2f;
				break;
			case 7:
				offsetX = boxWidth / 2f;
				break;
			}
			float pivot = chart.GetPlotBox().GetCenterX();
			// Moves the along-axis position by the octant offset. Halving width puts the anchor at
			// left plus half the width.
			top += offsetX;
			width /= 2f;
			ChartAxis seriesAxis = chart.GetSeriesAxis();
			float gap = boxDepth * (float)chart.GapDepth / 100f;
			float seriesDepth = chart.GetPlotBox().Depth / (float)seriesCount;
			float halfCount = (float)seriesCount / 2f;
			if (seriesAxis.IsPlotOrderReversed)
			{
				seriesIndex = seriesCount + 1 - seriesIndex;
			}
			// This matches the front offset in BuildRingSegments, but uses the full boxDepth minus
			// the octant depth offset instead of half the depth.
			if ((float)seriesIndex <= halfCount && !seriesAxis.IsPlotOrderReversed)
			{
				float frontOffset = ((halfCount - (float)seriesIndex) * seriesDepth + gap / 2f + boxDepth - offsetDepth) * 2f;
				if (top <= pivot)
				{
					float nearDistance = 2f * (pivot - top);
					return StackedChartRenderer.GetRotatedPoint(chart, left + width, nearDistance, frontOffset, 0);
				}
				float farDistance = 2f * (top - pivot);
				return StackedChartRenderer.GetRotatedPoint(chart, left + width, farDistance, frontOffset, 1);
			}
			else
			{
				float backOffset = (((float)seriesIndex - halfCount) * seriesDepth - gap / 2f - boxDepth + offsetDepth) * 2f;
				if (top <= pivot)
				{
					float nearDistance = 2f * (pivot - top);
					return StackedChartRenderer.GetRotatedPoint(chart, left + width, nearDistance, backOffset, 3);
				}
				float farDistance = 2f * (top - pivot);
				return StackedChartRenderer.GetRotatedPoint(chart, left + width, farDistance, backOffset, 2);
			}
		}

		/// <summary>
		/// Returns how far the point sits from the largest stacked extreme on its side of the cross
		/// value. The result is 1 at the cross value and 0 at the extreme. For example, cross 0,
		/// maxPositive 50 and a scaled value of 20 give (50 - 20) / 50 = 0.6. If that side has no
		/// values, the result is 1.
		/// </summary>
		internal static double GetYValueRatio(DataPoint2 dataPoint)
		{
			double maxPositive = 0.0;
			double maxNegative = 0.0;
			ChartAxis valueAxis = dataPoint.Chart.GetValueAxis();
			double crossValue = valueAxis.GetCrossValue();
			SeriesCollection seriesCollection = dataPoint.Chart.GetSeries();
			seriesCollection.GetCategoryCount();
			for (int i = 0; i < dataPoint.GetCollection().Count; i++)
			{
				for (int j = 0; j < seriesCollection.Count; j++)
				{
					DataPoint2 otherPoint = seriesCollection.GetSeries(j).GetPoints().GetPoint(i);
					if (otherPoint != null)
					{
						double yValue = otherPoint.YValue;
						if (yValue > crossValue && maxPositive < yValue - crossValue)
						{
							maxPositive = yValue - crossValue;
						}
						if (yValue < crossValue && maxNegative < crossValue - yValue)
						{
							maxNegative = crossValue - yValue;
						}
					}
				}
			}
			// The extremes above come from raw YValue, while the point's own distance uses the
			// axis-scaled value. The side test also uses the raw value.
			double scaledValue = valueAxis.ToScale(dataPoint.YValue);
			if (dataPoint.YValue >= crossValue)
			{
				if (maxPositive != 0.0)
				{
					return (maxPositive - (scaledValue - crossValue)) / maxPositive;
				}
				return 1.0;
			}
			else
			{
				if (maxNegative != 0.0)
				{
					return (maxNegative - (crossValue - scaledValue)) / maxNegative;
				}
				return 1.0;
			}
		}

		/// <summary>
		/// Sums the positive and negative values separately across all series at one index, and
		/// zeros count toward neither. For values 3, -2, 5 and 0, the results are 8 and -2.
		/// </summary>
		internal static void GetStackedTotalsAtIndex(SeriesCollection nSeries, int pointIndex, out double totalPositiveYValue, out double totalMinusYValue)
		{
			totalPositiveYValue = 0.0;
			totalMinusYValue = 0.0;
			for (int i = 0; i < nSeries.Count; i++)
			{
				ChartSeries series = nSeries.GetSeries(i);
				double yValue = series.GetPoints()[pointIndex].YValue;
				if (yValue > 0.0)
				{
					totalPositiveYValue += yValue;
				}
				if (yValue < 0.0)
				{
					totalMinusYValue += yValue;
				}
			}
		}

		/// <summary>
		/// Scans every category for the largest positive total and the most negative total. Both
		/// start at 0, so with no categories, or no positive totals, the positive result stays 0.
		/// </summary>
		internal static void GetMaxStackedTotals(SeriesCollection nSeries, int pointIndex, out double totalPositiveYValue, out double totalMinusYValue)
		{
			totalPositiveYValue = 0.0;
			totalMinusYValue = 0.0;
			int pointCount = nSeries.GetCategoryCount();
			for (int i = 0; i < pointCount; i++)
			{
				double positiveTotal;
				double negativeTotal;
				StackedChartRenderer.GetStackedTotalsAtIndex(nSeries, i, out positiveTotal, out negativeTotal);
				if (positiveTotal > totalPositiveYValue)
				{
					totalPositiveYValue = positiveTotal;
				}
				if (negativeTotal < totalMinusYValue)
				{
					totalMinusYValue = negativeTotal;
				}
			}
		}

		/// <summary>
		/// Computes eight corners for a box-shaped cap between a narrower lower and upper span
		/// centred on the same length. Indices 0 to 3 hold the upper corners and 4 to 7 the lower
		/// corners, moved down by offsetY. The corners are recorded on the data point and then
		/// drawn with DrawBoxFaces.
		/// </summary>
		private static void AddCapSurfacePoints(IGraphicsContext graphics, DataPoint2 dataPoint, Chart2 chart, float start, float length, float depth, float left, float offsetY, float lowerRatio, float upperRatio)
		{
			PointF[] corners = new PointF[8];
			float pivot = chart.GetPlotBox().GetCenterX();
			int backIndex = 3;
			PointF point = PointF.Empty;
			// Each span is centred on the full length. With start 100, length 40 and upperRatio
			// 0.5, the upper span starts at 110 and the second pass moves it to 130.
			float lowerPosition = start + length * (1f - lowerRatio) / 2f;
			float upperPosition = start + length * (1f - upperRatio) / 2f;
			for (int i = 0; i < 2; i++)
			{
				float distance;
				if (upperPosition <= pivot)
				{
					distance = 2f * (pivot - upperPosition);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * upperRatio, 0);
					corners[i + backIndex] = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * upperRatio, 3);
				}
				else
				{
					distance = 2f * (upperPosition - pivot);
					corners[i] = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * upperRatio, 1);
					corners[i + backIndex] = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * upperRatio, 2);
				}
				if (lowerPosition <= pivot)
				{
					distance = 2f * (pivot - lowerPosition);
					point = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * lowerRatio, 0);
					corners[i + 4].X = point.X;
					corners[i + 4].Y = point.Y + offsetY;
					point = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * lowerRatio, 3);
					corners[i + backIndex + 4].X = point.X;
					corners[i + backIndex + 4].Y = point.Y + offsetY;
				}
				else
				{
					distance = 2f * (lowerPosition - pivot);
					point = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * lowerRatio, 1);
					corners[i + 4].X = point.X;
					corners[i + 4].Y = point.Y + offsetY;
					point = StackedChartRenderer.GetRotatedPoint(chart, left, distance, depth * lowerRatio, 2);
					corners[i + backIndex + 4].X = point.X;
					corners[i + backIndex + 4].Y = point.Y + offsetY;
				}
				// The first pass fills front corner 0 and back corner 3, and the second pass fills
				// front corner 1 and back corner 2. The lower set does the same at 4/7, then 5/6.
				backIndex = 1;
				upperPosition += length * upperRatio;
				lowerPosition += length * lowerRatio;
			}
			// Upper corners go to OutlinePoints and lower corners to arrayList_1, which is the
			// reverse of BuildRingSegments, where the offsetY-shifted inner ring goes to
			// OutlinePoints.
			dataPoint.OutlinePoints.Add(new PointF(corners[0].X, corners[0].Y));
			dataPoint.OutlinePoints.Add(new PointF(corners[1].X, corners[1].Y));
			dataPoint.OutlinePoints.Add(new PointF(corners[2].X, corners[2].Y));
			dataPoint.OutlinePoints.Add(new PointF(corners[3].X, corners[3].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[4].X, corners[4].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[5].X, corners[5].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[6].X, corners[6].Y));
			dataPoint.arrayList_1.Add(new PointF(corners[7].X, corners[7].Y));
			StackedChartRenderer.DrawBoxFaces(graphics, chart, dataPoint, corners, offsetY);
		}
	}
}
