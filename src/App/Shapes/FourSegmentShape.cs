/*
 * Builds the outline of a rectangle, a chain of three segments through four points and a vertical
 * line at the first point's x, then draws text in a box aligned with the rectangle. The
 * constructor sets a mirror transform from FlipMode. CreatePath and DrawText each compute the same
 * point extents and paddings on their own. The rectangle is shifted right and down by however far
 * the points reach past its left or top edge.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class FourSegmentShape : ShapeRenderer
	{
		/// <summary>
		/// FlipMode 2 mirrors y about the image height, 3 mirrors both axes and 4 mirrors x about
		/// the image width; other values set no transform.
		/// </summary>
		internal FourSegmentShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeElement shape) : base(graphics, offsetX, offsetY, shape)
		{
			if (Shape.FlipMode == 2)
			{
				Context.SetTransform(new Matrix(1, 0, 0, -1, 0, (Shape.GetImageBounds().Height)));
				return;
			}
			if (Shape.FlipMode == 3)
			{
				Context.SetTransform(new Matrix(-1, 0, 0, -1, Shape.GetImageBounds().Width, (Shape.GetImageBounds().Height)));
				return;
			}
			if (Shape.FlipMode != 4)
			{
				return;
			}
			Context.SetTransform(new Matrix(-1, 0, 0, 1, Shape.GetImageBounds().Width, 0));
		}

		/// <summary>
		/// The points scale with Shape.Width and Shape.Height, while the rectangle and the overhang
		/// tests use the size and position of bounds.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			var path = new GraphicsPath();
			var x = bounds.X;
			var y = bounds.Y;
			var width = bounds.Width;
			var height = bounds.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			// Up to eight entries, missing ones kept at the defaults: y and x pairs for points 1
			// to 4 at 0 and 1, 2 and 3, 4 and 5, and 6 and 7. Each is a fraction of 100000 of the
			// size, so 100000 means a full width or height.
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 0)
			{
				x1 = AdjustFraction(1, Shape.Width, -0.08333f);
				// y1 reads index 0 directly; the Count > 0 check guarantees that entry exists.
				y1 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				x2 = AdjustFraction(3, Shape.Width, -0.16667f);
				y2 = AdjustFraction(2, Shape.Height, 0.1875f);
				x3 = AdjustFraction(5, Shape.Width, -0.16667f);
				y3 = AdjustFraction(4, Shape.Height, 1f);
				x4 = AdjustFraction(7, Shape.Width, -0.08918f);
				y4 = AdjustFraction(6, Shape.Height, 1.12963f);
			}
			else
			{
				x1 = -0.08333f * Shape.Width;
				y1 = 0.1875f * Shape.Height;
				x2 = -0.16667f * Shape.Width;
				y2 = 0.1875f * Shape.Height;
				x3 = -0.16667f * Shape.Width;
				y3 = 1f * Shape.Height;
				x4 = -0.08918f * Shape.Width;
				y4 = 1.12963f * Shape.Height;
			}
			// Nested conditionals take the minimum of x1, x2 and x3 and then fold in x4; the lines
			// below do the same for the maximum and for y. With the defaults, width 120 and height
			// 80 give x from -20 to -10 and y from 15 to about 90.4, so padLeft is 20 and
			// padBottom about 10.4.
			var minX = ((x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3);
			minX = ((x4 > minX) ? minX : x4);
			var maxX = ((x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3);
			maxX = ((x4 < maxX) ? maxX : x4);
			var minY = ((y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3);
			minY = ((y4 > minY) ? minY : y4);
			var maxY = ((y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3);
			maxY = ((y4 < maxY) ? maxY : y4);
			float padLeft = 0f;
			float padRight = 0f;
			float padTop = 0f;
			float padBottom = 0f;
			if (minX < 0f)
			{
				padLeft = (0f - minX);
			}
			if (maxX > width)
			{
				padRight = maxX - width;
			}
			if (maxY > height)
			{
				padBottom = maxY - height;
			}
			if (minY < 0f)
			{
				padTop = (0f - minY);
			}
			// Mirroring moves any overhang to the opposite side, so the left and top paddings take
			// the right and bottom ones.
			if (Shape.IsFlippedHorizontally())
			{
				x1 = (0f - x1 + width);
				x2 = (0f - x2 + width);
				x3 = (0f - x3 + width);
				x4 = (0f - x4 + width);
				padLeft = padRight;
			}
			if (Shape.IsFlippedVertically())
			{
				y1 = (0f - y1 + height);
				y2 = (0f - y2 + height);
				y3 = (0f - y3 + height);
				y4 = (0f - y4 + height);
				padTop = padBottom;
			}
			var rect = new RectangleF(x + padLeft, y + padTop, width, height);
			// The rectangle is its own closed figure. StartFigure before each later line keeps
			// every segment a separate open figure, so no joining stroke is added. With the
			// defaults the chain runs through (x+10, y+15), (x, y+15), (x, y+80) and (x+9.3,
			// y+90.4), and the vertical line stands at x+10.
			path.AddRectangle(rect);
			path.AddLine(x + x1 + padLeft, y + y1 + padTop, x + x2 + padLeft, y + y2 + padTop);
			path.StartFigure();
			path.AddLine(x + x2 + padLeft, y + y2 + padTop, x + x3 + padLeft, y + y3 + padTop);
			path.StartFigure();
			path.AddLine(x + x3 + padLeft, y + y3 + padTop, x + x4 + padLeft, y + y4 + padTop);
			path.StartFigure();
			path.AddLine(x + x1 + padLeft, y + padTop, x + x1 + padLeft, y + height + padTop);
			return path;
		}
		/// <summary>
		/// Repeats CreatePath's padding steps so the text box lands on the shifted rectangle; only
		/// the paddings matter here, not the mirrored points.
		/// </summary>
		internal override void DrawText()
		{
			float x = Shape.X;
			float y = Shape.Y;
			float width = Shape.Width;
			float height = Shape.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 0)
			{
				x1 = AdjustFraction(1, Shape.Width, -0.08333f);
				y1 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				x2 = AdjustFraction(3, Shape.Width, -0.16667f);
				y2 = AdjustFraction(2, Shape.Height, 0.1875f);
				x3 = AdjustFraction(5, Shape.Width, -0.16667f);
				y3 = AdjustFraction(4, Shape.Height, 1f);
				x4 = AdjustFraction(7, Shape.Width, -0.08918f);
				y4 = AdjustFraction(6, Shape.Height, 1.12963f);
			}
			else
			{
				x1 = -0.08333f * Shape.Width;
				y1 = 0.1875f * Shape.Height;
				x2 = -0.16667f * Shape.Width;
				y2 = 0.1875f * Shape.Height;
				x3 = -0.16667f * Shape.Width;
				y3 = 1f * Shape.Height;
				x4 = -0.08918f * Shape.Width;
				y4 = 1.12963f * Shape.Height;
			}
			float minX = ((x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3);
			minX = ((x4 > minX) ? minX : x4);
			float maxX = ((x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3);
			maxX = ((x4 < maxX) ? maxX : x4);
			float minY = ((y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3);
			minY = ((y4 > minY) ? minY : y4);
			float maxY = ((y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3);
			maxY = ((y4 < maxY) ? maxY : y4);
			float padLeft = 0f;
			float padRight = 0f;
			float padTop = 0f;
			float padBottom = 0f;
			if (minX < 0f)
			{
				padLeft = (0f - minX);
			}
			if (maxX > width)
			{
				padRight = maxX - width;
			}
			if (maxY > height)
			{
				padBottom = maxY - height;
			}
			if (minY < 0f)
			{
				padTop = (0f - minY);
			}
			if (Shape.IsFlippedHorizontally())
			{
				padLeft = padRight;
			}
			if (Shape.IsFlippedVertically())
			{
				padTop = padBottom;
			}
			var textRect = new RectangleF(x + padLeft, y + padTop, width, height);
			// A visible outline shrinks the box by half the line weight on each side.
			if (!Shape.Line.IsHidden())
			{
				textRect.Inflate(0f - Shape.Line.Weight / 2f, 0f - Shape.Line.Weight / 2f);
			}
			var fontScale = ShapeRenderer3.GetFontScaleFactor(Shape.Font);
			// Default alignment or const_8 narrows the box by the font scale factor, while const_7
			// or const_9 shifts its left edge right by that amount.
			if (Shape.TextHorizontalAlignment == default(TextAlignment) || Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				textRect.Width -= fontScale;
			}
			if (Shape.TextHorizontalAlignment == TextAlignment.const_7 || Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				textRect.X += fontScale;
			}
			// Text that is exactly one newline is not drawn.
			if (!Shape.Text.Equals("\n"))
			{
				ShapeRenderer3.DrawShapeText(Context, Shape, textRect, Shape.Text, Shape.GetTextOrientation(), Shape.Font, Shape.FontColor, Shape.TextHorizontalAlignment, Shape.TextVerticalAlignment, Shape.TextDirection);
			}
		}
	}
}
