/*
 * Paints a cylinder lying on its side: a full ellipse in the right third forms the visible end,
 * and the body runs left to a half-ellipse cap in the left third. Draw builds the rectangle from
 * the origin and the shape's bounds size, then fills and strokes under anti-aliasing and draws the
 * text. It restores the saved graphics state last, so the smoothing change does not carry over to
 * later drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class CylinderShape2 : ShapeRenderer {
        internal CylinderShape2(IGraphicsContext graphics, float x, float y, ShapeElement shape)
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
            // The brush is built for the whole bounding rectangle, so the end ellipse and the body
            // share one continuous fill.
            Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);

            Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);

            if (!Shape.Fill.IsNoFill()) {
                // The end ellipse is filled first and the body after it with the same brush. The
                // body path uses the left halves of the right and left ellipses joined by the
                // bottom and top edges.
                graphics.FillEllipse(brush, x1 + 2.0f * cx / 3.0f, y1, cx / 3.0f, cy);
                GraphicsPath graphicsPath2 = new GraphicsPath();
                graphicsPath2.AddArc(x1 + 2.0f * cx / 3.0f, y1, cx / 3.0f, cy, 90, 180);
                graphicsPath2.AddLine(x1 + 5.0f * cx / 6.0f, y1 + cy, x1 + cx / 6.0f, y1 + cy);
                graphicsPath2.AddArc(x1, y1, cx / 3.0f, cy, 90, 180);
                graphicsPath2.AddLine(x1 + cx / 6.0f, y1, x1 + 5.0f * cx / 6.0f, y1);
                graphicsPath2.CloseFigure();
                graphics.FillPath(brush, graphicsPath2);
            }

            if (!Shape.Line.IsHidden()) {
                graphics.DrawEllipse(pen, x1 + 2.0f * cx / 3.0f, y1, cx / 3.0f, cy);
                // Each arc starts at 90 degrees, the bottom of its ellipse, and sweeps clockwise
                // through the left edge to the top.
                graphics.DrawArc(pen, x1 + 2.0f * cx / 3.0f, y1, cx / 3.0f, cy, 90, 180);
                graphics.DrawLine(pen, x1 + 5.0f * cx / 6.0f, y1 + cy, x1 + cx / 6.0f, y1 + cy);
                graphics.DrawArc(pen, x1, y1, cx / 3.0f, cy, 90, 180);
                graphics.DrawLine(pen, x1 + cx / 6.0f, y1, x1 + 5.0f * cx / 6.0f, y1);
            }
            base.DrawText();
            graphics.Restore(graphicsState);
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        /// <summary>
        /// For a width of 120 the text spans x+20 to x+80: from the left cap's centre line to where
        /// the right end ellipse begins, keeping the full height.
        /// </summary>
        private RectangleF GetTextBounds(RectangleF bounds) {
            float x = bounds.X + bounds.Width / 6.0f;
            float y = bounds.Y;
            RectangleF rectangleF = new RectangleF(x, y, bounds.Width / 2.0f, bounds.Height);
            return rectangleF;
        }
    }
}
