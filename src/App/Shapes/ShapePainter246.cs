using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter246 : ShapeRenderer
	{
		internal ShapePainter246(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The "no" symbol preset: a ring adj (18750, of the shorter side) thick crossed from upper left to lower right by a bar as thick.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 18750);
			float d = ss * a;
			RectangleF inner = RectangleF.Inflate(bounds, -d, -d);
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(bounds);
			if (inner.Width <= 0f || inner.Height <= 0f)
			{
				return path;
			}
			path.AddEllipse(inner);
			// The bar's edges are the chords of the inner ellipse parallel to its diagonal, half the
			// thickness away from it.
			double delta = Math.Asin(Math.Min(1.0, d / Math.Min(inner.Width, inner.Height)));
			double[] angles = new double[] { Math.PI / 4 + delta, Math.PI * 5 / 4 - delta, Math.PI * 5 / 4 + delta, Math.PI / 4 - delta };
			PointF[] bar = new PointF[4];
			for (int i = 0; i < 4; i++)
			{
				bar[i] = new PointF(inner.X + inner.Width / 2f * (1f + (float)Math.Cos(angles[i])), inner.Y + inner.Height / 2f * (1f + (float)Math.Sin(angles[i])));
			}
			path.AddPolygon(bar);
			return path;
		}
	}
}
