/*
 * Builds an open elliptical arc from the shape's adjust values, which hold angles in 60000ths of a
 * degree. The arc sits at the renderer origin and takes its size from the given rectangle.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

namespace App.Shapes
{
	internal class Arc2 : ShapeRenderer
	{
		internal Arc2(App.DrawingSurfaces.IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF rect)
		{
			// The arc is placed at OriginX/OriginY, and only the rectangle's size is used, so
			// rect.X and rect.Y have no effect.
			float left = this.OriginX;
			float top = this.OriginY;
			float width = rect.Width;
			float height = rect.Height;
			GraphicsPath graphicsPath = new GraphicsPath();
			float startAngle = 0f;
			float endAngle = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Adjust values are scaled down by 60000 to degrees, so 16200000 becomes 270.
					startAngle = Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 60000f;
					// The second value is read only when the list holds one; otherwise the default
					// end angle is kept.
					endAngle = this.Shape.adjustValues.Values.Count > 1 ? Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 60000f : 270f;
				}
				else
				{
					startAngle = 38f;
					endAngle = 270f;
				}
			}
			else
			{
				startAngle = 38f;
				endAngle = 270f;
			}
			// The sweep is end minus start, plus 360 when the end lies before the start, so it is
			// never negative. For example, start 270 and end 0 give 0 - 270 + 360 = 90 degrees,
			// and the defaults give 270 - 38 = 232.
			graphicsPath.AddArc(left, top, width, height, startAngle, endAngle - startAngle + (endAngle < startAngle ? 360f : 0f));
			return graphicsPath;
		}
	}
}
