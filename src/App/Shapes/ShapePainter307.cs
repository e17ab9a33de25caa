using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter307 : ShapeRenderer
	{
		internal ShapePainter307(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The math minus preset: one bar adj1 (23520, of the shorter side) thick across 73.49% of the width.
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
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new RectangleF(hc - dx, vc - t / 2f, 2f * dx, t));
			return path;
		}
	}
}
