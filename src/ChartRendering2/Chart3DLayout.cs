/*
 * Sizes, places and draws the box of a non-pie 3D chart. LayoutChart turns the depth, gap,
 * height-percent, elevation and rotation settings into a width, height, depth and X/Y for the
 * cube. It writes these to the object returned by chart.method_13(), centred within the given
 * bounds. DrawBarFaces reads that stored geometry back, so LayoutChart has to run first. It
 * projects the cube's eight corners, draws the floor and the two visible walls and appends the
 * corners to method_13().arrayList_0. It then draws per-axis gridlines through DrawGridLines and
 * the floor outline, and adds a crossing line when the value axis crosses away from its start.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.Render;
using App.Rendering;
using App.DrawingSurfaces;
using ns44;
using ChartRendering.Helpers;
namespace ChartRendering2
{
	/// <summary>
	/// Holds only static helpers and has no instance state, so every call works purely on the
	/// ChartModel it is given.
	/// </summary>
	internal struct Chart3DLayout
	{
		/// <summary>
		/// Picks the plot-cube size from two candidates. Candidate A is limited by the bounds width
		/// once the receding depth is added. Candidate B is limited by the bounds height once
		/// elevation lifts the back edge. The candidate with the smaller height is kept, so the
		/// projected cube fits both ways. isHorizontal selects the bar (sideways) formulas.
		/// </summary>
		internal static void LayoutChart(ChartModel chart, Rectangle bounds, bool isHorizontal)
		{
			if (Chart3DLayout.IsPie3D(chart))
			{
				return;
			}
			// Settings arrive as whole percentages, so 100 becomes 1.0 and a GapDepth of 150
			// becomes 1.5.
			double depthPercent = (double)chart.DepthPercent / 100.0;
			double gapDepth = (double)chart.GapDepth / 100.0;
			double gapWidth = (double)chart.GapWidth / 100.0;
			int categoryCount = 0;
			int pointCount = chart.method_7().method_10();
			int seriesCount = chart.method_7().Count;
			// Stacked bar, column, cone, cylinder and pyramid types put every series in one stack,
			// so they occupy a single series slot. Stacked area types are not in this list and
			// keep the full series count.
			if (Chart3DLayout.IsStacked3DType(chart.Type))
			{
				seriesCount = 1;
			}
			// With this category type, the category count comes from smethod_30 over the axis
			// min/max and base unit instead of from the point count.
			if (chart.method_1().CategoryType == AxisCategoryType.const_2)
			{
				if (Chart3DLayout.IsAreaOrLine3DType(chart.Type))
				{
					if (!chart.method_1().AxisBetweenCategories && !chart.IsDataTableShown)
					{
						categoryCount = AxisScaleHelper2.smethod_30(chart.method_1().BaseUnitScale, (int)chart.method_1().MaxValue, (int)chart.method_1().MinValue, chart.vmethod_0());
						if (categoryCount == 0)
						{
							categoryCount = 1;
						}
					}
					else
					{
						// The +1 turns the value returned by smethod_30 into an inclusive count of
						// categories.
						categoryCount = AxisScaleHelper2.smethod_30(chart.method_1().BaseUnitScale, (int)chart.method_1().MaxValue, (int)chart.method_1().MinValue, chart.vmethod_0()) + 1;
					}
				}
				else
				{
					categoryCount = AxisScaleHelper2.smethod_30(chart.method_1().BaseUnitScale, (int)chart.method_1().MaxValue, (int)chart.method_1().MinValue, chart.vmethod_0()) + 1;
				}
			}
			else if (Chart3DLayout.IsAreaOrLine3DType(chart.Type))
			{
				if (!chart.method_1().AxisBetweenCategories && !chart.IsDataTableShown)
				{
					// Five points give four intervals between them. A single point gives 0 here,
					// which the next check raises to 1.
					categoryCount = pointCount - 1;
					if (categoryCount == 0)
					{
						categoryCount = 1;
					}
				}
				else
				{
					categoryCount = pointCount;
				}
			}
			else
			{
				categoryCount = pointCount;
			}
			// depthRatio is the ratio of the cube's front extent to its depth. Later code divides
			// the front width or height by it to get the depth.
			double depthRatio = 0.0;
			if (!Chart3DLayout.IsThreeDColumnType(chart))
			{
				// Types outside IsThreeDColumnType count gaps between series slots. For example, 4
				// categories, 2 series, gapWidth 1.5, depthPercent 1.0 and gapDepth 1.5 give 4 ×
				// 3.5 / 2.5 = 5.6.
				depthRatio = (double)categoryCount * ((double)seriesCount + gapWidth) / (depthPercent + gapDepth * depthPercent);
			}
			else
			{
				// For the standard 3D column, area and line types, series lie along the depth. For
				// example, 4 categories, 2 series and depthPercent 1.0 give 4 / 2 = 2.
				depthRatio = (double)categoryCount / ((double)seriesCount * depthPercent);
			}
			// The absolute value makes a negative elevation foreshorten by the same amount as the
			// matching positive one.
			double elevationSin = Math.Abs(Math.Sin((double)chart.Elevation * Math.PI / 180.0));
			// Rotation is folded into 0–44 degrees, measured from the nearest multiple of 90. For
			// example, 70 gives 20 and 130 gives 40 % 45 → 40. The sine of this folded angle is
			// how far the depth leans sideways.
			int rotationAngle = chart.Rotation % 90;
			if (rotationAngle >= 45)
			{
				rotationAngle = 90 - rotationAngle;
			}
			double rotationSin = Math.Sin((double)rotationAngle * Math.PI / 180.0);
			// The octant is the 45-degree sector of the rotation. A rotation of 360 gives octant
			// 8, which every switch below groups with octant 0.
			int rotationOctant = chart.Rotation / 45;
			// Auto-scaling derives the height from the bounds' aspect ratio. The manual path
			// further down uses HeightPercent instead. This branch returns when it finishes.
			if (chart.AutoScaling)
			{
				float heightScale = 1f;
				// A single-series standard 3D column chart is shortened to 67% of the fitted
				// height, and 3D area types to 65%. The two type sets do not overlap, so at most
				// one factor applies.
				if (chart.method_7().Count == 1 && (chart.Type == ChartTypeChart.Column3D || chart.Type == ChartTypeChart.ConicalColumn3D || chart.Type == ChartTypeChart.CylindricalColumn3D || chart.Type == ChartTypeChart.PyramidColumn3D))
				{
					heightScale = 0.67f;
				}
				if (chart.Type == ChartTypeChart.Area3D || chart.Type == ChartTypeChart.Area3D100PercentStacked || chart.Type == ChartTypeChart.Area3DStacked)
				{
					heightScale = 0.65f;
				}
				double autoWidthA = 0.0;
				double autoHeightA = 0.0;
				double autoWidthB = 0.0;
				double autoHeightB = 0.0;
				// Octants 0, 3, 4, 7 and 8 are within 45 degrees of facing front or back, so the
				// depth adds rotationSin / depthRatio of width. Octants 1, 2, 5 and 6 are turned
				// nearer the side, so the roles of depth and front width swap.
				switch (rotationOctant)
				{
				case 0:
				case 3:
				case 4:
				case 7:
				case 8:
					if (!isHorizontal)
					{
						// Solves w · (1 + rotationSin / depthRatio) = bounds.Width. For example,
						// width 600, a 20° fold (sin ≈ 0.342) and depthRatio 2 give about 512.
						autoWidthA = (double)bounds.Width / (1.0 + rotationSin / depthRatio);
						// Solves h + w · elevationSin / depthRatio = bounds.Height with h = w · H
						// / W. This gives w = H · W / (W · elevationSin / depthRatio + H).
						autoWidthB = (double)bounds.Height * (double)bounds.Width / ((double)bounds.Width * elevationSin / depthRatio + (double)bounds.Height);
					}
					else
					{
						autoWidthA = (double)bounds.Width * (double)bounds.Width / ((double)bounds.Height * rotationSin / depthRatio + (double)bounds.Width);
						autoWidthB = (double)bounds.Width / (1.0 + elevationSin / depthRatio);
					}
					break;
				case 1:
				case 2:
				case 5:
				case 6:
					autoWidthA = (double)bounds.Width / (1.0 / depthRatio + rotationSin);
					autoWidthB = (double)bounds.Height * (double)bounds.Width / ((double)bounds.Width * elevationSin + (double)bounds.Height);
					break;
				}
				// Both heights keep the aspect ratio of the bounds, so comparing them shows which
				// candidate is the tighter fit.
				autoHeightA = autoWidthA * (double)bounds.Height / (double)bounds.Width;
				autoHeightB = autoWidthB * (double)bounds.Height / (double)bounds.Width;
				// The smaller height belongs to the binding constraint, so that candidate fits
				// both directions.
				if (autoHeightA < autoHeightB)
				{
					chart.method_13().Width = (float)autoWidthA;
					chart.method_13().Height = (float)autoHeightA;
				}
				else
				{
					chart.method_13().Width = (float)autoWidthB;
					chart.method_13().Height = (float)autoHeightB;
				}
				// The type-specific shortening is applied after the choice, so the width and the
				// derived depth are unaffected by it.
				chart.method_13().Height = chart.method_13().Height * heightScale;
				// The depth passed on is the front extent divided by depthRatio. That is the width
				// for vertical charts and the height for horizontal ones.
				chart.method_13().method_2(isHorizontal ? ((float)((double)chart.method_13().Height / depthRatio)) : ((float)((double)chart.method_13().Width / depthRatio)));
				// Centres the cube horizontally in the bounds.
				chart.method_13().X = (float)bounds.X + ((float)bounds.Width - chart.method_13().Width) / 2f;
				// Y is set to the bottom edge of a vertically centred cube, not the top. For
				// example, bounds Y 10, height 400 and cube height 300 give 10 + 400 − 50 = 360,
				// so the cube spans 60 to 360. DrawBarFaces subtracts Height from the floor
				// corners to reach the top.
				chart.method_13().Y = (float)bounds.Y + (float)((double)bounds.Height - ((double)bounds.Height - (double)chart.method_13().Height) / 2.0);
				return;
			}
			// Manual scaling takes the height as a fraction of the width, with 100% giving 1.0.
			// The same 0.67 and 0.65 type factors then scale this ratio instead of the final
			// height.
			double heightRatio = (double)chart.HeightPercent / 100.0;
			if (chart.method_7().Count == 1 && (chart.Type == ChartTypeChart.Column3D || chart.Type == ChartTypeChart.ConicalColumn3D || chart.Type == ChartTypeChart.CylindricalColumn3D || chart.Type == ChartTypeChart.PyramidColumn3D))
			{
				heightRatio *= 0.67f;
			}
			if (chart.Type == ChartTypeChart.Area3D || chart.Type == ChartTypeChart.Area3D100PercentStacked || chart.Type == ChartTypeChart.Area3DStacked)
			{
				heightRatio *= 0.65f;
			}
			double widthA = 0.0;
			double heightA = 0.0;
			double widthB = 0.0;
			double heightB = 0.0;
			switch (rotationOctant)
			{
			case 0:
			case 3:
			case 4:
			case 7:
			case 8:
				if (!isHorizontal)
				{
					widthA = (double)bounds.Width / (1.0 + rotationSin / depthRatio);
					// Solves w · heightRatio + w · elevationSin / depthRatio = bounds.Height for
					// w.
					widthB = (double)bounds.Height / (heightRatio + elevationSin / depthRatio);
				}
				else
				{
					// In bar layout the height is width / heightRatio, so the sideways lean per
					// unit of width is divided by heightRatio as well.
					widthA = (double)bounds.Width / (1.0 + rotationSin / depthRatio / heightRatio);
					widthB = (double)bounds.Height * heightRatio / (1.0 + elevationSin / depthRatio);
				}
				break;
			case 1:
			case 2:
			case 5:
			case 6:
				widthA = (double)bounds.Width / (1.0 / depthRatio + rotationSin);
				widthB = (double)bounds.Height / (elevationSin + heightRatio);
				break;
			}
			// Converts each candidate width to its height. Vertical charts multiply by heightRatio
			// and horizontal ones divide by it, matching the formulas above.
			if (!isHorizontal)
			{
				heightA = widthA * heightRatio;
				heightB = widthB * heightRatio;
			}
			else
			{
				heightA = widthA / heightRatio;
				heightB = widthB / heightRatio;
			}
			// As in the auto-scaling branch, the candidate with the smaller height is the one that
			// fits.
			if (heightA < heightB)
			{
				chart.method_13().Width = (float)widthA;
				chart.method_13().Height = (float)heightA;
			}
			else
			{
				chart.method_13().Width = (float)widthB;
				chart.method_13().Height = (float)heightB;
			}
			chart.method_13().method_2(isHorizontal ? ((float)((double)chart.method_13().Height / depthRatio)) : ((float)((double)chart.method_13().Width / depthRatio)));
			chart.method_13().X = (float)bounds.X + ((float)bounds.Width - chart.method_13().Width) / 2f;
			// Bottom minus half the spare height equals the auto-scaling formula, so Y is again
			// the cube's floor edge.
			chart.method_13().Y = (float)bounds.Bottom - ((float)bounds.Height - chart.method_13().Height) / 2f;
		}

		/// <summary>
		/// Returns true only for the stacked and 100% stacked bar, column, cone, cylinder and
		/// pyramid variants listed. Every other type, including stacked area, returns false.
		/// </summary>
		private static bool IsStacked3DType(ChartTypeChart chartType)
		{
			switch (chartType)
			{
			case ChartTypeChart.Bar3DStacked:
			case ChartTypeChart.Bar3D100PercentStacked:
			case ChartTypeChart.Column3DStacked:
			case ChartTypeChart.Column3D100PercentStacked:
			case ChartTypeChart.ConeStacked:
			case ChartTypeChart.Cone100PercentStacked:
			case ChartTypeChart.ConicalBarStacked:
			case ChartTypeChart.ConicalBar100PercentStacked:
			case ChartTypeChart.CylinderStacked:
			case ChartTypeChart.Cylinder100PercentStacked:
			case ChartTypeChart.CylindricalBarStacked:
			case ChartTypeChart.CylindricalBar100PercentStacked:
			case ChartTypeChart.PyramidStacked:
			case ChartTypeChart.Pyramid100PercentStacked:
			case ChartTypeChart.PyramidBarStacked:
			case ChartTypeChart.PyramidBar100PercentStacked:
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Returns true only for the three 3D area types and Line3D. For these, LayoutChart may
		/// count intervals rather than categories.
		/// </summary>
		private static bool IsAreaOrLine3DType(ChartTypeChart chartType)
		{
			if (chartType != ChartTypeChart.Area3D && chartType != ChartTypeChart.Area3DStacked && chartType != ChartTypeChart.Area3D100PercentStacked && chartType != ChartTypeChart.Line3D)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs the Width, Height, Depth and Y that LayoutChart stored. Each call that passes the
		/// first check appends eight more points to method_13().arrayList_0.
		/// </summary>
		internal static void DrawBarFaces(IGraphicsContext graphics, ChartModel chart, bool isHorizontal)
		{
			if (Chart3DLayout.IsPie3D(chart) || chart.method_8().method_18())
			{
				return;
			}
			// The projection is centred on method_13().method_3() horizontally and on the stored
			// Y, which is the floor edge, vertically.
			float centerX = chart.method_13().method_3();
			float centerY = chart.method_13().Y;
			PointF center = new PointF(centerX, centerY);
			// Uses the same 0–44 degree fold and 45-degree octant as LayoutChart, so the faces
			// line up with the computed size.
			int rotationAngle = chart.Rotation % 90;
			if (rotationAngle >= 45)
			{
				rotationAngle = 90 - rotationAngle;
			}
			int rotationOctant = chart.Rotation / 45;
			float depth;
			float sideLength;
			// Near front or back (octants 0, 3, 4, 7, 8), the stored Width runs across the screen
			// and the Depth recedes. The default case, which covers octants 1, 2, 5 and 6, swaps
			// them.
			switch (rotationOctant)
			{
			default:
				depth = chart.method_13().Depth;
				sideLength = chart.method_13().Width;
				break;
			case 0:
			case 3:
			case 4:
			case 7:
			case 8:
				depth = chart.method_13().Width;
				sideLength = chart.method_13().Depth;
				break;
			}
			// The receding edge shifts sideways by its length times the sine of the folded angle.
			// For example, a length of 100 at 30° shifts it 50. The elevation term has no absolute
			// value, so a negative elevation flips the vertical shift.
			float sideOffsetX = (float)((double)sideLength * Math.Sin((double)rotationAngle * Math.PI / 180.0));
			float sideOffsetY = (float)((double)sideLength * Math.Sin((double)chart.Elevation * Math.PI / 180.0));
			// Indexes 0–3 hold the floor quadrilateral. Indexes 4–7 hold the same points raised by
			// the cube height.
			PointF[] corners = new PointF[8];
			// Each octant lays out the floor so that its total span of depth + sideOffsetX is
			// centred on center.X. For example, in octant 0 with center.X 300, depth 200 and
			// offset 50, the X values are 175, 375, 425 and 225. The corner order changes per
			// octant so each index stays on the same physical corner as the view turns.
			switch (rotationOctant)
			{
			case 1:
				corners[0].X = center.X - (depth + sideOffsetX) / 2f;
				corners[1].X = corners[0].X + sideOffsetX;
				corners[2].X = corners[1].X + depth;
				corners[3].X = corners[0].X + depth;
				corners[0].Y = center.Y - sideOffsetY / 2f;
				corners[1].Y = corners[0].Y + sideOffsetY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 2:
				corners[1].X = center.X - (depth + sideOffsetX) / 2f;
				corners[0].X = corners[1].X + sideOffsetX;
				corners[2].X = corners[1].X + depth;
				corners[3].X = corners[0].X + depth;
				corners[0].Y = center.Y - sideOffsetY / 2f;
				corners[1].Y = corners[0].Y + sideOffsetY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 3:
				corners[1].X = center.X - (depth + sideOffsetX) / 2f;
				corners[0].X = corners[1].X + depth;
				corners[2].X = corners[1].X + sideOffsetX;
				corners[3].X = corners[2].X + depth;
				corners[0].Y = center.Y - sideOffsetY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + sideOffsetY;
				corners[3].Y = corners[2].Y;
				break;
			case 4:
				corners[0].X = center.X + (depth + sideOffsetX) / 2f;
				corners[1].X = corners[0].X - depth;
				corners[2].X = corners[1].X - sideOffsetX;
				corners[3].X = corners[2].X + depth;
				corners[0].Y = center.Y - sideOffsetY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y + sideOffsetY;
				corners[3].Y = corners[2].Y;
				break;
			case 5:
				corners[0].X = center.X + (depth + sideOffsetX) / 2f;
				corners[1].X = corners[0].X - sideOffsetX;
				corners[2].X = corners[1].X - depth;
				corners[3].X = corners[0].X - depth;
				corners[0].Y = center.Y + sideOffsetY / 2f;
				corners[1].Y = corners[0].Y - sideOffsetY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 6:
				corners[1].X = center.X + (depth + sideOffsetX) / 2f;
				corners[0].X = corners[1].X - sideOffsetX;
				corners[2].X = corners[1].X - depth;
				corners[3].X = corners[0].X - depth;
				corners[0].Y = center.Y + sideOffsetY / 2f;
				corners[1].Y = corners[0].Y - sideOffsetY;
				corners[2].Y = corners[1].Y;
				corners[3].Y = corners[0].Y;
				break;
			case 7:
				corners[1].X = center.X + (depth + sideOffsetX) / 2f;
				corners[0].X = corners[1].X - depth;
				corners[2].X = corners[1].X - sideOffsetX;
				corners[3].X = corners[2].X - depth;
				corners[0].Y = center.Y + sideOffsetY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - sideOffsetY;
				corners[3].Y = corners[2].Y;
				break;
			case 0:
			case 8:
				corners[0].X = center.X - (depth + sideOffsetX) / 2f;
				corners[1].X = corners[0].X + depth;
				corners[2].X = corners[1].X + sideOffsetX;
				corners[3].X = corners[0].X + sideOffsetX;
				corners[0].Y = center.Y + sideOffsetY / 2f;
				corners[1].Y = corners[0].Y;
				corners[2].Y = corners[1].Y - sideOffsetY;
				corners[3].Y = corners[2].Y;
				break;
			}
			corners[4].X = corners[0].X;
			corners[5].X = corners[1].X;
			corners[6].X = corners[2].X;
			corners[7].X = corners[3].X;
			// Screen Y grows downward, so subtracting Height puts the top corners above the floor
			// ones.
			corners[4].Y = corners[0].Y - (float)chart.method_13().Height;
			corners[5].Y = corners[1].Y - (float)chart.method_13().Height;
			corners[6].Y = corners[2].Y - (float)chart.method_13().Height;
			corners[7].Y = corners[3].Y - (float)chart.method_13().Height;
			chart.method_13().arrayList_0.Add(new PointF(corners[0].X, corners[0].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[1].X, corners[1].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[2].X, corners[2].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[3].X, corners[3].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[4].X, corners[4].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[5].X, corners[5].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[6].X, corners[6].Y));
			chart.method_13().arrayList_0.Add(new PointF(corners[7].X, corners[7].Y));
			// Each gridline pass takes six points. Points 0, 2 and 4 start the three vertices of
			// one gridline, and points 1 − 0 give its direction and full length along the axis.
			// shade 0.7 is the value passed with the floor and side-wall polygons.
			PointF[] gridPoints = new PointF[6];
			float shade = 0.7f;
			// Bar layout draws the floor when the elevation is zero or positive, whereas the
			// vertical branch requires a positive elevation.
			if (isHorizontal)
			{
				if (chart.Elevation >= 0)
				{
					GraphicsPath floorPath = new GraphicsPath();
					floorPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[3],
						corners[7],
						corners[4]
					});
					// The method_1 calls on the floor and walls run before any gridlines. The
					// method_0 calls on the walls run after them, so what method_0 draws lies over
					// the gridlines.
					chart.method_5().method_1().method_11(floorPath, shade);
				}
				GraphicsPath sideWallPath = new GraphicsPath();
				sideWallPath.AddPolygon(new PointF[]
				{
					corners[0],
					corners[1],
					corners[2],
					corners[3]
				});
				chart.method_14().method_1().method_11(sideWallPath, shade);
				GraphicsPath backWallPath = new GraphicsPath();
				backWallPath.AddPolygon(new PointF[]
				{
					corners[2],
					corners[3],
					corners[7],
					corners[6]
				});
				chart.method_15().method_1().method_10(backWallPath);
				// Reversing the plot order swaps each pair of points. DrawGridLines then steps
				// from the opposite edge of the same walls.
				if (!chart.method_9().IsPlotOrderReversed)
				{
					gridPoints[0] = corners[0];
					gridPoints[1] = corners[1];
					gridPoints[2] = corners[3];
					gridPoints[3] = corners[2];
					gridPoints[4] = corners[7];
					gridPoints[5] = corners[6];
				}
				else
				{
					gridPoints[0] = corners[1];
					gridPoints[1] = corners[0];
					gridPoints[2] = corners[2];
					gridPoints[3] = corners[3];
					gridPoints[4] = corners[6];
					gridPoints[5] = corners[7];
				}
				// Bar layout draws gridlines for method_9 and method_1 only. The vertical branch
				// also draws them for method_11.
				Chart3DLayout.DrawGridLines(graphics, chart.method_9(), gridPoints);
				if (!chart.method_1().IsPlotOrderReversed)
				{
					gridPoints[0] = corners[0];
					gridPoints[1] = corners[4];
					gridPoints[2] = corners[3];
					gridPoints[3] = corners[7];
					gridPoints[4] = corners[2];
					gridPoints[5] = corners[6];
				}
				else
				{
					gridPoints[0] = corners[4];
					gridPoints[1] = corners[0];
					gridPoints[2] = corners[7];
					gridPoints[3] = corners[3];
					gridPoints[4] = corners[6];
					gridPoints[5] = corners[2];
				}
				Chart3DLayout.DrawGridLines(graphics, chart.method_1(), gridPoints);
				Chart3DLayout.DrawFloorOutline(graphics, chart, corners, isHorizontal);
				chart.method_15().method_0().method_11(backWallPath);
				chart.method_14().method_0().method_11(sideWallPath);
			}
			else
			{
				// Both paths start null because each octant case below builds its own pair of
				// faces. Which two walls face away from the viewer changes with the rotation
				// sector.
				GraphicsPath backWallPath = null;
				GraphicsPath sideWallPath = null;
				// Without a positive elevation, the floor is seen edge-on or from below, so it is
				// not filled.
				if (chart.Elevation > 0)
				{
					GraphicsPath floorPath = new GraphicsPath();
					floorPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[2],
						corners[3]
					});
					chart.method_5().method_1().method_11(floorPath, shade);
				}
				switch (rotationOctant)
				{
				// Octants 2 and 3 use face 0-3-7-4 as the side wall and face 0-1-5-4 as the back
				// wall.
				case 2:
				case 3:
					sideWallPath = new GraphicsPath();
					sideWallPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[3],
						corners[7],
						corners[4]
					});
					chart.method_14().method_1().method_11(sideWallPath, shade);
					backWallPath = new GraphicsPath();
					backWallPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					chart.method_15().method_1().method_10(backWallPath);
					if (!chart.method_9().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[1];
						gridPoints[1] = corners[5];
						gridPoints[2] = corners[0];
						gridPoints[3] = corners[4];
						gridPoints[4] = corners[3];
						gridPoints[5] = corners[7];
					}
					else
					{
						gridPoints[0] = corners[5];
						gridPoints[1] = corners[1];
						gridPoints[2] = corners[4];
						gridPoints[3] = corners[0];
						gridPoints[4] = corners[7];
						gridPoints[5] = corners[3];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_9(), gridPoints);
					if (!chart.method_1().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[3];
						gridPoints[1] = corners[2];
						gridPoints[2] = corners[0];
						gridPoints[3] = corners[1];
						gridPoints[4] = corners[4];
						gridPoints[5] = corners[5];
					}
					else
					{
						gridPoints[0] = corners[2];
						gridPoints[1] = corners[3];
						gridPoints[2] = corners[1];
						gridPoints[3] = corners[0];
						gridPoints[4] = corners[5];
						gridPoints[5] = corners[4];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_1(), gridPoints);
					if (!chart.method_11().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[1];
						gridPoints[1] = corners[2];
						gridPoints[2] = corners[0];
						gridPoints[3] = corners[3];
						gridPoints[4] = corners[4];
						gridPoints[5] = corners[7];
					}
					else
					{
						gridPoints[0] = corners[2];
						gridPoints[1] = corners[1];
						gridPoints[2] = corners[3];
						gridPoints[3] = corners[0];
						gridPoints[4] = corners[7];
						gridPoints[5] = corners[4];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_11(), gridPoints);
					Chart3DLayout.DrawFloorOutline(graphics, chart, corners, isHorizontal);
					chart.method_15().method_0().method_11(backWallPath);
					chart.method_14().method_0().method_11(sideWallPath);
					break;
				// Octants 4 and 5 use face 0-1-5-4 as the back wall and face 1-2-6-5 as the side
				// wall.
				case 4:
				case 5:
					backWallPath = new GraphicsPath();
					backWallPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[1],
						corners[5],
						corners[4]
					});
					chart.method_15().method_1().method_10(backWallPath);
					sideWallPath = new GraphicsPath();
					sideWallPath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					chart.method_14().method_1().method_11(sideWallPath, shade);
					if (!chart.method_9().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[4];
						gridPoints[2] = corners[1];
						gridPoints[3] = corners[5];
						gridPoints[4] = corners[2];
						gridPoints[5] = corners[6];
					}
					else
					{
						gridPoints[0] = corners[4];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[5];
						gridPoints[3] = corners[1];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[2];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_9(), gridPoints);
					if (!chart.method_1().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[3];
						gridPoints[1] = corners[2];
						gridPoints[2] = corners[0];
						gridPoints[3] = corners[1];
						gridPoints[4] = corners[4];
						gridPoints[5] = corners[5];
					}
					else
					{
						gridPoints[0] = corners[2];
						gridPoints[1] = corners[3];
						gridPoints[2] = corners[1];
						gridPoints[3] = corners[0];
						gridPoints[4] = corners[5];
						gridPoints[5] = corners[4];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_1(), gridPoints);
					if (!chart.method_11().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[3];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[2];
						gridPoints[3] = corners[1];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[5];
					}
					else
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[3];
						gridPoints[2] = corners[1];
						gridPoints[3] = corners[2];
						gridPoints[4] = corners[5];
						gridPoints[5] = corners[6];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_11(), gridPoints);
					Chart3DLayout.DrawFloorOutline(graphics, chart, corners, isHorizontal);
					chart.method_15().method_0().method_11(backWallPath);
					chart.method_14().method_0().method_11(sideWallPath);
					break;
				// Octants 6 and 7 use face 1-2-6-5 as the side wall and face 2-3-7-6 as the back
				// wall.
				case 6:
				case 7:
					sideWallPath = new GraphicsPath();
					sideWallPath.AddPolygon(new PointF[]
					{
						corners[1],
						corners[2],
						corners[6],
						corners[5]
					});
					chart.method_14().method_1().method_11(sideWallPath, shade);
					backWallPath = new GraphicsPath();
					backWallPath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					chart.method_15().method_1().method_10(backWallPath);
					if (!chart.method_9().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[3];
						gridPoints[1] = corners[7];
						gridPoints[2] = corners[2];
						gridPoints[3] = corners[6];
						gridPoints[4] = corners[1];
						gridPoints[5] = corners[5];
					}
					else
					{
						gridPoints[0] = corners[7];
						gridPoints[1] = corners[3];
						gridPoints[2] = corners[6];
						gridPoints[3] = corners[2];
						gridPoints[4] = corners[5];
						gridPoints[5] = corners[1];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_9(), gridPoints);
					if (!chart.method_1().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[1];
						gridPoints[2] = corners[3];
						gridPoints[3] = corners[2];
						gridPoints[4] = corners[7];
						gridPoints[5] = corners[6];
					}
					else
					{
						gridPoints[0] = corners[1];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[2];
						gridPoints[3] = corners[3];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[7];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_1(), gridPoints);
					if (!chart.method_11().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[3];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[2];
						gridPoints[3] = corners[1];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[5];
					}
					else
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[3];
						gridPoints[2] = corners[1];
						gridPoints[3] = corners[2];
						gridPoints[4] = corners[5];
						gridPoints[5] = corners[6];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_11(), gridPoints);
					Chart3DLayout.DrawFloorOutline(graphics, chart, corners, isHorizontal);
					chart.method_15().method_0().method_11(backWallPath);
					chart.method_14().method_0().method_11(sideWallPath);
					break;
				// Octants 0, 1 and 8 use face 0-3-7-4 as the side wall and face 2-3-7-6 as the
				// back wall.
				case 0:
				case 1:
				case 8:
					sideWallPath = new GraphicsPath();
					sideWallPath.AddPolygon(new PointF[]
					{
						corners[0],
						corners[3],
						corners[7],
						corners[4]
					});
					chart.method_14().method_1().method_11(sideWallPath, shade);
					backWallPath = new GraphicsPath();
					backWallPath.AddPolygon(new PointF[]
					{
						corners[2],
						corners[3],
						corners[7],
						corners[6]
					});
					chart.method_15().method_1().method_10(backWallPath);
					if (!chart.method_9().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[4];
						gridPoints[2] = corners[3];
						gridPoints[3] = corners[7];
						gridPoints[4] = corners[2];
						gridPoints[5] = corners[6];
					}
					else
					{
						gridPoints[0] = corners[4];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[7];
						gridPoints[3] = corners[3];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[2];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_9(), gridPoints);
					if (!chart.method_1().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[0];
						gridPoints[1] = corners[1];
						gridPoints[2] = corners[3];
						gridPoints[3] = corners[2];
						gridPoints[4] = corners[7];
						gridPoints[5] = corners[6];
					}
					else
					{
						gridPoints[0] = corners[1];
						gridPoints[1] = corners[0];
						gridPoints[2] = corners[2];
						gridPoints[3] = corners[3];
						gridPoints[4] = corners[6];
						gridPoints[5] = corners[7];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_1(), gridPoints);
					if (!chart.method_11().IsPlotOrderReversed)
					{
						gridPoints[0] = corners[1];
						gridPoints[1] = corners[2];
						gridPoints[2] = corners[0];
						gridPoints[3] = corners[3];
						gridPoints[4] = corners[4];
						gridPoints[5] = corners[7];
					}
					else
					{
						gridPoints[0] = corners[2];
						gridPoints[1] = corners[1];
						gridPoints[2] = corners[3];
						gridPoints[3] = corners[0];
						gridPoints[4] = corners[7];
						gridPoints[5] = corners[4];
					}
					Chart3DLayout.DrawGridLines(graphics, chart.method_11(), gridPoints);
					Chart3DLayout.DrawFloorOutline(graphics, chart, corners, isHorizontal);
					chart.method_15().method_0().method_11(backWallPath);
					chart.method_14().method_0().method_11(sideWallPath);
					break;
				}
			}
			// A nonzero offset means the method_9 axis crosses away from its start. A line is then
			// drawn through method_1().method_7() at that distance from the plot corners returned
			// by ChartPoints.smethod_2.
			int crossOffset = Chart3DLayout.GetCrossOffset(chart.method_9(), isHorizontal);
			if (crossOffset != 0)
			{
				PointF[] plotCorners = ChartPoints.smethod_2(chart);
				if (isHorizontal)
				{
					// In bar layout the crossing line is vertical. It sits offset pixels right of
					// corner 2 and runs up the full cube height.
					chart.method_1().method_7().method_7(plotCorners[2].X + (float)crossOffset, plotCorners[2].Y, plotCorners[2].X + (float)crossOffset, plotCorners[2].Y - chart.method_13().Height);
					return;
				}
				// In column layout the crossing line joins corners 2 and 3, raised by the offset.
				chart.method_1().method_7().method_7(plotCorners[2].X, plotCorners[2].Y - (float)crossOffset, plotCorners[3].X, plotCorners[3].Y - (float)crossOffset);
			}
		}

		/// <summary>
		/// Converts CrossAt into a pixel distance along the cube's height, or along its width in
		/// bar layout. For example, min 0, max 100, CrossAt 25 and height 300 give 75. With plot
		/// order reversed the distance is measured from the max, giving 225. The fraction is
		/// truncated to an int.
		/// </summary>
		private static int GetCrossOffset(ChartAxis axis, bool isHorizontal)
		{
			ChartModel chart = axis.Chart;
			// Logarithmic axes pass each value through axis.method_9 first, so the fraction is
			// computed in that transformed scale.
			double crossValue = axis.IsLogarithmic ? axis.method_9(axis.CrossAt) : axis.CrossAt;
			double maxValue = axis.IsLogarithmic ? axis.method_9(axis.MaxValue) : axis.MaxValue;
			double minValue = axis.IsLogarithmic ? axis.method_9(axis.MinValue) : axis.MinValue;
			if (axis.IsPlotOrderReversed)
			{
				crossValue = maxValue - crossValue;
			}
			else
			{
				crossValue -= minValue;
			}
			float length = chart.method_13().Height;
			if (isHorizontal)
			{
				length = chart.method_13().Width;
			}
			return (int)(crossValue / (maxValue - minValue) * (double)length);
		}

		/// <summary>
		/// Outlines the same floor quadrilateral that was filled, using corners 0-3-7-4 in bar
		/// layout and 0-1-2-3 otherwise. It draws only when the elevation is positive.
		/// </summary>
		private static void DrawFloorOutline(IGraphicsContext graphics, ChartModel chart, PointF[] corners, bool isHorizontal)
		{
			if (chart.Elevation > 0)
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				if (isHorizontal)
				{
					graphicsPath.AddLine(corners[0], corners[3]);
					graphicsPath.AddLine(corners[3], corners[7]);
					graphicsPath.AddLine(corners[7], corners[4]);
					graphicsPath.AddLine(corners[4], corners[0]);
				}
				else
				{
					graphicsPath.AddLine(corners[0], corners[1]);
					graphicsPath.AddLine(corners[1], corners[2]);
					graphicsPath.AddLine(corners[2], corners[3]);
					graphicsPath.AddLine(corners[3], corners[0]);
				}
				chart.method_5().method_0().method_11(graphicsPath);
			}
		}

		/// <summary>
		/// Draws each gridline as two segments, start to middle and middle to end, so it bends
		/// across both walls. Each line is moved along the axis by stepX/stepY times its offset
		/// from the minimum.
		/// </summary>
		private static void DrawGridLines(IGraphicsContext graphics, ChartAxis axis, PointF[] points)
		{
			ChartModel chart = axis.Chart;
			ScaleUnit baseUnitScale = axis.BaseUnitScale;
			double maxValue = axis.IsLogarithmic ? axis.method_9(axis.MaxValue) : axis.MaxValue;
			double minValue = axis.IsLogarithmic ? axis.method_9(axis.MinValue) : axis.MinValue;
			double majorUnit = axis.IsLogarithmic ? axis.method_9(axis.MajorUnit) : axis.MajorUnit;
			double minorUnit = axis.IsLogarithmic ? axis.method_9(axis.MinorUnit) : axis.MinorUnit;
			double span;
			// With method_6() equal to 0 and this category type, the span is a unit count from
			// smethod_30 plus one, and values advance through smethod_32. Otherwise the span is
			// max − min and values advance by adding the unit.
			if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
			{
				span = (double)(AxisScaleHelper2.smethod_30(baseUnitScale, (int)maxValue, (int)minValue, chart.vmethod_0()) + 1);
			}
			else
			{
				span = maxValue - minValue;
			}
			double stepX = (double)(points[1].X - points[0].X) / span;
			double stepY = (double)(points[1].Y - points[0].Y) / span;
			// The check for a positive unit keeps the numeric loop advancing. A zero or negative
			// unit would never pass maxValue.
			if (axis.method_11().IsVisible && majorUnit > 0.0)
			{
				double majorValue;
				if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
				{
					majorValue = (double)AxisScaleHelper2.smethod_32(axis.BaseUnitScale, axis.MajorUnitScale, (int)majorUnit, (int)minValue, chart.vmethod_0());
				}
				else
				{
					majorValue = minValue;
				}
				PointF majorStart = MathHelper.smethod_5(points[0]);
				PointF majorMiddle = MathHelper.smethod_5(points[2]);
				PointF majorEnd = MathHelper.smethod_5(points[4]);
				// The loop includes the maximum. For example, min 0, max 100 and major unit 20
				// draw lines at 0, 20, 40, 60, 80 and 100.
				while (majorValue <= maxValue)
				{
					double majorOffset;
					if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
					{
						majorOffset = (double)AxisScaleHelper2.smethod_30(baseUnitScale, (int)majorValue, (int)minValue, chart.vmethod_0());
					}
					else
					{
						majorOffset = majorValue - minValue;
					}
					majorStart.X = points[0].X + (float)(stepX * majorOffset);
					majorStart.Y = points[0].Y + (float)(stepY * majorOffset);
					majorMiddle.X = points[2].X + (float)(stepX * majorOffset);
					majorMiddle.Y = points[2].Y + (float)(stepY * majorOffset);
					majorEnd.X = points[4].X + (float)(stepX * majorOffset);
					majorEnd.Y = points[4].Y + (float)(stepY * majorOffset);
					axis.method_11().method_8(majorStart, majorMiddle);
					axis.method_11().method_8(majorMiddle, majorEnd);
					if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
					{
						// In the unit-count case, smethod_32 returns the next value from the
						// current one, in place of simple addition.
						majorValue = (double)AxisScaleHelper2.smethod_32(axis.BaseUnitScale, axis.MajorUnitScale, (int)majorUnit, (int)majorValue, chart.vmethod_0());
					}
					else
					{
						majorValue += majorUnit;
					}
				}
			}
			if (axis.method_12().IsVisible && minorUnit > 0.0)
			{
				double minorValue;
				if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
				{
					minorValue = (double)AxisScaleHelper2.smethod_32(axis.BaseUnitScale, axis.MinorUnitScale, (int)minorUnit, (int)minValue, chart.vmethod_0());
				}
				else
				{
					// Minor lines start one unit above the minimum, so none is drawn at the
					// minimum itself.
					minorValue = minValue + minorUnit;
				}
				PointF minorStart = MathHelper.smethod_5(points[0]);
				PointF minorMiddle = MathHelper.smethod_5(points[2]);
				PointF minorEnd = MathHelper.smethod_5(points[4]);
				// The loop also includes the maximum. For example, min 0, max 10 and minor unit
				// 2.5 give lines at 2.5, 5, 7.5 and 10.
				while (minorValue <= maxValue)
				{
					double minorOffset;
					if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
					{
						minorOffset = (double)AxisScaleHelper2.smethod_30(baseUnitScale, (int)minorValue, (int)minValue, chart.vmethod_0());
					}
					else
					{
						minorOffset = minorValue - minValue;
					}
					minorStart.X = points[0].X + (float)(stepX * minorOffset);
					minorStart.Y = points[0].Y + (float)(stepY * minorOffset);
					minorMiddle.X = points[2].X + (float)(stepX * minorOffset);
					minorMiddle.Y = points[2].Y + (float)(stepY * minorOffset);
					minorEnd.X = points[4].X + (float)(stepX * minorOffset);
					minorEnd.Y = points[4].Y + (float)(stepY * minorOffset);
					axis.method_12().method_8(minorStart, minorMiddle);
					axis.method_12().method_8(minorMiddle, minorEnd);
					if ((int)axis.method_6() == 0 && axis.CategoryType == AxisCategoryType.const_2)
					{
						minorValue = (double)AxisScaleHelper2.smethod_32(axis.BaseUnitScale, axis.MinorUnitScale, (int)minorUnit, (int)minorValue, chart.vmethod_0());
					}
					else
					{
						minorValue += minorUnit;
					}
				}
			}
		}

		/// <summary>
		/// Both LayoutChart and DrawBarFaces return at once for these two pie types.
		/// </summary>
		private static bool IsPie3D(ChartModel chart)
		{
			ChartTypeChart type = chart.Type;
			return type == ChartTypeChart.Pie3D || type == ChartTypeChart.Pie3DExploded;
		}

		/// <summary>
		/// Returns true for the non-stacked 3D column family, Area3D and Line3D. In these types
		/// series lie along the depth, so LayoutChart uses the simpler depthRatio formula for them.
		/// </summary>
		internal static bool IsThreeDColumnType(ChartModel chart)
		{
			ChartTypeChart type = chart.Type;
			return type == ChartTypeChart.PyramidColumn3D || type == ChartTypeChart.Area3D || type == ChartTypeChart.Column3D || type == ChartTypeChart.ConicalColumn3D || type == ChartTypeChart.CylindricalColumn3D || type == ChartTypeChart.Line3D;
		}
	}
}
