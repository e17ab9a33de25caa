/*
 * Paints a brace: a vertical spine at the box's horizontal centre, bent by quarter arcs into two
 * ends on one side and a point on the other. Two lengths steer it: curve, the height of each
 * quarter arc, and middle, the point's distance below the top. Both are fractions of the height
 * taken from the adjust values over 21600. The flip mode picks the side; the fill path is painted
 * first, then the outline is stroked, and the text is laid on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
    internal class BracketShape2 : ShapeBase
    {
        internal BracketShape2(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
        }

        internal override void Draw()
        {
            float x = Left;
            float y = Top;
            float width = info.GetBounds().Width;
            float height = info.GetBounds().Height;
            GraphicsState state = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF rect = new RectangleF(x, y, width, height);
            Brush brush = GeometryHelper.CreateFillBrush(info.Fill, rect);
            Pen pen = GeometryHelper.CreateLinePen(info.Line);
            float curve = 0f;
            float middle = 0f;
            // With two adjust values, the first sets curve and the second sets middle, each as
            // height × value / 21600. For a height of 120 and values 1800 and 10800, curve is 10
            // and middle is 60.
            if (info.adjustValues.Values.Count == 2)
            {
                curve = height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
                middle = height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f;
            }
            else if (info.adjustValues.Values.Count == 1)
            {
                // A lone adjust value is matched by its property id: 0x147 feeds curve and 0x148
                // feeds middle, and whichever of the two it does not feed keeps its default.
                if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 0x147)
                {
                    curve = height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
                }
                else
                {
                    curve = height / 10f;
                }
                if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 0x148)
                {
                    middle = height * Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f;
                }
                else
                {
                    middle = (3f * height) / 6f;
                }
            }
            else
            {
                // With no adjust values, or more than two, the defaults are a tenth of the height
                // for curve and half the height for middle.
                curve = height / 10f;
                middle = (3f * height) / 6f;
            }
            // Taking absolute values keeps a negative adjust from giving the arc rectangles a
            // negative height of 2 × curve.
            curve = Math.Abs(curve);
            middle = Math.Abs(middle);
            // Modes 1 and 2 put the ends on the left edge (x) and the point on the right edge (x +
            // width); modes 3 and 4 mirror that. Any other mode draws neither fill nor outline,
            // only the text.
            switch (info.FlipMode)
            {
                case 1:
                case 2:
                // The fill is one figure from the top end down the spine through the point to the
                // bottom end. CloseFigure joins the bottom end straight back to the top end along
                // the left edge. With curve 10 and middle 60 in a 120-high box, the spine runs
                // from y+10 to y+50 and from y+70 to y+110.
                if (!info.Fill.IsNoFill())
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddArc((x - (width / 2f)), y, width, 2f * curve, 270f, 90f);
                    path.AddLine((float)(x + (width / 2f)), (float)(y + curve), (float)(x + (width / 2f)), (float)((y + middle) - curve));
                    path.AddArc((float)(x + (width / 2f)), (float)((y + middle) - (2f * curve)), width, 2f * curve, 180f, -90f);
                    path.AddArc((float)(x + (width / 2f)), y + middle, width, 2f * curve, 270f, -90f);
                    path.AddLine((float)(x + (width / 2f)), (float)((y + middle) + curve), (float)(x + (width / 2f)), (float)((y + height) - curve));
                    path.AddArc((float)(x - (width / 2f)), (float)((y + height) - (2f * curve)), width, 2f * curve, 0f, 90f);
                    path.CloseFigure();
                    graphics.FillPath(brush, path);
                }
                // A hidden line skips the stroke but not the text, which is drawn after the
                // switch.
                if (info.Line.IsHidden())
                {
                    break;
                }
                // The outline repeats the fill's arcs and lines piece by piece, so it leaves out
                // the closing edge.
                graphics.DrawArc(pen, (x - (width / 2f)), y, width, 2f * curve, 270f, 90f);
                graphics.DrawArc(pen, (float)(x + (width / 2f)), (float)((y + middle) - (2f * curve)), width, 2f * curve, 180f, -90f);
                graphics.DrawArc(pen, (float)(x + (width / 2f)), y + middle, width, 2f * curve, 270f, -90f);
                graphics.DrawArc(pen, (x - (width / 2f)), (float)((y + height) - (2f * curve)), width, 2f * curve, 0f, 90f);
                graphics.DrawLine(pen, (float)(x + (width / 2f)), (float)(y + curve), (float)(x + (width / 2f)), (float)((y + middle) - curve));
                graphics.DrawLine(pen, (float)(x + (width / 2f)), (float)((y + middle) + curve), (float)(x + (width / 2f)), (float)((y + height) - curve));
                break;
                case 3:
                case 4:
                // The mirrored fill closes along the right edge (x + width), where its ends sit.
                if (!info.Fill.IsNoFill())
                {
                    GraphicsPath path2 = new GraphicsPath();
                    path2.AddArc((x + (width / 2f)), y, width, 2f * curve, 270f, -90f);
                    path2.AddLine((float)(x + (width / 2f)), (float)(y + curve), (float)(x + (width / 2f)), (float)((y + middle) - curve));
                    path2.AddArc((float)(x - (width / 2f)), (float)((y + middle) - (2f * curve)), width, 2f * curve, 0f, 90f);
                    path2.AddArc((float)(x - (width / 2f)), y + middle, width, 2f * curve, 270f, 90f);
                    path2.AddLine((float)(x + (width / 2f)), (float)((y + middle) + curve), (float)(x + (width / 2f)), (float)((y + height) - curve));
                    path2.AddArc((float)(x + (width / 2f)), (float)((y + height) - (2f * curve)), width, 2f * curve, 180f, -90f);
                    path2.CloseFigure();
                    graphics.FillPath(brush, path2);
                }
                if (info.Line.IsHidden())
                {
                    break;
                }
                graphics.DrawArc(pen, (x + (width / 2f)), y, width, 2f * curve, 270f, -90f);
                graphics.DrawArc(pen, (x - (width / 2f)), (float)((y + middle) - (2f * curve)), width, 2f * curve, 0f, 90f);
                graphics.DrawArc(pen, (float)(x - (width / 2f)), y + middle, width, 2f * curve, 270f, 90f);
                graphics.DrawArc(pen, (x + (width / 2f)), (float)((y + height) - (2f * curve)), width, 2f * curve, 180f, -90f);
                graphics.DrawLine(pen, (float)(x + (width / 2f)), (float)(y + curve), (float)(x + (width / 2f)), (float)((y + middle) - curve));
                graphics.DrawLine(pen, (float)(x + (width / 2f)), (float)((y + middle) + curve), (float)(x + (width / 2f)), (float)((y + height) - curve));
                break;
            }
            base.DrawText();
            graphics.Restore(state);
        }
    }
}
