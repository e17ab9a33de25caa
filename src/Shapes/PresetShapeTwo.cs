/*
 * Draws one preset auto-shape with four adjustment slots, defaulting to -8280, 24300, -1800 and
 * 4050 and overridable by info values under property ids 327 to 330. The merged values and static
 * tables form a ShapePathDefinition that an AutoShape paints with info's line, fill and rotation.
 * Text is drawn afterward, and the saved graphics state is restored last.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
    internal class PresetShapeTwo : ShapeBase
    {
        /// <summary>
        /// Overwritten by the merged array whenever info carries adjustment values. A later call
        /// with none keeps passing that stored array.
        /// </summary>
        private int[] adjustValues = { -8280, 24300, -1800, 4050 }; // default adjustment values
        internal PresetShapeTwo(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo)
            : base(graphicsContext, offsetX, offsetY, shapeInfo)
        {
        }
        
        /// <summary>
        /// Corners of the 21600 by 21600 space closed at (0, 0), then four further entries.
        /// </summary>
        private static readonly Point[] vertices = new Point[] {    
        new Point(0, 0),
        new Point(21600, 0),
        new Point(21600, 21600),
        new Point(0, 21600),
        new Point(0, 0),
        new Point(-2147483648, -2147483647),
        new Point(-2147483646, -2147483645),
        new Point(-2147483646, 0),
        new Point(-2147483646, 21600) };
        private static readonly ushort[] segments = new ushort [] {    
        4,
        24576, 32768,
        1,
        43520, 32768,
        1,
        43520, 32803 };
        private static readonly Point[] connectorPoints = new Point[] {    
        new Point(10800, 0),
        new Point(0, 10800),
        new Point(10800, 21600),
        new Point(21600, 10800),
        new Point(-2147483648, -2147483647) };
        /// <summary>
        /// Guides numbered 327 to 334, while only four adjustment values, for 327 to 330, exist
        /// here.
        /// </summary>
        private static readonly ShapeGuide[] guides = new ShapeGuide [] {                
            new ShapeGuide(8192, 327, 0, 0),                
            new ShapeGuide(8192, 328, 0, 0),
            new ShapeGuide(8192, 329, 0, 0),
            new ShapeGuide(8192, 330, 0, 0),
            new ShapeGuide(8192, 331, 0, 0),
            new ShapeGuide(8192, 332, 0, 0),
            new ShapeGuide(8192, 333, 0, 0),
            new ShapeGuide(8192, 334, 0, 0)};            
        private static readonly ShapeRectangle[] textRectangles = new ShapeRectangle [] {         
            new ShapeRectangle(0, 0, 21600, 21600)};

        internal override void Draw()
        {
            // The int casts truncate toward zero, so a height of 50.5 becomes 50.
            int left = (int)this.info.X;
            int top = (int)this.info.Y;
            int width = (int)this.info.Width;
            int height = (int)this.info.Height;

            RectangleF rect2 = new RectangleF(left, top, width, height);

            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            // Values must be an ArrayList of AdjustValue items whenever it has entries, since the
            // as cast yields null for any other collection type.
            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            // Fresh defaults each call, so ids absent from info do not inherit an earlier Draw's
            // values.
            int ADJ_0 = -8280;// default adjustment values
            int ADJ_1 = 24300;
            int ADJ_2 = -1800;
            int ADJ_3 = 4050;
            if (this.info.adjustValues.Values.Count > 0)
            {

                foreach (AdjustValue webPrstGeom in hashtable)
                {
                    // A repeated id keeps its last value. Example: 330=3600 alone gives { -8280,
                    // 24300, -1800, 3600 }.
                    if (webPrstGeom.GetPropertyId() == 327)
                        ADJ_0 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 328)
                        ADJ_1 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 329)
                        ADJ_2 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 330)
                        ADJ_3 = Convert.ToInt32(webPrstGeom.Value);
                }
                this.adjustValues = new int[] { ADJ_0, ADJ_1, ADJ_2, ADJ_3 };
            }
            #endregion
            ShapePathDefinition pathDefinition = new ShapePathDefinition(
                vertices,
                segments,
                guides,
                adjustValues,
                textRectangles,
                21600,
                21600,
                int.MinValue,
                int.MinValue,
                connectorPoints);

            // Changes the shared info.Fill, so the white remains for later readers. It must
            // precede GetColor.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset120,
                left,
                top,
                width,
                height,
                this.info.Line.ForeColor,
                this.info.Line.Weight,
                this.info.Fill.GetColor(),
                pathDefinition);
            autoShape.Rotation = this.info.Rotation;
            autoShape.Draw(this.graphics, this.info, rect2);



            // Drawn over the shape and before Restore, so anti-aliasing still applies.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
}
