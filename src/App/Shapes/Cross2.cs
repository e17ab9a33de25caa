/*
 * Builds a plus-shaped outline by cutting a square notch of side inset from each corner of the
 * area. The inset comes from the first adjust value, or a default ratio when there is none. A
 * non-positive inset returns the plain rectangle instead.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Shapes
{
	internal class Cross2 : ShapeRenderer
	{
		internal Cross2(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF rect)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[12];
			float inset = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// The inset scales the shorter side by the first adjust value out of 100000.
					// For example, a 100 by 80 rectangle with 25000 gives 80 * 25000 / 100000 =
					// 20.
					inset = Math.Min(rect.Width, rect.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
				}
				else
				{
					// The default inset is 24% of the shorter side, for example 80 * 0.24 = 19.2.
					inset = Math.Min(rect.Width, rect.Height) * 0.24f;
				}
			}
			else
			{
				inset = Math.Min(rect.Width, rect.Height) * 0.24f;
			}
			if (inset <= 0f)
			{
				// This fallback rectangle is placed at rect.X/rect.Y, while the polygon below is
				// placed at OriginX/OriginY.
				graphicsPath.AddRectangle(rect);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// The twelve points go clockwise from the upper edge of the left arm, visiting both
			// corners of each notch. For a 100 by 80 area with inset 20 they are (0,20), (20,20),
			// (20,0), (80,0) and so on, relative to the origin.
			points[0] = new PointF(this.OriginX, inset + this.OriginY);
			points[1] = new PointF(inset + this.OriginX, inset + this.OriginY);
			points[2] = new PointF(inset + this.OriginX, this.OriginY);
			points[3] = new PointF(rect.Width - inset + this.OriginX, this.OriginY);
			points[4] = new PointF(rect.Width - inset + this.OriginX, inset + this.OriginY);
			points[5] = new PointF(rect.Width + this.OriginX, inset + this.OriginY);
			points[6] = new PointF(rect.Width + this.OriginX, rect.Height - inset + this.OriginY);
			points[7] = new PointF(rect.Width - inset + this.OriginX, rect.Height - inset + this.OriginY);
			points[8] = new PointF(rect.Width - inset + this.OriginX, rect.Height + this.OriginY);
			points[9] = new PointF(inset + this.OriginX, rect.Height + this.OriginY);
			points[10] = new PointF(inset + this.OriginX, rect.Height - inset + this.OriginY);
			points[11] = new PointF(this.OriginX, rect.Height - inset + this.OriginY);
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			graphicsPath.AddLine(points[2], points[3]);
			graphicsPath.AddLine(points[3], points[4]);
			graphicsPath.AddLine(points[4], points[5]);
			graphicsPath.AddLine(points[5], points[6]);
			graphicsPath.AddLine(points[6], points[7]);
			graphicsPath.AddLine(points[7], points[8]);
			graphicsPath.AddLine(points[8], points[9]);
			graphicsPath.AddLine(points[9], points[10]);
			graphicsPath.AddLine(points[10], points[11]);
			graphicsPath.AddLine(points[11], points[0]);
			// The last AddLine already returns to points[0], so CloseFigure only marks the figure
			// as closed.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
