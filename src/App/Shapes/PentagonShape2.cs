/*
 * Outlines a five-sided polygon inside the given bounds and puts the shape's text in the lower 80%
 * of that box. CreatePath picks the cut corner from FlipMode, and DrawTextInBounds narrows the
 * rectangle before passing it to the base renderer.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Shapes;
using App.DrawingSurfaces;

namespace App.Shapes
{
	/// <summary>
	/// A box with one corner cut off. FlipMode selects which corner is cut, using 20% of the width
	/// and of the height.
	/// </summary>
	internal class PentagonShape2 : ShapeRenderer
	{
		internal PentagonShape2(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] points = new PointF[5];
			// 1 cuts the top-left corner, 2 the bottom-left, 3 the bottom-right and 4 the
			// top-right. Any other value leaves all five points at (0,0), so the polygon collapses
			// to one point at the origin instead of filling the bounds.
			switch (Shape.FlipMode)
			{
			case 1:
				points[0] = new PointF(x + 0.2f * width, y);
				points[1] = new PointF(x + width, y);
				points[2] = new PointF(x + width, y + height);
				points[3] = new PointF(x, y + height);
				points[4] = new PointF(x, y + 0.2f * height);
				break;
			case 2:
				points[0] = new PointF(x, y);
				points[1] = new PointF(x + width, y);
				points[2] = new PointF(x + width, y + height);
				points[3] = new PointF(x + 0.2f * width, y + height);
				points[4] = new PointF(x, y + 0.8f * height);
				break;
			case 3:
				points[0] = new PointF(x, y);
				points[1] = new PointF(x + width, y);
				points[2] = new PointF(x + width, y + 0.8f * height);
				points[3] = new PointF(x + 0.8f * width, y + height);
				points[4] = new PointF(x, y + height);
				break;
			case 4:
				points[0] = new PointF(x, y);
				points[1] = new PointF(x + 0.8f * width, y);
				points[2] = new PointF(x + width, y + 0.2f * height);
				points[3] = new PointF(x + width, y + height);
				points[4] = new PointF(x, y + height);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}

		/// <summary>
		/// Drops the top fifth of the height whichever corner is cut, and keeps the full width: a
		/// 100x50 box at (0,0) gives (0,10,100,40).
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y + bounds.Height * 0.2f;
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
		}
	}
}
