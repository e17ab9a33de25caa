/*
 * Builds an ellipse that fills the given bounds exactly; FlipMode is not read, so every
 * orientation gives the same path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class EllipseShape : ShapeBase
	{
		internal EllipseShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			// The text is placed in the rectangle that RectangleHelper.GetRectangleInEllipse derives from the
			// bounds.
			bounds = RectangleHelper.GetRectangleInEllipse(bounds);
			base.ApplyBounds(bounds);
		}
	}
}
