using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter324 : ShapeRenderer
	{
		internal ShapePainter324(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The parallelogram preset: the top edge shifted right by adj (25000, of the shorter side).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 25000);
			float d = Math.Min(ss * a, w);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x + d, y),
				new PointF(x + w, y),
				new PointF(x + w - d, y + h),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
