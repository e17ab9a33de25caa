/*
 * Builds a diamond from the midpoints of the bounds' edges, with a horizontal diagonal through it,
 * and puts text in the central half of the bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class DiamondShape2 : ShapeRenderer
	{
		internal DiamondShape2(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] pts = new PointF[4];
			pts[0] = new PointF(x + width / 2, y);
			pts[1] = new PointF(x + width, y + height / 2);
			pts[2] = new PointF(x + width / 2, y + height);
			pts[3] = new PointF(x, y + height / 2);
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(pts);
			// AddPolygon closes its figure, so this line starts a separate open figure that gives
			// a stroke but no fill area.
			path.AddLine(x, y + height / 2, x + width, y + height / 2);
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			// Example: bounds (0, 0, 100, 80) give (25, 20, 50, 40), whose corners touch the
			// diamond's edges.
			float x = bounds.X + bounds.Width / 4;
			float y = bounds.Y + bounds.Height / 4;
			RectangleF rect = new RectangleF(x, y, bounds.Width / 2, bounds.Height / 2);
			return rect;
		}
	}
}
