/*
 * Builds the outline of a rectangle, two joined segments through three points and a vertical line
 * at the third point's x, then draws the text over the rectangle. The constructor sets a mirror
 * transform from FlipMode. CreatePath and DrawText derive the same paddings from the points' reach
 * past the rectangle's edges, so the path and the text box move together.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class ThreeSegmentShape : ShapeRenderer
	{
		/// <summary>
		/// FlipMode 2 mirrors y about the image height, 3 mirrors both axes and 4 mirrors x about
		/// the image width; other values set nothing.
		/// </summary>
		internal ThreeSegmentShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeElement shape) : base(graphics, offsetX, offsetY, shape)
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

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			var path = new GraphicsPath();
			var x = bounds.X;
			var y = bounds.Y;
			var width = bounds.Width;
			var height = bounds.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			// Needs at least six entries, each a fraction of 100000 of the size, read as y then x.
			// Indexes 4 and 5 give the first point, 2 and 3 the middle one, and 0 and 1 the third.
			// Fewer entries or a null list take the defaults.
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 5)
			{
				x1 = Convert.ToSingle(Shape.adjustValues.Values[5]) / 100000f * Shape.Width;
				y1 = Convert.ToSingle(Shape.adjustValues.Values[4]) / 100000f * Shape.Height;
				x3 = Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f * Shape.Width;
				y3 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				x2 = Convert.ToSingle(Shape.adjustValues.Values[3]) / 100000f * Shape.Width;
				y2 = Convert.ToSingle(Shape.adjustValues.Values[2]) / 100000f * Shape.Height;
			}
			else
			{
				x1 = -0.46667f * Shape.Width;
				y1 = 1.125f * Shape.Height;
				x3 = -0.08333f * Shape.Width;
				y3 = 0.1875f * Shape.Height;
				x2 = -0.16667f * Shape.Width;
				y2 = 0.1875f * Shape.Height;
			}
			// Minimum and maximum over the three points. With the defaults, width 120 and height
			// 80 give x1 = -56, x2 = -20, x3 = -10, y1 = 90 and y2 = y3 = 15, so padLeft is 56 and
			// padBottom is 10.
			float minX = ((x2 > ((x1 > x3) ? x3 : x1)) ? ((x1 > x3) ? x3 : x1) : x2);
			var maxX = ((x2 < ((x1 < x3) ? x3 : x1)) ? ((x1 < x3) ? x3 : x1) : x2);
			var minY = ((y2 > ((y1 > y3) ? y3 : y1)) ? ((y1 > y3) ? y3 : y1) : y2);
			var maxY = ((y2 < ((y1 < y3) ? y3 : y1)) ? ((y1 < y3) ? y3 : y1) : y2);
			float padLeft = 0f;
			float padRight = 0f;
			float padTop = 0f;
			float padBottom = 0f;
			if (minX < 0f)
			{
				padLeft = (0f - minX);
			}
			if (minY < 0f)
			{
				padTop = (0f - minY);
			}
			if (maxX > width)
			{
				padRight = maxX - width;
			}
			if (maxY > height)
			{
				padBottom = maxY - height;
			}
			// Mirroring moves any overhang to the other side, so the left and top paddings take
			// the right and bottom ones.
			if (Shape.IsFlippedHorizontally())
			{
				x1 = (0f - x1 + width);
				x3 = (0f - x3 + width);
				x2 = (0f - x2 + width);
				padLeft = padRight;
			}
			if (Shape.IsFlippedVertically())
			{
				y1 = (0f - y1 + height);
				y3 = (0f - y3 + height);
				y2 = (0f - y2 + height);
				padTop = padBottom;
			}
			var rect = new RectangleF(x + padLeft, y + padTop, width, height);
			// Each segment after StartFigure is a separate open figure. With the defaults the path
			// runs from (x, y+90) to (x+36, y+15), then to (x+46, y+15), and the vertical line
			// spans the rectangle at x+46.
			path.AddRectangle(rect);
			path.AddLine(x + x1 + padLeft, y + y1 + padTop, x + x2 + padLeft, y + y2 + padTop);
			path.StartFigure();
			path.AddLine(x + x2 + padLeft, y + y2 + padTop, x + x3 + padLeft, y + y3 + padTop);
			path.StartFigure();
			path.AddLine(x + x3 + padLeft, y + padTop, x + x3 + padLeft, y + height + padTop);
			return path;
		}

		/// <summary>
		/// Repeats CreatePath's padding steps without mirroring the points, so the text box lands
		/// on the same shifted rectangle.
		/// </summary>
		internal override void DrawText()
		{
			float x = Shape.X;
			float y = Shape.Y;
			float width = Shape.Width;
			float height = Shape.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 5)
			{
				x1 = Convert.ToSingle(Shape.adjustValues.Values[5]) / 100000f * Shape.Width;
				y1 = Convert.ToSingle(Shape.adjustValues.Values[4]) / 100000f * Shape.Height;
				x3 = Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f * Shape.Width;
				y3 = Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f * Shape.Height;
				x2 = Convert.ToSingle(Shape.adjustValues.Values[3]) / 100000f * Shape.Width;
				y2 = Convert.ToSingle(Shape.adjustValues.Values[2]) / 100000f * Shape.Height;
			}
			else
			{
				x1 = -0.46667f * Shape.Width;
				y1 = 1.125f * Shape.Height;
				x3 = -0.08333f * Shape.Width;
				y3 = 0.1875f * Shape.Height;
				x2 = -0.16667f * Shape.Width;
				y2 = 0.1875f * Shape.Height;
			}
			float minX = ((x2 > ((x1 > x3) ? x3 : x1)) ? ((x1 > x3) ? x3 : x1) : x2);
			float maxX = ((x2 < ((x1 < x3) ? x3 : x1)) ? ((x1 < x3) ? x3 : x1) : x2);
			float minY = ((y2 > ((y1 > y3) ? y3 : y1)) ? ((y1 > y3) ? y3 : y1) : y2);
			float maxY = ((y2 < ((y1 < y3) ? y3 : y1)) ? ((y1 < y3) ? y3 : y1) : y2);
			float padLeft = 0f;
			float padRight = 0f;
			float padTop = 0f;
			float padBottom = 0f;
			if (minX < 0f)
			{
				padLeft = (0f - minX);
			}
			if (minY < 0f)
			{
				padTop = (0f - minY);
			}
			if (maxX > width)
			{
				padRight = maxX - width;
			}
			if (maxY > height)
			{
				padBottom = maxY - height;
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
			// or const_9 shifts it right by the same amount.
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
