/*
 * Measures text, font heights and region bounds for a DrawingSurface off-screen, through a private
 * Graphics built on a bitmap sized to that surface. Each MeasureString overload and GetBounds
 * first copy the surface's page unit and page scale onto that Graphics, so results come back in
 * the surface's current units. GetHeight and IsEmpty set nothing and use whatever settings the
 * previous call left. Dispose releases the Graphics before the bitmap it was created from.
 */
using System.Drawing;

namespace App.DrawingSurfaces
{
    internal class TextMeasurer : ITextMeasurer
    {
        private DrawingSurface surface;
        private Graphics graphics;
        private Bitmap bitmap;

        internal TextMeasurer(DrawingSurface drawingSurface)
        {
            surface = drawingSurface;
            // The bitmap is never drawn on; it only gives Graphics.FromImage a target matching the
            // surface size.
            bitmap = new Bitmap(drawingSurface.Width, drawingSurface.Height);
            graphics = Graphics.FromImage(bitmap);
        }

        public RectangleF GetBounds(Region region)
        {
            // Region bounds depend on the world transform, so the surface's transform is copied
            // here; the MeasureString overloads never set it.
            graphics.Transform = surface.GetTransform();
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return region.GetBounds(graphics);
        }

        public float GetHeight(Font font)
        {
            // The height is in the Graphics' current page unit, which is the unit set by the last
            // MeasureString or GetBounds call, or the Graphics default before any such call.
            return font.GetHeight(graphics);
        }

        public bool IsEmpty(Region region)
        {
            return region.IsEmpty(graphics);
        }

        public SizeF MeasureString(string text, Font font)
        {
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return graphics.MeasureString(text, font);
        }

        public SizeF MeasureString(string text, Font font, SizeF layoutArea)
        {
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return graphics.MeasureString(text, font, layoutArea);
        }

        public SizeF MeasureString(string text, Font font,
            PointF origin, StringFormat format)
        {
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return graphics.MeasureString(text, font,
                origin, format);
        }

        public SizeF MeasureString(string text, Font font,
            SizeF layoutArea, StringFormat format)
        {
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return graphics.MeasureString(text, font,
                layoutArea, format);
        }

        public SizeF MeasureString(string text, Font font,
            int width, StringFormat format)
        {
            graphics.PageUnit = surface.GetPageUnit();
            graphics.PageScale = surface.GetPageScale();
            return graphics.MeasureString(text, font,
                width, format);
        }

        public void Dispose()
        {
            graphics.Dispose();
            bitmap.Dispose();
        }
    }
}
