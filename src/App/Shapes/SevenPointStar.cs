/*
 * Builds a seven-pointed star outline inside a rectangle for the base shape renderer. CreatePath
 * derives the notch depth from the first adjust value or a default ratio. It stretches the drawing
 * height and width so the odd-numbered ring of tips fills the box, and shifts x to keep the star
 * centred. It then adds two segments per sector, from tip to notch to the next tip.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class SevenPointStar : ShapeRenderer
    {
        // Methods
        internal SevenPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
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
                // In both branches the base is the height: Min picks it when the shape is wide,
                // and Max picks it otherwise. With no adjust values the ratio is 35591/100000.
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
                adjustment = (((adjustment * 35591f) / 100000f));
            }
            else
            {
                adjustment = Math.Max(width, height);
                adjustment = (((adjustment * 35591f) / 100000f));
            }
            // The top tip sits at y, so height is stretched to 2H/(1+sin 64.29°), about 1.052H.
            // That brings the lowest tips near y+H. Width is divided by cos 12.86°, about 1.026W.
            height = (float)(((float)((2f * height))) / (1.0 + Math.Sin(AngleMath.ToRadians(64.28571428571429))));
            width = (float)((float)(width / Math.Cos(AngleMath.ToRadians(12.857142857142858))));
            // innerMargin uses the original bounds height while innerHeight uses the stretched
            // height, so the notch ring is twice the adjustment plus the stretch.
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            // This shift keeps the centre at the original x+W/2. For W=100 the stretched width is
            // about 102.6 and the shift about 1.29, and x−1.29+51.29 = x+50.
            x = (float)(x - ((width * (1.0 - Math.Cos(AngleMath.ToRadians(12.857142857142858)))) / 2.0));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // The expression i*360/7 uses integer division, so tips fall at −12, 39, 90, 142, 193,
            // 245, 296 and 348 degrees, with 90 at the top. Notches fall at 12, 63, 114, 166, 217,
            // 269 and 320.
            for (int i = 0; i < 7; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(-12 + ((i * 360) / 7))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians(-12 + ((i * 360) / 7))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(-12 + (((i + 1) * 360) / 7))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians(-12 + (((i + 1) * 360) / 7))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(12 + ((i * 360) / 7))) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) - ((Math.Sin(AngleMath.ToRadians(12 + ((i * 360) / 7))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }
    }
}
