/*
 * Draws the shape's text-effect string through a TextPainter instead of filling an outline. The
 * shadow color, opacity, distance and offset are taken from the shape's line info. The text is
 * measured first so that the fill brush can be built over the measured text box, and the text is
 * then drawn with the same size, origin and format so the brush lines up with the glyphs. The
 * context's graphics state is saved at the start and restored at the end.
 */
namespace App.Shapes 
{ 
	using global::Shapes; 
    using App.DrawingSurfaces; 
    using System.Drawing; 
    using System.Drawing.Drawing2D; 

    internal class TextShadowShape : ShapeRenderer 
    { 
        internal TextShadowShape(IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape) 
        { 
        } 

        internal override void Draw() 
        { 
            IGraphicsContext graphics = this.Context; 
            // Saving the state keeps the anti-aliasing change from leaking into later drawing on
            // the shared context; Restore at the end undoes it.
            GraphicsState state = this.Context.Save(); 
            graphics.SmoothingMode = SmoothingMode.AntiAlias; 
            LineInfo lineInfo = this.Shape.GetLineInfo(); 
            TextEffectInfo textInfo = this.Shape.GetTextEffect(); 
            FontStyle fontStyle = FontStyle.Regular; 
            if (textInfo.FontItalic) 
            { 
                fontStyle = FontStyle.Italic; 
            } 
            // Transparency is scaled to a 0-255 alpha and truncated, so 0.5 gives 127.
            int shadowAlpha = (int) (255.0 * lineInfo.GetShadowTransparency()); 
            // The shadow distance is the horizontal offset minus the blur, truncated to an
            // integer; an offset of 6 and a blur of 2 give 4.
            int shadowDistance = (int) (lineInfo.GetShadowOffsetX() - lineInfo.GetShadowBlur()); 
            TextPainter painter = new TextPainter(); 
            painter.SetColorAndOutline(this.Shape.Fill.GetColor(), this.Shape.Line.ForeColor, (int) this.Shape.Line.Weight); 
            if (lineInfo.IsShadowVisible()) 
            { 
                painter.SetShadowEnabled(true); 
                painter.ClearShadow(); 
                // The shadow takes the line's RGB color with the computed alpha, and its offset is
                // the truncated X and Y shadow offsets.
                painter.SetShadow(Color.FromArgb(shadowAlpha, (int) lineInfo.ForeColor.R, (int) lineInfo.ForeColor.G, (int) lineInfo.ForeColor.B), shadowDistance, new Point((int) lineInfo.GetShadowOffsetX(), (int) lineInfo.GetShadowOffsetY())); 
            } 
            else 
            { 
                painter.SetShadowEnabled(false); 
            } 
            Font font = new Font(textInfo.FontName, (float) textInfo.FontSize); 
            // The Font is built only to resolve the family name that the painter works with.
            FontFamily fontFamily = new FontFamily(font.Name); 
            StringFormat format = new StringFormat(); 
            float textWidth = 0f; 
            float textHeight = 0f; 
            // The measuring call must use the same size (font size plus 12), origin (-10,0) and
            // format as the DrawText call below. Otherwise the brush rectangle built from
            // textWidth and textHeight would not match the drawn text.
            painter.MeasureText(graphics, fontFamily, fontStyle, textInfo.FontSize + 12, textInfo.Text, new Point(-10, 0), format, ref textWidth, ref textHeight); 
            RectangleF rectangleF = new RectangleF(0f, 0f, textWidth, textHeight); 
            GraphicsPath path = new GraphicsPath(); 
            path.AddRectangle(rectangleF); 
            // The fill brush is created over a rectangle of the measured text size at the origin,
            // so gradient or pattern fills span the text's extent.
            Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, path); 
            painter.SetBrushAndOutline(brush, this.Shape.Line.ForeColor, (int) this.Shape.Line.Weight); 
            painter.DrawText(graphics, fontFamily, fontStyle, textInfo.FontSize + 12, textInfo.Text, new Point(-10, 0), format); 
            this.Context.Restore(state); 
        } 
    } 
}
