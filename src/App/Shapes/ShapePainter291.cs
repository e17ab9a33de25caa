using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter291 : ShapeRenderer
	{
		internal ShapePainter291(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The right bracket preset: a line down the right side whose ends curve back to the left edge over adj (8333, of the shorter side).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 8333);
			float r = Math.Min(ss * a, h / 2f);
			GraphicsPath path = new GraphicsPath();
			if (r > 0f)
			{
				path.AddArc(x - w, y, 2f * w, 2f * r, 270f, 90f);
			}
			path.AddLine(x + w, y + r, x + w, y + h - r);
			if (r > 0f)
			{
				path.AddArc(x - w, y + h - 2f * r, 2f * w, 2f * r, 0f, 90f);
			}
			return path;
		}
	}
}
