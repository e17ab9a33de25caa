/*
 * Produces an ellipse path that fills the given bounds. Unlike its sibling shapes it reads no
 * adjust values or FlipMode, so equal bounds always give the same outline.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class EllipseShape3 : ShapeBase
	{
		internal EllipseShape3(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			return graphicsPath;
		}
	}
}
