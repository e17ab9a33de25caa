/*
 * Builds a four-sided outline whose top and bottom edges are offset sideways by num, and overrides
 * text drawing to narrow the text box. CreatePath reads num from the first adjust value as a
 * fraction of 21600 of the width, with a fixed default. It returns a plain rectangle when num is
 * not positive.
 */
using App.Shapes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class TrapezoidShape2 : ShapeBase
	{
		internal TrapezoidShape2(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float num;
			if (info.adjustValues.Values.Count > 0)
			{
				// A 200-wide box with adjust value 5400 gives num = 200 * 5400 / 21600 = 50.
				num = bounds.Width * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
			}
			else
			{
				num = bounds.Width * 0.25444445f;
			}
			if (num <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			PointF[] array = new PointF[4];
			switch (info.FlipMode)
			{
			// Measured from Left, FlipMode 1 and 3 run the top edge from num to Width and the
			// bottom edge from Width-num back to 0. Values 2 and 4 mirror this, and any other
			// value leaves all four points at (0,0).
			case 1:
				array[0] = new PointF(num + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(bounds.Width - num + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			case 2:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width - num + this.Left, this.Top);
				array[2] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(num + this.Left, bounds.Height + this.Top);
				break;
			case 3:
				array[0] = new PointF(num + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(bounds.Width - num + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			case 4:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width - num + this.Left, this.Top);
				array[2] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(num + this.Left, bounds.Height + this.Top);
				break;
			}
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void DrawText()
		{
			graphics.ResetTransform();
			RectangleF rectangleF = info.GetBounds();
			if (!info.Line.IsHidden())
			{
				rectangleF.Inflate(-(info.Line.Weight / 2f), -(info.Line.Weight / 2f));
			}
			RectangleF rectangleF2 = info.GetBounds();
			// A quarter of the width plus the font's text indent is trimmed: Right and Justify
			// move X right, Left and Center shrink Width, and other alignments keep the box. Width
			// 200 with indent 5 trims 55.
			float num = rectangleF2.Width / 4f;
			float num2 = GeometryHelper.GetTextIndent(info.Font);
			if (info.TextHorizontalAlignment == TextAlignment.Right || info.TextHorizontalAlignment == TextAlignment.Justify)
			{
				rectangleF.X += num2 + num;
			}
			else if (info.TextHorizontalAlignment == TextAlignment.Left || info.TextHorizontalAlignment == TextAlignment.Center)
			{
				rectangleF.Width -= num2 + num;
			}
			rectangleF.X += (float)info.TextFrame.LeftMargin;
			rectangleF.Y += (float)info.TextFrame.TopMargin;
			// Text that is exactly one newline counts as empty and is not drawn.
			if (info.Text.Equals("\n"))
			{
				return;
			}
			GeometryHelper.DrawText(graphics, info, rectangleF, info.Text, info.GetTextOrientation(), info.Font, info.FontColor, info.TextHorizontalAlignment, info.TextVerticalAlignment);
		}
	}
}
