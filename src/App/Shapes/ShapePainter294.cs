using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter294 : ShapeRenderer
	{
		internal ShapePainter294(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The math plus preset: two bars adj1 (23520, of the shorter side) thick crossing at the centre, reaching 73.49% of the width and height.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float t = ss * PresetAdjust.Get(Shape, 0, 23520);
			float hc = x + w / 2f;
			float vc = y + h / 2f;
			float dx = w * 0.36745f;
			float dy = h * 0.36745f;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(hc - t / 2f, vc - dy),
				new PointF(hc + t / 2f, vc - dy),
				new PointF(hc + t / 2f, vc - t / 2f),
				new PointF(hc + dx, vc - t / 2f),
				new PointF(hc + dx, vc + t / 2f),
				new PointF(hc + t / 2f, vc + t / 2f),
				new PointF(hc + t / 2f, vc + dy),
				new PointF(hc - t / 2f, vc + dy),
				new PointF(hc - t / 2f, vc + t / 2f),
				new PointF(hc - dx, vc + t / 2f),
				new PointF(hc - dx, vc - t / 2f),
				new PointF(hc - t / 2f, vc - t / 2f)
			});
			return path;
		}
	}
}
