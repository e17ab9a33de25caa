/*
 * Supplies a fixed 28-vertex polygon scaled into the bounds, and draws the shape's text in a
 * smaller box inside it. CreatePath maps each vertex's fractional position onto the bounds.
 * DrawText replaces the base text drawing. It builds its box from the text bounds, line weight,
 * font scale and margins, then passes the box to the shared text drawer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
	internal class TwentyEightPointPolygonShape : ShapeRenderer
	{
		internal TwentyEightPointPolygonShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			// The fractions reach both 0 and 1 on each axis, so the polygon touches all four
			// sides. In a 200×100 box at (10, 20), the first vertex is (21.14, 58.32).
			PointF[] points = new PointF[]
			{
				new PointF(x + 0.0557f * width, y + 0.3832f * height),
				new PointF(x + 0.2516f * width, y + 0.3641f * height),
				new PointF(x + 0.2103f * width, y + 0.1712f * height),
				new PointF(x + 0.3979f * width, y + 0.2962f * height),
				new PointF(x + 0.4516f * width, y + 0.0898f * height),
				new PointF(x + 0.532f * width, y + 0.2038f * height),
				new PointF(x + 0.6866f * width, y + 0f * height),
				new PointF(x + 0.6742f * width, y + 0.269f * height),
				new PointF(x + 0.8351f * width, y + 0.1495f * height),
				new PointF(x + 0.7588f * width, y + 0.3044f * height),
				new PointF(x + 1f * width, y + 0.3098f * height),
				new PointF(x + 0.7876f * width, y + 0.4375f * height),
				new PointF(x + 0.8474f * width, y + 0.5245f * height),
				new PointF(x + 0.7588f * width, y + 0.5734f * height),
				new PointF(x + 0.8742f * width, y + 0.7228f * height),
				new PointF(x + 0.6784f * width, y + 0.6658f * height),
				new PointF(x + 0.6928f * width, y + 0.8043f * height),
				new PointF(x + 0.5649f * width, y + 0.7391f * height),
				new PointF(x + 0.5402f * width, y + 0.875f * height),
				new PointF(x + 0.4598f * width, y + 0.8043f * height),
				new PointF(x + 0.4062f * width, y + 0.913f * height),
				new PointF(x + 0.3505f * width, y + 0.8397f * height),
				new PointF(x + 0.2287f * width, y + 1f * height),
				new PointF(x + 0.2247f * width, y + 0.8451f * height),
				new PointF(x + 0.0619f * width, y + 0.8261f * height),
				new PointF(x + 0.1567f * width, y + 0.712f * height),
				new PointF(x + 0f * width, y + 0.5978f * height),
				new PointF(x + 0.1835f * width, y + 0.538f * height)
			};
			GraphicsPath graphicsPath = new GraphicsPath();
			// AddPolygon closes the figure back to the first vertex.
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
		internal override void DrawText()
		{
			// The box covers 28% to 65% of the text bounds' width and 36% to 76% of their height.
			RectangleF textRect = new RectangleF(Shape.GetTextBounds().X + Shape.GetTextBounds().Width * 0.28f, Shape.GetTextBounds().Y + Shape.GetTextBounds().Height * 0.36f, Shape.GetTextBounds().Width * 0.37f, Shape.GetTextBounds().Height * 0.4f);
			if (!Shape.Line.IsHidden())
			{
				// A visible line shrinks each side by half its weight, so a weight of 2 takes 1
				// off every edge.
				textRect.Inflate(-(Shape.Line.Weight / 2f), -(Shape.Line.Weight / 2f));
			}
			float scale = ShapeRenderer3.GetFontScaleFactor(Shape.Font);
			// Left and justified text moves right by the font scale factor and keeps its width.
			// Centred and right-aligned text loses that much width instead.
			if (Shape.TextHorizontalAlignment == TextAlignment.Left || Shape.TextHorizontalAlignment == TextAlignment.Justify)
			{
				textRect.X += scale;
			}
			else if (Shape.TextHorizontalAlignment == TextAlignment.Center || Shape.TextHorizontalAlignment == TextAlignment.Right)
			{
				textRect.Width -= scale;
			}
			// The margins move the box without shrinking it.
			textRect.X += (float)Shape.TextFrame.LeftMargin;
			textRect.Y += (float)Shape.TextFrame.TopMargin;
			// Text that is exactly one newline is not drawn.
			if (Shape.Text.Equals("\n"))
			{
				return;
			}
			ShapeRenderer3.DrawShapeText(Context, Shape, textRect, Shape.Text, Shape.GetTextOrientation(), Shape.Font, Shape.FontColor, Shape.TextHorizontalAlignment, Shape.TextVerticalAlignment, Shape.TextDirection);
		}
	}
}
