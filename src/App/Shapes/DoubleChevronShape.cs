/*
 * Draws a box of the shape's size plus a three-segment pointer through four points, each placed
 * relative to the shape's top-left corner as a fraction of its width and height. The constructor
 * may set a flip transform on the shared context. Draw fills the box, strokes the pointer and then
 * calls DrawText, which works out the same points and offsets again to place the text inside the
 * box. When the pointer overhangs the box on the left or top, both methods push the box right or
 * down by that amount, so box and pointer together begin at Shape.X and Shape.Y.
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

	internal class DoubleChevronShape : ShapeRenderer
	{
		/// <summary>
		/// FlipMode 2 maps y to height - y, 3 negates both axes, and 4 maps x to width - x, all
		/// within GetImageBounds(). Modes 1 and any other value return without setting a transform.
		/// With bounds 200 by 100, mode 3 maps (50, 20) to (150, 80).
		/// </summary>
		internal DoubleChevronShape(IGraphicsContext context, float offsetX, float offsetY, ShapeElement shape) : base(context, offsetX, offsetY, shape)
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
						Matrix rotateHalf = new Matrix(-1f, 0f, 0f, -1f, width, bounds.Height);
						this.Context.SetTransform(rotateHalf);
						break;
					}
				case 4:
					{
						RectangleF bounds = this.Shape.GetImageBounds();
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
			float point1X = 0f;
			float point1Y = 0f;
			float point2X = 0f;
			float point2Y = 0f;
			float point3X = 0f;
			float point3Y = 0f;
			float point4X = 0f;
			float point4Y = 0f;
			// A null list and an empty list both give the default pointer. With width 120 and
			// height 80, the points are about (-10, 15), (-20, 15), (-20, 80) and (-10, 90.37).
			if (this.Shape.adjustValues == null)
			{
				point1X = -0.08333f * this.Shape.Width;
				point1Y = 0.1875f * this.Shape.Height;
				point2X = -0.16667f * this.Shape.Width;
				point2Y = 0.1875f * this.Shape.Height;
				point3X = -0.16667f * this.Shape.Width;
				point3Y = 1f * this.Shape.Height;
				point4X = -0.08333f * this.Shape.Width;
				point4Y = 1.12963f * this.Shape.Height;
			}
			else if (this.Shape.adjustValues.Values.Count <= 0)
			{
				point1X = -0.08333f * this.Shape.Width;
				point1Y = 0.1875f * this.Shape.Height;
				point2X = -0.16667f * this.Shape.Width;
				point2Y = 0.1875f * this.Shape.Height;
				point3X = -0.16667f * this.Shape.Width;
				point3Y = 1f * this.Shape.Height;
				point4X = -0.08333f * this.Shape.Width;
				point4Y = 1.12963f * this.Shape.Height;
			}
			else
			{
				// Items are paired Y then X: [0],[1] is point1 up to [6],[7] is point4, each in
				// 1/100000 of the size. Missing items keep their defaults.
				point1X = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				// Item [0] is read directly because this branch guarantees at least one item;
				// Convert.ToSingle throws if it cannot be converted.
				point1Y = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				point2X = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				point2Y = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
				point3X = this.AdjustFraction(5, this.Shape.Width, -0.16667f);
				point3Y = this.AdjustFraction(4, this.Shape.Height, 1f);
				point4X = this.AdjustFraction(7, this.Shape.Width, -0.08333f);
				point4Y = this.AdjustFraction(6, this.Shape.Height, 1.12963f);
			}
			// Each extreme is folded in two steps, first over point1 to point3 and then with
			// point4, and is taken before any flip. With the defaults, minX is -20 and maxY is
			// about 90.37.
			float minX = (point3X > (point1X > point2X ? point2X : point1X) ? (point1X > point2X ? point2X : point1X) : point3X);
			minX = (point4X > minX ? minX : point4X);
			float maxX = (point3X < (point1X < point2X ? point2X : point1X) ? (point1X < point2X ? point2X : point1X) : point3X);
			maxX = (point4X < maxX ? maxX : point4X);
			float minY = (point3Y > (point1Y > point2Y ? point2Y : point1Y) ? (point1Y > point2Y ? point2Y : point1Y) : point3Y);
			minY = (point4Y > minY ? minY : point4Y);
			float maxY = (point3Y < (point1Y < point2Y ? point2Y : point1Y) ? (point1Y < point2Y ? point2Y : point1Y) : point3Y);
			maxY = (point4Y < maxY ? maxY : point4Y);
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			// With the defaults, offsetLeft becomes 20 and offsetBottom about 10.37 against height
			// 80. The other two offsets stay 0.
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
			// Mirroring maps each x to width - x and swaps which side overhangs, so the left shift
			// takes the right overhang. With width 120 the default x values become 130, 140, 140
			// and 130, offsetLeft drops to 0, and the pointer lies to the right of the box.
			if (this.Shape.IsFlippedHorizontally())
			{
				point1X = -point1X + width;
				point2X = -point2X + width;
				point3X = -point3X + width;
				point4X = -point4X + width;
				offsetLeft = offsetRight;
			}
			// With height 80, point4's y goes from about 90.37 to -10.37 and offsetTop takes
			// offsetBottom, so point4 is drawn at Shape.Y.
			if (this.Shape.IsFlippedVertically())
			{
				point1Y = -point1Y + height;
				point2Y = -point2Y + height;
				point3Y = -point3Y + height;
				point4Y = -point4Y + height;
				offsetTop = offsetBottom;
			}
			// The box keeps the shape's size; only its position moves by the offsets.
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			GraphicsPath brushPath = new GraphicsPath();
			brushPath.AddRectangle(bounds);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, brushPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// The fill is skipped when Fill.IsNoFill() is true. The three segments are always
			// stroked.
			if (!this.Shape.Fill.IsNoFill())
			{
				fillPath.AddRectangle(bounds);
				this.Context.FillPath(brush, fillPath);
			}
			// Consecutive segments share endpoints, tracing point1, point2, point3, point4. With
			// the defaults, point2 lands at left + (-20) + 20, exactly Shape.X.
			this.Context.DrawLine(pen, left + point1X + offsetLeft, top + point1Y + offsetTop, left + point2X + offsetLeft, top + point2Y + offsetTop);
			this.Context.DrawLine(pen, left + point2X + offsetLeft, top + point2Y + offsetTop, left + point3X + offsetLeft, top + point3Y + offsetTop);
			this.Context.DrawLine(pen, left + point3X + offsetLeft, top + point3Y + offsetTop, left + point4X + offsetLeft, top + point4Y + offsetTop);
			// Text is drawn after the fill and strokes, so it sits on top of them.
			this.DrawText();
		}

		internal override void DrawText()
		{
			float left = this.Shape.X;
			float top = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float point1X = 0f;
			float point1Y = 0f;
			float point2X = 0f;
			float point2Y = 0f;
			float point3X = 0f;
			float point3Y = 0f;
			float point4X = 0f;
			float point4Y = 0f;
			// Repeats Draw's point and offset steps so the text box lines up with the drawn box;
			// any change to that geometry has to be made in both methods.
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
			{
				point1X = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				point1Y = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				point2X = this.AdjustFraction(3, this.Shape.Width, -0.16667f);
				point2Y = this.AdjustFraction(2, this.Shape.Height, 0.1875f);
				point3X = this.AdjustFraction(5, this.Shape.Width, -0.16667f);
				point3Y = this.AdjustFraction(4, this.Shape.Height, 1f);
				point4X = this.AdjustFraction(7, this.Shape.Width, -0.08333f);
				point4Y = this.AdjustFraction(6, this.Shape.Height, 1.12963f);
			}
			else
			{
				point1X = -0.08333f * this.Shape.Width;
				point1Y = 0.1875f * this.Shape.Height;
				point2X = -0.16667f * this.Shape.Width;
				point2Y = 0.1875f * this.Shape.Height;
				point3X = -0.16667f * this.Shape.Width;
				point3Y = 1f * this.Shape.Height;
				point4X = -0.08333f * this.Shape.Width;
				point4Y = 1.12963f * this.Shape.Height;
			}
			float minX = (point3X > (point1X > point2X ? point2X : point1X) ? (point1X > point2X ? point2X : point1X) : point3X);
			minX = (point4X > minX ? minX : point4X);
			float maxX = (point3X < (point1X < point2X ? point2X : point1X) ? (point1X < point2X ? point2X : point1X) : point3X);
			maxX = (point4X < maxX ? maxX : point4X);
			float minY = (point3Y > (point1Y > point2Y ? point2Y : point1Y) ? (point1Y > point2Y ? point2Y : point1Y) : point3Y);
			minY = (point4Y > minY ? minY : point4Y);
			float maxY = (point3Y < (point1Y < point2Y ? point2Y : point1Y) ? (point1Y < point2Y ? point2Y : point1Y) : point3Y);
			maxY = (point4Y < maxY ? maxY : point4Y);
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
				point1X = -point1X + width;
				point2X = -point2X + width;
				point3X = -point3X + width;
				point4X = -point4X + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				point1Y = -point1Y + height;
				point2Y = -point2Y + height;
				point3Y = -point3Y + height;
				point4Y = -point4Y + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			// Text is inset by half the pen weight, and only when Line.IsHidden() is false.
			if (!this.Shape.Line.IsHidden())
			{
				float halfWeight = this.Shape.Line.Weight / 2f;
				bounds.Inflate(-halfWeight, -halfWeight);
			}
			// const_7 and const_9 move the box right by the font scale factor without narrowing
			// it. The default value and const_8 narrow it from the right. Any other alignment
			// leaves it unchanged.
			float fontScale = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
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
