/*
 * Builds the outline of a callout: a rounded rectangle with a triangular pointer whose tip comes
 * from the adjust values with ids 327 and 328 in the shape info, and places the text over the
 * rectangle body. CreatePath and DrawText read the adjust values the same way. Each turns them
 * into a tip offset and a tip angle, then picks one of eight angular sectors bounded by the
 * rectangle's diagonals. The sector decides which edge carries the pointer and whether the body is
 * shifted right or down by the tip offset. DrawText applies the same shift to its text rectangle,
 * but it scales by info.Width and info.Height, while CreatePath scales by the bounds it is given.
 */
using App.Shapes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class CalloutShape : ShapeBase
	{
		internal CalloutShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo info) : base(graphicsContext, x, y, info)
		{
		}

		/// <summary>
		/// Builds a new closed path on each call. When both adjust values are positive and the tip
		/// lies inside bounds, the path is a plain rounded rectangle. Otherwise it is a rounded
		/// rectangle with a three-point pointer spliced between the corner arcs of the edge that
		/// faces the tip.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float tipX = 0f;
			float tipY = 0f;
			PointF[] points = new PointF[7];
			// Each corner arc is drawn in a square whose side is 0.3 of the shorter side, which
			// gives a radius of 0.15 of it; for 200 by 100 bounds each arc square is 30 by 30.
			float cornerSize = 2f * Math.Min(bounds.Width, bounds.Height) * 0.15f;
			// These defaults hold when no adjust value with the matching id is stored; a value
			// found in the list below overwrites them.
			float adjustX = 1111f;
			float adjustY = 26041f;
			System.Collections.ArrayList adjustList = info.adjustValues.Values;
			if (adjustList.Count > 0)
			{
				// Every item is tested against both ids, so if an id appears more than once, the
				// last one in list order wins. Convert.ToSingle throws if a value cannot be
				// converted.
				foreach (AdjustValue item in adjustList)
				{
					if (item.GetPropertyId() == 327)
					{
						adjustX = Convert.ToSingle(item.Value);
					}
					if (item.GetPropertyId() == 328)
					{
						adjustY = Convert.ToSingle(item.Value);
					}
				}
				// The tip offset is the adjust value over 21600, times the size, taken as an
				// absolute value. A negative adjust value therefore gives the same offset as its
				// positive counterpart, and the sign survives only in adjustX and adjustY.
				// Example: adjustX 10800 on a width of 200 gives tipX 100.
				tipX = Math.Abs(bounds.Width * (adjustX / 21600f));
				tipY = Math.Abs(bounds.Height * (adjustY / 21600f));
				// A tip inside the rectangle needs no pointer, so the four arcs are joined and
				// returned at once. Adjust values of 10800 and 10800 put the tip at the center and
				// take this path.
				if (adjustX > 0f && adjustY > 0f && tipX <= bounds.Width && tipY <= bounds.Height)
				{
					SizeF size = new SizeF(cornerSize, cornerSize);
					RectangleF rect = new RectangleF(bounds.Location, size);
					graphicsPath.AddArc(rect, 180f, 90f);
					rect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(rect, 270f, 90f);
					rect.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(rect, 0f, 90f);
					rect.X = bounds.Left;
					graphicsPath.AddArc(rect, 90f, 90f);
					graphicsPath.CloseFigure();
					return graphicsPath;
				}
			}
			else
			{
				// The fixed ratios equal 1111/21600 and 26041/21600, so the result matches the
				// defaults scaled by the size, with tipY below the bottom edge. This case never
				// takes the early return above.
				adjustX = 1111f;
				adjustY = 26041f;
				tipX = bounds.Width * Math.Abs(0.05143518518518519f);
				tipY = bounds.Height * Math.Abs(1.2056018518518519f);
			}
			// This is the diagonal's angle in degrees measured from the vertical; 90 minus it is
			// the same diagonal measured from the horizontal. For 200 by 100 it is about 63.4,
			// which gives sector limits near 26.6, 90, 153.4, 180, 206.6, 270 and 333.4.
			float diagonalAngle = (float)(Math.Atan(bounds.Width / bounds.Height) * 180.0 / Math.PI);
			float tipAngle = 0f;
			// Angles run clockwise on screen because y grows downward: 0 points right, 90 down,
			// 180 left and 270 up. The signs of the adjust values choose the formula, and most
			// formulas measure from the rectangle's center using half the width and height.
			if (adjustX > 0f && adjustY > 0f)
			{
				if (tipX < bounds.Width / 2f && tipY > bounds.Height)
				{
					// For the default values on 200 by 100, tipX is about 10.3 and tipY about
					// 120.6. This branch then gives 90 + atan(89.7 / 70.6), about 141.8 degrees,
					// which falls in the sector between 90 and 153.4.
					tipAngle = 90f + (float)(Math.Atan((bounds.Width / 2f - tipX) / (tipY - bounds.Height / 2f)) * 180.0 / Math.PI);
				}
				else if (tipX > bounds.Width && tipY < bounds.Height / 2f)
				{
					tipAngle = 360f - (float)(Math.Atan((bounds.Height / 2f + tipY) / (tipX - bounds.Width / 2f)) * 180.0 / Math.PI);
				}
				else
				{
					// This fallback measures from the top-left corner, not the center, so a tip
					// inside the rectangle always yields an angle between 0 and 90.
					tipAngle = (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
				}
			}
			else
			{
				if (adjustX < 0f && adjustY > 0f)
				{
					tipAngle = ((!(tipY > bounds.Height / 2f)) ? (180f + (float)(Math.Atan((bounds.Height / 2f - tipY) / (tipX + bounds.Width / 2f)) * 180.0 / Math.PI)) : (90f + (float)(Math.Atan((bounds.Width / 2f + tipX) / (tipY - bounds.Height / 2f)) * 180.0 / Math.PI)));
				}
				else
				{
					if (adjustX < 0f && adjustY < 0f)
					{
						tipAngle = 180f + (float)(Math.Atan((bounds.Height / 2f + tipY) / (tipX + bounds.Width / 2f)) * 180.0 / Math.PI);
					}
					else
					{
						tipAngle = ((!(tipX > bounds.Width / 2f)) ? (180f + (float)(Math.Atan((bounds.Height / 2f + tipY) / (bounds.Width / 2f - tipX)) * 180.0 / Math.PI)) : (360f - (float)(Math.Atan((bounds.Height / 2f + tipY) / (tipX - bounds.Width / 2f)) * 180.0 / Math.PI)));
					}
				}
			}
			if (tipAngle > 0f && tipAngle < 90f - diagonalAngle)
			{
				// The path joins each added segment to the next with a straight line, so the
				// pointer sits on whichever edge's arcs its two AddLine calls are placed between.
				// Here, after the top-right arc, the outline goes down the right edge to 0.58 of
				// the height, out to the tip, and back in at 0.83.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
				points[0] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.58f);
				points[1] = new PointF(bounds.X + tipX, bounds.Y + tipY);
				points[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.83f);
				graphicsPath.AddArc(arcRect, 180f, 90f);
				arcRect.X = bounds.Right - cornerSize;
				graphicsPath.AddArc(arcRect, 270f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				arcRect.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcRect, 0f, 90f);
				arcRect.X = bounds.Left;
				graphicsPath.AddArc(arcRect, 90f, 90f);
			}
			else if (tipAngle > 90f - diagonalAngle && tipAngle < 90f)
			{
				// For a tip below the shape, right of the diagonal, the pointer leaves the bottom
				// edge at 0.83 of the width and returns at 0.58. It is added after the
				// bottom-right arc because the bottom edge is traversed from right to left.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
				points[0] = new PointF(bounds.X + bounds.Width * 0.83f, bounds.Y + bounds.Height);
				points[1] = new PointF(bounds.X + tipX, bounds.Y + tipY);
				points[2] = new PointF(bounds.X + bounds.Width * 0.58f, bounds.Y + bounds.Height);
				graphicsPath.AddArc(arcRect, 180f, 90f);
				arcRect.X = bounds.Right - cornerSize;
				graphicsPath.AddArc(arcRect, 270f, 90f);
				arcRect.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcRect, 0f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				arcRect.X = bounds.Left;
				graphicsPath.AddArc(arcRect, 90f, 90f);
			}
			else if (tipAngle > 90f && tipAngle < 90f + diagonalAngle)
			{
				// With a negative adjustX the body is shifted right by tipX so that the tip can
				// sit on the bounds' left edge at x = bounds.X. The pointer spans 0.42 to 0.17 of
				// the width on the shifted bottom edge, and DrawText shifts its text rectangle by
				// the same tipX.
				if (adjustX < 0f)
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = tipX;
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[1] = new PointF(bounds.X, tipY + bounds.Y);
					points[2] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					arcRect.X += offsetX;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
				else
				{
					// The default values land here: for 200 by 100 the base points are at x+84 and
					// x+34 on the bottom edge, and the tip is near (x+10.3, y+120.6).
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, tipY + bounds.Y);
					points[2] = new PointF(0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
			}
			else if (tipAngle > 90f + diagonalAngle && tipAngle < 180f)
			{
				// For a tip to the left, the body moves right by tipX and the tip sits on the
				// bounds' left edge at height tipY. The pointer joins the body's left edge at 0.83
				// and 0.58 of the height, after the bottom-left arc, so CloseFigure runs from the
				// pointer back to the start.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
				float offsetX = tipX;
				points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.83f + bounds.Y);
				points[1] = new PointF(bounds.X, tipY + bounds.Y);
				points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.58f + bounds.Y);
				arcRect.X += offsetX;
				graphicsPath.AddArc(arcRect, 180f, 90f);
				arcRect.X = bounds.Right - cornerSize + offsetX;
				graphicsPath.AddArc(arcRect, 270f, 90f);
				arcRect.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcRect, 0f, 90f);
				arcRect.X = bounds.Left + offsetX;
				graphicsPath.AddArc(arcRect, 90f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
			else if (tipAngle > 180f && tipAngle < 180f + (90f - diagonalAngle))
			{
				if (adjustY < 0f)
				{
					// With a negative adjustY the body moves right by tipX and down by tipY, which
					// puts the tip on the bounds' top-left corner. The pointer leaves the left
					// edge at 0.42 and 0.17 of the height, measured from the shifted top.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = tipX;
					float offsetY = tipY;
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + offsetY + bounds.Y);
					points[1] = new PointF(bounds.X, bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + offsetY + bounds.Y);
					arcRect.X += offsetX;
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcRect, 90f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
				else
				{
					// Only the horizontal shift applies here, and the tip sits on the bounds' left
					// edge at height tipY.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = tipX;
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + bounds.Y);
					points[1] = new PointF(bounds.X, tipY + bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + bounds.Y);
					arcRect.X += offsetX;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcRect, 90f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
			}
			else if (tipAngle > 180f + (90f - diagonalAngle) && tipAngle < 270f)
			{
				if (adjustX < 0f)
				{
					// For a tip above the shape, left of the vertical, the pointer is spliced into
					// the top edge after the top-left arc, at 0.17 and 0.42 of the width. A
					// negative adjustX shifts the body both ways and makes the tip the bounds'
					// top-left corner.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = tipX;
					float offsetY = tipY;
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X, bounds.Y);
					points[2] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcRect.X += offsetX;
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
				else
				{
					// The body moves only down by tipY, and the tip sits on the bounds' top edge
					// at tipX.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetY = tipY;
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(bounds.Width * 0.17f + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, bounds.Y);
					points[2] = new PointF(0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
			}
			else if (tipAngle > 270f && tipAngle < 270f + diagonalAngle)
			{
				if (tipX > bounds.Width)
				{
					// The body moves down by tipY, the tip is at (bounds.X + tipX, bounds.Y), and
					// the pointer rises from the top edge at 0.58 and 0.83 of the width.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					float offsetY = tipY;
					points[0] = new PointF(0.58f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, bounds.Y);
					points[2] = new PointF(0.83f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
				else
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					float offsetY = tipY;
					points[0] = new PointF(0.58f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, bounds.Y);
					points[2] = new PointF(0.83f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
			}
			else if (tipAngle > 270f + diagonalAngle && tipAngle < 360f)
			{
				if (adjustY < 0f)
				{
					// For a tip to the right near the top, the pointer is on the right edge after
					// the top-right arc, at 0.17 and 0.42 of the height. A negative adjustY moves
					// the body down by tipY and puts the tip on the bounds' top edge.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					float offsetY = tipY;
					points[0] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Height * 0.17f + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, bounds.Y);
					points[2] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + offsetY + bounds.Y);
					arcRect.Y += offsetY;
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
				else
				{
					// The body stays in place, and the tip is at (tipX, tipY) from the bounds'
					// origin.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcRect = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(bounds.Width + bounds.X, bounds.Height * 0.17f + bounds.Y);
					points[1] = new PointF(bounds.X + tipX, bounds.Y + tipY);
					points[2] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + bounds.Y);
					graphicsPath.AddArc(arcRect, 180f, 90f);
					arcRect.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcRect, 270f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcRect.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcRect, 0f, 90f);
					arcRect.X = bounds.Left;
					graphicsPath.AddArc(arcRect, 90f, 90f);
				}
			}
			// A tipAngle that lands exactly on a sector limit matches no branch above, and the
			// path closes with no segments.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		/// <summary>
		/// Repeats CreatePath's tip and sector logic on info.Width and info.Height so that the text
		/// rectangle receives the same shift as the body, then draws the text in it.
		/// </summary>
		internal override void DrawText()
		{
			// The transform is cleared first, so the rectangle built from info.X and info.Y is
			// used in untransformed coordinates.
			graphics.ResetTransform();
			float tipX = 0f;
			float tipY = 0f;
			float adjustX = 1111f;
			float adjustY = 26041f;
			System.Collections.ArrayList adjustList = info.adjustValues.Values;
			if (adjustList.Count > 0)
			{
				foreach (AdjustValue item in adjustList)
				{
					if (item.GetPropertyId() == 327)
					{
						adjustX = Convert.ToSingle(item.Value);
					}
					if (item.GetPropertyId() == 328)
					{
						adjustY = Convert.ToSingle(item.Value);
					}
				}
				// There is no early return here for a tip inside the shape. Such a tip gives an
				// angle between 0 and 90, and the two sectors in that range both use the unshifted
				// bounds.
				tipX = Math.Abs(info.Width * (adjustX / 21600f));
				tipY = Math.Abs(info.Height * (adjustY / 21600f));
			}
			else
			{
				adjustX = 1111f;
				adjustY = 26041f;
				tipX = info.Width * Math.Abs(0.05143518518518519f);
				tipY = info.Height * Math.Abs(1.2056018518518519f);
			}
			float diagonalAngle = (float)(Math.Atan(info.Width / info.Height) * 180.0 / Math.PI);
			float tipAngle = 0f;
			if (adjustX > 0f && adjustY > 0f)
			{
				if (tipX < info.Width / 2f && tipY > info.Height)
				{
					tipAngle = 90f + (float)(Math.Atan((info.Width / 2f - tipX) / (tipY - info.Height / 2f)) * 180.0 / Math.PI);
				}
				else if (tipX > info.Width && tipY < info.Height / 2f)
				{
					tipAngle = 360f - (float)(Math.Atan((info.Height / 2f + tipY) / (tipX - info.Width / 2f)) * 180.0 / Math.PI);
				}
				else
				{
					tipAngle = (float)(Math.Atan(tipY / tipX) * 180.0 / Math.PI);
				}
			}
			else
			{
				if (adjustX < 0f && adjustY > 0f)
				{
					tipAngle = ((!(tipY > info.Height / 2f)) ? (180f + (float)(Math.Atan((info.Height / 2f - tipY) / (tipX + info.Width / 2f)) * 180.0 / Math.PI)) : (90f + (float)(Math.Atan((info.Width / 2f + tipX) / (tipY - info.Height / 2f)) * 180.0 / Math.PI)));
				}
				else
				{
					if (adjustX < 0f && adjustY < 0f)
					{
						tipAngle = 180f + (float)(Math.Atan((info.Height / 2f + tipY) / (tipX + info.Width / 2f)) * 180.0 / Math.PI);
					}
					else
					{
						tipAngle = ((!(tipX > info.Width / 2f)) ? (180f + (float)(Math.Atan((info.Height / 2f + tipY) / (info.Width / 2f - tipX)) * 180.0 / Math.PI)) : (360f - (float)(Math.Atan((info.Height / 2f + tipY) / (tipX - info.Width / 2f)) * 180.0 / Math.PI)));
					}
				}
			}
			// The rectangle stays empty at the origin if tipAngle matches no sector.
			RectangleF rect = default(RectangleF);
			if (tipAngle > 0f && tipAngle < 90f - diagonalAngle)
			{
				rect = info.GetBounds();
			}
			else if (tipAngle > 90f - diagonalAngle && tipAngle < 90f)
			{
				rect = info.GetBounds();
			}
			else if (tipAngle > 90f && tipAngle < 90f + diagonalAngle)
			{
				if (adjustX < 0f)
				{
					// Every shifted case offsets info.X or info.Y by tipX or tipY exactly as
					// CreatePath offsets its arcs, keeping the size of info.GetBounds().
					float offsetX = tipX;
					rect = new RectangleF(info.X + offsetX, info.Y, info.GetBounds().Width, info.GetBounds().Height);
				}
				else
				{
					rect = info.GetBounds();
				}
			}
			else if (tipAngle > 90f + diagonalAngle && tipAngle < 180f)
			{
				float offsetX = tipX;
				rect = new RectangleF(info.X + offsetX, info.Y, info.GetBounds().Width, info.GetBounds().Height);
			}
			else if (tipAngle > 180f && tipAngle < 180f + (90f - diagonalAngle))
			{
				if (adjustY < 0f)
				{
					float offsetX = tipX;
					float offsetY = tipY;
					rect = new RectangleF(info.X + offsetX, info.Y + offsetY, info.GetBounds().Width, info.GetBounds().Height);
				}
				else
				{
					float offsetX = tipX;
					rect = new RectangleF(info.X + offsetX, info.Y, info.GetBounds().Width, info.GetBounds().Height);
				}
			}
			else if (tipAngle > 180f + (90f - diagonalAngle) && tipAngle < 270f)
			{
				if (adjustX < 0f)
				{
					float offsetX = tipX;
					float offsetY = tipY;
					rect = new RectangleF(info.X + offsetX, info.Y + offsetY, info.GetBounds().Width, info.GetBounds().Height);
				}
				else
				{
					float offsetY = tipY;
					rect = new RectangleF(info.X, info.Y + offsetY, info.GetBounds().Width, info.GetBounds().Height);
				}
			}
			else if (tipAngle > 270f && tipAngle < 270f + diagonalAngle)
			{
				float offsetY = tipY;
				rect = new RectangleF(info.X, info.Y + offsetY, info.GetBounds().Width, info.GetBounds().Height);
			}
			else if (tipAngle > 270f + diagonalAngle && tipAngle < 360f)
			{
				if (adjustY < 0f)
				{
					float offsetY = tipY;
					rect = new RectangleF(info.X, info.Y + offsetY, info.GetBounds().Width, info.GetBounds().Height);
				}
				else
				{
					rect = info.GetBounds();
				}
			}
			if (!info.Line.IsHidden())
			{
				// Inflating by minus half the line weight pulls each side in, so the text keeps
				// clear of the outline; a weight of 2 shrinks the width and the height by 2.
				rect.Inflate((0f - info.Line.Weight) / 2f, (0f - info.Line.Weight) / 2f);
			}
			// The font indent is taken off the right for General and Right alignment. Left and
			// Distributed move X right without narrowing the rectangle, and any other alignment
			// leaves it unchanged.
			float margin = GeometryHelper.GetTextIndent(info.Font);
			switch (info.TextHorizontalAlignment)
			{
			case TextAlignment.General:
			case TextAlignment.Right:
				rect.Width -= margin;
				break;
			case TextAlignment.Left:
			case TextAlignment.Distributed:
				rect.X += margin;
				break;
			}
			// Text that is exactly one newline is skipped.
			if (!info.Text.Equals("\n"))
			{
				GeometryHelper.DrawText(graphics, info, rect, info.Text, info.GetTextOrientation(), info.Font, info.FontColor, info.TextHorizontalAlignment, info.TextVerticalAlignment);
			}
		}
	}
}
