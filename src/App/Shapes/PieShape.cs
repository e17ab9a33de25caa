/*
 * Builds a pie slice filling the bounds at OriginX and OriginY, with start and end angles read
 * from the first two adjust values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    internal class PieShape : ShapeRenderer
    {
        internal PieShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            var x = OriginX;
            var y = OriginY;
            var width = bounds.Width;
            var height = bounds.Height;
            var graphicsPath = new GraphicsPath();
            float startAngle;
            float endAngle;
            if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 1)
            {
                // Angles are stored in 60000ths of a degree, so 5400000 becomes 90.
                startAngle = Convert.ToSingle(Shape.adjustValues.Values[0])/60000f;
                endAngle = Convert.ToSingle(Shape.adjustValues.Values[1])/60000f;
            }
            else
            {
                // With fewer than two adjust values the slice runs from 0 to 270 degrees.
                startAngle = 0f;
                endAngle = 270f;
            }
            // The sweep always goes forward from start to end: start 270 and end 90 give 360 + 90
            // - 270 = 180. Equal angles take the else branch and sweep a full 360 degrees.
            if (endAngle > startAngle)
            {
                graphicsPath.AddPie(x, y, width, height, startAngle, endAngle - startAngle);
            }
            else
            {
                graphicsPath.AddPie(x, y, width, height, startAngle, 360f + endAngle - startAngle);
            }
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
