/*
 * Draws a notched hexagon that points to one side and places its text. CreatePath turns one
 * adjustment value into the depth of both the point and the notch, then chooses a right- or
 * left-pointing layout by FlipMode. DrawText insets the text box from the border and shifts or
 * narrows it by alignment before passing it to ShapeRenderer3.DrawShapeText.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class HexagonShape2 : ShapeRenderer
	{
		internal HexagonShape2(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float adjust = 0f;
			float minSide = Math.Min(width, height);
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// As in the other shapes, 50000 is half the shorter side, which is also the
					// default when the list is null or empty.
					adjust = minSide * (Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f);
				}
				else
				{
					adjust = minSide * 0.5f;
				}
			}
			else
			{
				adjust = minSide * 0.5f;
			}
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[6];
			switch (this.Shape.FlipMode)
			{
				// Points right with the notch on the left; a 200×100 box with the default adjust
				// of 50 gives (0,0), (150,0), (200,50), (150,100), (0,100), (50,50).
				case 1:
				case 2:
					points[0] = new PointF(x, y);
					points[1] = new PointF(x + width - adjust, y);
					points[2] = new PointF(x + width, y + height / 2f);
					points[3] = new PointF(x + width - adjust, y + height);
					points[4] = new PointF(x, y + height);
					points[5] = new PointF(x + adjust, y + height / 2f);
					path.AddPolygon(points);
					break;
				case 3:
				case 4:
					points[0] = new PointF(x + width, y);
					points[1] = new PointF(x + adjust, y);
					points[2] = new PointF(x, y + height / 2f);
					points[3] = new PointF(x + adjust, y + height);
					points[4] = new PointF(x + width, y + height);
					points[5] = new PointF(x + width - adjust, y + height / 2f);
					// The mirrored layout is six joined segments ending back at points[0], without
					// a CloseFigure call.
					path.AddLine(points[0], points[1]);
					path.AddLine(points[1], points[2]);
					path.AddLine(points[2], points[3]);
					path.AddLine(points[3], points[4]);
					path.AddLine(points[4], points[5]);
					path.AddLine(points[5], points[0]);
					break;
			}
			return path;
		}

		internal override void DrawText()
		{
			RectangleF textBounds = this.Shape.GetBounds();
			if (!this.Shape.Line.IsHidden())
			{
				// Half the line weight is the part of the stroke that falls inside the edge, so
				// the inset keeps text off a visible border.
				textBounds.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
			}
			// Read again so thirdWidth uses the full width, not the inset one; a 90-wide shape
			// gives 30.
			RectangleF shapeBounds = this.Shape.GetBounds();
			float thirdWidth = shapeBounds.Width / 3f;
			float scaleFactor = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			// const_7 and const_9 move the box right by thirdWidth plus the font factor without
			// changing its width; const_2 and const_8 pull in its right edge by that amount.
			if (this.Shape.TextHorizontalAlignment == TextAlignment.const_7 || this.Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				textBounds.X += scaleFactor + thirdWidth;
			}
			else if (this.Shape.TextHorizontalAlignment == TextAlignment.const_2 || this.Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				textBounds.Width -= scaleFactor + thirdWidth;
			}
			// A text that is only a newline draws nothing.
			if (this.Shape.Text.Equals("\n"))
			{
				return;
			}
			ShapeRenderer3.DrawShapeText(this.Context, this.Shape, textBounds, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
		}
	}
}
