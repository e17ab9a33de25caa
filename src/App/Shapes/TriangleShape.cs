/*
 * Builds a closed right-triangle path spanning the bounds' width and height, offset by OriginX and
 * OriginY. The values of bounds.X and bounds.Y are not used.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    /// <summary>
    /// Right triangle whose right-angle corner is set by FlipMode: bottom-left for 1, top-left for 2,
    /// top-right for 3 and bottom-right for 4.
    /// </summary>
    internal class TriangleShape : ShapeRenderer
    {
        internal TriangleShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            var graphicsPath = new GraphicsPath();
            var points = new PointF[3];
            // For any other FlipMode the three points stay at (0,0), which gives a degenerate path.
            switch (Shape.FlipMode)
            {
                case 1:
                    // Case 1 runs from the top-left corner down the diagonal to the bottom-right,
                    // then across to the bottom-left, which holds the right angle.
                    points[0] = new PointF(OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
                    points[2] = new PointF(OriginX, bounds.Height + OriginY);
                    break;

                case 2:
                    points[0] = new PointF(OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, OriginY);
                    points[2] = new PointF(OriginX, bounds.Height + OriginY);
                    break;

                case 3:
                    points[0] = new PointF(OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, OriginY);
                    points[2] = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
                    break;

                case 4:
                    // Case 4 starts at the top-right corner, so the right angle falls at
                    // points[1], the bottom-right.
                    points[0] = new PointF(bounds.Width + OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
                    points[2] = new PointF(OriginX, bounds.Height + OriginY);
                    break;
            }
            // Three edges are joined in order, with the last returning to points[0]; CloseFigure
            // then marks the figure closed.
            graphicsPath.AddLine(points[0], points[1]);
            graphicsPath.AddLine(points[1], points[2]);
            graphicsPath.AddLine(points[2], points[0]);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
