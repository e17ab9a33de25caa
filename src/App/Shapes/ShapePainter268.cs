using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter268 : ShapeRenderer
	{
		internal ShapePainter268(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The left-right arrow preset: a shaft half the height thick with heads adj2 (50000, of the shorter side) long at both ends.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 1, 50000);
			float head = Math.Min(ss * a, w / 2f);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y + h / 2f),
				new PointF(x + head, y),
				new PointF(x + head, y + h / 4f),
				new PointF(x + w - head, y + h / 4f),
				new PointF(x + w - head, y),
				new PointF(x + w, y + h / 2f),
				new PointF(x + w - head, y + h),
				new PointF(x + w - head, y + h * 3f / 4f),
				new PointF(x + head, y + h * 3f / 4f),
				new PointF(x + head, y + h)
			});
			return path;
		}
	}
}
