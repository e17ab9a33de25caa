using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter295 : ShapeRenderer
	{
		internal ShapePainter295(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The teardrop preset: an ellipse whose upper right quarter runs out to a point, adj (100000) of the way to the corner.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float a = PresetAdjust.Get(Shape, 0, 100000);
			PointF tip = new PointF(x + w / 2f + w / 2f * a, y + h / 2f - h / 2f * a);
			GraphicsPath path = new GraphicsPath();
			path.AddArc(bounds, 180f, 90f);
			path.AddLine(new PointF(x + w / 2f, y), tip);
			path.AddLine(tip, new PointF(x + w, y + h / 2f));
			path.AddArc(bounds, 0f, 180f);
			path.CloseFigure();
			return path;
		}
	}
}
