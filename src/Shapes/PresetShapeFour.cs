/*
 * Draws one preset auto-shape whose eight adjustment slots can all be set from info, by property
 * ids 327 to 334. Draw collects them into a fresh array over the defaults and builds a
 * ShapePathDefinition from it and the static tables. An AutoShape paints it in the shape's bounds
 * with info's line and fill, and the text is drawn before the saved graphics state is restored.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
    internal class PresetShapeFour : ShapeBase
    {
        /// <summary>
        /// Eight defaults, one per guide. The merged array replaces them whenever info carries
        /// adjustment values and is kept for later calls when it does not.
        /// </summary>
        private int[] adjustValues = { 23400,24400,25200,21600,25200,4050,23400,4050 }; // default adjustment values
        internal PresetShapeFour(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo)
            : base(graphicsContext, offsetX, offsetY, shapeInfo)
        {
        }
        /// <summary>
        /// Corners of the 21600 by 21600 space closed at (0, 0), then six further entries.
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
        new Point(-2147483642, -2147483641),
        new Point(-2147483642, 0),
        new Point(-2147483642, 21600) };
        private static readonly ushort[] segments = new ushort [] {    
        4,
        24576,32768,
        3, 
        43520,32768,
        1,
        43520,32803 };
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

            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            // A new array on every call, so the one stored in the field below is never shared with
            // an earlier Draw. Ids missing from info get these defaults rather than earlier
            // values.
            int[] value = new int[] { 23400,24400,25200,21600,25200,4050,23400,4050 };
            if (this.info.adjustValues.Values.Count > 0)
            {

                foreach (AdjustValue webPrstGeom in hashtable)
                {
                    // Ids 327 to 334 map to slots 0 to 7 in order, other ids are skipped, and the
                    // last item with a given id wins. Example: a single item 334=5000 yields {
                    // 23400, 24400, 25200, 21600, 25200, 4050, 23400, 5000 }.
                    if (webPrstGeom.GetPropertyId() == 327)
                        value[0] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 328)
                        value[1] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 329)
                        value[2] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 330)
                        value[3] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 331)
                        value[4] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 332)
                        value[5] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 333)
                        value[6] = Convert.ToInt32(webPrstGeom.Value);
                    if (webPrstGeom.GetPropertyId() == 334)
                        value[7] = Convert.ToInt32(webPrstGeom.Value);

                }
                this.adjustValues = value;
            }
            #endregion
            // The two 21600 arguments match the extent of the point, connector and text tables.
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

            // Writes white into the shared info.Fill, which outlasts this call, so it must come
            // before GetColor below.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset122,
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



            // Drawn after the shape so the text lies over it, and before Restore so it is drawn
            // with anti-aliasing.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
}
