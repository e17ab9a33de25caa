/*
 * Builds an outline that is straight on one side and half an ellipse on the other, and narrows the
 * text area inside it. CreatePath reads info.FlipMode: 1 and 2 round the right side, 3 and 4 the
 * left, and any other value leaves the figure empty. GetTextBounds takes its insets from the
 * rectangle RectangleHelper.GetRectangleInEllipse returns for the same bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class BracketShape : ShapeBase
	{
		internal BracketShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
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
				graphicsPath.AddLine(x, y, x + 0.5f * width, y);
				// A 180-degree sweep from 270 traces the right half of the full-bounds ellipse,
				// from top to bottom.
				graphicsPath.AddArc(x, y, width, height, 270f, 180f);
				graphicsPath.AddLine(x + width / 2f, y + height, x, y + height);
				graphicsPath.AddLine(x, y + height, x, y);
				break;
			case 3:
			case 4:
				graphicsPath.AddArc(x, y, width, height, 90f, 180f);
				graphicsPath.AddLine(x + width / 2f, y, x + width, y);
				graphicsPath.AddLine(x + width, y, x + width, y + height);
				graphicsPath.AddLine(x + width, y + height, x + width / 2f, y + height);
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
			RectangleF inscribed = RectangleHelper.GetRectangleInEllipse(bounds);
			float insetX = inscribed.X - bounds.X;
			float insetY = inscribed.Y - bounds.Y;
			float x = bounds.X;
			float y = bounds.Y + insetY;
			// The left edge stays put and only the right side loses the horizontal inset, while
			// the top and bottom each lose the vertical one; FlipMode is not read here.
			return new RectangleF(x, y, bounds.Width - insetX, bounds.Height - 2f * insetY);
		}
	}
}
