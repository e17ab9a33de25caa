using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter304 : ShapeRenderer
	{
		internal ShapePainter304(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The notched right arrow preset: a right arrow whose shaft end is notched as deep as the head's slope gives.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 1, 50000);
			float head = Math.Min(ss * a, w);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y + h / 4f),
				new PointF(x + w - head, y + h / 4f),
				new PointF(x + w - head, y),
				new PointF(x + w, y + h / 2f),
				new PointF(x + w - head, y + h),
				new PointF(x + w - head, y + h * 3f / 4f),
				new PointF(x, y + h * 3f / 4f),
				new PointF(x + head / 2f, y + h / 2f)
			});
			return path;
		}
	}
}
