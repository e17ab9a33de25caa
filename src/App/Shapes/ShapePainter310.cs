using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter310 : ShapeRenderer
	{
		internal ShapePainter310(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The U-turn arrow preset: a shaft up the left side, across the top and down the right to a head pointing down at three quarters of the height.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float t = ss * 0.25f;
			float xc = x + w - ss * 0.25f;
			float tipY = y + h * 0.75f;
			float baseY = tipY - ss * 0.25f;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y + h),
				new PointF(x, y),
				new PointF(xc + t / 2f, y),
				new PointF(xc + t / 2f, baseY),
				new PointF(x + w, baseY),
				new PointF(xc, tipY),
				new PointF(x + w - ss * 0.5f, baseY),
				new PointF(xc - t / 2f, baseY),
				new PointF(xc - t / 2f, y + t),
				new PointF(x + t, y + t),
				new PointF(x + t, y + h)
			});
			return path;
		}
	}
}
