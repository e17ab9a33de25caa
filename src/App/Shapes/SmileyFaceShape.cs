/*
 * Draws a face: an ellipse filling the box at Left and Top, two small eyes, and a mouth that is a
 * circular arc or a straight line, with its curve set by the first adjust value. The context state
 * is saved first and restored after the text is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
    internal class SmileyFaceShape : ShapeRenderer
    {
        internal SmileyFaceShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
        {
        }

        internal override void Draw()
        {
            var graphicsState = Context.Save();
            Context.SmoothingMode = SmoothingMode.AntiAlias;
            var rectangleF = new RectangleF(Left, Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
            var graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(rectangleF);
            // The brush is built for the face rectangle and reused for both eyes.
            var brush = ShapeRenderer3.CreatePathFillBrush(Shape.Fill, graphicsPath);
            var pen = ShapeRenderer3.CreateLinePen(Shape.Line);
            Context.FillEllipseInRect(brush, rectangleF);
            Context.DrawEllipseInRect(pen, rectangleF);
            Shape.Fill.GetColor();
            // Each eye is an ellipse a tenth of the width and height, with its corner 30 or 60
            // percent across and 30 percent down from Shape.X and Shape.Y plus Offset.
            Context.FillEllipse(brush, Shape.X + (Shape.GetBounds().Width * 0.3f) + Offset,
                Shape.Y + (Shape.GetBounds().Height * 0.3f) + Offset, Shape.GetBounds().Width * 0.1f,
                Shape.GetBounds().Height * 0.1f);
            Context.DrawEllipse(pen, Shape.X + (Shape.GetBounds().Width * 0.3f) + Offset,
                Shape.Y + (Shape.GetBounds().Height * 0.3f) + Offset, Shape.GetBounds().Width * 0.1f,
                Shape.GetBounds().Height * 0.1f);
            Context.FillEllipse(brush, Shape.X + (Shape.GetBounds().Width * 0.6f) + Offset,
                Shape.Y + (Shape.GetBounds().Height * 0.3f) + Offset, Shape.GetBounds().Width * 0.1f,
                Shape.GetBounds().Height * 0.1f);
            Context.DrawEllipse(pen, Shape.X + (Shape.GetBounds().Width * 0.6f) + Offset,
                Shape.Y + (Shape.GetBounds().Height * 0.3f) + Offset, Shape.GetBounds().Width * 0.1f,
                Shape.GetBounds().Height * 0.1f);
            // The mouth box starts 2/9 of the width in and 7/10 of the height down, and is 5/9
            // wide and a tenth high.
            var mouthLeft = 2f * Shape.GetBounds().Width / 9f;
            var mouthTop = 7f * Shape.GetBounds().Height / 10f;
            var mouthWidth = 5f * Shape.GetBounds().Width / 9f;
            var mouthHeight = 1f * Shape.GetBounds().Height / 10f;
            var smile = 0f;
            var radius = 0f;
            var halfSweep = 0f;
            if (Shape.adjustValues != null)
            {
                if (Shape.adjustValues.Values.Count > 0)
                {
                    // The adjust value is in 10000ths of the mouth box height: with height 10, a
                    // value of 4653 gives about 4.65. Its sign picks which way the mouth bends.
                    smile = Convert.ToSingle(Shape.adjustValues.Values[0]) / 10000f * mouthHeight;
                }
                else
                {
                    smile = 0.5f * mouthHeight;
                }
            }
            else
            {
                smile = 0.5f * mouthHeight;
            }
            var depth = Math.Abs(smile);
            if (depth != 0f)
            {
                // The radius is that of the circle whose arc across mouthWidth rises 2 * depth,
                // which simplifies to depth + mouthWidth² / (16 * depth). For mouthWidth 100 and
                // depth 5, r = 130 and halfSweep = asin(50 / 130), about 22.6 degrees. The radius
                // is never below mouthWidth / 2, so the Asin argument stays within 1.
                radius = ((16f * depth * depth) + (mouthWidth * mouthWidth)) / 16f / depth;
                halfSweep = Convert.ToSingle(180.0 * Math.Asin((double)(mouthWidth / 2f / radius)) / Math.PI);
            }
            // A negative value draws the top of the circle: its peak sits depth above the mouth's
            // middle line and its ends depth below it, so the middle bends upward.
            if (smile < 0f)
            {
                Context.DrawArc(pen, (mouthLeft + (mouthWidth / 2f)) - radius + Offset + Shape.X,
                    (mouthTop + (mouthHeight / 2f)) - depth + Offset + Shape.Y, 2f * radius, 2f * radius, 270f - halfSweep,
                    2f * halfSweep);
            }
            else if (smile > 0f)
            {
                // A positive value draws the bottom of the circle: its lowest point sits depth
                // below the middle line and its ends depth above it.
                Context.DrawArc(pen, (mouthLeft + (mouthWidth / 2f)) - radius + Offset + Shape.X,
                    ((mouthTop + (mouthHeight / 2f)) + depth) - (2f * radius) + Offset + Shape.Y, 2f * radius, 2f * radius, 90f - halfSweep,
                    2f * halfSweep);
            }
            else
            {
                // A zero value draws a straight line across the middle of the mouth box.
                Context.DrawLine(pen, mouthLeft + Offset + Shape.X, (mouthTop + (mouthHeight / 2f)) + Offset + Shape.Y,
                    mouthLeft + mouthWidth + Offset + Shape.X, (mouthTop + (mouthHeight / 2f)) + Offset + Shape.Y);
            }
            base.DrawText();
            Context.Restore(graphicsState);
        }
    }
}
