/*
 * Builds a path holding a box and one straight pointer line, and draws the shape's text inside
 * that box. The constructor may set a flip transform on the shared context. CreatePath and
 * DrawText each work out the line's two points and the box offsets on their own: CreatePath
 * positions everything from the area it is given, and DrawText from Shape.X and Shape.Y. When the
 * line overhangs the box on the left or top, the box is pushed right or down by that amount.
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

	internal class RectangleWithLineShape : ShapeRenderer
	{
		/// <summary>
		/// The transform follows the same FlipMode rule as the other shapes here. Only values 2 to 4
		/// set a matrix.
		/// </summary>
		internal RectangleWithLineShape(IGraphicsContext context, float offsetX, float offsetY, ShapeElement shape) : base(context, offsetX, offsetY, shape)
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

		/// <summary>
		/// The line's points scale by Shape.Width and Shape.Height, while the box's size, its
		/// position and the overhang checks come from area. The path holds the box first and then
		/// the line.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF area)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float left = area.X;
			float top = area.Y;
			float width = area.Width;
			float height = area.Height;
			float startY = 0f;
			float startX = 0f;
			float endY = 0f;
			float endX = 0f;
			// A null list and an empty list both give the default line. With width 120 and height
			// 80, start is about (-10, 15) and end about (-46, 90).
			if (this.Shape.adjustValues == null)
			{
				startY = 0.1875f * this.Shape.Height;
				startX = -0.08333f * this.Shape.Width;
				endY = 1.125f * this.Shape.Height;
				endX = -0.38333f * this.Shape.Width;
			}
			else if (this.Shape.adjustValues.Values.Count <= 0)
			{
				startY = 0.1875f * this.Shape.Height;
				startX = -0.08333f * this.Shape.Width;
				endY = 1.125f * this.Shape.Height;
				endX = -0.38333f * this.Shape.Width;
			}
			else
			{
				// A non-empty list holds up to four items, missing ones kept at the defaults:
				// start Y, start X, end Y, end X, in 1/100000 of the size.
				startY = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				startX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				endY = this.AdjustFraction(2, this.Shape.Height, 1.125f);
				endX = this.AdjustFraction(3, this.Shape.Width, -0.38333f);
			}
			float lineStartX = startX;
			float lineEndX = endX;
			float lineStartY = startY;
			float lineEndY = endY;
			float minX = (lineStartX <= lineEndX ? lineStartX : lineEndX);
			float maxX = (lineStartX >= lineEndX ? lineStartX : lineEndX);
			float minY = (lineStartY <= lineEndY ? lineStartY : lineEndY);
			float maxY = (lineStartY >= lineEndY ? lineStartY : lineEndY);
			float offsetLeft = 0f;
			float offsetRight = 0f;
			float offsetTop = 0f;
			float offsetBottom = 0f;
			// With the defaults, minX of -46 gives offsetLeft 46, and maxY of 90 against height 80
			// gives offsetBottom 10. The box then starts 46 right of area.X and the line's end
			// lands exactly at area.X.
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
			// Mirroring maps x to width - x and swaps the overhang sides, so offsetLeft takes
			// offsetRight. With width 120 the default line runs from x 130 to 166, right of the
			// box, and offsetLeft is 0.
			if (this.Shape.IsFlippedHorizontally())
			{
				lineStartX = -lineStartX + width;
				lineEndX = -lineEndX + width;
				offsetLeft = offsetRight;
			}
			// With height 80, the default y values become 65 and -10, and offsetTop takes
			// offsetBottom's 10, so the line's end sits at area.Y.
			if (this.Shape.IsFlippedVertically())
			{
				lineStartY = -lineStartY + height;
				lineEndY = -lineEndY + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			graphicsPath.AddRectangle(bounds);
			graphicsPath.AddLine(left + lineStartX + offsetLeft, top + lineStartY + offsetTop, left + lineEndX + offsetLeft, top + lineEndY + offsetTop);
			return graphicsPath;
		}

		internal override void DrawText()
		{
			float left = this.Shape.X;
			float top = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			float startY = 0f;
			float startX = 0f;
			float endY = 0f;
			float endX = 0f;
			// Repeats CreatePath's point and offset steps, but anchored at Shape.X and Shape.Y.
			// The null and empty cases share the else branch.
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
			{
				startY = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f * this.Shape.Height;
				startX = this.AdjustFraction(1, this.Shape.Width, -0.08333f);
				endY = this.AdjustFraction(2, this.Shape.Height, 1.125f);
				endX = this.AdjustFraction(3, this.Shape.Width, -0.38333f);
			}
			else
			{
				startY = 0.1875f * this.Shape.Height;
				startX = -0.08333f * this.Shape.Width;
				endY = 1.125f * this.Shape.Height;
				endX = -0.38333f * this.Shape.Width;
			}
			float lineStartX = startX;
			float lineEndX = endX;
			float lineStartY = startY;
			float lineEndY = endY;
			float minX = (lineStartX <= lineEndX ? lineStartX : lineEndX);
			float maxX = (lineStartX >= lineEndX ? lineStartX : lineEndX);
			float minY = (lineStartY <= lineEndY ? lineStartY : lineEndY);
			float maxY = (lineStartY >= lineEndY ? lineStartY : lineEndY);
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
				lineStartX = -lineStartX + width;
				lineEndX = -lineEndX + width;
				offsetLeft = offsetRight;
			}
			if (this.Shape.IsFlippedVertically())
			{
				lineStartY = -lineStartY + height;
				lineEndY = -lineEndY + height;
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
