/*
 * Draws one preset auto-shape. Draw merges adjustment values with property ids 327 to 330 into
 * four defaults and packs them with the static point, segment, guide, text and connector tables
 * into a ShapePathDefinition. It hands that to an AutoShape built from info's bounds, line and
 * fill. Smoothing is switched on inside a saved graphics state that is restored after the text is
 * drawn.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
    internal class PresetShapeFive : ShapeBase
    {
        /// <summary>
        /// Holds the defaults until a Draw finds adjustment values in info. The merged array then
        /// stays here, so a later Draw whose info has none reuses it instead of these defaults.
        /// </summary>
        private int[] adjustValues = { -1800, 24300, -1800, 4050 }; // default adjustment values
        internal PresetShapeFive(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo)
            : base(graphicsContext, offsetX, offsetY, shapeInfo)
        {
        }
        private static readonly Point[] vertices = new Point[] {    
        new Point(0, 0),
        new Point(21600, 0),
        new Point(21600, 21600),
        new Point(0, 21600),
        new Point(0, 0),
        new Point(-2147483648, -2147483647),
        new Point(-2147483646, -2147483645) };
        private static readonly ushort[] segments = new ushort [] {    
        4,
        24576, 32784,
        1,
        43520, 32768 };
        private static readonly Point[] connectorPoints = new Point[] {    
        new Point(10800, 0),
        new Point(0, 10800),
        new Point(10800, 21600),
        new Point(21600, 10800),
        new Point(-2147483648, -2147483647) };
        /// <summary>
        /// The second arguments 327 to 334 are the same numbers the adjustment loop matches, though
        /// this shape's loop reads only 327 to 330.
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
            // The int casts truncate toward zero, so an X of 12.9 becomes 12, and rect2 is built
            // from these whole numbers.
            int left = (int)this.info.X;
            int top = (int)this.info.Y;
            int width = (int)this.info.Width;
            int height = (int)this.info.Height;

            RectangleF rect2 = new RectangleF(left, top, width, height);

            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            // The loop needs Values to be an ArrayList of AdjustValue items. The as cast yields
            // null for another collection type, and any other element type fails the foreach cast.
            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            int ADJ_0 =-1800;// default adjustment values
            int ADJ_1 = 24300;
            int ADJ_2 = -1800;
            int ADJ_3 = 4050;
            if (this.info.adjustValues.Values.Count > 0)
            {

                foreach (AdjustValue webPrstGeom in hashtable)
                {
                    // Each id fills one slot, other ids are ignored, and a repeated id keeps its
                    // last value. Example: items 328=20000 and 330=3000 give { -1800, 20000,
                    // -1800, 3000 }.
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

            // Sets the color on the shared info.Fill, so the white persists after this call. It
            // has to run before GetColor below for the AutoShape to receive it.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset115,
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



            // Text goes on after the shape so it lies on top, and before Restore so it is still
            // anti-aliased.
            base.DrawText();
            this.graphics.Restore(gstate);
        }
    }
}
