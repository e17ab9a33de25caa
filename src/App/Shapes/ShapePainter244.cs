using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter244 : ShapeRenderer
	{
		internal ShapePainter244(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The block arc preset: a band adj3 (25000, of the shorter side) thick along the ellipse from angle adj1 (180 degrees) to adj2 (0 degrees).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float start = PresetAdjust.GetAngle(Shape, 0, 10800000);
			float end = PresetAdjust.GetAngle(Shape, 1, 0);
			float d = ss * PresetAdjust.Get(Shape, 2, 25000);
			float sweep = end - start;
			if (sweep <= 0f)
			{
				sweep += 360f;
			}
			RectangleF inner = RectangleF.Inflate(bounds, -d, -d);
			GraphicsPath path = new GraphicsPath();
			path.AddArc(bounds, start, sweep);
			if (inner.Width > 0f && inner.Height > 0f)
			{
				path.AddArc(inner, start + sweep, -sweep);
			}
			path.CloseFigure();
			return path;
		}
	}
}
