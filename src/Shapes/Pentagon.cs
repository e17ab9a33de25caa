/*
 * Builds a five-sided outline, a rectangle whose one end narrows to a point at mid-height, and
 * draws the shape's text within its untransformed bounds.
 */
using App.Shapes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class Pentagon : ShapeBase
	{
		internal Pentagon(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float tipLength = 0f;
			if (this.info.adjustValues.Values.Count > 0)
			{
				// tipLength = width · (21600 − v) / 21600, so v = 16200 on a width of 100 gives
				// 25; the default leaves about 26% of the width for the tip.
				tipLength = width - width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
			}
			else
			{
				tipLength = width - width * 0.73583335f;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[5];
			if (this.info.FlipMode == 1 || this.info.FlipMode == 2)
			{
				points[0] = new PointF(x, y);
				points[1] = new PointF(x + width - tipLength, y);
				points[2] = new PointF(x + width, y + height / 2f);
				points[3] = new PointF(x + width - tipLength, y + height);
				points[4] = new PointF(x, y + height);
				graphicsPath.AddPolygon(points);
			}
			else if (this.info.FlipMode == 3 || this.info.FlipMode == 4)
			{
				points[0] = new PointF(x + width, y);
				points[1] = new PointF(x + tipLength, y);
				points[2] = new PointF(x, y + height / 2f);
				points[3] = new PointF(x + tipLength, y + height);
				points[4] = new PointF(x + width, y + height);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[3]);
				graphicsPath.AddLine(points[3], points[4]);
				graphicsPath.AddLine(points[4], points[0]);
			}
			return graphicsPath;
		}

		internal override void DrawText()
		{
			// Clears any transform on the context so the text is placed in plain bounds
			// coordinates.
			this.graphics.ResetTransform();
			RectangleF textBounds = this.info.GetBounds();
			if (!this.info.Line.IsHidden())
			{
				// Shrinks each side by half the line weight, so text stays inside a visible
				// border; a weight of 2 removes 1 from every side.
				textBounds.Inflate(-(this.info.Line.Weight / 2f), -(this.info.Line.Weight / 2f));
			}
			float padding = 0f;
			float indent = GeometryHelper.GetTextIndent(this.info.Font);
			// Two alignments move the box right by the indent without changing its width; two
			// others shorten it on the right instead.
			if (this.info.TextHorizontalAlignment == TextAlignment.const_7 || this.info.TextHorizontalAlignment == TextAlignment.const_9)
			{
				textBounds.X += indent + padding;
			}
			else if (this.info.TextHorizontalAlignment == TextAlignment.const_0 || this.info.TextHorizontalAlignment == TextAlignment.const_8)
			{
				textBounds.Width -= indent + padding;
			}
			if (this.info.Rotation == 270)
			{
				textBounds.Y += 11f;
			}
			// Text that is exactly one newline draws nothing.
			if (this.info.Text.Equals("\n"))
			{
				return;
			}
			GeometryHelper.DrawText(this.graphics, this.info, textBounds, this.info.Text, this.info.GetTextOrientation(), this.info.Font, this.info.FontColor, this.info.TextHorizontalAlignment, this.info.TextVerticalAlignment);
		}
	}
}
