using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter284 : ShapeRenderer
	{
		internal ShapePainter284(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The inverted line preset: a straight line from the lower left to the upper right corner.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			GraphicsPath path = new GraphicsPath();
			path.AddLine(x, y + h, x + w, y);
			return path;
		}
	}
}
