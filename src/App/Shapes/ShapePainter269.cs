using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter269 : ShapeRenderer
	{
		internal ShapePainter269(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The home plate (pentagon arrow) preset: a box whose right end comes to a point adj (50000, of the shorter side) long.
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
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y),
				new PointF(x + w - d, y),
				new PointF(x + w, y + h / 2f),
				new PointF(x + w - d, y + h),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
