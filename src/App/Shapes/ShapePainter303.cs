using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter303 : ShapeRenderer
	{
		internal ShapePainter303(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The oval callout preset: the ellipse opened 20 degrees round the direction of the tip, which lies adj1 (-20833) of the width and adj2 (62500) of the height from the centre.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float a1 = PresetAdjust.Get(Shape, 0, -20833);
			float a2 = PresetAdjust.Get(Shape, 1, 62500);
			PointF tip = new PointF(x + w / 2f + w * a1, y + h / 2f + h * a2);
			float angle = (float)(Math.Atan2((tip.Y - y - h / 2f) / h, (tip.X - x - w / 2f) / w) * 180.0 / Math.PI);
			GraphicsPath path = new GraphicsPath();
			path.AddArc(bounds, angle + 10f, 340f);
			path.AddLine(path.GetLastPoint(), tip);
			path.CloseFigure();
			return path;
		}
	}
}
