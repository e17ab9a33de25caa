using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter302 : ShapeRenderer
	{
		internal ShapePainter302(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The math divide preset: a bar adj1 (23520, of the shorter side) thick with a dot of radius adj3 (11760) above and below it, adj2 (5880) away.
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
			float gap = ss * PresetAdjust.Get(Shape, 1, 5880);
			float r = ss * PresetAdjust.Get(Shape, 2, 11760);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new RectangleF(hc - dx, vc - t / 2f, 2f * dx, t));
			path.AddEllipse(hc - r, vc - t / 2f - gap - 2f * r, 2f * r, 2f * r);
			path.AddEllipse(hc - r, vc + t / 2f + gap, 2f * r, 2f * r);
			return path;
		}
	}
}
