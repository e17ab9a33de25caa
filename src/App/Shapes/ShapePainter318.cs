using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter318 : ShapeRenderer
	{
		internal ShapePainter318(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The bordered callout preset with one leader: the box and a line from (adj2, adj1) to (adj4, adj3), fractions of the width and height.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float a1 = PresetAdjust.Get(Shape, 0, 18750);
			float a2 = PresetAdjust.Get(Shape, 1, -8333);
			float a3 = PresetAdjust.Get(Shape, 2, 112500);
			float a4 = PresetAdjust.Get(Shape, 3, -38333);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			path.StartFigure();
			path.AddLines(new PointF[]
			{
				new PointF(x + w * a2, y + h * a1),
				new PointF(x + w * a4, y + h * a3)
			});
			return path;
		}
	}
}
