using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ShapePainter245 : ShapeRenderer
	{
		internal ShapePainter245(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The bevel preset: the box, the face inset by adj (12500, of the shorter side) and the four lines joining their corners.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float w = bounds.Width;
			float h = bounds.Height;
			float ss = Math.Min(w, h);
			float a = PresetAdjust.Get(Shape, 0, 12500);
			float d = ss * a;
			RectangleF face = RectangleF.Inflate(bounds, -d, -d);
			GraphicsPath path = new GraphicsPath(FillMode.Winding);
			path.AddRectangle(bounds);
			path.AddRectangle(face);
			path.StartFigure();
			path.AddLine(x, y, face.Left, face.Top);
			path.StartFigure();
			path.AddLine(x + w, y, face.Right, face.Top);
			path.StartFigure();
			path.AddLine(x + w, y + h, face.Right, face.Bottom);
			path.StartFigure();
			path.AddLine(x, y + h, face.Left, face.Bottom);
			return path;
		}
	}
}
