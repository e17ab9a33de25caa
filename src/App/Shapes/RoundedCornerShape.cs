/*
 * Builds a rectangle path whose four corners are cut by quarter circles centered on the corners
 * themselves, so each corner curves inward. The radius comes from the first adjust value or a
 * default.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    internal class RoundedCornerShape : ShapeRenderer
    {
        internal RoundedCornerShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            var graphicsPath = new GraphicsPath();
            var points = new PointF[8];
            float radius;
            if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 0)
            {
                // The adjust value is a fraction of the shorter side in 100000ths: a 200 by 100
                // box with 16667 gives a radius of about 16.7. The default instead takes 13
                // percent of the height.
                radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
            }
            else
            {
                radius = bounds.Height * 0.13f;
            }
            // A zero or negative radius yields a plain rectangle at the bounds as passed in.
            if (radius <= 0f)
            {
                graphicsPath.AddRectangle(bounds);
                graphicsPath.CloseFigure();
                return graphicsPath;
            }
            var diameter = radius*2f;
            var size = new SizeF(diameter, diameter);
            // RectangleF is a struct, so moving this copy only affects this method. Shifting it by
            // -radius makes the 2 * radius square at its location centered on the top-left corner,
            // and bounds.Right and bounds.Bottom below center the square on the other corners.
            bounds.X = -radius + OriginX;
            bounds.Y = -radius + OriginY;
            var cornerRect = new RectangleF(bounds.Location, size);
            points[0] = new PointF(radius + OriginX, OriginY);
            points[1] = new PointF(bounds.Width - radius + OriginX, OriginY);
            points[2] = new PointF(bounds.Width + OriginX, radius + OriginY);
            points[3] = new PointF(bounds.Width + OriginX, bounds.Height - radius + OriginY);
            points[4] = new PointF(bounds.Width - radius + OriginX, bounds.Height + OriginY);
            points[5] = new PointF(radius + OriginX, bounds.Height + OriginY);
            points[6] = new PointF(OriginX, bounds.Height - radius + OriginY);
            points[7] = new PointF(OriginX, radius + OriginY);
            graphicsPath.AddLine(points[6], points[7]);
            // Each arc sweeps -90 degrees between the points where its circle crosses the two
            // adjoining edges, so the arcs and straight lines meet end to end around the shape.
            graphicsPath.AddArc(cornerRect, 90f, -90f);
            graphicsPath.AddLine(points[0], points[1]);
            cornerRect.X = bounds.Right;
            graphicsPath.AddArc(cornerRect, 180f, -90f);
            graphicsPath.AddLine(points[2], points[3]);
            cornerRect.Y = bounds.Bottom;
            graphicsPath.AddArc(cornerRect, 270f, -90f);
            graphicsPath.AddLine(points[4], points[5]);
            cornerRect.X = bounds.Left;
            graphicsPath.AddArc(cornerRect, 360f, -90f);
            graphicsPath.AddLine(points[6], points[7]);
            return graphicsPath;
        }
    }
}
