/*
 * Builds a diamond whose vertices are the edge midpoints of a box of the given size, and centres
 * the text in half of the bounds. FlipMode is not read, so every orientation gives the same shape.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class DiamondShape : ShapeBase
	{
		internal DiamondShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[4];
			// Vertices sit at the edge midpoints; the origin comes from Left and Top, not
			// from the bounds.
			array[0] = new PointF(bounds.Width / 2f + this.Left, this.Top);
			array[1] = new PointF(bounds.Width + this.Left, bounds.Height / 2f + this.Top);
			array[2] = new PointF(bounds.Width / 2f + this.Left, bounds.Height + this.Top);
			array[3] = new PointF(this.Left, bounds.Height / 2f + this.Top);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.ApplyBounds(bounds);
		}

		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X + bounds.Width / 4f;
			float y = bounds.Y + bounds.Height / 4f;
			// For 80x40 at (0,0) this gives (20,10), 40x20; the box's corners land exactly on the
			// diamond's edges, for example (60,10) is halfway along the edge from (40,0) to
			// (80,20).
			return new RectangleF(x, y, bounds.Width / 2f, bounds.Height / 2f);
		}
	}
}
