/*
 * Draws a rectangle with two vertical dividers, each one eighth of the width in from a side, and
 * places text in the middle panel. The fill is skipped when the shape has no fill, and the outline
 * and dividers are skipped when the line is hidden. The graphics state is saved before drawing and
 * restored after.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class DividedRectangleShape : ShapeRenderer
	{
		internal DividedRectangleShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override void Draw()
		{
			float x = OriginX;
			float y = OriginY;
			float width = Shape.GetBounds().Width;
			float height = Shape.GetBounds().Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsState state = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(rect);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, path);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			if (!Shape.Fill.IsNoFill())
				Context.FillRect(brush, rect);
			if (!Shape.Line.IsHidden())
			{
				Context.DrawRectangle(pen, x, y, width, height);
				// Example: a width of 80 puts the dividers at x + 10 and x + 70.
				Context.DrawLine(pen, x + width / 8, y, x + width / 8, y + height);
				Context.DrawLine(pen, x + 7 * width / 8, y, x + 7 * width / 8, y + height);
			}
			base.DrawText();

			Context.Restore(state);
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			// Matches the dividers: for a width of 80 the text starts at x + 10 and is 60 wide.
			float x = bounds.X + bounds.Width / 8;
			float y = bounds.Y;
			RectangleF rect = new RectangleF(x, y, 3*bounds.Width / 4, bounds.Height);
			return rect;
		}
	}
}
