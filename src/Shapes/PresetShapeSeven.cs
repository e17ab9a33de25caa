/*
 * Draws one preset auto-shape with six adjustment slots, set from info by property ids 327 to 332.
 * Draw merges those into the defaults and combines them with the static point, segment, guide,
 * text and connector tables in a ShapePathDefinition. An AutoShape paints the result with info's
 * line, fill and rotation before the text is drawn, all inside a saved graphics state.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
    internal class PresetShapeSeven : ShapeBase
    {
        /// <summary>
        /// Six defaults, overwritten by the merged array whenever info carries adjustment values. A
        /// call that finds none leaves whatever the field already holds.
        /// </summary>
        private int[] adjustValues = { -10080, 24300, -3600, 4050, -1800, 4050 }; // default adjustment values
        internal PresetShapeSeven(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo)
            : base(graphicsContext, offsetX, offsetY, shapeInfo)
        {
        }
        /// <summary>
        /// Corners of the 21600 by 21600 space closed at (0, 0), then three further entries.
        /// </summary>
        private static readonly Point[] vertices = new Point[] {     
        new Point(0, 0),
        new Point(21600, 0),
        new Point(21600, 21600),
        new Point(0, 21600),
        new Point(0, 0),
        new Point(-2147483648, -2147483647),
        new Point(-2147483646, -2147483645),
        new Point(-2147483644, -2147483643) };
        private static readonly ushort[] segments = new ushort [] {     
        4,
        24576, 32784,
        2,
        43520, 32768 };
        private static readonly Point[] connectorPoints = new Point[] {    
        new Point(10800, 0),
        new Point(0, 10800),
        new Point(10800, 21600),
        new Point(21600, 10800),
        new Point(-2147483648, -2147483647) };
        /// <summary>
        /// Eight guides numbered 327 to 334, while this shape's adjustment array has six entries,
        /// matching 327 to 332.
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
            // Truncated to ints toward zero, so a width of 99.6 becomes 99.
            int left = (int)this.info.X;
            int top = (int)this.info.Y;
            int width = (int)this.info.Width;
            int height = (int)this.info.Height;

            RectangleF rect2 = new RectangleF(left, top, width, height);

            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            // Defaults are restored on each call, so ids absent from info take these rather than
            // values left from an earlier Draw.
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
                    // Slots follow the ids in order, from 327 in slot 0 up to 332 in slot 5, and
                    // other ids are ignored. Example: one item 331=-2000 gives { -10080, 24300,
                    // -3600, 4050, -2000, 4050 }.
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

            // Changes the shared info.Fill, so the white outlasts this call. It must run before
            // GetColor below.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset117,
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
            // Drawn after the shape to sit on top, and before Restore so anti-aliasing still
            // applies.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
}
