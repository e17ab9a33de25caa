/*
 * Paints an upright cylinder: a full ellipse in the top third forms the open top, and the body
 * runs down to the lower half of an ellipse in the bottom third. Draw fills and strokes these
 * pieces under anti-aliasing inside a saved graphics state, then draws the text before restoring
 * the state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class ScrollShape : ShapeRenderer {
        internal ScrollShape(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override void Draw() {
            float x1 = this.OriginX;
            float y1 = this.OriginY;

            RectangleF rectMetafile1 = Shape.GetBounds();
            float cx = rectMetafile1.Width;
            RectangleF rectMetafile2 = Shape.GetBounds();
            float cy = rectMetafile2.Height;
            RectangleF rectangleF = new RectangleF(x1, y1, cx, cy);

            IGraphicsContext graphics = this.Context;
            GraphicsState graphicsState = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(rectangleF);
            // The brush is sized from the whole bounding rectangle, so the top and the body share
            // one fill.
            Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);

            Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);

            if (!Shape.Fill.IsNoFill()) {
                graphics.FillEllipse(brush, x1, y1, cx, cy / 3.0f);
                GraphicsPath graphicsPath2 = new GraphicsPath();
                // Sweeping from 0 to 180 degrees traces the lower half of the top ellipse, from
                // its right end through its bottom to its left end at y+h/6.
                graphicsPath2.AddArc(x1, y1, cx, cy / 3.0f, 0, 180);
                graphicsPath2.AddLine(x1, y1 + cy / 6.0f, x1, y1 + 5.0f * cy / 6.0f);
                // The negative sweep goes from the left end through the bottom to the right end of
                // the bottom ellipse. This keeps the path moving in one direction, so the next
                // line can carry it up the right side.
                graphicsPath2.AddArc(x1, y1 + 2.0f * cy / 3.0f, cx, cy / 3.0f, 180, -180);
                graphicsPath2.AddLine(x1 + cx, y1 + 5.0f * cy / 6.0f, x1 + cx, y1 + cy / 6.0f);
                graphicsPath2.CloseFigure();
                graphics.FillPath(brush, graphicsPath2);
            }
            if (!Shape.Line.IsHidden()) {
                graphics.DrawEllipse(pen, x1, y1, cx, cy / 3.0f);
                graphics.DrawArc(pen, x1, y1, cx, cy / 3.0f, 0, 180);
                graphics.DrawLine(pen, x1, y1 + cy / 6.0f, x1, y1 + 5.0f * cy / 6.0f);
                graphics.DrawArc(pen, x1, y1 + 2.0f * cy / 3.0f, cx, cy / 3.0f, 180, -180);
                graphics.DrawLine(pen, x1 + cx, y1 + 5.0f * cy / 6.0f, x1 + cx, y1 + cy / 6.0f);
            }
            base.DrawText();
            graphics.Restore(graphicsState);
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        private RectangleF GetTextBounds(RectangleF bounds) {
            float x = bounds.X;
            // For a height of 120 the text runs from y+40, just below the top ellipse, to y+100,
            // the middle line of the bottom ellipse.
            float y = bounds.Y + 2.0f * bounds.Height / 6.0f;
            RectangleF rectangleF = new RectangleF(x, y, bounds.Width, bounds.Height * 3.0f / 6.0f);
            return rectangleF;
        }
    }
}
