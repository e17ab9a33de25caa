/*
 * Builds the outline of a rectangle, one segment between two points and a vertical line at the
 * first point's x, then draws the text over the rectangle. The constructor sets a mirror transform
 * from FlipMode. CreatePath and DrawText separately compute paddings from how far the points pass
 * the rectangle's edges, and both shift the rectangle by them, so the path and the text stay
 * aligned.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class TwoEndLineShape : ShapeRenderer
	{
		/// <summary>
		/// FlipMode 2 mirrors y about the image height, 3 mirrors both axes and 4 mirrors x about
		/// the image width; other values leave the transform unchanged.
		/// </summary>
		internal TwoEndLineShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeElement shape) : base(graphics, offsetX, offsetY, shape)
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
		/// tests use bounds.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			var x = bounds.X;
			var y = bounds.Y;
			var width = bounds.Width;
			var height = bounds.Height;
			float x1 = 0f;
			float x2 = 0f;
			float y1 = 0f;
			float y2 = 0f;
			// Reads the points as fractions of 100000 of the shape size, y at even indexes and x
			// at odd ones. A list of fewer than four entries takes the defaults below.
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 3)
			{
				x1 = Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f * Shape.Width;
				x2 = Convert.ToSingle(Shape.adjustValues.Values[3]) / 100000f * Shape.Width;
				y1 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				y2 = Convert.ToSingle(Shape.adjustValues.Values[2]) / 100000f * Shape.Height;
			}
			else
			{
				x1 = -0.08333f * Shape.Width;
				x2 = -0.38333f * Shape.Width;
				y1 = 0.1875f * Shape.Height;
				y2 = 1.125f * Shape.Height;
			}
			// With the defaults, width 120 and height 80 give x1 ≈ -10, x2 ≈ -46, y1 = 15 and y2 =
			// 90, so padLeft is 46, padBottom is 10, and the other paddings stay 0.
			var minX = ((x1 > x2) ? x2 : x1);
			float maxX = ((x1 < x2) ? x2 : x1);
			float minY = ((y1 > y2) ? y2 : y1);
			float maxY = ((y1 < y2) ? y2 : y1);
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
			// Mirroring moves the overhang to the other side, so padLeft takes padRight. With the
			// defaults x1 becomes 130 and x2 about 166, and padLeft drops to 0.
			if (Shape.IsFlippedHorizontally())
			{
				x1 = (0f - x1 + width);
				x2 = (0f - x2 + width);
				padLeft = padRight;
			}
			if (Shape.IsFlippedVertically())
			{
				y1 = (0f - y1 + height);
				y2 = (0f - y2 + height);
				padTop = padBottom;
			}
			var rect = new RectangleF(x + padLeft, y + padTop, width, height);
			// The rectangle is its own closed figure, and StartFigure keeps the vertical line
			// apart from the segment. With the defaults the segment runs from (x+36, y+15) to (x,
			// y+90), and the vertical line stands at x+36.
			path.AddRectangle(rect);
			path.AddLine(x + x1 + padLeft, y + y1 + padTop, x + x2 + padLeft, y + y2 + padTop);
			path.StartFigure();
			path.AddLine(x + x1 + padLeft, y + padTop, x + x1 + padLeft, y + height + padTop);
			return path;
		}

		/// <summary>
		/// Repeats CreatePath's padding steps but not the point mirroring, since only the paddings
		/// place the text box.
		/// </summary>
		internal override void DrawText()
		{
			float x = Shape.X;
			float y = Shape.Y;
			float width = Shape.Width;
			float height = Shape.Height;
			float x1 = 0f;
			float x2 = 0f;
			float y1 = 0f;
			float y2 = 0f;
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 3)
			{
				x1 = Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f * Shape.Width;
				x2 = Convert.ToSingle(Shape.adjustValues.Values[3]) / 100000f * Shape.Width;
				y1 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				y2 = Convert.ToSingle(Shape.adjustValues.Values[2]) / 100000f * Shape.Height;
			}
			else
			{
				x1 = -0.08333f * Shape.Width;
				x2 = -0.38333f * Shape.Width;
				y1 = 0.1875f * Shape.Height;
				y2 = 1.125f * Shape.Height;
			}
			float minX = ((x1 > x2) ? x2 : x1);
			float maxX = ((x1 < x2) ? x2 : x1);
			float minY = ((y1 > y2) ? y2 : y1);
			float maxY = ((y1 < y2) ? y2 : y1);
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
