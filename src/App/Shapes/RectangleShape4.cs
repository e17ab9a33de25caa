/*
 * Returns the bounds as a plain rectangular path; drawing and text placement are inherited from
 * ShapeRenderer unchanged.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class RectangleShape4 : ShapeRenderer
	{
		internal RectangleShape4(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			return path;
		}
	}
}
