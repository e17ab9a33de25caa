using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter309 : ShapeRenderer
	{
		internal ShapePainter309(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The non-isosceles trapezoid preset: the top edge inset adj1 (25000) on the left and adj2 (25000) on the right, of the shorter side.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a1 = PresetAdjust.Get(Shape, 0, 25000);
			float a2 = PresetAdjust.Get(Shape, 1, 25000);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x + ss * a1, y),
				new PointF(x + w - ss * a2, y),
				new PointF(x + w, y + h),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
