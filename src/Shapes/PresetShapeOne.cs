/*
 * Draws one preset auto-shape with four adjustment slots. Draw overrides the defaults with values
 * carried in info under property ids 327 to 330 and builds a ShapePathDefinition from them and the
 * static tables. An AutoShape paints it with info's line, fill and rotation inside the truncated
 * bounds, followed by the text. The graphics state is saved before and restored after.
 */
using System;
using System.Drawing;
using System.Collections;
using App.DrawingSurfaces;
using ShapeGeometry;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class PresetShapeOne : ShapeBase
	{
        /// <summary>
        /// Used as is only while no Draw has yet found adjustment values in info. After that it
        /// holds the last merged set.
        /// </summary>
        private int [] adjustValues = {-1800, 24300, -1800, 4050}; // default adjustment values
        internal PresetShapeOne(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo shapeInfo):base(graphicsContext,offsetX,offsetY,shapeInfo)
		{
		}
        private static readonly Point [] vertices = new Point [] {    
        new Point(0, 0),
        new Point(21600, 0),
        new Point(21600, 21600),
        new Point(0, 21600),
        new Point(0, 0),
        new Point(-2147483648, -2147483647),
        new Point(-2147483646, -2147483645) };
        private static readonly ushort [] segments = new ushort [] {   
        4,
        24576, 32768,
        1,
        43520, 32768 };
        /// <summary>
        /// Midpoints of the top, left, bottom and right edges, 10800 being half of 21600, then one
        /// more entry.
        /// </summary>
        private static readonly Point [] connectorPoints = new Point [] {    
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
			// Casting truncates toward zero, so 40.8 becomes 40. Both rect2 and the AutoShape use
			// these whole values.
			int left=(int)this.info.X;
			int top=(int)this.info.Y;
			int width=(int)this.info.Width;
			int height=(int)this.info.Height;

            RectangleF rect2 = new RectangleF(left, top, width, height);

            // Saved before the smoothing change so the Restore at the end gives the caller back
            // its previous mode.
            GraphicsState gstate = this.graphics.Save();
            this.graphics.SmoothingMode = SmoothingMode.AntiAlias;

            #region 增加自定调整值的支持

            // Values must be an ArrayList holding AdjustValue items. The as cast gives null for
            // other collection types, and other element types fail the foreach cast.
            ArrayList hashtable = this.info.adjustValues.Values as ArrayList;
            // Reset on each call, so ids absent from info fall back to these, not to values an
            // earlier Draw stored.
            int ADJ_0 = -1800;// default adjustment values
            int ADJ_1 = 24300;
            int ADJ_2 = -1800;
            int ADJ_3 = 4050;
            if (this.info.adjustValues.Values.Count > 0)
            {

                foreach (AdjustValue webPrstGeom in hashtable)
                {
                    // Later items with the same id overwrite earlier ones. Example: 327=-900 then
                    // 327=-600 leaves ADJ_0 at -600, giving { -600, 24300, -1800, 4050 }.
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

            // Mutates the shared info.Fill, so the white remains after Draw. It has to precede
            // GetColor.
            if (this.info.Fill.IsNoFill()) this.info.Fill.SetColor(Color.White);

            AutoShape autoShape = new AutoShape(
                ShapePresetType.Preset107,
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
            base.DrawText();
            this.graphics.Restore(gstate);
		}
	}
}
