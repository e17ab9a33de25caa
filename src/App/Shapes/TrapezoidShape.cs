/*
 * Builds a four-sided path whose top and bottom edges are each shortened by an inset at opposite
 * ends. This makes a parallelogram that leans one way or the other depending on FlipMode. Text is
 * placed in the bounds, shrunk for the outline and indented on one side for some alignments.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using Shapes;

namespace App.Shapes
{
    /// <summary>
    /// A trapezoid whose slanted sides are inset from the corners. FlipMode 1 and 3 give one lean,
    /// and 2 and 4 give the other.
    /// </summary>
    internal class TrapezoidShape : ShapeRenderer
    {
        internal TrapezoidShape(IGraphicsContext context, float left, float top, ShapeElement shape)
            : base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            var graphicsPath = new GraphicsPath();
            float inset;
            if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 0)
            {
                // The inset is a fraction of the shorter side in 100000ths: a 200 by 100 box with
                // 25000 gives 25. The default fraction 0.23958 gives about 24 at that size.
                inset = Math.Min(bounds.Width, bounds.Height) *
                        Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
            }
            else
            {
                inset = Math.Min(bounds.Width, bounds.Height) * 0.23958f;
            }
            // A zero or negative inset falls back to a plain rectangle at the bounds as passed in,
            // without the OriginX and OriginY offset used below.
            if (inset <= 0f)
            {
                graphicsPath.AddRectangle(bounds);
                graphicsPath.CloseFigure();
                return graphicsPath;
            }
            var points = new PointF[4];
            switch (Shape.FlipMode)
            {
                case 1:
                    // Cases 1 and 3 place the same points: the top edge starts inset from the left
                    // and the bottom edge ends inset from the right, so both slanted sides lean
                    // the same way.
                    points[0] = new PointF(inset + OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, OriginY);
                    points[2] = new PointF(bounds.Width - inset + OriginX, bounds.Height + OriginY);
                    points[3] = new PointF(OriginX, bounds.Height + OriginY);
                    break;

                case 2:
                    // Cases 2 and 4 mirror that: the top edge stops inset short of the right and
                    // the bottom edge starts inset from the left. Any other FlipMode leaves all
                    // four points at (0,0).
                    points[0] = new PointF(OriginX, OriginY);
                    points[1] = new PointF(bounds.Width - inset + OriginX, OriginY);
                    points[2] = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
                    points[3] = new PointF(inset + OriginX, bounds.Height + OriginY);
                    break;

                case 3:
                    points[0] = new PointF(inset + OriginX, OriginY);
                    points[1] = new PointF(bounds.Width + OriginX, OriginY);
                    points[2] = new PointF(bounds.Width - inset + OriginX, bounds.Height + OriginY);
                    points[3] = new PointF(OriginX, bounds.Height + OriginY);
                    break;

                case 4:
                    points[0] = new PointF(OriginX, OriginY);
                    points[1] = new PointF(bounds.Width - inset + OriginX, OriginY);
                    points[2] = new PointF(bounds.Width + OriginX, bounds.Height + OriginY);
                    points[3] = new PointF(inset + OriginX, bounds.Height + OriginY);
                    break;
            }
            graphicsPath.AddLine(points[0], points[1]);
            graphicsPath.AddLine(points[1], points[2]);
            graphicsPath.AddLine(points[2], points[3]);
            graphicsPath.AddLine(points[3], points[0]);
            graphicsPath.CloseFigure();
            return graphicsPath;
        }

        internal override void DrawText()
        {
            // When the outline is visible, the text bounds shrink by half the line weight on every
            // side, so a weight of 2 pulls each edge in by 1.
            var textBounds = Shape.GetBounds();
            if (!Shape.Line.IsHidden())
            {
                textBounds.Inflate(-(Shape.Line.Weight / 2f), -(Shape.Line.Weight / 2f));
            }
            var bounds = Shape.GetBounds();
            // The indent uses the unshrunk width. With width 200 and a font scale of 12, const_7
            // and const_9 move the whole text box 62 to the right, and const_6 and const_8 cut 62
            // from its width. Other alignments get no indent.
            var indent = bounds.Width / 4f;
            var fontHeight = ShapeRenderer3.GetFontScaleFactor(Shape.Font);
            if (Shape.TextHorizontalAlignment == TextAlignment.const_7 ||
                Shape.TextHorizontalAlignment == TextAlignment.const_9)
            {
                textBounds.X += fontHeight + indent;
            }
            else if (Shape.TextHorizontalAlignment == TextAlignment.const_6 ||
                     Shape.TextHorizontalAlignment == TextAlignment.const_8)
            {
                textBounds.Width -= fontHeight + indent;
            }
            // Text that is exactly a single newline is not drawn.
            if (Shape.Text.Equals("\n"))
            {
                return;
            }
            ShapeRenderer3.DrawShapeText(Context, Shape, textBounds, Shape.Text, Shape.GetTextOrientation(), Shape.Font,
                Shape.FontColor, Shape.TextHorizontalAlignment, Shape.TextVerticalAlignment,
                Shape.TextDirection);
        }
    }
}
