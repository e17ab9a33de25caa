/*
 * Builds a four-sided outline with three straight edges and one edge replaced by a cubic Bézier
 * wave. FlipMode chooses whether the wave runs along the bottom or the top, and which way it
 * leans. The lines and the curve are added in order around the shape before the figure is closed.
 * Text takes the 80 percent of the height that stays clear of the wave.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class WaveShape : ShapeRenderer {
        internal WaveShape(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            GraphicsPath graphicsPath = new GraphicsPath();
            PointF[] points = new PointF[4];
            // Any FlipMode outside 1 to 4 adds no segments, so the returned path is empty.
            switch (Shape.FlipMode) {
                case 1:
                    points[0] = new PointF(bounds.X,
                    bounds.Y);
                    points[1] = new PointF(bounds.X + bounds.Width,
                    bounds.Y);
                    points[2] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + 0.8f * bounds.Height);
                    points[3] = new PointF(bounds.X,
                    bounds.Y + 0.93f * bounds.Height);
                    // p0 and p1 are declared in this switch section but are in scope for the whole
                    // switch block, which is why later sections assign them without declaring
                    // them. Here p0 sits below the bounds at 1.13 of the height and pulls the
                    // wave's trough down toward the bottom edge.
                    PointF p0 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + bounds.Height * 1.13f);
                    PointF p1 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + 0.8f * bounds.Height);
                    graphicsPath.AddLine(points[0], points[1]);
                    graphicsPath.AddLine(points[1], points[2]);
                    // The curve runs from the right edge at 0.8 of the height to the left edge at
                    // 0.93. Because p1 at 0.8 is the first control, the wave stays flat near the
                    // right, then dips before rising to the left corner.
                    graphicsPath.AddBezier(points[2], p1, p0, points[3]);
                    graphicsPath.AddLine(points[3], points[0]);
                    break;
                case 2:
                    points[0] = new PointF(bounds.X,
                    bounds.Y + bounds.Height * 0.07f);
                    points[1] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + bounds.Height * 0.2f);
                    points[2] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + bounds.Height);
                    points[3] = new PointF(bounds.X,
                    bounds.Y + bounds.Height);
                    p0 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y - bounds.Height * 0.13f);
                    p1 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + 0.2f * bounds.Height);
                    // Mode 2 moves the wave to the top edge: it runs from the left at 0.07 of the
                    // height to the right at 0.2. With p0 above the bounds as the first control,
                    // the curve rises near the left and sags toward the right corner.
                    graphicsPath.AddBezier(points[0], p0, p1, points[1]);
                    graphicsPath.AddLine(points[1], points[2]);
                    graphicsPath.AddLine(points[2], points[3]);
                    graphicsPath.AddLine(points[3], points[0]);
                    break;
                case 3:
                    points[0] = new PointF(bounds.X,
                    bounds.Y + bounds.Height * 0.2f);
                    points[1] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + bounds.Height * 0.07f);
                    points[2] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + bounds.Height);
                    points[3] = new PointF(bounds.X,
                    bounds.Y + bounds.Height);
                    p0 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y - bounds.Height * 0.13f);
                    p1 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + 0.2f * bounds.Height);
                    // Mode 3 mirrors mode 2. Swapping the order of the controls puts the high
                    // point beside the upper, right-hand corner at 0.07.
                    graphicsPath.AddBezier(points[0], p1, p0, points[1]);
                    graphicsPath.AddLine(points[1], points[2]);
                    graphicsPath.AddLine(points[2], points[3]);
                    graphicsPath.AddLine(points[3], points[0]);
                    break;
                case 4:
                    points[0] = new PointF(bounds.X,
                    bounds.Y);
                    points[1] = new PointF(bounds.X + bounds.Width,
                    bounds.Y);
                    points[2] = new PointF(bounds.X + bounds.Width,
                    bounds.Y + 0.93f * bounds.Height);
                    points[3] = new PointF(bounds.X,
                    bounds.Y + 0.8f * bounds.Height);
                    p0 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + bounds.Height * 1.13f);
                    p1 = new PointF(bounds.X + bounds.Width / 2.0f,
                    bounds.Y + 0.8f * bounds.Height);
                    graphicsPath.AddLine(points[0], points[1]);
                    graphicsPath.AddLine(points[1], points[2]);
                    // Mode 4 mirrors mode 1, with the right corner at 0.93 and the left at 0.8.
                    graphicsPath.AddBezier(points[2], p0, p1, points[3]);
                    graphicsPath.AddLine(points[3], points[0]);
                    break;

            }

            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        private RectangleF GetTextBounds(RectangleF bounds) {
            float x = bounds.X;
            float y = bounds.Y;
            switch (Shape.FlipMode) {
                // In modes 2 and 3 the wave is on top, so the text starts at 0.2 of the height,
                // the lower of the two top corners. Other modes keep the text at the top, and the
                // 0.8 height keeps it above the wavy bottom.
                case 2:
                    y = bounds.Y + bounds.Height * 0.2f;
                    break;
                case 3:
                    y = bounds.Y + bounds.Height * 0.2f;
                    break;
                case 1:
                    break;
                case 4:
                    break;
            }
            // For a height of 100 the text covers y+20 to y+100 in modes 2 and 3, and y to y+80
            // otherwise.
            return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
        }
    }
}
