/*
 * Renders a shape as a filled rectangle with a vertical bar beside it and a two-segment leader
 * line running from a tip point through a bend point to a bar point, then draws the shape's text
 * inside the rectangle. The constructor may set a mirroring transform from FlipMode. Draw derives
 * the three points from adjustment values or defaults, moves the rectangle and points right or
 * down by any overflow past the left or top edge, fills and strokes them, and ends by calling
 * DrawText. DrawText repeats the point and offset calculation on its own to place the text, so a
 * geometry change in one method must be made in the other.
 */
using System;
using Shapes;
using App.DrawingSurfaces;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
	internal class BracketShape : ShapeRenderer
	{
		/// <summary>
		/// Only FlipMode 2 (vertical mirror, py' = height - py), 3 (both axes, px' = width - px and
		/// py' = height - py) and 4 (horizontal mirror, px' = width - px) install a transform.
		/// Other values leave the context as it is.
		/// </summary>
		internal BracketShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
			switch (this.Shape.FlipMode)
			{
			case 2:
			{
				float m11 = 1f;
				float m12 = 0f;
				float m21 = 0f;
				float m22 = -1f;
				float dx = 0f;
				RectangleF bounds = this.Shape.GetBounds();
				// Matrix arguments are m11, m12, m21, m22, dx, dy, so dy is the bounds height
				// here, which shifts the mirrored shape back into its box.
				Matrix matrix = new Matrix(m11, m12, m21, m22, dx, bounds.Height);
				this.Context.SetTransform(matrix);
				break;
			}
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
		/// Fills the shape's rectangle moved by the overflow offsets, strokes the leader and bar
		/// relative to the shape's X and Y, then draws the text.
		/// </summary>
		internal override void Draw()
		{
			GraphicsPath fillPath = new GraphicsPath();
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float tipX = 0f;
			float tipY = 0f;
			float barX = 0f;
			float barY = 0f;
			float bendX = 0f;
			float bendY = 0f;
			// A null list and an empty list both lead to the same defaults.
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Adjustment values are fractions in units of 1/100000 of the shape size, so
					// 50000 on a 200-wide shape gives 100. Up to six entries are read;
					// values missing from a shorter list keep their defaults.
					tipX = this.AdjustFraction(5, this.Shape.Width, -0.46667f);
					tipY = this.AdjustFraction(4, this.Shape.Height, 1.125f);
					// Indices pair up y then x: 0 and 1 hold the bar point, 2 and 3 the bend, and
					// 4 and 5 the tip.
					barX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
					// Index 0 needs no fallback because the enclosing check ensures at least one
					// entry.
					barY = System.Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
					bendX = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
					bendY = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
				}
				else
				{
					// The default tip lies nearly half the width left of the box and an eighth of
					// the height below it, so the leader overflows left and bottom unless
					// adjusted.
					tipX = -0.46667f * this.Shape.Width;
					tipY = 1.125f * this.Shape.Height;
					barX = -0.08333f * this.Shape.Width;
					barY = 0.1875f * this.Shape.Height;
					bendX = -0.16667f * this.Shape.Width;
					bendY = 0.1875f * this.Shape.Height;
				}
			}
			else
			{
				tipX = -0.46667f * this.Shape.Width;
				tipY = 1.125f * this.Shape.Height;
				barX = -0.08333f * this.Shape.Width;
				barY = 0.1875f * this.Shape.Height;
				bendX = -0.16667f * this.Shape.Width;
				bendY = 0.1875f * this.Shape.Height;
			}
			// Minimum and maximum cover the three points. For width 150 and height 80, the
			// defaults give tipX of about -70, so offsetLeft is about 70. They give tipY of 90, so
			// offsetBottom is 10 while offsetTop stays 0.
			float minX = (bendX > ((tipX > barX) ? barX : tipX)) ? ((tipX > barX) ? barX : tipX) : bendX;
			float maxX = (bendX < ((tipX < barX) ? barX : tipX)) ? ((tipX < barX) ? barX : tipX) : bendX;
			float minY = (bendY > ((tipY > barY) ? barY : tipY)) ? ((tipY > barY) ? barY : tipY) : bendY;
			float maxY = (bendY < ((tipY < barY) ? barY : tipY)) ? ((tipY < barY) ? barY : tipY) : bendY;
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			if (minX < 0f)
			{
				offsetLeft = -minX;
			}
			if (minY < 0f)
			{
				offsetTop = -minY;
			}
			if (maxX > width)
			{
				offsetRight = maxX - width;
			}
			if (maxY > height)
			{
				offsetBottom = maxY - height;
			}
			// Points are mirrored inside the width after the offsets were measured, so the right
			// overflow now sits on the left and replaces the left offset. The vertical block does
			// the same with bottom and top.
			if (this.Shape.IsFlippedHorizontally())
			{
				tipX = -tipX + width;
				barX = -barX + width;
				bendX = -bendX + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				tipY = -tipY + height;
				barY = -barY + height;
				bendY = -bendY + height;
				offsetTop = offsetBottom;
			}
			// The rectangle keeps the shape's size and is only moved by the offsets; the brush is
			// shaped to it, and pen and brush are created even when no fill is drawn.
			RectangleF bounds = new RectangleF(x + offsetLeft, y + offsetTop, width, height);
			GraphicsPath brushPath = new GraphicsPath();
			brushPath.AddRectangle(bounds);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, brushPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			if (!this.Shape.Fill.IsNoFill())
			{
				fillPath.AddRectangle(bounds);
				this.Context.FillPath(brush, fillPath);
			}
			// Segments run tip to bend, then bend to bar point, and the last call draws the bar at
			// barX across the full shape height, ignoring barY.
			this.Context.DrawLine(pen, x + tipX + offsetLeft, y + tipY + offsetTop, x + bendX + offsetLeft, y + bendY + offsetTop);
			this.Context.DrawLine(pen, x + bendX + offsetLeft, y + bendY + offsetTop, x + barX + offsetLeft, y + barY + offsetTop);
			this.Context.DrawLine(pen, x + barX + offsetLeft, y + offsetTop, x + barX + offsetLeft, y + height + offsetTop);
			this.DrawText();
		}
		/// <summary>
		/// Repeats Draw's point and offset calculation only to locate the moved rectangle, then
		/// narrows it for the text. Its null and empty checks are joined into one condition with
		/// the same effect as in Draw.
		/// </summary>
		internal override void DrawText()
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float tipX = 0f;
			float tipY = 0f;
			float barX = 0f;
			float barY = 0f;
			float bendX = 0f;
			float bendY = 0f;
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
			{
				tipX = this.AdjustFraction(5, this.Shape.Width, -0.46667f);
				tipY = this.AdjustFraction(4, this.Shape.Height, 1.125f);
				barX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				barY = System.Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				bendX = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				bendY = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
			}
			else
			{
				tipX = -0.46667f * this.Shape.Width;
				tipY = 1.125f * this.Shape.Height;
				barX = -0.08333f * this.Shape.Width;
				barY = 0.1875f * this.Shape.Height;
				bendX = -0.16667f * this.Shape.Width;
				bendY = 0.1875f * this.Shape.Height;
			}
			float minX = (bendX > ((tipX > barX) ? barX : tipX)) ? ((tipX > barX) ? barX : tipX) : bendX;
			float maxX = (bendX < ((tipX < barX) ? barX : tipX)) ? ((tipX < barX) ? barX : tipX) : bendX;
			float minY = (bendY > ((tipY > barY) ? barY : tipY)) ? ((tipY > barY) ? barY : tipY) : bendY;
			float maxY = (bendY < ((tipY < barY) ? barY : tipY)) ? ((tipY < barY) ? barY : tipY) : bendY;
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			if (minX < 0f)
			{
				offsetLeft = -minX;
			}
			if (minY < 0f)
			{
				offsetTop = -minY;
			}
			if (maxX > width)
			{
				offsetRight = maxX - width;
			}
			if (maxY > height)
			{
				offsetBottom = maxY - height;
			}
			if (this.Shape.IsFlippedHorizontally())
			{
				tipX = -tipX + width;
				barX = -barX + width;
				bendX = -bendX + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				tipY = -tipY + height;
				barY = -barY + height;
				bendY = -bendY + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(x + offsetLeft, y + offsetTop, width, height);
			// A visible line pulls the box in by half its weight on each side, so a weight of 2
			// trims 1 from every edge.
			if (!this.Shape.Line.IsHidden())
			{
				bounds.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
			}
			// Left and Distributed alignment shift the box right by the font-based indent without
			// narrowing it. General and Right reduce the width instead, and other alignments are
			// left alone.
			float indent = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			if (this.Shape.TextHorizontalAlignment == TextAlignment.Left || this.Shape.TextHorizontalAlignment == TextAlignment.Distributed)
			{
				bounds.X += indent;
			}
			else if (this.Shape.TextHorizontalAlignment == TextAlignment.General || this.Shape.TextHorizontalAlignment == TextAlignment.Right)
			{
				bounds.Width -= indent;
			}
			// A text of exactly one newline draws nothing. Text must not be null, since Equals is
			// called on it.
			if (!this.Shape.Text.Equals("\n"))
			{
				ShapeRenderer3.DrawShapeText(this.Context, this.Shape, bounds, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
			}
		}
	}
}
