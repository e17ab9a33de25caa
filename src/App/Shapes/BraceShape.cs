/*
 * Renders a shape as a filled rectangle with a vertical bar beside it and a three-segment leader
 * line through four points, then draws the shape's text inside the rectangle. The constructor may
 * install a mirroring transform on the drawing context based on FlipMode. Draw computes the points
 * from adjustment values or defaults, moves the rectangle and points right or down by any overflow
 * past the left or top edge, fills and strokes them, and ends by calling DrawText. DrawText
 * repeats the point and offset calculation on its own to place the text box, so both methods must
 * keep the same defaults and offset rules or the text drifts off the rectangle.
 */
using System;
using Shapes;
using App.DrawingSurfaces;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
	internal class BraceShape : ShapeRenderer
	{
		/// <summary>
		/// Sets a transform only for FlipMode 2, 3 and 4; any other value leaves the context's
		/// transform unchanged. Matrix arguments are m11, m12, m21, m22, dx, dy, mapping a point as
		/// px' = m11*px + m21*py + dx and py' = m12*px + m22*py + dy.
		/// </summary>
		internal BraceShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
			switch (this.Shape.FlipMode)
			{
			// Mode 2 mirrors vertically: py' = height - py, so with height 80 a point at py 10
			// lands at 70, while x stays put.
			case 2:
			{
				float m11 = 1f;
				float m12 = 0f;
				float m21 = 0f;
				float m22 = -1f;
				float dx = 0f;
				RectangleF bounds = this.Shape.GetBounds();
				Matrix matrix = new Matrix(m11, m12, m21, m22, dx, bounds.Height);
				this.Context.SetTransform(matrix);
				break;
			}
			// Mode 3 mirrors both axes, a half-turn inside the bounds: px' = width - px and py' =
			// height - py.
			case 3:
			{
				float m11 = -1f;
				float m12 = 0f;
				float m21 = 0f;
				float m22 = -1f;
				float dx = this.Shape.GetBounds().Width;
				RectangleF bounds = this.Shape.GetBounds();
				Matrix matrix = new Matrix(m11, m12, m21, m22, dx, bounds.Height);
				this.Context.SetTransform(matrix);
				break;
			}
			// Mode 4 mirrors horizontally only: px' = width - px, with y unchanged.
			case 4:
			{
				float m11 = -1f;
				float m12 = 0f;
				float m21 = 0f;
				float m22 = 1f;
				RectangleF bounds = this.Shape.GetBounds();
				Matrix matrix = new Matrix(m11, m12, m21, m22, bounds.Width, 0f);
				this.Context.SetTransform(matrix);
				break;
			}
			}
		}
		/// <summary>
		/// Fills the shape's rectangle, moved by any overflow offsets, strokes the leader and bar
		/// with the shape's line pen, then draws the text. All point coordinates are relative to
		/// the shape's X and Y.
		/// </summary>
		internal override void Draw()
		{
			GraphicsPath fillPath = new GraphicsPath();
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			// A null list and an empty list both fall back to the same default fractions.
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Up to eight adjustment values are read; missing ones keep their defaults.
					// Values are fractions in units of 1/100000 of the shape size, and the pairs are
					// stored as y then x.
					x1 = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
					// Index 0 is read with no fallback because the enclosing check guarantees at
					// least one entry.
					y1 = System.Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
					x2 = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
					y2 = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
					x3 = this.AdjustFraction(5, this.Shape.Width, -0.16667f);
					y3 = this.AdjustFraction(4, this.Shape.Height, 1f);
					x4 = this.AdjustFraction(7, this.Shape.Width, -0.08333f);
					y4 = this.AdjustFraction(6, this.Shape.Height, 1.12963f);
				}
				else
				{
					// The defaults put the leader left of the rectangle (negative x) and let its
					// last point run below it, since y4 exceeds the full height.
					x1 = -0.08333f * this.Shape.Width;
					y1 = 0.1875f * this.Shape.Height;
					x2 = -0.16667f * this.Shape.Width;
					y2 = 0.1875f * this.Shape.Height;
					x3 = -0.16667f * this.Shape.Width;
					y3 = 1f * this.Shape.Height;
					x4 = -0.08333f * this.Shape.Width;
					y4 = 1.12963f * this.Shape.Height;
				}
			}
			else
			{
				x1 = -0.08333f * this.Shape.Width;
				y1 = 0.1875f * this.Shape.Height;
				x2 = -0.16667f * this.Shape.Width;
				y2 = 0.1875f * this.Shape.Height;
				x3 = -0.16667f * this.Shape.Width;
				y3 = 1f * this.Shape.Height;
				x4 = -0.08333f * this.Shape.Width;
				y4 = 1.12963f * this.Shape.Height;
			}
			// Nested ternaries pick the smallest and largest of the four x values and the four y
			// values. These are used only to measure how far the leader sticks out of the shape
			// box.
			float minX = (x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3;
			minX = ((x4 > minX) ? minX : x4);
			float maxX = (x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3;
			maxX = ((x4 < maxX) ? maxX : x4);
			float minY = (y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3;
			minY = ((y4 > minY) ? minY : y4);
			float maxY = (y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3;
			maxY = ((y4 < maxY) ? maxY : y4);
			// Offsets record the overflow on each side, but only the left and top ones move the
			// drawing. With width 120 and height 160, the defaults give x2 = x3 of about -20, so
			// offsetLeft is about 20. They also give y4 of about 180.7, so offsetBottom is about
			// 20.7 and offsetTop stays 0.
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			if (minX < 0f)
			{
				offsetLeft = -minX;
			}
			if (maxX > width)
			{
				offsetRight = maxX - width;
			}
			if (maxY > height)
			{
				offsetBottom = maxY - height;
			}
			if (minY < 0f)
			{
				offsetTop = -minY;
			}
			// Mirroring the points inside the width moves the right-side overflow to the left, so
			// the right offset replaces the left one; the vertical block below does the same swap.
			// The offsets were measured before these flips, so they describe the unflipped
			// geometry.
			if (this.Shape.IsFlippedHorizontally())
			{
				x1 = -x1 + width;
				x2 = -x2 + width;
				x3 = -x3 + width;
				x4 = -x4 + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				y1 = -y1 + height;
				y2 = -y2 + height;
				y3 = -y3 + height;
				y4 = -y4 + height;
				offsetTop = offsetBottom;
			}
			// The fill rectangle keeps the shape's own size and is only moved by the offsets.
			RectangleF bounds = new RectangleF(x + offsetLeft, y + offsetTop, width, height);
			GraphicsPath brushPath = new GraphicsPath();
			brushPath.AddRectangle(bounds);
			// The brush is given the moved rectangle as its path. Both brush and pen are created
			// whether or not the fill is drawn.
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, brushPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			if (!this.Shape.Fill.IsNoFill())
			{
				fillPath.AddRectangle(bounds);
				this.Context.FillPath(brush, fillPath);
			}
			// Three segments join the points in order 1-2-3-4. The fourth call draws the vertical
			// bar at x1 over the full shape height, independent of y1.
			this.Context.DrawLine(pen, x + x1 + offsetLeft, y + y1 + offsetTop, x + x2 + offsetLeft, y + y2 + offsetTop);
			this.Context.DrawLine(pen, x + x2 + offsetLeft, y + y2 + offsetTop, x + x3 + offsetLeft, y + y3 + offsetTop);
			this.Context.DrawLine(pen, x + x3 + offsetLeft, y + y3 + offsetTop, x + x4 + offsetLeft, y + y4 + offsetTop);
			this.Context.DrawLine(pen, x + x1 + offsetLeft, y + offsetTop, x + x1 + offsetLeft, y + height + offsetTop);
			this.DrawText();
		}
		/// <summary>
		/// Recomputes the same points and offsets as Draw only to find where the moved rectangle
		/// sits, then shrinks that rectangle and hands it to the shared text routine.
		/// </summary>
		internal override void DrawText()
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			// Unlike Draw, this joins the null and empty checks into one condition, with the same
			// effect: both cases use the defaults.
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
			{
				x1 = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				y1 = System.Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				x2 = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				y2 = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
				x3 = this.AdjustFraction(5, this.Shape.Width, -0.16667f);
				y3 = this.AdjustFraction(4, this.Shape.Height, 1f);
				x4 = this.AdjustFraction(7, this.Shape.Width, -0.08333f);
				y4 = this.AdjustFraction(6, this.Shape.Height, 1.12963f);
			}
			else
			{
				x1 = -0.08333f * this.Shape.Width;
				y1 = 0.1875f * this.Shape.Height;
				x2 = -0.16667f * this.Shape.Width;
				y2 = 0.1875f * this.Shape.Height;
				x3 = -0.16667f * this.Shape.Width;
				y3 = 1f * this.Shape.Height;
				x4 = -0.08333f * this.Shape.Width;
				y4 = 1.12963f * this.Shape.Height;
			}
			float minX = (x3 > ((x1 > x2) ? x2 : x1)) ? ((x1 > x2) ? x2 : x1) : x3;
			minX = ((x4 > minX) ? minX : x4);
			float maxX = (x3 < ((x1 < x2) ? x2 : x1)) ? ((x1 < x2) ? x2 : x1) : x3;
			maxX = ((x4 < maxX) ? maxX : x4);
			float minY = (y3 > ((y1 > y2) ? y2 : y1)) ? ((y1 > y2) ? y2 : y1) : y3;
			minY = ((y4 > minY) ? minY : y4);
			float maxY = (y3 < ((y1 < y2) ? y2 : y1)) ? ((y1 < y2) ? y2 : y1) : y3;
			maxY = ((y4 < maxY) ? maxY : y4);
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			if (minX < 0f)
			{
				offsetLeft = -minX;
			}
			if (maxX > width)
			{
				offsetRight = maxX - width;
			}
			if (maxY > height)
			{
				offsetBottom = maxY - height;
			}
			if (minY < 0f)
			{
				offsetTop = -minY;
			}
			if (this.Shape.IsFlippedHorizontally())
			{
				x1 = -x1 + width;
				x2 = -x2 + width;
				x3 = -x3 + width;
				x4 = -x4 + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				y1 = -y1 + height;
				y2 = -y2 + height;
				y3 = -y3 + height;
				y4 = -y4 + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(x + offsetLeft, y + offsetTop, width, height);
			// When a line is drawn, the box is pulled in by half the stroke weight on every side
			// so text stays inside the stroke. A weight of 3 gives an inset of 1.5, making the box
			// 3 narrower and 3 shorter.
			if (!this.Shape.Line.IsHidden())
			{
				bounds.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
			}
			// Left and Distributed alignment move the box right by the font-based indent and keep
			// its width, so its right edge moves too. General and Right shrink the width instead,
			// and other alignments get no indent.
			float indent = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			if (this.Shape.TextHorizontalAlignment == TextAlignment.Left || this.Shape.TextHorizontalAlignment == TextAlignment.Distributed)
			{
				bounds.X += indent;
			}
			else if (this.Shape.TextHorizontalAlignment == TextAlignment.General || this.Shape.TextHorizontalAlignment == TextAlignment.Right)
			{
				bounds.Width -= indent;
			}
			// Text that is exactly a single newline is skipped. Text is dereferenced here, so it
			// must not be null.
			if (!this.Shape.Text.Equals("\n"))
			{
				ShapeRenderer3.DrawShapeText(this.Context, this.Shape, bounds, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
			}
		}
	}
}
