/*
 * Draws an ellipse that fills the bounds. The ellipse is filled when the shape has a fill, and
 * when the line is shown it is stroked along with two diagonals crossing at the centre. Text is
 * confined to the ellipse's inner rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CrosshairCircleShape : ShapeRenderer
	{
		internal CrosshairCircleShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override void Draw()
		{
			GraphicsState state = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			float x = OriginX;
			float y = OriginY;
			float width = Shape.GetBounds().Width;
			float height = Shape.GetBounds().Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(rect);
			// The brush is built over the bounding rectangle, though only the ellipse is filled.
			Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, path);
			if (!Shape.Fill.IsNoFill())
				Context.FillEllipseInRect(brush, rect);
			if (!Shape.Line.IsHidden())
			{
				Context.DrawEllipse(pen, x, y, width, height);
				// Endpoints use y-up angles, so this diagonal runs from the upper-right point at
				// 45 degrees to the lower-left at 225; for 100 by 100 at the origin that is
				// (85.36, 14.64) to (14.64, 85.36). The next line crosses it from upper-left to
				// lower-right.
				Context.DrawLine(pen, x + width / 2 + (float)(width / 2 * Math.Cos(AngleMath.ToRadians(45))), y + height / 2 -
					(float)(height / 2 * Math.Sin(AngleMath.ToRadians(45))), x + width / 2 + (float)(width / 2 * Math.Cos(AngleMath.ToRadians(225))), y + height / 2 -
					(float)(height / 2 * Math.Sin(AngleMath.ToRadians(225))));
				Context.DrawLine(pen, x + width / 2 + (float)(width / 2 * Math.Cos(AngleMath.ToRadians(135))), y + height / 2 -
					(float)(height / 2 * Math.Sin(AngleMath.ToRadians(135))), x + width / 2 + (float)(width / 2 * Math.Cos(AngleMath.ToRadians(315))), y + height / 2 -
					(float)(height / 2 * Math.Sin(AngleMath.ToRadians(315))));
			}
			this.DrawText();

			Context.Restore(state);
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = ShapeRenderer2.GetEllipseInnerRect(bounds);
			base.DrawTextInBounds(bounds);
		}
	}
}
