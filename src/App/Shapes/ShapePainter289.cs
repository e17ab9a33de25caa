using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter289 : ShapeRenderer
	{
		internal ShapePainter289(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The right brace preset: the left brace mirrored left to right.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float w = bounds.Width;
			GraphicsPath path = new ShapePainter288(Context, Left, Top, Shape).CreatePath(bounds);
			path.Transform(new Matrix(-1f, 0f, 0f, 1f, 2f * x + w, 0f));
			return path;
		}
	}
}
