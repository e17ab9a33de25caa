/*
 * Draws two kinds of stacked-chart shapes: a box from eight projected corner points, and a round
 * outline built from two rings of rotated points. DrawBoxFaces strokes every box edge first, then
 * fills the two side faces picked by the chart's rotation and a cap face picked by elevation and
 * depth sign, then outlines them again when the line pen is visible. BuildCircleOutline samples
 * half a circle, mirrors each sample into a 0 to 360 degree key range for a top ring and a
 * height-shifted bottom ring, and appends both rings to the data point. It then passes the rings
 * to DrawSeriesRing six times, in a fixed order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.Helpers;
using App.DrawingSurfaces;
using ChartRendering.Model;

namespace ChartRendering
{
	internal partial struct StackedChartRenderer
	{
		/// <summary>
		/// Expects points[0..3] to be one quadrilateral and points[4..7] the matching one offset by
		/// depth, with corner k joined to corner k+4. When depth is zero only the first four points
		/// are read. Edges are stroked first, so later face fills paint over most of them. If the
		/// line is visible, the filled faces are outlined again afterwards.
		/// </summary>
		private static void DrawBoxFaces(IGraphicsContext graphics, Chart2 chart, DataPoint2 dataPoint, PointF[] points, float depth)
		{
			ChartFillFormat fill = dataPoint.GetFill();
			using (Pen pen = PenFactory.CreatePen(dataPoint.GetLine()))
			{
				graphics.DrawLineBetween(pen, points[0], points[1]);
				graphics.DrawLineBetween(pen, points[1], points[2]);
				graphics.DrawLineBetween(pen, points[2], points[3]);
				graphics.DrawLineBetween(pen, points[0], points[3]);
				// These four connectors and the second quadrilateral exist only when the box has
				// depth. With zero depth the box collapses to the single face drawn in the final
				// else branch.
				if (depth != 0f)
				{
					graphics.DrawLineBetween(pen, points[4], points[5]);
					graphics.DrawLineBetween(pen, points[5], points[6]);
					graphics.DrawLineBetween(pen, points[6], points[7]);
					graphics.DrawLineBetween(pen, points[4], points[7]);
					graphics.DrawLineBetween(pen, points[0], points[4]);
					graphics.DrawLineBetween(pen, points[1], points[5]);
					graphics.DrawLineBetween(pen, points[2], points[6]);
					graphics.DrawLineBetween(pen, points[3], points[7]);
				}
				if (depth != 0f)
				{
					// Each 45 degree rotation band picks a main face, filled with the plain brush,
					// and a shaded face, filled at factor 0.5, from the four side quadrilaterals.
					// For example, Rotation 100 falls in the (90, 135] band: face 1-2-6-5 is main
					// and 2-3-7-6 is shaded. A value of 360 shares this first band with 0 to 45.
					// Values above 360 match no band, so no side faces are filled.
					if (chart.Rotation <= 45 || chart.Rotation == 360)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[0],
							points[1],
							points[5],
							points[4]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							// When the pen is fully transparent, the edge shared by this face's
							// corners is stroked with the face's own brush before the fill. That
							// edge is thereby painted in the fill colour instead of left
							// unstroked.
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[1].X, points[1].Y, points[5].X, points[5].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						// The shaded face is built only after the main face's brush is disposed.
						// It needs its own bounds because the brush is sized to the polygon it
						// fills.
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[1],
							points[2],
							points[6],
							points[5]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						// Outlines are redrawn only for a visible pen. Otherwise the fill would
						// cover the edges stroked at the start, which used the same invisible
						// colour anyway.
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 45 && chart.Rotation <= 90)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[1],
							points[2],
							points[6],
							points[5]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							// This band reuses the first band's two faces but swaps which one is
							// main and which is shaded.
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[1].X, points[1].Y, points[5].X, points[5].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[0],
							points[1],
							points[5],
							points[4]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 90 && chart.Rotation <= 135)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[1],
							points[2],
							points[6],
							points[5]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							// From here on, the edge stroked for a transparent pen moves to the
							// corner pair shared by the current band's faces: 2-6 here and in the
							// next band, 3-7 for the next two, and 0-4 for the last two.
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[2].X, points[2].Y, points[6].X, points[6].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[2],
							points[3],
							points[7],
							points[6]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 135 && chart.Rotation <= 180)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[2],
							points[3],
							points[7],
							points[6]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[2].X, points[2].Y, points[6].X, points[6].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[1],
							points[2],
							points[6],
							points[5]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 180 && chart.Rotation <= 225)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[2],
							points[3],
							points[7],
							points[6]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[3].X, points[3].Y, points[7].X, points[7].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						// Face 3-0-4-7 closes the box on the side joining the last corner back to
						// the first. Its point order keeps the polygon going round the edge
						// instead of crossing.
						shadedFace.AddPolygon(new PointF[]
						{
							points[3],
							points[0],
							points[4],
							points[7]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 225 && chart.Rotation <= 270)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[3],
							points[0],
							points[4],
							points[7]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[3].X, points[3].Y, points[7].X, points[7].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[2],
							points[3],
							points[7],
							points[6]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 270 && chart.Rotation <= 315)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[3],
							points[0],
							points[4],
							points[7]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[0].X, points[0].Y, points[4].X, points[4].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[0],
							points[1],
							points[5],
							points[4]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					else if (chart.Rotation > 315 && chart.Rotation < 360)
					{
						GraphicsPath mainFace = new GraphicsPath();
						mainFace.AddPolygon(new PointF[]
						{
							points[0],
							points[1],
							points[5],
							points[4]
						});
						using (Brush mainBrush = BrushFactory.CreateBrush(fill, GraphicsPathHelper.GetBounds(mainFace)))
						{
							if (pen.Color.A == 0)
							{
								using (Pen edgePen = new Pen(mainBrush))
								{
									graphics.DrawLine(edgePen, points[0].X, points[0].Y, points[4].X, points[4].Y);
								}
							}
							graphics.FillPath(mainBrush, mainFace);
						}
						GraphicsPath shadedFace = new GraphicsPath();
						shadedFace.AddPolygon(new PointF[]
						{
							points[3],
							points[0],
							points[4],
							points[7]
						});
						using (Brush shadedBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(shadedFace), 0.5f))
						{
							graphics.FillPath(shadedBrush, shadedFace);
						}
						if (pen.Color.A != 0)
						{
							graphics.DrawPath(pen, mainFace);
							graphics.DrawPath(pen, shadedFace);
						}
					}
					// The cap is chosen by elevation sign and depth sign together. Positive
					// elevation with negative depth caps the far quadrilateral (4-7) at shading
					// 0.6666667. Positive elevation with positive depth caps the near one (0-3) at
					// shading 0. Negative elevation reverses this pairing. Zero elevation draws no
					// cap.
					if (chart.Elevation > 0)
					{
						if (depth <= 0f)
						{
							GraphicsPath capFace = new GraphicsPath();
							capFace.AddPolygon(new PointF[]
							{
								points[4],
								points[5],
								points[6],
								points[7]
							});
							// The cap is outlined after its brush is disposed. Unlike the side
							// faces, it is outlined even when the pen is transparent.
							using (Brush capBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(capFace), 0.6666667f))
							{
								graphics.FillPath(capBrush, capFace);
							}
							graphics.DrawPath(pen, capFace);
						}
						else
						{
							GraphicsPath capFace = new GraphicsPath();
							capFace.AddPolygon(new PointF[]
							{
								points[0],
								points[1],
								points[2],
								points[3]
							});
							using (Brush capBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(capFace), 0f))
							{
								graphics.FillPath(capBrush, capFace);
							}
							graphics.DrawPath(pen, capFace);
						}
					}
					else if (chart.Elevation < 0)
					{
						if (depth <= 0f)
						{
							GraphicsPath capFace = new GraphicsPath();
							capFace.AddPolygon(new PointF[]
							{
								points[0],
								points[1],
								points[2],
								points[3]
							});
							using (Brush capBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(capFace), 0f))
							{
								graphics.FillPath(capBrush, capFace);
							}
							graphics.DrawPath(pen, capFace);
						}
						else
						{
							GraphicsPath capFace = new GraphicsPath();
							capFace.AddPolygon(new PointF[]
							{
								points[4],
								points[5],
								points[6],
								points[7]
							});
							using (Brush capBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(capFace), 0.6666667f))
							{
								graphics.FillPath(capBrush, capFace);
							}
							graphics.DrawPath(pen, capFace);
						}
					}
				}
				else
				{
					// With no depth, the single face carries the elevation shading directly.
					// Positive elevation uses 0.6666667. Zero or negative elevation uses 0.
					GraphicsPath baseFace = new GraphicsPath();
					baseFace.AddPolygon(new PointF[]
					{
						points[0],
						points[1],
						points[2],
						points[3]
					});
					Brush baseBrush;
					if (chart.Elevation > 0)
					{
						baseBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(baseFace), 0.6666667f);
					}
					else
					{
						baseBrush = BrushFactory.CreateShadedBrush(fill, GraphicsPathHelper.GetBounds(baseFace), 0f);
					}
					using (baseBrush)
					{
						graphics.FillPath(baseBrush, baseFace);
					}
					graphics.DrawPath(pen, baseFace);
				}
			}
		}
		/// <summary>
		/// Fills a top ring and a bottom ring keyed by integer degrees 0 to 360. The top ring is
		/// scaled horizontally by topRatio and the bottom ring by bottomRatio, around the
		/// horizontal midpoint of the span starting at offset with the given width. The bottom ring
		/// is also pushed down by height on Y. Only the chart's plot centre and rotation enter the
		/// calculation through GetRotatedPoint.
		/// </summary>
		private static void BuildCircleOutline(IGraphicsContext graphics, DataPoint2 dataPoint, Chart2 chart, float offset, float width, float radius, float zOffset, float height, float bottomRatio, float topRatio)
		{
			float center = chart.GetPlotBox().GetCenterX();
			dataPoint.GetCollection().GetSeries();
			Hashtable firstRing = new Hashtable();
			Hashtable secondRing = new Hashtable();
			// Midpoint of the span the ring is centred on, in the same horizontal units as the
			// plot centre. For example, offset 40 and width 40 give 60.
			float midpoint = offset + width / 2f;
			// Only half the circle is sampled, because each sample i fills both key i and its
			// mirror 360 - i. At i = 0 the keys are 0 and 360. At i = 180 both keys are 180, so
			// the ContainsKey guards skip the second Add, which Hashtable would otherwise reject
			// as a duplicate.
			for (int i = 0; i <= 180; i++)
			{
				double angle = (double)i * Math.PI / 180.0;
				// Sine supplies the depth component, scaled per ring by the same ratio as the
				// horizontal spread. It is zero at 0 and 180 degrees and equals radius at 90.
				float depthOffset = (float)((double)radius * Math.Sin(angle));
				float position = (float)(midpoint + width * topRatio / 2f * Math.Cos(angle));
				float distance;
				if (position <= center)
				{
					// Distance is twice the gap to the plot centre. The last GetRotatedPoint
					// argument is picked from which side of the centre the sample lies on (0 or 3
					// at or left of it, 1 or 2 right of it) and which mirrored key it fills. For
					// example, with centre 100, midpoint 60, width 40 and topRatio 1: i = 0 gives
					// position 80 and distance 40, while i = 180 gives position 40 and distance
					// 120.
					distance = 2f * (center - position);
					if (!firstRing.ContainsKey(360 - i))
					{
						firstRing.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * topRatio, 0));
					}
					if (!firstRing.ContainsKey(i))
					{
						firstRing.Add(i, StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * topRatio, 3));
					}
				}
				else
				{
					distance = 2f * (position - center);
					if (!firstRing.ContainsKey(360 - i))
					{
						firstRing.Add(360 - i, StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * topRatio, 1));
					}
					if (!firstRing.ContainsKey(i))
					{
						firstRing.Add(i, StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * topRatio, 2));
					}
				}
				// The bottom ring repeats the top-ring step with bottomRatio. It shifts each
				// returned point down by height, since GetRotatedPoint is called with the same
				// zOffset for both rings.
				position = (float)(midpoint + width * bottomRatio / 2f * Math.Cos(angle));
				if (position <= center)
				{
					distance = 2f * (center - position);
					if (!secondRing.ContainsKey(360 - i))
					{
						PointF point = StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * bottomRatio, 0);
						point.Y += height;
						secondRing.Add(360 - i, point);
					}
					if (!secondRing.ContainsKey(i))
					{
						PointF point2 = StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * bottomRatio, 3);
						point2.Y += height;
						secondRing.Add(i, point2);
					}
				}
				else
				{
					distance = 2f * (position - center);
					if (!secondRing.ContainsKey(360 - i))
					{
						PointF point3 = StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * bottomRatio, 1);
						point3.Y += height;
						secondRing.Add(360 - i, point3);
					}
					if (!secondRing.ContainsKey(i))
					{
						PointF point4 = StackedChartRenderer.GetRotatedPoint(chart, zOffset, distance, depthOffset * bottomRatio, 2);
						point4.Y += height;
						secondRing.Add(i, point4);
					}
				}
			}
			// Keys 0 to 359 are read, so the duplicate 360 entry, equal in angle to key 0, is left
			// out of both point lists. Every key in this range was filled by the sampling loop
			// above.
			for (int i = 0; i < 360; i++)
			{
				// The first ring goes to arrayList_1 and the second to OutlinePoints, in ascending
				// degree order.
				dataPoint.arrayList_1.Add(firstRing[i]);
				dataPoint.OutlinePoints.Add(secondRing[i]);
			}
			// The six calls pass start and end values that always sum to 540, running from (175,
			// 365) to (180, 360). The two ring tables are passed whole, including key 360.
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 175, 365);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 176, 364);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 177, 363);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 178, 362);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 179, 361);
			StackedChartRenderer.DrawSeriesRing(graphics, dataPoint, firstRing, secondRing, height, 180, 360);
		}
	}
}
