/*
 * Builds a band with elliptical ends. FlipMode 1 and 2 give a bulging left end and a hollowed
 * right end, 3 and 4 give the reverse, and other values give an empty path. Text takes the middle
 * two thirds of the width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ScrollShape2 : ShapeRenderer
	{
		internal ScrollShape2(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath path = new GraphicsPath();
			switch (Shape.FlipMode)
			{
				case 1:
				case 2:
					path.AddArc(x, y, 0.3f * width, height, 90f, 180f);
					path.AddLine(x + 0.15f * width, y, x + 0.85f * width, y);
					// Sweeping -180 from 270 traces the left half of an ellipse centred on the
					// right edge, so this end curves inward.
					path.AddArc(x + 0.85f * width, y, 0.3f * width, height, 270f, -180f);
					path.AddLine(x + 0.85f * width, y + height, x + 0.15f * width, y + height);
					break;
				case 3:
				case 4:
					path.AddLine(x, y, x + 0.15f * width, y);
					path.AddArc(x + bounds.Width * 0.7f, y, 0.3f * width, height, 270f, 180f);
					path.AddLine(x + 0.85f * width, y + height, x, y + height);
					// This ellipse is centred on the left edge, and the negative sweep traces its
					// right half, which curves the left end inward.
					path.AddArc(x - 0.15f * width, y, 0.3f * width, height, 90f, -180f);
					break;
			}
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			// Example: a width of 90 gives x + 15 and a width of 60.
			float x = bounds.X + bounds.Width / 6;
			float y = bounds.Y;
			RectangleF rect = new RectangleF(x, y, bounds.Width*2/3,  bounds.Height);
			return rect;
		}
	}
}
