/*
 * Builds a twenty-four-pointed star outline that fills a rectangle, for the base shape renderer.
 * CreatePath takes the notch depth from the first adjust value or a default ratio, keeps the
 * rectangle's proportions, and loops over twenty-four 15-degree sectors. Each sector adds one line
 * from a tip to the notch midway and another from there to the next tip.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class TwentyFourPointStar : ShapeRenderer
    {
        // Methods
        internal TwentyFourPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
        {
            float x = bounds.X;
            float y = bounds.Y;
            float width = bounds.Width;
            float height = bounds.Height;
            float adjustment = 0f;
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0))
            {
                // Both branches reduce to the height: Min returns it when the shape is wider and
                // Max returns it otherwise. The default ratio is 38542/100000.
                if (width > height)
                {
                    adjustment = Math.Min(width, height);
                    adjustment = ((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f);
                }
                else
                {
                    adjustment = Math.Max(width, height);
                    adjustment = ((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f);
                }
            }
            else if (width > height)
            {
                adjustment = Math.Min(width, height);
                adjustment = (((adjustment * 38542f) / 100000f));
            }
            else
            {
                adjustment = Math.Max(width, height);
                adjustment = (((adjustment * 38542f) / 100000f));
            }
            // Since height is not rescaled, innerHeight is twice the adjustment, and innerWidth
            // scales it by width over height. A 100 by 100 box with the default gives 77.084 both
            // ways.
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // 0x18 is 24. Tips start at 0 degrees and notches sit 7.5 degrees past each tip. The
            // int casts drop the fractional part of every coordinate.
            for (int i = 0; i < 0x18; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians((i * 15))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians((i * 15))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(((i + 1) * 15))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(((i + 1) * 15))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(7.5 + ((float)i) * 15f)) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(7.5 + (i * 15))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }
    }
}
