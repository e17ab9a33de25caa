/*
 * Draws a rectangle with a straight line between two points and a vertical line at the first
 * point's x, then draws the shape's text. The constructor sets a mirror transform on the context
 * from FlipMode before drawing. Draw takes the points from four adjust values or from fixed
 * defaults. It shifts the rectangle right and down by however far the points reach past its left
 * or top edge, then fills the rectangle, strokes the lines and calls DrawText, which repeats the
 * padding arithmetic so the text box sits on the shifted rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class FilledTwoEndLineShape : ShapeRenderer
	{
		/// <summary>
		/// FlipMode 2 mirrors y about the image height (y becomes height minus y), 3 mirrors both
		/// axes, and 4 mirrors x about the image width; any other value leaves the transform as it
		/// was.
		/// </summary>
		internal FilledTwoEndLineShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeElement shape) : base(graphics, offsetX, offsetY, shape)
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

		internal override void Draw()
		{
			var fillPath = new GraphicsPath();
			var x = Shape.X;
			var y = Shape.Y;
			var width = Shape.Width;
			var height = Shape.Height;
			float x1 = 0f;
			float x2 = 0f;
			float y1 = 0f;
			float y2 = 0f;
			// Needs at least four entries: y1, x1, y2 and x2 at indexes 0 to 3, each a fraction of
			// 100000 of the shape size, so 50000 is half the width or height. A null list or a
			// shorter one takes the defaults below.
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
			// Each padding is how far the points overhang one edge. With the defaults, width 120
			// and height 80 give x1 ≈ -10, x2 ≈ -46, y1 = 15 and y2 = 90, so padLeft is 46,
			// padBottom is 10, and padTop and padRight stay 0.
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
			// Mirroring moves any overhang to the opposite side, so the left padding takes the
			// right one. With the defaults x1 becomes 130 and x2 about 166, and padLeft drops to
			// 0.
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
			var boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			// The brush is built from the rectangle outline, and the fill is skipped when the fill
			// is set to none.
			Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, boundsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			if (!Shape.Fill.IsNoFill())
			{
				fillPath.AddRectangle(rect);
				Context.FillPath(brush, fillPath);
			}
			// With the defaults this runs from (x+36, y+15) to (x, y+90), and the vertical line
			// stands at x+36 across the rectangle's full height.
			Context.DrawLine(pen, x + x1 + padLeft, y + y1 + padTop, x + x2 + padLeft, y + y2 + padTop);
			Context.DrawLine(pen, x + x1 + padLeft, y + padTop, x + x1 + padLeft, y + height + padTop);
			DrawText();
		}
		/// <summary>
		/// Repeats Draw's point and padding steps but skips mirroring the points, since only the
		/// paddings place the text box; both copies must change together.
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
			if (Shape.IsFlippedHorizontally())
			{
				padLeft = padRight;
			}
			if (Shape.IsFlippedVertically())
			{
				padTop = padBottom;
			}
			var textRect = new RectangleF(x + padLeft, y + padTop, width, height);
			// A visible outline shrinks the box by half the line weight on every side, so a weight
			// of 2 takes 1 off each edge.
			if (!Shape.Line.IsHidden())
			{
				textRect.Inflate(0f - Shape.Line.Weight / 2f, 0f - Shape.Line.Weight / 2f);
			}
			var fontScale = ShapeRenderer3.GetFontScaleFactor(Shape.Font);
			// Default alignment or const_8 narrows the box by the font scale factor, while const_7
			// or const_9 moves its left edge right by that amount.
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
