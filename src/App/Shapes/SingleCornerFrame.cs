/*
 * Builds the outline of a rectangle with a single rounded corner and fits text inside it.
 * CreatePath sizes the arc from the first adjustment value, or from 16% of the shorter side when
 * there is none, and FlipMode picks which corner is rounded. GetTextBounds repeats the same size
 * rule and insets the two edges that meet at that corner, so DrawText keeps the text clear of the
 * arc.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class SingleCornerFrame : ShapeRenderer
	{
		internal SingleCornerFrame(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float radius = 0f;
			float diameter = 0f;
			GraphicsPath path = new GraphicsPath();
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// The value is in 1/100000 of the shorter side: bounds 120 by 80 and a value
					// of 50000 give radius 40, so the arc box is 80 by 80.
					radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
				}
				else
				{
					radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
			}
			else
			{
				radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
			}
			// A zero or negative radius yields the plain rectangle and skips the arc logic.
			if (radius <= 0f)
			{
				path.AddRectangle(bounds);
				path.CloseFigure();
				return path;
			}
			diameter = radius * 2f;
			SizeF arcSize = new SizeF(diameter, diameter);
			RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
			PointF[] points = new PointF[5];
			if (radius != 0f)
			{
				// FlipMode 1 rounds top-right, 2 bottom-right, 3 bottom-left and 4 top-left; other
				// values leave the path empty before CloseFigure.
				switch (this.Shape.FlipMode)
				{
				case 1:
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right - radius, bounds.Y);
					points[2] = new PointF(bounds.Right, radius + bounds.Y);
					points[3] = new PointF(bounds.Right, bounds.Bottom);
					points[4] = new PointF(bounds.X, bounds.Bottom);
					arcBounds.X = bounds.Right - diameter;
					// GraphicsPath links the arc's end at (Right, Y + radius) to points[3], so the
					// right edge needs no explicit line; CloseFigure later supplies the top edge
					// back to the arc's start.
					path.AddArc(arcBounds, 270f, 90f);
					path.AddLine(points[3], points[4]);
					path.AddLine(points[4], points[0]);
					break;
				case 2:
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					points[2] = new PointF(bounds.Right, bounds.Bottom - radius);
					points[3] = new PointF(bounds.Right - radius, bounds.Bottom);
					points[4] = new PointF(bounds.X, bounds.Bottom);
					path.AddLine(points[0], points[1]);
					arcBounds.X = bounds.Right - diameter;
					arcBounds.Y = bounds.Bottom - diameter;
					path.AddArc(arcBounds, 0f, 90f);
					path.AddLine(points[4], points[0]);
					break;
				case 3:
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					points[2] = new PointF(bounds.Right, bounds.Bottom);
					points[3] = new PointF(bounds.Right - radius, bounds.Bottom);
					points[4] = new PointF(bounds.X, bounds.Bottom - radius);
					path.AddLine(points[0], points[1]);
					path.AddLine(points[1], points[2]);
					arcBounds.X = bounds.Right - diameter;
					arcBounds.Y = bounds.Bottom - diameter;
					// The last assignment to X takes effect, leaving the box at the bottom-left,
					// where the 90 to 180 degree sweep runs from the bottom edge up the left edge.
					arcBounds.X = bounds.Left;
					path.AddArc(arcBounds, 90f, 90f);
					break;
				case 4:
					points[0] = new PointF(radius + bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					points[2] = new PointF(bounds.Right, bounds.Bottom);
					points[3] = new PointF(bounds.X, bounds.Bottom);
					points[4] = new PointF(bounds.X, radius + bounds.Y);
					path.AddArc(arcBounds, 180f, 90f);
					path.AddLine(points[1], points[2]);
					path.AddLine(points[2], points[3]);
					break;
				}
			}
			path.CloseFigure();
			return path;
		}
		internal override void DrawText()
		{
			RectangleF textBounds = this.GetTextBounds(this.Shape.GetBounds());
			base.DrawTextInBounds(textBounds);
		}
		/// <summary>
		/// Uses the same radius rule as CreatePath; a zero or negative radius returns the bounds
		/// unchanged.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float radius = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
				}
				else
				{
					radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
			}
			else
			{
				radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
			}
			if (radius <= 0f)
			{
				return bounds;
			}
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// Both edges meeting at the rounded corner move in by a third of the radius: radius 40
			// gives an inset of about 13.33 on, for FlipMode 1, the top and right edges.
			float inset = radius / 3f;
			float leftInset = 0f;
			float topInset = 0f;
			float rightInset = 0f;
			float bottomInset = 0f;
			switch (this.Shape.FlipMode)
			{
			case 1:
				topInset = inset;
				rightInset = inset;
				break;
			case 2:
				rightInset = inset;
				bottomInset = inset;
				break;
			case 3:
				leftInset = inset;
				bottomInset = inset;
				break;
			case 4:
				leftInset = inset;
				topInset = inset;
				break;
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
