using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter270 : ShapeRenderer
	{
		internal ShapePainter270(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The octagon preset: the corners cut by adj (29289, of the shorter side).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 29289);
			float d = ss * a;
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x + d, y),
				new PointF(x + w - d, y),
				new PointF(x + w, y + d),
				new PointF(x + w, y + h - d),
				new PointF(x + w - d, y + h),
				new PointF(x + d, y + h),
				new PointF(x, y + h - d),
				new PointF(x, y + d)
			});
			return path;
		}
	}
}
