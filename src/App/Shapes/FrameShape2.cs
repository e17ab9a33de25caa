/*
 * Draws a rectangle with an inner vertical line one eighth of the width from the left and an inner
 * horizontal line one eighth of the height from the top. Fill, outline and text are drawn inside a
 * saved graphics state that is restored at the end.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes {
    internal class FrameShape2 : ShapeRenderer {
        internal FrameShape2(IGraphicsContext graphics, float x, float y, ShapeElement shape)
        : base(graphics, x, y, shape) { }

        internal override void Draw() {
            float x1 = this.OriginX;
            float y1 = this.OriginY;

            RectangleF rectMetafile1 = Shape.GetBounds();
            float cx = rectMetafile1.Width;
            RectangleF rectMetafile2 = Shape.GetBounds();
            float cy = rectMetafile2.Height;
            RectangleF rectangleF = new RectangleF(x1, y1, cx, cy);

            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(rectangleF);

            Brush brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
            IGraphicsContext graphics = this.Context;
            GraphicsState graphicsState = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;


            Pen pen = ShapeRenderer3.CreateLinePen(Shape.Line);

            if (!Shape.Fill.IsNoFill())
                graphics.FillRect(brush, rectangleF);

            if (!Shape.Line.IsHidden()) {
                graphics.DrawRectangle(pen, x1, y1, cx, cy);
                // Both inner lines run across the whole rectangle, so they cross near the top-left
                // corner.
                graphics.DrawLine(pen, x1 + cx / 8.0f, y1, x1 + cx / 8.0f, y1 + cy);
                graphics.DrawLine(pen, x1, y1 + cy / 8.0f, x1 + cx, y1 + cy / 8.0f);
            }
            base.DrawText();
            graphics.Restore(graphicsState);
        }

        internal override void DrawTextInBounds(RectangleF bounds) {
            bounds = this.GetTextBounds(bounds);
            base.DrawTextInBounds(bounds);
        }

        /// <summary>
        /// For a width of 80 the text starts at x+10 and is 70 wide. It keeps the full height, so
        /// it still covers the band above the horizontal line.
        /// </summary>
        private RectangleF GetTextBounds(RectangleF bounds) {
            float x = bounds.X + bounds.Width / 8.0f;
            float y = bounds.Y;
            return new RectangleF(x, y, 7.0f * bounds.Width / 8.0f, bounds.Height);
        }
    }
}
