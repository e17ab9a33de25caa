using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter243 : ShapeRenderer
	{
		internal ShapePainter243(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The brace pair preset: a left and a right brace, each curl adj (8333, of the shorter side) in size, pointing out at mid height.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 8333);
			float r = Math.Max(Math.Min(ss * a, h / 4f), 0.01f);
			float vc = y + h / 2f;
			GraphicsPath path = new GraphicsPath();
			path.AddArc(x + r, y + h - 2f * r, 2f * r, 2f * r, 90f, 90f);
			path.AddArc(x - r, vc, 2f * r, 2f * r, 0f, -90f);
			path.AddArc(x - r, vc - 2f * r, 2f * r, 2f * r, 90f, -90f);
			path.AddArc(x + r, y, 2f * r, 2f * r, 180f, 90f);
			path.StartFigure();
			path.AddArc(x + w - 3f * r, y, 2f * r, 2f * r, 270f, 90f);
			path.AddArc(x + w - r, vc - 2f * r, 2f * r, 2f * r, 180f, -90f);
			path.AddArc(x + w - r, vc, 2f * r, 2f * r, 270f, -90f);
			path.AddArc(x + w - 3f * r, y + h - 2f * r, 2f * r, 2f * r, 0f, 90f);
			return path;
		}
	}
}
