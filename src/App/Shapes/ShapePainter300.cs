using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter300 : ShapeRenderer
	{
		internal ShapePainter300(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The bent-up arrow preset: a shaft along the bottom that turns up the right side to a head at the top.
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
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y + h - 2f * half),
				new PointF(xc - half, y + h - 2f * half),
				new PointF(xc - half, y + head),
				new PointF(x + w - 2f * head, y + head),
				new PointF(xc, y),
				new PointF(x + w, y + head),
				new PointF(xc + half, y + head),
				new PointF(xc + half, y + h),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
