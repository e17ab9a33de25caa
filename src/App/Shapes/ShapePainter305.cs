using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter305 : ShapeRenderer
	{
		internal ShapePainter305(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The chord preset: the ellipse from angle adj1 (45 degrees) to adj2 (270 degrees), closed by a straight line.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float start = PresetAdjust.GetAngle(Shape, 0, 2700000);
			float end = PresetAdjust.GetAngle(Shape, 1, 16200000);
			float sweep = end - start;
			if (sweep <= 0f)
			{
				sweep += 360f;
			}
			GraphicsPath path = new GraphicsPath();
			path.AddArc(bounds, start, sweep);
			path.CloseFigure();
			return path;
		}
	}
}
