using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter297 : ShapeRenderer
	{
		internal ShapePainter297(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The diagonal stripe preset: a band from the lower left to the upper right corner, its upper edge starting adj (50000) down the left side and across the top.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float a = PresetAdjust.Get(Shape, 0, 50000);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(new PointF[]
			{
				new PointF(x, y + h * a),
				new PointF(x + w * a, y),
				new PointF(x + w, y),
				new PointF(x, y + h)
			});
			return path;
		}
	}
}
