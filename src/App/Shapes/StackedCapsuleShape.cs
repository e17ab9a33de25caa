/*
 * Draws a horizontal bar with a circle above it and a circle below it, all centred horizontally,
 * and the stack of circle, gap, bar, gap and circle is centred vertically. Bar height, gap and
 * radius come from the adjust values or from defaults, and each is scaled by the shorter side. The
 * bar's rectangle path supplies the brush for all three pieces, and text is drawn with the
 * inherited bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class StackedCapsuleShape : ShapeRenderer
	{
		internal StackedCapsuleShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override void Draw()
		{
			GraphicsState state = Context.Save();
			Context.SmoothingMode = SmoothingMode.AntiAlias;
			float barHeight = 0;
			float gap = 0;
			float radius = 0;
			// A factor of 1 applied to a gap read from the adjust values, which leaves it
			// unchanged.
			float gainedNumber = 1;
			if (Shape.adjustValues != null)
			{
				// Adjust values are read as parts of 100000 of the smaller side; values missing
				// from a shorter list keep their defaults.
				if (Shape.adjustValues.Values.Count > 0)
				{
					barHeight = Math.Min(Shape.Width, Shape.Height) * System.Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000;
					gap = Shape.adjustValues.Values.Count > 1 ? Math.Min(Shape.Width, Shape.Height) * System.Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000 * gainedNumber : Math.Min(Shape.Width, Shape.Height) * 2930 / 100000;
					radius = Shape.adjustValues.Values.Count > 2 ? Math.Min(Shape.Width, Shape.Height) * System.Convert.ToSingle(Shape.adjustValues.Values[2]) / 100000 : Math.Min(Shape.Width, Shape.Height) * 11760 / 100000;

				}
				else
				{
					// For a shorter side of 100 the defaults give a bar of 23.52, a gap of 2.93
					// and a radius of 11.76.
					barHeight = Math.Min(Shape.Width, Shape.Height) * 23520 / 100000;
					gap = Math.Min(Shape.Width, Shape.Height) * 2930 / 100000;
					radius = Math.Min(Shape.Width, Shape.Height) * 11760 / 100000;

				}
			}
			else
			{
				barHeight = Math.Min(Shape.Width, Shape.Height) * 23520 / 100000;
				gap = Math.Min(Shape.Width, Shape.Height) * 2930 / 100000;
				radius = Math.Min(Shape.Width, Shape.Height) * 11760 / 100000;
			}
			// With the defaults the diameter equals the bar height, 23.52 for a shorter side of
			// 100.
			float diameter = 2 * radius;
			float bar = barHeight;
			float spacing = gap;
			float offset = radius;
			// The bar spans 13.5% to 86.5% of the width and is centred vertically.
			RectangleF rect = new RectangleF(OriginX + 0.135f * Shape.GetBounds().Width, OriginY + (Shape.GetBounds().Height - bar) / 2, 0.73f * Shape.GetBounds().Width, bar);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(rect);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, path);	
			Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);
			// Unlike the other shapes, fill and outline are drawn whether or not Fill or Line
			// report IsNoFill or IsHidden.
			Context.FillRect(brush, rect);
			Context.DrawRectangle(pen, OriginX + 0.135f * Shape.GetBounds().Width, OriginY + (Shape.GetBounds().Height - bar) / 2, 0.73f * Shape.GetBounds().Width, bar);
			// The top circle starts half of the leftover height below the top. With the defaults
			// and a height of 100 the stack is 76.42 tall, so the top circle starts at 11.79, the
			// bar at 38.24 and the bottom circle at 64.69, with each gap 2.93.
			Context.FillEllipse(brush, OriginX + Shape.GetBounds().Width / 2  - offset, OriginY + (Shape.GetBounds().Height - (bar + diameter * 2 + spacing * 2)) / 2, diameter, diameter);
			Context.DrawEllipse(pen, OriginX + Shape.GetBounds().Width / 2 - offset, OriginY + (Shape.GetBounds().Height - (bar + diameter * 2 + spacing * 2)) / 2, diameter, diameter);
			// The bottom circle ends the same distance above the bottom edge, mirroring the top
			// circle.
			Context.FillEllipse(brush, OriginX + Shape.GetBounds().Width / 2 - offset, OriginY + Shape.GetBounds().Height - diameter - (Shape.GetBounds().Height - (bar + diameter * 2 + spacing * 2)) / 2, diameter, diameter);
			Context.DrawEllipse(pen, OriginX + Shape.GetBounds().Width / 2 - offset, OriginY + Shape.GetBounds().Height - diameter - (Shape.GetBounds().Height - (bar + diameter * 2 + spacing * 2)) / 2, diameter, diameter);
			this.DrawText();

			Context.Restore(state);
		}
	}
}
