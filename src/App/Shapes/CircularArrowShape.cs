/*
 * Builds the outline of a 300 degree elliptical arc closed by a square corner, choosing one of
 * four orientations by FlipMode. DrawTextInBounds narrows the text area to the ellipse's inner
 * rectangle before passing it to the base implementation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CircularArrowShape : ShapeRenderer
	{
		internal CircularArrowShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// Each FlipMode value draws a 300 degree arc and closes it with a square corner whose edges
		/// end at the 315 degree point on the ellipse; other values give an empty path.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath path = new GraphicsPath();
			switch (Shape.FlipMode)
			{
				case 1:
					// The end point subtracts the sine (y-up angles), so 315 degrees here is the
					// 45 degree point in GDI+'s clockwise angles, where this arc starts; bounds
					// (0, 0, 100, 100) give (85.36, 85.36).
					double endX = x + width / 2 + width / 2 * Math.Cos(AngleMath.ToRadians(315));
					double endY = y + height / 2 - height / 2 * Math.Sin(AngleMath.ToRadians(315));
					// The negative sweep runs counterclockwise on screen; the figure stays open,
					// so GraphicsPath joins the next line to the arc's end.
					path.AddArc(x, y, width, height, 45f, -300f);
					// The corner runs along the bottom edge to the bottom-right corner, up the
					// right edge to endY, then in to the computed point.
					path.AddLine(x + width / 2, y + height, x + width, y + height);
					path.AddLine(x + width, y + height, x + width, (float)(endY));
					path.AddLine(x + width, (float)(endY), (float)endX, (float)endY);
					break;
				case 2:
					path.AddArc(x, y, width, height, -45f, 300f);
					endX = x + width / 2 + width / 2 * Math.Cos(AngleMath.ToRadians(315));
					// Adding the sine mirrors case 1 top to bottom; cases 3 and 4 subtract the
					// cosine instead, which moves the corner to the left side.
					endY = y + height / 2 + height / 2 * Math.Sin(AngleMath.ToRadians(315));
					path.AddLine(x + width / 2, y, x + width, y);
					path.AddLine(x + width, y, x + width, (float)(endY));
					path.AddLine(x + width, (float)(endY), (float)endX, (float)endY);
					break;
				case 3:
					path.AddArc(x, y, width, height, 270f, 300f);
					endX = x + width /2 - width / 2 * Math.Cos(AngleMath.ToRadians(315));
					endY = y + height / 2 + height / 2 * Math.Sin(AngleMath.ToRadians(315));
					path.AddLine((float)endX, (float)endY, x, (float)endY);
					path.AddLine(x, (float)endY, x, y);
					path.AddLine(x, y, x + width / 2, y);
					break;
				case 4:
					path.AddArc(x, y, width, height, 90f, -300f);
					endX = x + width / 2 -  width / 2 * Math.Cos(AngleMath.ToRadians(315));
					endY = y + height / 2 - height / 2 * Math.Sin(AngleMath.ToRadians(315));
					path.AddLine((float)endX, (float)endY, x, (float)endY);
					path.AddLine(x, (float)endY, x, y + height);
					path.AddLine(x, y + height, x + width / 2, y + height);
					break;
			}
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			// The full bounds are used whatever FlipMode is, so text sits as in a plain ellipse.
			bounds = ShapeRenderer2.GetEllipseInnerRect(bounds);
			base.DrawTextInBounds(bounds);
		}
	}
}
