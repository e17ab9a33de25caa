/*
 * Builds the outline of an eight-pointed star that fills a given rectangle, for the base shape
 * renderer to use. CreatePath first sizes an inner ring of notch vertices from the shape's first
 * adjust value, or from a default ratio when there is none. It then walks eight 45-degree sectors,
 * adding a segment from an outer tip to the notch between tips and on to the next tip.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class EightPointStar : ShapeRenderer
    {
        // Methods
        internal EightPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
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
                // Both branches scale by the height: when width exceeds height Min picks the
                // height, otherwise Max does. The adjust value is divided by 100000, so 50000
                // gives half the height.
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
            // Height is not rescaled here, so innerHeight works out to twice the adjustment, and
            // innerWidth keeps the bounds' aspect ratio. For a 200 by 100 rectangle with the
            // default ratio, adjustment is 38.542, innerHeight 77.084 and innerWidth 154.168.
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // The int casts truncate every coordinate to a whole number, and y subtracts the sine
            // so angles run counter-clockwise on screen. The last sector ends at 360 degrees, the
            // direction of the first tip.
            for (int i = 0; i < 8; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians((i * 45))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians((i * 45))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(((i + 1) * 45))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians(((i + 1) * 45))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(22.5 + (i * 45))) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians(22.5 + (i * 45))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }
    }
}
