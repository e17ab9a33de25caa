using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter308 : ShapeRenderer
	{
		internal ShapePainter308(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The half frame preset: the top and left sides of a frame, adj1 (33333) and adj2 (33333) of the shorter side thick, their inner ends slanted.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a1 = PresetAdjust.Get(Shape, 0, 33333);
			float a2 = PresetAdjust.Get(Shape, 1, 33333);
			float top = ss * a1;
			float side = ss * a2;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y),
				new PointF(x + w, y),
				new PointF(x + w - top * w / h, y + top),
				new PointF(x + side, y + top),
				new PointF(x + side, y + h - side * h / w),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
