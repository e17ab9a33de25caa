/*
 * Draws one preset auto-shape with six adjustment slots, filled from info under property ids 327
 * to 332. Draw merges them into the defaults and builds a ShapePathDefinition from them and the
 * static tables. An AutoShape paints it within the shape's truncated bounds using info's line,
 * fill and rotation. The text is drawn last, then the saved graphics state is restored.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
    internal class PresetShapeThree : ShapeBase
    {
        /// <summary>
        /// Six defaults that the merged array replaces whenever info carries adjustment values.
        /// Otherwise the field keeps whatever it already holds.
        /// </summary>
        private int[] adjustValues = { -10080, 24300, -3600, 4050, -1800, 4050 }; // default adjustment values
        internal PresetShapeThree(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo)
            : base(graphicsContext, offsetX, offsetY, shapeInfo)
        {
        }
        /// <summary>
        /// Corners of the 21600 by 21600 space closed at (0, 0), then five further entries.
        /// </summary>
        private static readonly Point[] vertices = new Point[] {    
        new Point(0, 0),
        new Point(21600, 0),
        new Point(21600, 21600),
        new Point(0, 21600),
        new Point(0, 0),
        new Point(-2147483648, -2147483647),
        new Point(-2147483646, -2147483645),
        new Point(-2147483644, -2147483643),
        new Point(-2147483644, 0),
        new Point(-2147483644, 21600) };
        private static readonly ushort[] segments = new ushort [] {    
        4,
        24576,32768,
        2,
        43520,32768,
        1, 
        43520,32803 };
        /// <summary>
        /// Midpoints of the four edges, 10800 being half of 21600, then one more entry.
        /// </summary>
        private static readonly Point[] connectorPoints = new Point[] {    
        new Point(10800, 0),
        new Point(0, 10800),
        new Point(10800, 21600),
        new Point(21600, 10800),
        new Point(-2147483648, -2147483647) };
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
            int left = (int)this.info.X;
            int top = (int)this.info.Y;
            int width = (int)this.info.Width;
            int height = (int)this.info.Height;

            RectangleF rect2 = new RectangleF(left, top, width, height);

            // Saved before switching smoothing so Restore can undo it.
            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            // The foreach relies on Values being an ArrayList of AdjustValue items, and other
            // element types fail its cast.
            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            // Reinitialised on each call, so missing ids fall back here rather than to an earlier
            // Draw's values.
            int ADJ_0 = -10080;// default adjustment values
            int ADJ_1 = 24300;
            int ADJ_2 = -3600;
            int ADJ_3 = 4050;
            int ADJ_4 = -1800;
            int ADJ_5 = 4050;
            if (this.info.adjustValues.Values.Count > 0)
            {

                foreach (AdjustValue webPrstGeom in hashtable)
                {
                    // Ids 327 to 332 fill slots 0 to 5 in that order, others are skipped, and a
                    // repeated id keeps its last value. Example: 329=-2400 and 332=5000 give {
                    // -10080, 24300, -2400, 4050, -1800, 5000 }.
                    if (webPrstGeom.GetPropertyId() == 327)
                        ADJ_0 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 328)
                        ADJ_1 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 329)
                        ADJ_2 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 330)
                        ADJ_3 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 331)
                        ADJ_4 = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 332)
                        ADJ_5 = Convert.ToInt32(webPrstGeom.Value);
                }
                this.adjustValues = new int[] { ADJ_0, ADJ_1, ADJ_2, ADJ_3, ADJ_4, ADJ_5 };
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

            // Sets white on the shared info.Fill, so it stays white after Draw. It must come
            // before GetColor.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset121,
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



            // Drawn after the shape so the text is on top, and before Restore so it is
            // anti-aliased.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
}
