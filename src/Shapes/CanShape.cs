/*
 * Draws a body with a full ellipse at its right end, both ends a third of the width wide, and
 * limits the text to the body. Draw takes all geometry from Left, Top and the size in info. It
 * builds the fill brush over a plain rectangle path covering the whole bounds. Filling comes
 * before outlining and text, all inside a saved graphics state that is restored at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class CanShape : ShapeBase
	{
		internal CanShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override void Draw()
		{
			float left = this.Left;
			float top = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			RectangleF bounds = new RectangleF(left, top, width, height);
			GraphicsState state = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(bounds);
			Brush fill = GeometryHelper.CreateFillBrush(this.info.Fill, graphicsPath);
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			if (!this.info.Fill.IsNoFill())
			{
				// The end ellipse spans the right third: at width 90 it starts at x 60 and is 30
				// wide, so its centre at 75 is five sixths of the width, where the top and bottom
				// lines end.
				this.graphics.FillEllipse(fill, left + 2f * width / 3f, top, width / 3f, height);
				GraphicsPath bodyPath = new GraphicsPath();
				bodyPath.AddArc(left + 2f * width / 3f, top, width / 3f, height, 90f, 180f);
				bodyPath.AddLine(left + 5f * width / 6f, top + height, left + width / 6f, top + height);
				bodyPath.AddArc(left, top, width / 3f, height, 90f, 180f);
				bodyPath.AddLine(left + width / 6f, top, left + 5f * width / 6f, top);
				bodyPath.CloseFigure();
				this.graphics.FillPath(fill, bodyPath);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawEllipse(pen, left + 2f * width / 3f, top, width / 3f, height);
				// Stroke order is the full right ellipse, the left half of that ellipse, the
				// bottom line, the left half of the left end and the top line; the right half of
				// the left end is not stroked.
				this.graphics.DrawArc(pen, left + 2f * width / 3f, top, width / 3f, height, 90f, 180f);
				this.graphics.DrawLine(pen, left + 5f * width / 6f, top + height, left + width / 6f, top + height);
				this.graphics.DrawArc(pen, left, top, width / 3f, height, 90f, 180f);
				this.graphics.DrawLine(pen, left + width / 6f, top, left + 5f * width / 6f, top);
			}
			base.DrawText();
			this.graphics.Restore(state);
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
			// The box starts at a sixth of the width and is half the width wide, so it ends at two
			// thirds, where the right ellipse begins: width 90 at x 0 gives x 15, 45 wide.
			return new RectangleF(x, y, bounds.Width / 2f, bounds.Height);
		}
	}
}
