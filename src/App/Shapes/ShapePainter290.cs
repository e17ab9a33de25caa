using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter290 : ShapeRenderer
	{
		internal ShapePainter290(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The left-right-up arrow preset: heads at the left, the right and the top, on a shaft along the bottom and one up the middle.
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
			float xc = x + w / 2f;
			float yc = y + h - head;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, yc),
				new PointF(x + head, y + h - 2f * head),
				new PointF(x + head, yc - half),
				new PointF(xc - half, yc - half),
				new PointF(xc - half, y + head),
				new PointF(xc - head, y + head),
				new PointF(xc, y),
				new PointF(xc + head, y + head),
				new PointF(xc + half, y + head),
				new PointF(xc + half, yc - half),
				new PointF(x + w - head, yc - half),
				new PointF(x + w - head, y + h - 2f * head),
				new PointF(x + w, yc),
				new PointF(x + w - head, y + h),
				new PointF(x + w - head, yc + half),
				new PointF(x + head, yc + half),
				new PointF(x + head, y + h)
			});
			return path;
		}
	}
}
