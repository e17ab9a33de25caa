/*
 * Builds a house-shaped pentagon whose point is at the top or the bottom depending on FlipMode.
 * The text rectangle covers the straight-sided part and leaves out the point.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class PentagonShape3 : ShapeRenderer
	{
		internal PentagonShape3(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// Values 2 and 3 of FlipMode put the point at the top, 1 and 4 at the bottom; any other
		/// value leaves all five points at the origin.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] pts = new PointF[5];
			switch (Shape.FlipMode)
			{
				case 2:
				case 3:
					// The shoulders sit at 20% of the height, so for a height of 50 they are at y
					// + 10.
					pts[0] = new PointF(x, y + 0.2f * bounds.Height);
					pts[1] = new PointF(x + 0.5f * width, y);
					pts[2] = new PointF(x + width, y + 0.2f * height);
					pts[3] = new PointF(x + width, y + height);
					pts[4] = new PointF(x, y + height);
					break;
				case 1:
				case 4:
					// The bottom corners sit at 80% of the height and the point is at the bottom
					// centre.
					pts[0] = new PointF(x, y);
					pts[1] = new PointF(x + width, y);
					pts[2] = new PointF(x + width, y + 0.8f * height);
					pts[3] = new PointF(x + 0.5f * width, y + height);
					pts[4] = new PointF(x, y + 0.8f * height);
					break;
			}
			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(pts);
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		/// <summary>
		/// The text rectangle is always 80% of the height. It starts 20% down for the pointed-top
		/// cases and at the top for every other value. Example: height 50 with FlipMode 2 gives y +
		/// 10 and height 40.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			switch (Shape.FlipMode)
			{
				case 2:
				case 3:
					y = bounds.Y + bounds.Height * 0.2f;
					break;
				case 1:
					break;
				case 4:
					break;
			}
			RectangleF rect = new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
			return rect;
		}
	}
}
