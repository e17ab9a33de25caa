/*
 * Paints a face: an ellipse filling the box, two small eyes shaded from the fill, and a mouth that
 * is an arc or a straight line depending on the first adjust value. The face is placed from Left
 * and Top, while the eyes and mouth are placed from info.X and info.Y plus offset. Text is drawn
 * last, before the saved graphics state is restored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    internal class SmileyShape : ShapeBase
    {
        /// <summary>
        /// Added to the eyes' and mouth's places; 0, as the other legacy painters draw from the
        /// shape's own X and Y.
        /// </summary>
        private float offset;

        internal SmileyShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override void Draw()
        {
            GraphicsState state = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF rect = new RectangleF(this.Left, this.Top, info.GetBounds().Width, info.GetBounds().Height);
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);
            Brush brush = GeometryHelper.CreateFillBrush(info.Fill, path);
            Pen pen = GeometryHelper.CreateLinePen(info.Line);
            graphics.FillEllipseInRect(brush, rect);
            graphics.DrawEllipseInRect(GeometryHelper.CreateLinePen(info.Line), rect);
            info.Fill.GetColor();
            GraphicsPath path2 = new GraphicsPath();
            // Each eye is a tenth of the face's width and height. Its corner sits 30% (left eye)
            // or 60% (right eye) across and 30% down.
            path2.AddEllipse((info.X + (info.GetBounds().Width * 0.3f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            Brush brush2 = null;
            // For a non-solid fill, the shaded brush is fitted to the eye's own path; otherwise it
            // is fitted to the whole face rectangle.
            if (info.Fill.IsNonSolid())
            {
                brush2 = GeometryHelper.CreateShadedBrush(info.Fill, path2, 0.8f, 0f);
            }
            else
            {
                brush2 = GeometryHelper.CreateShadedBrush(info.Fill, rect, 0.8f, 0f);
            }
            graphics.FillEllipse(brush2, (info.X + (info.GetBounds().Width * 0.3f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            graphics.DrawEllipse(pen, (info.X + (info.GetBounds().Width * 0.3f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            GraphicsPath path3 = new GraphicsPath();
            path3.AddEllipse((info.X + (info.GetBounds().Width * 0.6f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            Brush brush3 = null;
            if (info.Fill.IsNonSolid())
            {
                brush3 = GeometryHelper.CreateShadedBrush(info.Fill, path3, 0.8f, 0f);
            }
            else
            {
                brush3 = GeometryHelper.CreateShadedBrush(info.Fill, rect, 0.8f, 0f);
            }
            graphics.FillEllipse(brush3, (info.X + (info.GetBounds().Width * 0.6f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            graphics.DrawEllipse(pen, (info.X + (info.GetBounds().Width * 0.6f)) + this.offset, (info.Y + (info.GetBounds().Height * 0.3f)) + this.offset, info.GetBounds().Width * 0.1f, info.GetBounds().Height * 0.1f);
            // The mouth box spans from 2/9 to 7/9 of the width and from 7/10 to 8/10 of the
            // height, measured from info.X and info.Y.
            float mouthLeft = 2f * info.GetBounds().Width / 9f;
            float mouthTop = 7f * info.GetBounds().Height / 10f;
            float mouthWidth = 5f * info.GetBounds().Width / 9f;
            float mouthHeight = 1f * info.GetBounds().Height / 10f;
            float curve = 0f;
            float radius = 0f;
            float halfAngle = 0f;
            // An adjust value of 16473 gives a flat mouth. Every 1888 away from it moves curve by
            // one mouth height, negative below 16473 and positive above it. So 17417 gives +0.5
            // mouth heights, the same as the default.
            if (info.adjustValues.Values.Count > 0)
            {
                float adjust = Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value);
                if (adjust < 16473f)
                {
                    curve = -(((16473f - adjust) / 1888f) * mouthHeight);
                }
                else if (adjust == 16473f)
                {
                    curve = 0f;
                }
                else
                {
                    curve = ((adjust - 16473f) / 1888f) * mouthHeight;
                }
            }
            else
            {
                curve = mouthHeight * 0.5f;
            }
            float curveDepth = Math.Abs(curve);
            if (curveDepth != 0f)
            {
                // radius belongs to a circle whose arc over a chord of mouthWidth rises 2 ×
                // curveDepth, so the arc spans curveDepth above and below the mouth's centre line.
                // halfAngle is half the angle the chord subtends, in degrees. For a 162 × 100
                // face, mouthWidth is 90 and curveDepth 5, giving radius (400 + 8100) / 80 =
                // 106.25 and halfAngle = asin(45 / 106.25) ≈ 25°.
                radius = ((16f * curveDepth) * curveDepth) + (mouthWidth * mouthWidth);
                radius /= 16f * curveDepth;
                halfAngle = Convert.ToSingle((double)((180.0 * Math.Asin((double)((mouthWidth / 2f) / radius))) / Math.PI));
            }
            // A negative curve draws the top of the circle, centred on 270°, so the mouth bows
            // upward. A positive curve draws the bottom, centred on 90°, so it bows downward. Zero
            // draws a straight line through the box's middle.
            if (curve < 0f)
            {
                graphics.DrawArc(pen, (((mouthLeft + (mouthWidth / 2f)) - radius) + this.offset) + info.X, (((mouthTop + (mouthHeight / 2f)) - curveDepth) + this.offset) + info.Y, 2f * radius, 2f * radius, 270f - halfAngle, 2f * halfAngle);
            }
            else if (curve > 0f)
            {
                graphics.DrawArc(pen, (((mouthLeft + (mouthWidth / 2f)) - radius) + this.offset) + info.X, ((((mouthTop + (mouthHeight / 2f)) + curveDepth) - (2f * radius)) + this.offset) + info.Y, 2f * radius, 2f * radius, 90f - halfAngle, 2f * halfAngle);
            }
            else
            {
                graphics.DrawLine(pen, mouthLeft + this.offset + info.X, ((mouthTop + (mouthHeight / 2f)) + this.offset) + info.Y, (mouthLeft + mouthWidth) + this.offset + info.X, ((mouthTop + (mouthHeight / 2f)) + this.offset) + info.Y);
            }
            base.DrawText();
            graphics.Restore(state);
        }
    }
}
