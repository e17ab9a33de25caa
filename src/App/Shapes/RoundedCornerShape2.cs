/*
 * Builds the outline and the text area for a rectangle whose two top corners share one radius and
 * whose two bottom corners share another. CreatePath derives the radii from the adjust values, or
 * falls back to a default that rounds a single pair. FlipMode 1 or 4 puts the first radius on top,
 * and 2 or 3 puts it on the bottom. DrawText passes the shape's bounds through GetTextBounds,
 * which recomputes the radii and insets each edge to match the corners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class RoundedCornerShape2 : ShapeRenderer
	{
		internal RoundedCornerShape2(IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}
		/// <summary>
		/// Produces the closed outline: a plain rectangle, four arcs, or two arcs on one side
		/// joined to a straight opposite edge.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float firstRadius = 0f;
			float secondRadius = 0f;
			PointF[] points = new PointF[5];
			GraphicsPath graphicsPath = new GraphicsPath();
			// Radii are the shorter side times the adjust value divided by 100000. Without two
			// values, the first radius is 16% of the shorter side and the second is zero.
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 1)
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					secondRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f;
				}
				else
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
					secondRadius = 0f;
				}
			}
			else
			{
				firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = 0f;
			}
			// A non-positive first radius together with a zero second radius means no rounding, so
			// the bounds rectangle is returned on its own.
			if (firstRadius <= 0f && secondRadius == 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// Both pairs rounded. The arcs are added clockwise from top-left, and GraphicsPath
			// joins consecutive arcs with straight sides.
			if (firstRadius != 0f && secondRadius != 0f)
			{
				if (base.Shape.FlipMode == 1 || base.Shape.FlipMode == 4)
				{
					RectangleF rc = new RectangleF(bounds.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
					RectangleF rc2 = new RectangleF(bounds.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
					graphicsPath.AddArc(rc, 180f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					graphicsPath.AddArc(rc, 270f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					rc2.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 0f, 90f);
					rc2.X = bounds.Left;
					graphicsPath.AddArc(rc2, 90f, 90f);
					graphicsPath.CloseFigure();
				}
				else if (base.Shape.FlipMode == 2 || base.Shape.FlipMode == 3)
				{
					RectangleF rc = new RectangleF(bounds.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
					RectangleF rc2 = new RectangleF(bounds.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
					// Flipped layout: the second radius rounds the top corners and the first
					// rounds the bottom ones.
					graphicsPath.AddArc(rc2, 180f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 270f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					rc.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(rc, 0f, 90f);
					rc.X = bounds.Left;
					graphicsPath.AddArc(rc, 90f, 90f);
					graphicsPath.CloseFigure();
				}
			}
			else if (firstRadius != 0f && secondRadius == 0f)
			{
				// Only the first radius is set, so it rounds the top pair in modes 1 and 4 and the
				// bottom pair in modes 2 and 3; the opposite edge stays square.
				if (base.Shape.FlipMode == 1 || base.Shape.FlipMode == 4)
				{
					RectangleF arcBounds = new RectangleF(bounds.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - firstRadius * 2f;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					points[0] = new PointF(bounds.Right, bounds.Bottom);
					points[1] = new PointF(bounds.X, bounds.Bottom);
					// The line runs from bottom-right to bottom-left. The path's automatic joins
					// connect it to the top-right arc, and CloseFigure connects it back up to the
					// top-left arc.
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.CloseFigure();
				}
				else if (base.Shape.FlipMode == 2 || base.Shape.FlipMode == 3)
				{
					RectangleF arcBounds = new RectangleF(bounds.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
					arcBounds.X = bounds.Right - firstRadius * 2f;
					arcBounds.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.CloseFigure();
				}
			}
			else if (firstRadius == 0f && secondRadius != 0f)
			{
				// Only the second radius is set, and it takes the pair opposite to where the first
				// radius would go for the same mode.
				if (base.Shape.FlipMode == 1 || base.Shape.FlipMode == 4)
				{
					RectangleF arcBounds = new RectangleF(bounds.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
					arcBounds.X = bounds.Right - secondRadius * 2f;
					arcBounds.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.CloseFigure();
				}
				else if (base.Shape.FlipMode == 2 || base.Shape.FlipMode == 3)
				{
					RectangleF arcBounds = new RectangleF(bounds.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - secondRadius * 2f;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					points[0] = new PointF(bounds.Right, bounds.Bottom);
					points[1] = new PointF(bounds.X, bounds.Bottom);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.CloseFigure();
				}
			}
			// Ends the figure for paths where no branch added or closed one.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		internal override void DrawText()
		{
			RectangleF rc = this.GetTextBounds(base.Shape.GetBounds());
			base.DrawTextInBounds(rc);
		}
		/// <summary>
		/// Shrinks the text rectangle so it avoids the rounded corners: the sides are inset by a
		/// third of the larger radius, and the top and bottom are each inset by a third of the
		/// radius used on that edge.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float firstRadius = 0f;
			float secondRadius = 0f;
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 1)
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					secondRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f;
				}
				else
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
					secondRadius = 0f;
				}
			}
			else
			{
				firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = 0f;
			}
			if (firstRadius <= 0f && secondRadius == 0f)
			{
				return bounds;
			}
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			float firstInset = firstRadius / 3f;
			float secondInset = secondRadius / 3f;
			float leftInset = 0f;
			float rightInset = 0f;
			float topInset = 0f;
			float bottomInset = 0f;
			// The top and bottom insets follow CreatePath's mapping. For example, a 100x60 box at
			// the origin with values 25000 and 50000 gives radii of 15 and 30 and insets of 5 and
			// 10. In mode 1 the result is (10, 5, 80, 45), and in mode 2 it is (10, 10, 80, 45).
			if (base.Shape.FlipMode != 1 && base.Shape.FlipMode != 4)
			{
				leftInset = ((firstInset > secondInset) ? firstInset : secondInset);
				rightInset = ((firstInset > secondInset) ? firstInset : secondInset);
				topInset = secondInset;
				bottomInset = firstInset;
			}
			else
			{
				leftInset = ((firstInset > secondInset) ? firstInset : secondInset);
				rightInset = ((firstInset > secondInset) ? firstInset : secondInset);
				topInset = firstInset;
				bottomInset = secondInset;
			}
			result.X += leftInset;
			result.Width -= leftInset;
			result.Width -= rightInset;
			result.Y += topInset;
			result.Height -= topInset;
			result.Height -= bottomInset;
			return result;
		}
	}
}
