/*
 * Draws a box of the shape's size plus a two-segment pointer line from start to bend to end, with
 * each point placed relative to the shape's top-left corner as a fraction of its width and height.
 * The constructor may set a flip transform on the shared context. Draw fills the box, strokes the
 * pointer and then calls DrawText, which works out the same points and offsets again to place the
 * text inside the box. When the pointer overhangs the box on the left or top, both methods push
 * the box right or down by that amount, so box and pointer together begin at Shape.X and Shape.Y.
 */
namespace App.Shapes
{
	using global::Shapes;
	using App.DrawingSurfaces;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Text;

	internal class ChevronShape : ShapeRenderer
	{
		/// <summary>
		/// Sets an extra transform on the context according to Shape.FlipMode. Values 2, 3 and 4 are
		/// the only ones that change it. The flip uses the height of GetImageBounds(), so it maps y to
		/// height - y inside that rectangle.
		/// </summary>
		internal ChevronShape(IGraphicsContext context, float offsetX, float offsetY, ShapeElement shape) : base(context, offsetX, offsetY, shape)
		{
			switch (this.Shape.FlipMode)
			{
				case 1:
					{
						return;
					}
				case 2:
					{
						RectangleF bounds = this.Shape.GetImageBounds();
						Matrix flipVertical = new Matrix(1f, 0f, 0f, -1f, 0f, bounds.Height);
						this.Context.SetTransform(flipVertical);
						break;
					}
				case 3:
					{
						float width = this.Shape.GetImageBounds().Width;
						RectangleF bounds = this.Shape.GetImageBounds();
						// Negating both axes turns the drawing half a turn within the image
						// bounds: with bounds 200 by 100, (50, 20) maps to (150, 80).
						Matrix rotateHalf = new Matrix(-1f, 0f, 0f, -1f, width, bounds.Height);
						this.Context.SetTransform(rotateHalf);
						break;
					}
				case 4:
					{
						RectangleF bounds = this.Shape.GetImageBounds();
						// Mirrors left to right only: x maps to width - x and y is unchanged.
						Matrix flipHorizontal = new Matrix(-1f, 0f, 0f, 1f, bounds.Width, 0f);
						this.Context.SetTransform(flipHorizontal);
						break;
					}
				default:
					{
						return;
					}
			}
		}

		internal override void Draw()
		{
			GraphicsPath fillPath = new GraphicsPath();
			float left = this.Shape.X;
			float top = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float startX = 0f;
			float startY = 0f;
			float endX = 0f;
			float endY = 0f;
			float bendX = 0f;
			float bendY = 0f;
			// A null list and an empty list both give the default pointer. With width 120 and
			// height 80, start is about (-56, 90), bend (-20, 15) and end (-10, 15).
			if (this.Shape.adjustValues == null)
			{
				startX = -0.46667f * this.Shape.Width;
				startY = 1.125f * this.Shape.Height;
				endX = -0.08333f * this.Shape.Width;
				endY = 0.1875f * this.Shape.Height;
				bendX = -0.16667f * this.Shape.Width;
				bendY = 0.1875f * this.Shape.Height;
			}
			else if (this.Shape.adjustValues.Values.Count <= 0)
			{
				startX = -0.46667f * this.Shape.Width;
				startY = 1.125f * this.Shape.Height;
				endX = -0.08333f * this.Shape.Width;
				endY = 0.1875f * this.Shape.Height;
				bendX = -0.16667f * this.Shape.Width;
				bendY = 0.1875f * this.Shape.Height;
			}
			else
			{
				// Adjustment values are read as pairs, Y before X, in 1/100000 of the size. A
				// value of 50000 on width 200 gives 100. Values missing from a shorter
				// list keep their defaults.
				startX = this.AdjustFraction(5, this.Shape.Width, -0.46667f);
				startY = this.AdjustFraction(4, this.Shape.Height, 1.125f);
				endX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				// Item [0] is read directly because this branch guarantees at least one item;
				// Convert.ToSingle throws if it cannot be converted.
				endY = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				bendX = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				bendY = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
			}
			// The extremes cover all three points and are taken before any flip, so the flip steps
			// below swap offsets rather than recompute them.
			float minX = (bendX > (startX > endX ? endX : startX) ? (startX > endX ? endX : startX) : bendX);
			float maxX = (bendX < (startX < endX ? endX : startX) ? (startX < endX ? endX : startX) : bendX);
			float minY = (bendY > (startY > endY ? endY : startY) ? (startY > endY ? endY : startY) : bendY);
			float maxY = (bendY < (startY < endY ? endY : startY) ? (startY < endY ? endY : startY) : bendY);
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			// Each offset is how far the pointer reaches past one side of the box. With the
			// defaults, minX is -56, so offsetLeft is 56, and maxY is 90 against height 80, so
			// offsetBottom is 10.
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
			// Mirroring maps x to width - x and swaps which side overhangs, so the left shift
			// takes the right overhang. With width 120 the default x values become 176, 140 and
			// 130, offsetLeft drops to 0, and the pointer lies to the right of the box.
			if (this.Shape.IsFlippedHorizontally())
			{
				startX = -startX + width;
				endX = -endX + width;
				bendX = -bendX + width;
				offsetLeft = offsetRight;
			}
			// With height 80, the default start y goes from 90 to -10 and offsetTop takes
			// offsetBottom's 10, so the start is drawn exactly at Shape.Y.
			if (this.Shape.IsFlippedVertically())
			{
				startY = -startY + height;
				endY = -endY + height;
				bendY = -bendY + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			GraphicsPath brushPath = new GraphicsPath();
			brushPath.AddRectangle(bounds);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, brushPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// The box is filled only when Fill.IsNoFill() returns false. The pointer lines are
			// drawn either way.
			if (!this.Shape.Fill.IsNoFill())
			{
				fillPath.AddRectangle(bounds);
				this.Context.FillPath(brush, fillPath);
			}
			// Start to bend, then bend to end. The default start lands at left + (-56) + 56,
			// exactly Shape.X.
			this.Context.DrawLine(pen, left + startX + offsetLeft, top + startY + offsetTop, left + bendX + offsetLeft, top + bendY + offsetTop);
			this.Context.DrawLine(pen, left + bendX + offsetLeft, top + bendY + offsetTop, left + endX + offsetLeft, top + endY + offsetTop);
			this.DrawText();
		}

		internal override void DrawText()
		{
			float left = this.Shape.X;
			float top = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float startX = 0f;
			float startY = 0f;
			float endX = 0f;
			float endY = 0f;
			float bendX = 0f;
			float bendY = 0f;
			// Repeats Draw's point and offset steps so the text box matches the drawn box; any
			// change to that geometry has to be made in both methods.
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
			{
				startX = this.AdjustFraction(5, this.Shape.Width, -0.46667f);
				startY = this.AdjustFraction(4, this.Shape.Height, 1.125f);
				endX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				endY = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				bendX = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				bendY = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
			}
			else
			{
				startX = -0.46667f * this.Shape.Width;
				startY = 1.125f * this.Shape.Height;
				endX = -0.08333f * this.Shape.Width;
				endY = 0.1875f * this.Shape.Height;
				bendX = -0.16667f * this.Shape.Width;
				bendY = 0.1875f * this.Shape.Height;
			}
			float minX = (bendX > (startX > endX ? endX : startX) ? (startX > endX ? endX : startX) : bendX);
			float maxX = (bendX < (startX < endX ? endX : startX) ? (startX < endX ? endX : startX) : bendX);
			float minY = (bendY > (startY > endY ? endY : startY) ? (startY > endY ? endY : startY) : bendY);
			float maxY = (bendY < (startY < endY ? endY : startY) ? (startY < endY ? endY : startY) : bendY);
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
				startX = -startX + width;
				endX = -endX + width;
				bendX = -bendX + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				startY = -startY + height;
				endY = -endY + height;
				bendY = -bendY + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			if (!this.Shape.Line.IsHidden())
			{
				float halfWeight = this.Shape.Line.Weight / 2f;
				// A negative inflate shrinks every side: weight 4 gives 2, so a 120-wide box
				// becomes 116 wide and starts 2 further right.
				bounds.Inflate(-halfWeight, -halfWeight);
			}
			float fontScale = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			// const_7 and const_9 move the box right by the font scale factor without narrowing
			// it. The default value and const_8 narrow it from the right. Any other alignment
			// leaves it unchanged.
			if (this.Shape.TextHorizontalAlignment == TextAlignment.const_7 || this.Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				bounds.X += fontScale;
			}
			else if (this.Shape.TextHorizontalAlignment == default(TextAlignment) || this.Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				bounds.Width -= fontScale;
			}
			// Text that is exactly one newline draws nothing.
			if (this.Shape.Text.Equals("\n"))
			{
				return;
			}
			ShapeRenderer3.DrawShapeText(this.Context, this.Shape, bounds, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
		}
	}
}
