using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter242 : ShapeRenderer
	{
		internal ShapePainter242(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The bracket pair preset: a left and a right bracket whose corners are rounded by adj (16667, of the shorter side).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 16667);
			float r = Math.Max(Math.Min(ss * a, ss / 2f), 0.01f);
			GraphicsPath path = new GraphicsPath();
			path.AddArc(x, y, 2f * r, 2f * r, 270f, -90f);
			path.AddArc(x, y + h - 2f * r, 2f * r, 2f * r, 180f, -90f);
			path.StartFigure();
			path.AddArc(x + w - 2f * r, y, 2f * r, 2f * r, 270f, 90f);
			path.AddArc(x + w - 2f * r, y + h - 2f * r, 2f * r, 2f * r, 0f, 90f);
			return path;
		}
	}
}
