/*
 * Builds a rounded-rectangle outline whose corner radius is the shorter side times the first
 * adjust value over 21600, or a fifth of the shorter side when there is no adjust value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    internal class RoundedRectangleShape3 : ShapeBase
    {
        internal RoundedRectangleShape3(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF rect)
        {
            GraphicsPath path = new GraphicsPath();
            float radius;
            if (info.adjustValues.Values.Count > 0)
            {
                radius = Math.Min(rect.Width, rect.Height) * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
            }
            else
            {
                radius = Math.Min(rect.Width, rect.Height) * 0.2f;
            }
            // A zero or negative radius falls back to a plain rectangle.
            if (radius <= 0f)
            {
                path.AddRectangle(rect);
                path.CloseFigure();
                return path;
            }
            // One square of side 2 × radius moves clockwise through the four corners, and
            // GraphicsPath joins each arc to the next with a straight edge. For a 100 × 50 rect
            // and adjust 3600, the radius is 50 × 3600 / 21600 ≈ 8.33.
            float diameter = radius * 2f;
            SizeF size = new SizeF(diameter, diameter);
            RectangleF bounds = new RectangleF(rect.Location, size);
            path.AddArc(bounds, 180f, 90f);
            bounds.X = rect.Right - diameter;
            path.AddArc(bounds, 270f, 90f);
            bounds.Y = rect.Bottom - diameter;
            path.AddArc(bounds, 0f, 90f);
            bounds.X = rect.Left;
            path.AddArc(bounds, 90f, 90f);
            path.CloseFigure();
            return path;
        }
    }
}
