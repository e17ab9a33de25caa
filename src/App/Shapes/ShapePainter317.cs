using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter317 : ShapeRenderer
	{
		internal ShapePainter317(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The accented bordered callout preset with a three-segment leader: the box, an accent bar down the leader's start and the leader through four points.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float a1 = PresetAdjust.Get(Shape, 0, 18750);
			float a2 = PresetAdjust.Get(Shape, 1, -8333);
			float a3 = PresetAdjust.Get(Shape, 2, 18750);
			float a4 = PresetAdjust.Get(Shape, 3, -16667);
			float a5 = PresetAdjust.Get(Shape, 4, 100000);
			float a6 = PresetAdjust.Get(Shape, 5, -16667);
			float a7 = PresetAdjust.Get(Shape, 6, 112963);
			float a8 = PresetAdjust.Get(Shape, 7, -8333);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			path.StartFigure();
			path.AddLine(x + w * a2, y, x + w * a2, y + h);
			path.StartFigure();
			path.AddLines(new PointF[]
			{
				new PointF(x + w * a2, y + h * a1),
				new PointF(x + w * a4, y + h * a3),
				new PointF(x + w * a6, y + h * a5),
				new PointF(x + w * a8, y + h * a7)
			});
			return path;
		}
	}
}
