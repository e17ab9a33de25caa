/*
 * Draws a curly-brace outline at Left and Top, with its size taken from the shape's bounds. The
 * adjust values become an arc height and a middle point, and from those it builds a closed path
 * for the fill, then strokes four arcs and two vertical lines for the outline. FlipMode 1 and 2
 * put the pointed middle on the right edge, and 3 and 4 put it on the left. Any other value draws
 * no fill or outline, only the text. The context state is saved first and restored last, so the
 * anti-aliasing set here ends with the call.
 */
using System;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    /// <summary>
    /// Draws a shape made of two stacked curved halves, each bulging toward one side, split at a
    /// middle point down the height; FlipMode picks which side the halves bulge toward.
    /// </summary>
    internal class CylinderShape : ShapeRenderer
    {
        internal CylinderShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override void Draw()
        {
            var x = Left;
            var y = Top;
            var width = Shape.GetBounds().Width;
            var height = Shape.GetBounds().Height;
            var graphicsState = Context.Save();
            Context.SmoothingMode = SmoothingMode.AntiAlias;
            // The pen is built once and shared by all six strokes of either branch.
            var pen = ShapeRenderer3.CreateLinePen(Shape.Line);
            float arcHeight = 0f;
            float middle = 0f;
            if (Shape.adjustValues != null)
            {
                if (Shape.adjustValues.Values.Count > 0)
                {
                    // The first adjust value scales the height: with height 200 and a value of
                    // 21000, arcHeight is 200 * 21000 / 209999.98, about 20. Every curve uses an
                    // ellipse 2 * arcHeight tall, so arcHeight is the vertical run of each quarter
                    // arc.
                    arcHeight = height * Convert.ToSingle(Shape.adjustValues.Values[0]) / 209999.98f;
                    if (arcHeight == 0f)
                    {
                        // A zero value is raised to 0.1 so the arc rectangles never have zero
                        // height.
                        arcHeight = 0.1f;
                    }
                    // The second value sets the middle point; a list with one entry keeps the
                    // default middle.
                    middle = Shape.adjustValues.Values.Count > 1
                        ? height * Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f
                        : 3f * height / 6f;
                }
                else
                {
                    // Without adjust values the arc height is a thirty-fifth of the height, and
                    // the middle sits halfway down, since 3 * height / 6 is height / 2.
                    arcHeight = height / 35f;
                    middle = 3f * height / 6f;
                }
            }
            else
            {
                arcHeight = height / 35f;
                middle = 3f * height / 6f;
            }
            // A negative arc height would give the arc rectangles a negative height, and a
            // negative middle would sit above the top, so both are made positive.
            arcHeight = Math.Abs(arcHeight);
            middle = Math.Abs(middle);
            // Cases 1 and 2 share one outline, and 3 and 4 share its mirror image.
            switch (Shape.FlipMode)
            {
                case 1:
                case 2:
                    if (!Shape.Fill.IsNoFill())
                    {
                        // The fill path starts at the top end (x, y). A quarter arc goes out to
                        // the line x + width / 2 and down to the middle, two quarter arcs meet at
                        // the tip (x + width, y + middle), then it runs down again and a last arc
                        // reaches (x, y + height). CloseFigure joins that bottom end straight back
                        // up.
                        var graphicsPath = new GraphicsPath();
                        graphicsPath.AddArc(x - width / 2f, y, width, 2f * arcHeight, 270f, 90f);
                        graphicsPath.AddLine(x + width / 2f, y + arcHeight, x + width / 2f,
                            y + middle - arcHeight);
                        graphicsPath.AddArc(x + width / 2f, y + middle - 2f * arcHeight, width, 2f * arcHeight,
                            180f, -90f);
                        graphicsPath.AddArc(x + width / 2f, y + middle, width, 2f * arcHeight, 270f, -90f);
                        graphicsPath.AddLine(x + width / 2f, y + middle + arcHeight,
                            x + width / 2f, y + height - arcHeight);
                        graphicsPath.AddArc(x - width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight,
                            0f, 90f);
                        graphicsPath.CloseFigure();
                        var brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
                        Context.FillPath(brush, graphicsPath);
                    }
                    if (!Shape.Line.IsHidden())
                    {
                        // The outline strokes the same four arcs and two lines separately, with no
                        // closing edge, so the straight left side is filled but not stroked.
                        Context.DrawArc(pen, x - width / 2f, y, width, 2f * arcHeight, 270f, 90f);
                        Context.DrawArc(pen, x + width / 2f, y + middle - 2f * arcHeight, width, 2f * arcHeight,
                            180f, -90f);
                        Context.DrawArc(pen, x + width / 2f, y + middle, width, 2f * arcHeight, 270f, -90f);
                        Context.DrawArc(pen, x - width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight,
                            0f, 90f);
                        Context.DrawLine(pen, x + width / 2f, y + arcHeight, x + width / 2f,
                            y + middle - arcHeight);
                        Context.DrawLine(pen, x + width / 2f, y + middle + arcHeight, x + width / 2f,
                            y + height - arcHeight);
                    }
                    break;

                case 3:
                case 4:
                    if (!Shape.Fill.IsNoFill())
                    {
                        // Mirror of the path above: it starts at (x + width, y), the tip lands on
                        // (x, y + middle), and it ends at (x + width, y + height), so the closing
                        // edge runs along the right side.
                        var graphicsPath2 = new GraphicsPath();
                        graphicsPath2.AddArc(x + width / 2f, y, width, 2f * arcHeight, 270f, -90f);
                        graphicsPath2.AddLine(x + width / 2f, y + arcHeight, x + width / 2f,
                            y + middle - arcHeight);
                        graphicsPath2.AddArc(x - width / 2f, y + middle - 2f * arcHeight, width, 2f * arcHeight,
                            0f, 90f);
                        graphicsPath2.AddArc(x - width / 2f, y + middle, width, 2f * arcHeight, 270f, 90f);
                        graphicsPath2.AddLine(x + width / 2f, y + middle + arcHeight,
                            x + width / 2f, y + height - arcHeight);
                        graphicsPath2.AddArc(x + width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight,
                            180f, -90f);
                        graphicsPath2.CloseFigure();
                        var brush2 = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath2);
                        Context.FillPath(brush2, graphicsPath2);
                    }
                    if (!Shape.Line.IsHidden())
                    {
                        // As in the other branch, the closing edge is filled but not stroked.
                        Context.DrawArc(pen, x + width / 2f, y, width, 2f * arcHeight, 270f, -90f);
                        Context.DrawArc(pen, x - width / 2f, y + middle - 2f * arcHeight, width, 2f * arcHeight,
                            0f, 90f);
                        Context.DrawArc(pen, x - width / 2f, y + middle, width, 2f * arcHeight, 270f, 90f);
                        Context.DrawArc(pen, x + width / 2f, y + height - 2f * arcHeight, width, 2f * arcHeight,
                            180f, -90f);
                        Context.DrawLine(pen, x + width / 2f, y + arcHeight, x + width / 2f,
                            y + middle - arcHeight);
                        Context.DrawLine(pen, x + width / 2f, y + middle + arcHeight, x + width / 2f,
                            y + height - arcHeight);
                    }
                    break;
            }
            // Text is drawn while the anti-aliased state is still in effect, before Restore puts
            // back the saved state.
            base.DrawText();
            Context.Restore(graphicsState);
        }
    }
}
