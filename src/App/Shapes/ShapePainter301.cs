using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter301 : ShapeRenderer
	{
		internal ShapePainter301(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The striped right arrow preset: two thin stripes, then a shaft half the height thick and a head adj2 (50000, of the shorter side) long.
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
			path.AddRectangle(new RectangleF(x, y + h / 4f, ss / 32f, h / 2f));
			path.AddRectangle(new RectangleF(x + ss / 16f, y + h / 4f, ss / 16f, h / 2f));
			path.AddPolygon(new PointF[]
			{
				new PointF(x + ss * 5f / 32f, y + h / 4f),
				new PointF(x + w - head, y + h / 4f),
				new PointF(x + w - head, y),
				new PointF(x + w, y + h / 2f),
				new PointF(x + w - head, y + h),
				new PointF(x + w - head, y + h * 3f / 4f),
				new PointF(x + ss * 5f / 32f, y + h * 3f / 4f)
			});
			return path;
		}
	}
}
