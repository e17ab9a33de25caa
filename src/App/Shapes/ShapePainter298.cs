using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter298 : ShapeRenderer
	{
		internal ShapePainter298(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The moon preset: the left half of an ellipse twice the box wide, less the half ellipse whose left edge is adj (50000, of the shorter side) in.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 50000);
			float d = Math.Min(ss * a, w);
			GraphicsPath path = new GraphicsPath();
			path.AddArc(x, y, 2f * w, h, 90f, 180f);
			if (w - d > 0f)
			{
				path.AddArc(x + d, y, 2f * (w - d), h, 270f, -180f);
			}
			path.CloseFigure();
			return path;
		}
	}
}
