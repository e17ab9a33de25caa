/*
 * Builds a D-like outline with one flat side and one side formed by half an ellipse spanning the
 * full bounds. FlipMode chooses which side is rounded. Text is inset using the ellipse's inner
 * rectangle before the base renderer draws it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class BraceShape2 : ShapeRenderer {
        internal BraceShape2(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override GraphicsPath CreatePath(RectangleF bounds) {
            float x1 = bounds.X;
            float y1 = bounds.Y;
            float cx = bounds.Width;
            float cy = bounds.Height;

            GraphicsPath graphicsPath = new GraphicsPath();
            // Modes 1 and 2 keep the flat edge on the left and round the right. Modes 3 and 4
            // mirror that. Any other value adds no segments.
            switch (Shape.FlipMode) {
                case 1:
                case 2:
                    graphicsPath.AddLine(x1, y1, x1 + 0.5f * cx, y1);
                    // Start angle 270 is the top middle of the ellipse, and the clockwise
                    // 180-degree sweep passes the right edge to end at the bottom middle.
                    graphicsPath.AddArc(x1, y1, cx, cy, 270, 180);
                    graphicsPath.AddLine(x1 + cx / 2, y1 + cy, x1, y1 + cy);
                    graphicsPath.AddLine(x1, y1 + cy, x1, y1);
                    break;
                case 3:
                case 4:
                    graphicsPath.AddArc(x1, y1, cx, cy, 90, 180);
                    graphicsPath.AddLine(x1 + cx / 2, y1, x1 + cx, y1);
                    graphicsPath.AddLine(x1 + cx, y1, x1 + cx, y1 + cy);
                    graphicsPath.AddLine(x1 + cx, y1 + cy, x1 + cx / 2, y1 + cy);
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
            RectangleF rectEllipse = ShapeRenderer2.GetEllipseInnerRect(bounds);
            float dx = rectEllipse.X - bounds.X;
            float dy = rectEllipse.Y - bounds.Y;

            // Only the rounded side is inset. In modes 3 and 4 the arc is on the left, so the left
            // edge moves by dx. In every mode the width loses dx, and the height loses dy at both
            // top and bottom.
            float x = (Shape.FlipMode == 3 || Shape.FlipMode == 4) ? bounds.X + dx : bounds.X;
            float y = bounds.Y + dy;
            RectangleF rectangleF = new RectangleF(x, y, bounds.Width - dx, bounds.Height - 2.0f * dy);
            return rectangleF;
        }


    }
}
