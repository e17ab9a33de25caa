/*
 * Builds a four-point trapezoid outline. Its slanted sides each move in by inset from the corners
 * of one edge, where inset is the width times the first adjust value over 21600, or 0.2549537 of
 * the width by default. The flip mode picks which edge is the short one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    internal class TrapezoidShape3 : ShapeBase
    {
        internal TrapezoidShape3(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF rect)
        {
            float x = rect.X;
            float y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;
            PointF[] points = new PointF[4];
            float inset = 0f;
            if (info.adjustValues.Values.Count > 0)
            {
                inset = rect.Width * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f);
            }
            else
            {
                inset = rect.Width * 0.2549537f;
            }
            // Modes 2 and 3 shorten the top edge, and modes 1 and 4 the bottom; any other mode
            // leaves all four points at (0, 0). For a width of 216 and adjust 5400, inset is 54,
            // so the short edge runs from x + 54 to x + 162.
            switch (info.FlipMode)
            {
                case 2:
                case 3:
                    points[0] = new PointF(x + inset, y);
                    points[1] = new PointF((x + width) - inset, y);
                    points[2] = new PointF(x + width, y + height);
                    points[3] = new PointF(x, y + height);
                    break;

                case 1:
                case 4:
                    points[0] = new PointF(x, y);
                    points[1] = new PointF(x + width, y);
                    points[2] = new PointF((x + width) - inset, y + height);
                    points[3] = new PointF(x + inset, y + height);
                    break;
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(points);
            return path;
        }
    }
}
