using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter299 : ShapeRenderer
	{
		internal ShapePainter299(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The left-up arrow preset: heads at the left and at the top, joined by shafts along the bottom and the right side.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float head = ss * 0.25f;
			float half = ss * 0.125f;
			float xc = x + w - head;
			float yc = y + h - head;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, yc),
				new PointF(x + head, y + h - 2f * head),
				new PointF(x + head, yc - half),
				new PointF(xc - half, yc - half),
				new PointF(xc - half, y + head),
				new PointF(x + w - 2f * head, y + head),
				new PointF(xc, y),
				new PointF(x + w, y + head),
				new PointF(xc + half, y + head),
				new PointF(xc + half, yc + half),
				new PointF(x + head, yc + half),
				new PointF(x + head, y + h)
			});
			return path;
		}
	}
}
