using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter292 : ShapeRenderer
	{
		internal ShapePainter292(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The up-down arrow preset: a shaft half the width thick with heads adj2 (50000, of the shorter side) long at the top and the bottom.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 1, 50000);
			float head = Math.Min(ss * a, h / 2f);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x + w / 2f, y),
				new PointF(x + w, y + head),
				new PointF(x + w * 3f / 4f, y + head),
				new PointF(x + w * 3f / 4f, y + h - head),
				new PointF(x + w, y + h - head),
				new PointF(x + w / 2f, y + h),
				new PointF(x, y + h - head),
				new PointF(x + w / 4f, y + h - head),
				new PointF(x + w / 4f, y + head),
				new PointF(x, y + head)
			});
			return path;
		}
	}
}
