/*
 * Turns chart fill and line formats into GDI+ brushes and pens, and draws rectangles, outlines and
 * lines with them on an IGraphicsContext. The brush helpers choose a gradient brush when the fill
 * has a gradient, and otherwise a solid brush from the foreground or background colour, possibly
 * darkened by a scale. The pen helpers map each LineDashType to a solid, custom-dashed or hatched
 * pen. The drawing helpers create the brush or pen, use it once and dispose it, while the Create
 * methods hand ownership of the returned object to the caller.
 */
namespace ChartRendering
{
    using App.Helpers;
    using App.Rendering;
    using App.DrawingSurfaces;
    using ChartRendering.Model;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Holds only static helpers, so it is never instantiated for state.
    /// </summary>
    internal struct BrushFactory
    {
        /// <summary>
        /// A Formatting value of zero draws nothing; otherwise the brush is built for exactly these
        /// bounds and disposed right after the fill.
        /// </summary>
        public static void FillRectangle(IGraphicsContext context, RectangleF bounds, ChartFillFormat fillFormat)
        {
            if (fillFormat.Formatting != 0)
            {
                using (Brush brush = CreateBrush(fillFormat, bounds))
                {
                    context.FillRect(brush, bounds);
                }
            }
        }

        /// <summary>
        /// Uses the foreground colour, or the gradient at full scale, because it passes
        /// useBackground as false.
        /// </summary>
        public static Brush CreateBrush(ChartFillFormat fillFormat, RectangleF bounds)
        {
            return CreateStyledBrush(fillFormat, bounds, false);
        }

        /// <summary>
        /// The caller owns the returned brush and must dispose it.
        /// </summary>
        public static Brush CreateStyledBrush(ChartFillFormat fillFormat, RectangleF bounds, bool useBackground)
        {
            // A gradient takes precedence over both colours, and its brush is shaped by a path
            // holding just the bounds rectangle.
            if (fillFormat.HasGradient())
            {
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(bounds);
                return fillFormat.GetGradient().CreateBrush(graphicsPath, useBackground, 1f);
            }
            if (useBackground)
            {
                return new SolidBrush(fillFormat.BackgroundColor);
            }
            return new SolidBrush(fillFormat.ForegroundColor);
        }

        /// <summary>
        /// Unlike CreateStyledBrush, this always uses the foreground side, and it passes the scale
        /// on to the gradient instead of 1.
        /// </summary>
        public static Brush CreateShadedBrush(ChartFillFormat fillFormat, RectangleF bounds, float scale)
        {
            if (fillFormat.HasGradient())
            {
                GraphicsPath graphicsPath = new GraphicsPath();
                graphicsPath.AddRectangle(bounds);
                return fillFormat.GetGradient().CreateBrush(graphicsPath, false, scale);
            }
            // Each RGB channel is multiplied by scale and truncated, and alpha becomes 255; for
            // example, red 200 with scale 0.5 gives 100. A product above 255 or below 0 makes
            // Color.FromArgb throw.
            Color color = Color.FromArgb((int) ((ColorHelper.GetRed(fillFormat.ForegroundColor) * scale)), (int) ((ColorHelper.GetGreen(fillFormat.ForegroundColor) * scale)), (int) ((ColorHelper.GetBlue(fillFormat.ForegroundColor) * scale)));
            // An empty foreground colour stays empty rather than turning into the scaled black
            // computed above.
            if (ColorHelper.IsEmpty(fillFormat.ForegroundColor))
            {
                color = Color.Empty;
            }
            return new SolidBrush(color);
        }
    }

    /// <summary>
    /// Holds only static helpers for pens, line drawing and point tests.
    /// </summary>
    internal struct PenFactory
    {
        /// <summary>
        /// Drawing is gated by IsVisible, whereas DrawRectangleOutline checks HasLine instead.
        /// </summary>
        public static void DrawLine(IGraphicsContext context, float x1, float y1, float x2, float y2, ChartLineFormat lineFormat)
        {
            if (lineFormat.IsVisible)
            {
                using (Pen pen = CreatePen(lineFormat))
                {
                    context.DrawLine(pen, x1, y1, x2, y2);
                }
            }
        }

        public static void DrawLineBetween(IGraphicsContext context, PointF start, PointF end, ChartLineFormat lineFormat)
        {
            DrawLine(context, start.X, start.Y, end.X, end.Y, lineFormat);
        }

        /// <summary>
        /// DrawWholePixelOutline and the float overload both end up in DrawRectangleOutline.
        /// </summary>
        public static void DrawOutline(IGraphicsContext context, RectangleF bounds, ChartLineFormat lineFormat)
        {
            DrawRectangleOutline(context, bounds.X, bounds.Y, bounds.Width, bounds.Height, lineFormat);
        }

        public static bool IsOutside(PointF point, RectangleF bounds)
        {
            // The point is outside when X is left of X or right of Right, or Y is above Y or below
            // Bottom; points lying on an edge count as inside.
            return !((!((point.X < bounds.X) | (point.X > bounds.Right)) && !(point.Y < bounds.Y)) && (point.Y <= bounds.Bottom));
        }

        public static void DrawRectangleOutline(IGraphicsContext context, float x, float y, float width, float height, ChartLineFormat lineFormat)
        {
            if (lineFormat.HasLine())
            {
                using (Pen pen = CreatePen(lineFormat))
                {
                    context.DrawRectangle(pen, x, y, width, height);
                }
            }
        }

        /// <summary>
        /// The caller owns the returned pen, and for the gray styles the hatch brush inside it as
        /// well.
        /// </summary>
        public static Pen CreatePen(ChartLineFormat lineFormat)
        {
            // The width is converted to float before it is compared exactly with 1, 2 and 3 below.
            float width = (float) lineFormat.LineStyle.Width;
            Pen pen = new Pen(lineFormat.Color, width);
            // Solid and any unlisted style give a solid pen in lineFormat.Color.
            if (lineFormat.LineStyle.DashStyle == LineDashType.Solid)
            {
                pen.DashStyle = DashStyle.Solid;
                return pen;
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.Dash)
            {
                pen.DashStyle = DashStyle.Custom;
                // GDI+ scales DashPattern entries by pen width, so the width 2 pattern 7,4 draws
                // 14 units on and 8 off. Only widths 1, 2 and 3 get an explicit pattern, and 3
                // reuses the width 2 values.
                if (width == 1f)
                {
                    pen.DashPattern = new float[] { 19f, 5f };
                    return pen;
                }
                if (width == 2f)
                {
                    pen.DashPattern = new float[] { 7f, 4f };
                    return pen;
                }
                if (width == 3f)
                {
                    pen.DashPattern = new float[] { 7f, 4f };
                }
                return pen;
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.Dot)
            {
                pen.DashStyle = DashStyle.Custom;
                if (width == 1f)
                {
                    pen.DashPattern = new float[] { 3f, 3f };
                    return pen;
                }
                if (width == 2f)
                {
                    pen.DashPattern = new float[] { 2f, 4f };
                    return pen;
                }
                if (width == 3f)
                {
                    pen.DashPattern = new float[] { 2f, 4f };
                }
                return pen;
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.DashDot)
            {
                pen.DashStyle = DashStyle.Custom;
                if (width == 1f)
                {
                    pen.DashPattern = new float[] { 9f, 6f, 3f, 6f };
                    return pen;
                }
                if (width == 2f)
                {
                    pen.DashPattern = new float[] { 7f, 4f, 2f, 4f };
                    return pen;
                }
                if (width == 3f)
                {
                    pen.DashPattern = new float[] { 7f, 4f, 2f, 4f };
                }
                return pen;
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.DashDotDot)
            {
                pen.DashStyle = DashStyle.Custom;
                if (width == 1f)
                {
                    pen.DashPattern = new float[] { 9f, 3f, 3f, 3f, 3f, 3f };
                    return pen;
                }
                if (width == 2f)
                {
                    pen.DashPattern = new float[] { 7f, 4f, 2f, 4f, 2f, 4f };
                    return pen;
                }
                if (width == 3f)
                {
                    pen.DashPattern = new float[] { 7f, 4f, 2f, 4f, 2f, 4f };
                }
                return pen;
            }
            // The gray styles ignore lineFormat.Color and paint with a black-on-white hatch at 70,
            // 50 or 25 percent. They return a new pen, and the pen created above is not used.
            if (lineFormat.LineStyle.DashStyle == LineDashType.DarkGray)
            {
                Color black = Color.Black;
                Color white = Color.White;
                Brush brush = new HatchBrush(HatchStyle.Percent70, black, white);
                return new Pen(brush, width);
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.MediumGray)
            {
                Color color = Color.Black;
                Color color5 = Color.White;
                Brush brush2 = new HatchBrush(HatchStyle.Percent50, color, color5);
                return new Pen(brush2, width);
            }
            if (lineFormat.LineStyle.DashStyle == LineDashType.LightGray)
            {
                Color color6 = Color.Black;
                Color color7 = Color.White;
                Brush brush3 = new HatchBrush(HatchStyle.Percent25, color6, color7);
                return new Pen(brush3, width);
            }
            // This is the fallback for dash types not matched above.
            pen.DashStyle = DashStyle.Solid;
            return pen;
        }

        /// <summary>
        /// Converts integer pixel bounds to floats so they share the float outline path.
        /// </summary>
        public static void DrawWholePixelOutline(IGraphicsContext context, Rectangle rectangle, ChartLineFormat lineFormat)
        {
            RectangleF bounds = new RectangleF((float) rectangle.X, (float) rectangle.Y, (float) rectangle.Width, (float) rectangle.Height);
            DrawOutline(context, bounds, lineFormat);
        }

        /// <summary>
        /// Applies the same edge-inclusive test as IsOutside to integer rectangle bounds.
        /// </summary>
        public static bool IsOutsideRectangle(PointF point, Rectangle rectangle)
        {
            RectangleF rectangleF = new RectangleF((float) rectangle.X, (float) rectangle.Y, (float) rectangle.Width, (float) rectangle.Height);
            return IsOutside(point, rectangleF);
        }
    }
}
