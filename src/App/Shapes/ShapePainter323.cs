using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter323 : ShapeRenderer
	{
		internal ShapePainter323(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The bordered callout preset with a two-segment leader through (adj2, adj1), (adj4, adj3) and (adj6, adj5).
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
			float a5 = PresetAdjust.Get(Shape, 4, 112500);
			float a6 = PresetAdjust.Get(Shape, 5, -46667);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			path.StartFigure();
			path.AddLines(new PointF[]
			{
				new PointF(x + w * a2, y + h * a1),
				new PointF(x + w * a4, y + h * a3),
				new PointF(x + w * a6, y + h * a5)
			});
			return path;
		}
	}
}
