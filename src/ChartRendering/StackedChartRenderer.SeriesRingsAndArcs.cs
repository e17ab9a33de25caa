/*
 * Draws one series of a ring-shaped 3D chart from two tables that map whole-degree angles to
 * screen points, one table per edge of the ring. GetExtremePoints finds each table's leftmost and
 * rightmost point and its angle. DrawSeriesRing uses those points to bound a side wall, which it
 * fills in shaded slices when depth is nonzero. It then outlines both edges: the signs of
 * elevation and depth pick which face is filled and which edge is traced only between its extreme
 * angles through DrawArc.
 */
using App.Helpers;
using ChartRendering.Model;
using App.DrawingSurfaces;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Both tables are read at integer keys from 0 to 360, so each must hold all of them. A
		/// missing key makes the unboxing cast to PointF fail. The walk runs from
		/// startAngle+rotation to endAngle+rotation.
		/// </summary>
		private static void DrawSeriesRing(IGraphicsContext graphics, DataPoint2 point, Hashtable firstPoints, Hashtable secondPoints, float depth, int startAngle, int endAngle)
		{
			point.GetCollection().GetSeries();
			Chart2 chart = point.Chart;
			ChartFillFormat fillFormat = point.GetFill();
			int rotation = chart.Rotation;
			PointF firstMax;
			PointF firstMin;
			int firstMaxAngle;
			int firstMinAngle;
			StackedChartRenderer.GetExtremePoints(firstPoints, out firstMax, out firstMin, out firstMaxAngle, out firstMinAngle);
			PointF secondMax;
			PointF secondMin;
			int secondMaxAngle;
			int secondMinAngle;
			StackedChartRenderer.GetExtremePoints(secondPoints, out secondMax, out secondMin, out secondMaxAngle, out secondMinAngle);
			// Side-wall pass. Each slice is a quadrilateral between the two edges and is 7.5
			// degrees wide unless widened or shortened below.
			if (depth != 0f)
			{
				float shade = 0.5f;
				float step = 7.5f;
				float angle = (float)(startAngle + rotation);
				while (angle <= (float)(endAngle + rotation))
				{
					int key = (int)(angle % 360f);
					PointF startFirst = (PointF)firstPoints[key];
					PointF startSecond = (PointF)secondPoints[key];
					// The first slice starts at the leftmost points found above, not at the table
					// values for its key.
					if ((double)angle == (double)(startAngle + rotation))
					{
						startFirst = firstMin;
						startSecond = secondMin;
					}
					float sweep = step;
					// The offset angle - startAngle already includes rotation. Where it hits one
					// of these multiples of 45 (some only within certain rotation bands), the
					// slice doubles to 15 degrees.
					if ((angle - (float)startAngle == 45f && rotation <= 30) || (angle - (float)startAngle == 135f && rotation > 30) || angle - (float)startAngle == 90f || angle - (float)startAngle == 180f || (angle - (float)startAngle == 225f && rotation > 120) || angle - (float)startAngle == 270f || (angle - (float)startAngle == 315f && rotation > 210) || angle - (float)startAngle == 360f || (angle - (float)startAngle == 405f && rotation > 300) || angle - (float)startAngle == 450f)
					{
						sweep = 2f * step;
					}
					// The first slice is shortened so that later offsets land on multiples of 7.5.
					// For example, rotation 20 gives 20 % 7.5 = 5, so sweep is 2.5 and the next
					// offset is 22.5. This overrides the doubling above.
					if ((double)angle == (double)(startAngle + rotation))
					{
						sweep = step - (float)(rotation % step);
					}
					int endKey;
					// The end key is clamped so the last slice never looks past endAngle+rotation.
					if (angle + sweep > (float)(endAngle + rotation))
					{
						endKey = (endAngle + rotation) % 360;
					}
					else
					{
						endKey = (int)((angle + sweep) % 360f);
					}
					PointF endFirst = (PointF)firstPoints[endKey];
					PointF endSecond = (PointF)secondPoints[endKey];
					// The last slice closes on the rightmost points.
					if ((double)(angle + sweep) >= (double)(endAngle + rotation))
					{
						endFirst = firstMax;
						endSecond = secondMax;
					}
					GraphicsPath path = new GraphicsPath();
					PointF[] firstArc = new PointF[(int)sweep + 1];
					int index = 0;
					int i = (int)angle;
					while (i <= (int)angle + (int)sweep)
					{
						firstArc[index] = (PointF)firstPoints[i % 360];
						index++;
						i++;
					}
					// The slice outline is four straight edges: startFirst to endFirst, endFirst
					// to endSecond, endSecond to startSecond, and back to startFirst.
					path.AddLine(startFirst, endFirst);
					path.AddLine(endFirst, endSecond);
					PointF[] secondArc = new PointF[(int)sweep + 1];
					index = 0;
					int j = (int)angle + (int)sweep;
					while (j >= (int)angle)
					{
						secondArc[index] = (PointF)secondPoints[j % 360];
						index++;
						j--;
					}
					path.AddLine(endSecond, startSecond);
					path.AddLine(startSecond, startFirst);
					// Shade rises linearly to a peak of 1.0, at an offset that depends on the
					// rotation band, then falls. For rotation 0–30, offset 0 gives 0.75, offset 45
					// gives 1.0 and offset 90 gives 0.875. If rotation is below 0 or above 360, no
					// branch matches and shade stays 0.5.
					if (rotation >= 0 && rotation <= 30)
					{
						if (angle - (float)startAngle < 45f)
						{
							shade = 0.75f + 0.5f * ((angle - (float)startAngle) / 90f);
						}
						else
						{
							shade = 1.125f - 0.5f * ((angle - (float)startAngle) / 180f);
						}
					}
					else
					{
						if (rotation > 30 && rotation <= 120)
						{
							if (angle - (float)startAngle < 135f)
							{
								shade = 0.625f + 0.5f * ((angle - (float)startAngle) / 180f);
							}
							else
							{
								shade = 1.375f - 0.5f * ((angle - (float)startAngle) / 180f);
							}
						}
						else
						{
							if (rotation > 120 && rotation <= 210)
							{
								if (angle - (float)startAngle < 225f)
								{
									shade = 0.625f + 0.5f * ((angle - (float)startAngle - 90f) / 180f);
								}
								else
								{
									shade = 1.375f - 0.5f * ((angle - (float)startAngle - 90f) / 180f);
								}
							}
							else
							{
								if (rotation > 210 && rotation <= 300)
								{
									if (angle - (float)startAngle < 315f)
									{
										shade = 0.625f + 0.5f * ((angle - (float)startAngle - 180f) / 180f);
									}
									else
									{
										shade = 1.375f - 0.5f * ((angle - (float)startAngle - 180f) / 180f);
									}
								}
								else
								{
									if (rotation > 300 && rotation <= 360)
									{
										if (angle - (float)startAngle < 405f)
										{
											shade = 0.625f + 0.5f * ((angle - (float)startAngle - 270f) / 180f);
										}
										else
										{
											shade = 1.375f - 0.5f * ((angle - (float)startAngle - 270f) / 180f);
										}
									}
								}
							}
						}
					}
					// A shade of exactly 1 is lowered by 1/90 before it reaches the brush factory.
					if (shade == 1f)
					{
						shade -= 0.011111111f;
					}
					using (Brush brush = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(path), shade))
					{
						graphics.FillPath(brush, path);
					}
					// The two steps together advance angle by exactly sweep.
					angle += sweep - 7.5f;
					angle += 7.5f;
				}
			}
			// The outline pass runs whatever the depth.
			using (Pen pen = PenFactory.CreatePen(point.GetLine()))
			{
				GraphicsPath firstPath = new GraphicsPath();
				GraphicsPath secondPath = new GraphicsPath();
				// Both arrays take their size from firstPoints.Count and are indexed by keys 0 to
				// 360, so each table needs at least 361 entries. AddCurve then runs a cardinal
				// spline through all of them.
				PointF[] firstCurve = new PointF[firstPoints.Count];
				PointF[] secondCurve = new PointF[firstPoints.Count];
				for (int key = 0; key <= 360; key++)
				{
					firstCurve[key] = (PointF)firstPoints[key];
					secondCurve[key] = (PointF)secondPoints[key];
				}
				firstPath.AddCurve(firstCurve);
				secondPath.AddCurve(secondCurve);
				// The signs of elevation and depth choose which edge gets the filled face, with
				// shade 0.7 or 0. The other edge gets only the arc between the first table's
				// extreme angles.
				if (chart.Elevation > 0)
				{
					if (depth < 0f)
					{
						using (Brush brush2 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0.7f))
						{
							graphics.FillPath(brush2, secondPath);
						}
						graphics.DrawPath(pen, secondPath);
						StackedChartRenderer.DrawArc(graphics, firstMaxAngle, firstMinAngle, firstPoints, pen);
					}
					else
					{
						if (depth > 0f)
						{
							using (Brush brush3 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0f))
							{
								graphics.FillPath(brush3, firstPath);
							}
							graphics.DrawPath(pen, firstPath);
							StackedChartRenderer.DrawArc(graphics, firstMaxAngle, firstMinAngle, secondPoints, pen);
						}
						else
						{
							using (Brush brush4 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0.7f))
							{
								graphics.FillPath(brush4, firstPath);
							}
							graphics.DrawPath(pen, firstPath);
						}
					}
				}
				else
				{
					if (chart.Elevation < 0)
					{
						if (depth < 0f)
						{
							using (Brush brush5 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0f))
							{
								graphics.FillPath(brush5, firstPath);
							}
							graphics.DrawPath(pen, firstPath);
							StackedChartRenderer.DrawArc(graphics, firstMaxAngle, firstMinAngle, secondPoints, pen);
						}
						else
						{
							if (depth > 0f)
							{
								using (Brush brush6 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0.7f))
								{
									graphics.FillPath(brush6, secondPath);
								}
								graphics.DrawPath(pen, secondPath);
								StackedChartRenderer.DrawArc(graphics, firstMaxAngle, firstMinAngle, firstPoints, pen);
							}
							else
							{
								using (Brush brush7 = BrushFactory.CreateShadedBrush(fillFormat, GraphicsPathHelper.GetBounds(secondPath), 0f))
								{
									graphics.FillPath(brush7, firstPath);
								}
								graphics.DrawPath(pen, firstPath);
							}
						}
					}
					else
					{
						// At zero elevation, each edge is drawn as a straight line between its
						// leftmost and rightmost points.
						graphics.DrawLine(pen, firstMin.X, firstMin.Y, firstMax.X, firstMax.Y);
						graphics.DrawLine(pen, secondMin.X, secondMin.Y, secondMax.X, secondMax.Y);
					}
				}
				// These lines join the two edges at their extreme points, closing both ends of the
				// wall.
				if (depth != 0f)
				{
					graphics.DrawLine(pen, firstMin.X, firstMin.Y, secondMin.X, secondMin.Y);
					graphics.DrawLine(pen, firstMax.X, firstMax.Y, secondMax.X, secondMax.Y);
				}
			}
		}
		/// <summary>
		/// Returns the points with the largest and smallest X, together with their keys, which must
		/// be boxed ints. PointF.Empty also means "not set yet", so a point at exactly (0,0) is
		/// replaced by the next entry. The comparisons are strict, so on a tie the first point seen
		/// wins, and Hashtable order is unspecified. An empty table yields Empty points and angles
		/// of 0.
		/// </summary>
		private static void GetExtremePoints(Hashtable htPoint, out PointF max, out PointF min, out int maxAngle, out int minAngle)
		{
			max = PointF.Empty;
			min = PointF.Empty;
			maxAngle = 0;
			minAngle = 0;
			IDictionaryEnumerator enumerator = htPoint.GetEnumerator();
			while (enumerator.MoveNext())
			{
				PointF pointF = (PointF)enumerator.Value;
				if (max == PointF.Empty || pointF.X > max.X)
				{
					max = pointF;
					maxAngle = (int)enumerator.Key;
				}
				if (min == PointF.Empty || pointF.X < min.X)
				{
					min = pointF;
					minAngle = (int)enumerator.Key;
				}
			}
		}
		/// <summary>
		/// The end angle comes before the start angle in the parameters. Points are traced from
		/// startAngle up to endAngle, wrapping past 360 when start is larger. For example, start
		/// 300 and end 60 becomes 300 to 420: 121 points read at keys 300–359, then 0–60. After
		/// this adjustment end is never below start, so Math.Abs does not change the count.
		/// </summary>
		internal static void DrawArc(IGraphicsContext graphics, int endAngle, int startAngle, Hashtable points, Pen pen)
		{
			if (startAngle > endAngle)
			{
				endAngle += 360;
			}
			PointF[] array = new PointF[Math.Abs(endAngle - startAngle + 1)];
			int index = 0;
			for (int angle = startAngle; angle <= endAngle; angle++)
			{
				array[index] = (PointF)points[angle % 360];
				index++;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddCurve(array);
			graphics.DrawPath(pen, graphicsPath);
		}
	}
}
