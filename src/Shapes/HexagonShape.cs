/*
 * Builds an outline with a pointed end, made of two straight edges meeting at mid-height, and a
 * rounded end that is half of an ellipse a third of the width wide. FlipMode 1 and 2 round the
 * right end and point the left, 3 and 4 do the reverse, and other values leave the figure empty.
 * The text box spans only the straight middle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class HexagonShape : ShapeBase
	{
		internal HexagonShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath graphicsPath = new GraphicsPath();
			switch (this.info.FlipMode)
			{
			case 1:
			case 2:
				// For width 90 this ellipse spans x 60 to 90, so its right half starts and ends at
				// x 75, where the top and bottom edges join it.
				graphicsPath.AddArc(x + 2f * width / 3f, y, width / 3f, height, 270f, 180f);
				graphicsPath.AddLine(x + 5f * width / 6f, y + height, x + width / 6f, y + height);
				graphicsPath.AddLine(x + width / 6f, y + height, x, y + height / 2f);
				graphicsPath.AddLine(x, y + height / 2f, x + width / 6f, y);
				graphicsPath.AddLine(x + width / 6f, y, x + 5f * width / 6f, y);
				break;
			case 3:
			case 4:
				graphicsPath.AddArc(x, y, width / 3f, height, 90f, 180f);
				graphicsPath.AddLine(x + width / 6f, y, x + 5f * width / 6f, y);
				graphicsPath.AddLine(x + 5f * width / 6f, y, x + width, y + height / 2f);
				graphicsPath.AddLine(x + width, y + height / 2f, x + 5f * width / 6f, y + height);
				graphicsPath.AddLine(x + 5f * width / 6f, y + height, x + width / 6f, y + height);
				break;
			}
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
			float x = bounds.X + bounds.Width / 6f;
			float y = bounds.Y;
			// Width 90 at x 0 gives a box from x 15, 60 wide, matching the straight top and bottom
			// edges from w/6 to 5w/6.
			return new RectangleF(x, y, 2f * bounds.Width / 3f, bounds.Height);
		}
	}
}
