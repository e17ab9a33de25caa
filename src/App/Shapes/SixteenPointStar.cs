/*
 * Builds a sixteen-pointed star outline that fills a rectangle, for the base shape renderer.
 * CreatePath takes the notch depth from the first adjust value or a default ratio, keeps the
 * rectangle's own width and height, and walks sixteen 22.5-degree sectors. Each sector adds a line
 * from a tip to the notch halfway to the next tip, then on to that tip.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class SixteenPointStar : ShapeRenderer
    {
        // Methods
        internal SixteenPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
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
                // Height is the base in both branches, since Min picks it when width is larger and
                // Max picks it otherwise. The default ratio is 38542/100000.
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
            // Height is not rescaled, so innerHeight is twice the adjustment. For H=100 with the
            // default, the notch ring is 77.084 tall and its width keeps the bounds' proportions.
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // 0x10 is 16. Tips start at 0 degrees, the right-hand middle, and notches sit 11.25
            // degrees past each tip. The x term builds that angle in float and the y term in
            // double, which gives the same value here.
            for (int i = 0; i < 0x10; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians((i * 22.5))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians((i * 22.5))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(((i + 1) * 22.5))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(((i + 1) * 22.5))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(11.25 + ((float)i) * 22.5f)) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(11.25 + (i * 22.5))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }
    }
}
