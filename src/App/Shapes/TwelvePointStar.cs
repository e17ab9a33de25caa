/*
 * Builds a twelve-pointed star outline and draws the shape's text in a fixed central box.
 * CreatePath sizes the notch ring from the first adjust value or a default ratio, then joins tip,
 * notch and next tip for twelve 30-degree sectors. DrawText does not use the path. It sizes its
 * box from the shape's own bounds, shrinks it for a visible outline, and adjusts it for alignment
 * and text-frame margins before handing it to the shared text drawing routine.
 */
using Shapes;
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
    internal class TwelvePointStar : ShapeRenderer
    {
        internal TwelvePointStar(IGraphicsContext context, float left, float top, ShapeElement shape) :
            base(context, left, top, shape)
        {
        }

        internal override GraphicsPath CreatePath(RectangleF bounds)
        {
            float x = bounds.X;
            float y = bounds.Y;
            float width = bounds.Width;
            float height = bounds.Height;
            float adjustment = 0f;
            if ((this.Shape.adjustValues != null) && (this.Shape.adjustValues.Values.Count > 0))
            {
                // Whichever branch runs, the base is the height, because Min picks it for wide
                // shapes and Max picks it otherwise. The default ratio is 38541/100000.
                if (width > height)
                {
                    adjustment = Math.Min(width, height);
                    adjustment = (((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0]))) / 100000f);
                }
                else
                {
                    adjustment = Math.Max(width, height);
                    adjustment = (((adjustment * Convert.ToSingle(this.Shape.adjustValues.Values[0]))) / 100000f);
                }
            }
            else if (width > height)
            {
                adjustment = Math.Min(width, height);
                adjustment = (((adjustment * 38541f) / 100000f));
            }
            else
            {
                adjustment = Math.Max(width, height);
                adjustment = (((adjustment * 38541f) / 100000f));
            }
            // Height is unchanged, so innerHeight is twice the adjustment. For H=100 with the
            // default, the notch ring is 77.082 tall.
            float innerMargin = (float)((float)((bounds.Height / 2f) - adjustment));
            float innerHeight = (float)((float)((height - (2f * innerMargin))));
            float innerWidth = (float)(((innerHeight * width) / height));
            GraphicsPath path = new GraphicsPath();
            PointF[] points = new System.Drawing.PointF[3];
            // Tips lie every 30 degrees from 0, including 90 and 270, which touch the top and
            // bottom of the bounds. Notches sit 15 degrees past each tip.
            for (int i = 0; i < 12; i++)
            {
                points[0] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians((i * 30))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians((i * 30))) * height) / 2.0))));
                points[2] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(((i + 1) * 30))) * (width / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(((i + 1) * 30))) * height) / 2.0))));
                points[1] = new PointF((float)((int)(x + ((width / 2f) + (Math.Cos(AngleMath.ToRadians(15 + (i * 30))) * (innerWidth / 2.0))))), (float)((int)((y + (height / 2f)) + ((-Math.Sin(AngleMath.ToRadians(15 + (i * 30))) * innerHeight) / 2.0))));
                path.AddLine(points[0], points[1]);
                path.AddLine(points[1], points[2]);
            }
            return path;
        }

        internal override void DrawText()
        {
            // The box starts 26% across and 27% down the shape bounds and is 48% of its width and
            // height. Bounds of (0,0,100,100) give (26,27,48,48).
            RectangleF rect = new RectangleF((Shape.GetBounds().X + (Shape.GetBounds().Width * 0.26f)), (Shape.GetBounds().Y + (Shape.GetBounds().Height * 0.27f)), (Shape.GetBounds().Width * 0.48f), (this.Shape.GetBounds().Height * 0.48f));
            // A visible outline shrinks the box by half the line weight on every side. With a
            // weight of 2 the example becomes (27,28,46,46).
            if (!Shape.Line.IsHidden())
            {
                rect.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
            }
            float fontScale = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
            // For Left or Justify alignment the box moves right by the font scale factor and keeps
            // its width. For Right or Center it keeps its position and loses that amount of width.
            // Any other alignment leaves it as is.
            if ((this.Shape.TextHorizontalAlignment != TextAlignment.Left) &&
                (this.Shape.TextHorizontalAlignment != TextAlignment.Justify))
            {
                if ((this.Shape.TextHorizontalAlignment == TextAlignment.Right) ||
                    (this.Shape.TextHorizontalAlignment == TextAlignment.Center))
                {
                    rect.Width = (float)((float)((rect.Width - fontScale)));
                }
            }
            else
            {
                rect.X = (float)((rect.X + fontScale));
            }
            // The left and top margins move the box right and down without reducing its width or
            // height.
            rect.X = (float)((rect.X + this.Shape.TextFrame.LeftMargin));
            rect.Y = (float)((rect.Y + this.Shape.TextFrame.TopMargin));
            // Text that is exactly a single newline draws nothing. Any other text is drawn with
            // the shape's orientation, font, colour, alignment and direction.
            if (!this.Shape.Text.Equals("\n"))
            {
                ShapeRenderer3.DrawShapeText(Context, this.Shape, rect, this.Shape.Text, this.Shape.GetTextOrientation(),
                    this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment,
                    this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
            }
        }
    }
}
