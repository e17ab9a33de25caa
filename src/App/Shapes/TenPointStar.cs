/*
 * Builds a ten-pointed star outline and keeps a rectangle for its text. CreatePath sizes the
 * notches from the first adjust value or a default ratio. It widens the drawing so the side tips
 * reach the box edges, then adds tip–notch–tip segments for ten 36-degree sectors. While doing so
 * it records three notches and stores the rectangle they span in textBounds. DrawText draws into
 * that stored rectangle, so CreatePath must run first; before that the rectangle is empty.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class TenPointStar : ShapeRenderer
    {
        /// <summary>
        /// Written at the end of every CreatePath call and read by DrawText. It stays
        /// RectangleF.Empty until the first path is built.
        /// </summary>
        private RectangleF textBounds = RectangleF.Empty;

        internal TenPointStar(IGraphicsContext context, float left, float top, ShapeElement shape) :
            base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            float x = bounds.X;
            float y = bounds.Y;
            float width = bounds.Width;
            float height = bounds.Height;
            float adjustment = 0f;
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0))
            {
                // Both branches come to the height, chosen by Min when wide and by Max otherwise.
                // The default ratio is 42533/100000.
                if (width > height)
                {
                    adjustment = Math.Min(width, height);
                    adjustment = (((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0]))) / 100000f);
                }
                else
                {
                    adjustment = Math.Max(width, height);
                    adjustment = (((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0]))) / 100000f);
                }
            }
            else
            {
                if (width > height)
                {
                    adjustment = Math.Min(width, height);
                    adjustment = (((adjustment * 42533f) / 100000f));
                }
                else
                {
                    adjustment = Math.Max(width, height);
                    adjustment = (((adjustment * 42533f) / 100000f));
                }
            }
            // Dividing by cos 18° puts the 18° and 162° tips on the original left and right edges.
            // The x shift below keeps the centre at x+W/2.
            width = (float)((float)((width / Math.Cos(AngleMath.ToRadians(18.0)))));
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            x = (float)((float)((x - ((width * ((1.0 - Math.Cos(AngleMath.ToRadians(18.0))))) / 2.0))));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            PointF[] textCorners = new System.Drawing.PointF[3];
            // Tips sit at 18+36i degrees, one of them at 90 (the top). Notches sit at 36+36i,
            // midway between tips.
            for (int i = 0; i < 10; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(18 + (i * 36))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(18 + (i * 36))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(18 + ((i + 1) * 36))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(18 + ((i + 1) * 36))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(36 + (i * 36))) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(36 + (i * 36))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
                // These three captures are the notches at 36° (upper right), 144° (upper left) and
                // 216° (lower left).
                if (i == 0)
                {
                    textCorners[0] = new PointF(points[1].X, points[1].Y);
                    continue;
                }
                if (i == 3)
                {
                    textCorners[1] = new PointF(points[1].X, points[1].Y);
                    continue;
                }
                if (i == 5)
                {
                    textCorners[2] = new PointF(points[1].X, points[1].Y);
                }
            }
            // The upper-left notch gives the corner, the upper-right notch the width and the
            // lower-left notch the height. For a 100 by 100 box at the origin with the default
            // ratio, this comes to about X 13, Y 25, width 73, height 50.
            this.textBounds.X = textCorners[1].X;
            this.textBounds.Y = textCorners[1].Y;
            this.textBounds.Width = (float)((float)((textCorners[0].X - textCorners[1].X)));
            this.textBounds.Height = (float)((float)((textCorners[2].Y - textCorners[1].Y)));
            return path;
        }

        internal override void DrawText()
        {
            // Uses the rectangle from the most recent CreatePath call, whatever bounds that call
            // received.
            this.DrawTextInBounds(this.textBounds);
        }
    }
}
