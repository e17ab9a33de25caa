/*
 * Hands the drawing to an AutoShape built from a fixed custom path definition. The definition
 * holds static tables of vertices, segment codes, guides, a text rectangle and connection points,
 * plus one adjust value taken from info or defaulted to 0x708. Its width and height are both
 * 0x5460, the same 21600 the other painters divide adjust values by.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
    internal class CustomGeometryShape : ShapeBase
    {
        /// <summary>
        /// These static tables are shared by every instance and passed unchanged to
        /// ShapePathDefinition; only the adjust array varies.
        /// </summary>
        private static readonly Point[] vertices = new Point[] { new Point(0, 0), new Point(0x2a30, 0), new Point(0x5460, -2147483645), new Point(0x5460, -2147483647), new Point(0x5460, -2147483646), new Point(0x5460, -2147483644), new Point(0x2a30, 0x5460), new Point(0, 0x5460), new Point(0, 0), new Point(0, 0), new Point(0x2a30, 0), new Point(0x5460, -2147483645), new Point(0x5460, -2147483647), new Point(0x5460, -2147483646), new Point(0x5460, -2147483644), new Point(0x2a30, 0x5460), new Point(0, 0x5460) };
        private static readonly Point[] connectionPoints = new Point[] { new Point(0, 0), new Point(0, 0x5460), new Point(0x5460, 0x2a30) };
        private static readonly ShapeGuide[] guides = new ShapeGuide[] { new ShapeGuide(0x2001, 0x147, 1, 2), new ShapeGuide(0x2000, 0x147, 0, 0), new ShapeGuide(0x8000, 0x5460, 0, 0x147), new ShapeGuide(0x2000, 0x400, 0, 0), new ShapeGuide(0x8000, 0x5460, 0, 0x400) };
        private static readonly ShapeRectangle[] textRectangles = new ShapeRectangle[] { new ShapeRectangle(new Point(0, -2147483645), new Point(0x3b2e, -2147483644)) };
        private static readonly ushort[] segments = new ushort[] { 0x2001, 1, 0x2001, 1, 0x6000, 0x8014, 0x2001, 1, 0x2001, 0x8000 };
        private int[] adjustValues;

        internal CustomGeometryShape(IGraphicsContext graphicsContext, float left, float top, ShapeInfo info) : base(graphicsContext, left, top, info)
        {
            this.adjustValues = new int[] { 0x708 };
        }

        internal override void Draw()
        {
            // Position and size come from info.X, info.Y, Width and Height, truncated to int, not
            // from Left and Top.
            int x = (int)info.X;
            int y = (int)info.Y;
            int width = (int)info.Width;
            int height = (int)info.Height;
            RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
            GraphicsState state = graphics.Save();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            int adjust = 0;
            // Only the first adjust value is used. The array is rebuilt on every call, so an
            // earlier call's value never carries over.
            if (info.adjustValues.Values.Count > 0)
            {
                adjust = Convert.ToInt32(((AdjustValue)info.adjustValues.Values[0]).Value);
                this.adjustValues = new int[] { adjust };
            }
            else
            {
                this.adjustValues = new int[] { 0x708 };
            }
            ShapePathDefinition pathDefinition = new ShapePathDefinition(vertices, segments, guides, this.adjustValues, textRectangles, 0x5460, 0x5460, -2147483648, -2147483648, connectionPoints);
            // A non-solid fill is overwritten with white on info itself, so the change outlasts
            // this call and AutoShape receives a plain colour.
            if (info.Fill.IsNonSolid())
            {
                info.Fill.SetColor(Color.White);
            }
            AutoShape shape = new AutoShape(ShapePresetType.Custom, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), pathDefinition);
            shape.Rotation = info.Rotation;
            // Rotation is copied across before AutoShape draws, and the text is drawn over its
            // output.
            shape.Draw(graphics, info, bounds);
            base.DrawText();
            graphics.Restore(state);
        }
    }
}
