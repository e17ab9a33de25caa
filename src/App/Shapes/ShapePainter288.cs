using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter288 : ShapeRenderer
	{
		internal ShapePainter288(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The left brace preset: curls adj1 (8333, of the shorter side) high at the ends and a point to the left at adj2 (50000) of the height.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a1 = PresetAdjust.Get(Shape, 0, 8333);
			float a2 = PresetAdjust.Get(Shape, 1, 50000);
			float r = Math.Min(ss * a1, h / 4f);
			float ym = y + h * a2;
			float xm = x + w / 2f;
			GraphicsPath path = new GraphicsPath();
			if (r <= 0f)
			{
				path.AddLines(new PointF[] { new PointF(x + w, y + h), new PointF(xm, y + h), new PointF(xm, ym), new PointF(x, ym), new PointF(xm, ym), new PointF(xm, y), new PointF(x + w, y) });
				return path;
			}
			path.AddArc(xm, y + h - 2f * r, w, 2f * r, 90f, 90f);
			path.AddArc(x - w / 2f, ym, w, 2f * r, 0f, -90f);
			path.AddArc(x - w / 2f, ym - 2f * r, w, 2f * r, 90f, -90f);
			path.AddArc(xm, y, w, 2f * r, 180f, 90f);
			return path;
		}
	}
}
