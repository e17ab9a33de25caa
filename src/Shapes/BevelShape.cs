/*
 * Draws a rectangle with two inner lines an eighth of the way in from its left and top edges, and
 * narrows the text area to match. Draw takes its position from Left and Top and its size from
 * info.GetBounds, then fills and strokes inside a saved graphics state that is restored after
 * base.DrawText. ApplyBounds gives the base class a text box without the left eighth.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class BevelShape : ShapeBase
	{
		internal BevelShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override void Draw()
		{
			float left = this.Left;
			float top = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			RectangleF rectangleF = new RectangleF(left, top, width, height);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rectangleF);
			Brush fill = GeometryHelper.CreateFillBrush(this.info.Fill, graphicsPath);
			GraphicsState state = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			// The fill and the outline can each be turned off on their own; base.DrawText still
			// runs either way.
			if (!this.info.Fill.IsNoFill())
			{
				this.graphics.FillRect(fill, rectangleF);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawRectangle(pen, left, top, width, height);
				// For an 80x40 shape at the origin this line runs from (10,0) to (10,40), and the
				// next one from (0,5) to (80,5).
				this.graphics.DrawLine(pen, left + width / 8f, top, left + width / 8f, top + height);
				this.graphics.DrawLine(pen, left, top + height / 8f, left + width, top + height / 8f);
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
			float x = bounds.X + bounds.Width / 8f;
			float y = bounds.Y;
			// Keeps the right seven eighths at full height: bounds 80 wide at x 0 give a box from
			// x 10, 70 wide.
			return new RectangleF(x, y, 7f * bounds.Width / 8f, bounds.Height);
		}
	}
}
