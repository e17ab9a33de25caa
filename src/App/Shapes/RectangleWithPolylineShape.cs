/*
 * Builds a path holding a box and a two-segment pointer from start to bend to end, and draws the
 * shape's text inside that box. The constructor may set a flip transform on the shared context.
 * CreatePath and DrawText each work out the three points and the box offsets on their own:
 * CreatePath positions everything from the area it is given, and DrawText from Shape.X and
 * Shape.Y. When the pointer overhangs the box on the left or top, the box is pushed right or down
 * by that amount.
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

	internal class RectangleWithPolylineShape : ShapeRenderer
	{
		/// <summary>
		/// Value 3 negates both axes, so (0, 0) maps to (width, height) of GetImageBounds(). Values 1
		/// and unknown values add no transform.
		/// </summary>
		internal RectangleWithPolylineShape(IGraphicsContext context, float offsetX, float offsetY, ShapeElement shape) : base(context, offsetX, offsetY, shape)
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

		/// <summary>
		/// Point order in the list is end, bend, start, each stored Y then X. Items missing from a
		/// shorter list keep their defaults.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF area)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// The point fractions scale by Shape.Width and Shape.Height, but the box's size, its
			// position and the overhang checks use area.
			float left = area.X;
			float top = area.Y;
			float width = area.Width;
			float height = area.Height;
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
			// With the defaults, offsetLeft is 56 and offsetBottom is 10 against height 80. The
			// box starts 56 right of area.X, and the pointer's start sits exactly at area.X.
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
			// offsetRight. With width 120 the default x values become 176, 140 and 130, and
			// offsetLeft is 0.
			if (this.Shape.IsFlippedHorizontally())
			{
				startX = -startX + width;
				endX = -endX + width;
				bendX = -bendX + width;
				offsetLeft = offsetRight;
			}
			// With height 80, the default start y goes from 90 to -10 and offsetTop takes
			// offsetBottom's 10, so the start is drawn at area.Y.
			if (this.Shape.IsFlippedVertically())
			{
				startY = -startY + height;
				endY = -endY + height;
				bendY = -bendY + height;
				offsetTop = offsetBottom;
			}
			RectangleF bounds = new RectangleF(left + offsetLeft, top + offsetTop, width, height);
			graphicsPath.AddRectangle(bounds);
			graphicsPath.AddLine(left + startX + offsetLeft, top + startY + offsetTop, left + bendX + offsetLeft, top + bendY + offsetTop);
			// StartFigure makes bend-to-end a new open figure instead of a continuation of
			// start-to-bend.
			graphicsPath.StartFigure();
			graphicsPath.AddLine(left + bendX + offsetLeft, top + bendY + offsetTop, left + endX + offsetLeft, top + endY + offsetTop);
			return graphicsPath;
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
			// Repeats CreatePath's point and offset steps, but anchored at Shape.X and Shape.Y;
			// any change to the geometry has to be made in both methods.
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
				// The text area is inset by half the line weight on each side, and only when
				// Line.IsHidden() is false.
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
