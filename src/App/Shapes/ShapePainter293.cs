using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter293 : ShapeRenderer
	{
		internal ShapePainter293(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The corner (L) preset: a bottom bar adj1 (50000) and a left bar adj2 (50000) of the shorter side thick.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a1 = PresetAdjust.Get(Shape, 0, 50000);
			float a2 = PresetAdjust.Get(Shape, 1, 50000);
			float bar = ss * a1;
			float side = ss * a2;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y),
				new PointF(x + side, y),
				new PointF(x + side, y + h - bar),
				new PointF(x + w, y + h - bar),
				new PointF(x + w, y + h),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
