using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter267 : ShapeRenderer
	{
		internal ShapePainter267(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The heart preset: two cubic curves from the dip at a quarter of the height down to the point at the bottom.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float hc = x + w / 2f;
			GraphicsPath path = new GraphicsPath();
			path.AddBezier(hc, y + h / 4f, hc + w * 10f / 48f, y - h / 3f, hc + w * 49f / 48f, y + h / 4f, hc, y + h);
			path.AddBezier(hc, y + h, hc - w * 49f / 48f, y + h / 4f, hc - w * 10f / 48f, y - h / 3f, hc, y + h / 4f);
			path.CloseFigure();
			return path;
		}
	}
}
