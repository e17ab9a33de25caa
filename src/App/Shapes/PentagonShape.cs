/*
 * Builds a closed five-sided path inside the given bounds, placed at OriginX and OriginY and using
 * only the bounds' width and height. FlipMode picks a point-up or a point-down pentagon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    internal class PentagonShape : ShapeRenderer
    {
        internal PentagonShape(IGraphicsContext context, float left, float top, ShapeElement shape)
            : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            var graphicsPath = new GraphicsPath();
            var points = new PointF[5];
            // For FlipMode outside 1 to 4, all five points stay at (0,0).
            switch (Shape.FlipMode)
            {
                case 2:
                case 3:
                    // Point-down layout: in a 100 by 100 box the top corners sit at x 19 and 81,
                    // the side corners at y 62 (50 + 12), and the tip at (50, 100).
                    points[0] = new PointF((bounds.Width/2f*0.38f) + OriginX, OriginY);
                    points[1] = new PointF(bounds.Width/2f + (bounds.Width/2f*0.62f) + OriginX,
                        OriginY);
                    points[2] = new PointF(bounds.Width + OriginX,
                        (bounds.Height/2f) + (bounds.Height/2f*0.24f) + OriginY);
                    points[3] = new PointF((bounds.Width/2f) + OriginX, OriginY + bounds.Height);
                    points[4] = new PointF(OriginX,
                        (bounds.Height/2f) + (bounds.Height/2f*0.24f) + OriginY);
                    break;

                case 1:
                case 4:
                    // Point-up layout, the vertical mirror of the one above: the tip is at top
                    // center, the side corners at y 38 (50 - 12), and the bottom corners at x 19
                    // and 81.
                    points[0] = new PointF((bounds.Width/2f) + OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX,
                        (bounds.Height/2f) - (bounds.Height/2f*0.24f) + OriginY);
                    points[2] = new PointF(bounds.Width/2f + (bounds.Width/2f*0.62f) + OriginX,
                        bounds.Height + OriginY);
                    points[3] = new PointF(bounds.Width/2f - (bounds.Width/2f*0.62f) + OriginX,
                        bounds.Height + OriginY);
                    points[4] = new PointF(OriginX,
                        (bounds.Height/2f) - (bounds.Height/2f*0.24f) + OriginY);
                    break;
            }
            // Five edges are joined in order, with the last returning to points[0]; CloseFigure
            // then marks the figure closed.
            graphicsPath.AddLine(points[0], points[1]);
            graphicsPath.AddLine(points[1], points[2]);
            graphicsPath.AddLine(points[2], points[3]);
            graphicsPath.AddLine(points[3], points[4]);
            graphicsPath.AddLine(points[4], points[0]);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }
    }
}
