/*
 * Builds a polygon from the four corners of the bounds, in the array's order, and gives the base
 * class a centred text box half the width and height. FlipMode is not read.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class InsetRectangleShape : ShapeBase
	{
		internal InsetRectangleShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[4];
			array[0] = new PointF(x, y);
			array[1] = new PointF(x + width, y);
			array[3] = new PointF(x + width, y + height);
			array[2] = new PointF(x, y + height);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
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
			// 80x40 at (0,0) gives (20,10), 40x20, which leaves a quarter of each dimension clear
			// on every side.
			return new RectangleF(x, y, bounds.Width / 2f, bounds.Height / 2f);
		}
	}
}
