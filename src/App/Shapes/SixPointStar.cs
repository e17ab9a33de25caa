/*
 * Builds a six-pointed star outline inside a rectangle for the base shape renderer. CreatePath
 * sets the notch depth from the first adjust value or a default ratio. It widens the drawing width
 * so the slanted tips reach the box's sides and shifts x to keep the centre. It then joins tip,
 * notch and next tip for each of six 60-degree sectors.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class SixPointStar : ShapeRenderer
    {
        // Methods
        internal SixPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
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
                // Either branch ends up using the height: Min chooses it for wide shapes and Max
                // chooses it for the rest. The default ratio is 28868/100000.
                if (width > height)
                {
                    adjustment = Math.Min(width, height);
                    adjustment = (adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f;
                }
                else
                {
                    adjustment = Math.Max(width, height);
                    adjustment = (adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0])) / 100000f;
                }
            }
            else if (width > height)
            {
                adjustment = Math.Min(width, height);
                adjustment = (((adjustment * 28868f) / 100000f));
            }
            else
            {
                adjustment = Math.Max(width, height);
                adjustment = (((adjustment * 28868f) / 100000f));
            }
            // Width is divided by cos 30°, so the tips at ±30 degrees land on the original left
            // and right edges. For W=100 the width becomes 115.47 and x moves left by 7.735. The
            // −30° tip then sits at x−7.735+57.735+50 = x+100.
            width = (float)((float)(width / Math.Cos(AngleMath.ToRadians(30.0))));
            // Height is unchanged, so innerHeight equals twice the adjustment. The default gives a
            // notch ring 0.57736 of the height tall.
            float innerMargin = (float)((float)((height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            x = (float)(x - ((width * (1.0 - Math.Cos(AngleMath.ToRadians(30.0)))) / 2.0));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // Tips sit at −30, 30, 90, 150, 210 and 270 degrees, so the 90 and 270 tips touch y
            // and y+H. Notches fall on multiples of 60, starting at the right-hand middle.
            // Negating the sine flips y for screen coordinates, and the int casts truncate.
            for (int i = 0; i < 6; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(-30 + (i * 60))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(-30 + (i * 60))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(-30 + ((i + 1) * 60))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(-30 + ((i + 1) * 60))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians((i * 60))) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians((i * 60))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }
    }
}
