/*
 * Draws one preset block shape from fixed path tables, three adjustment numbers, and the shape's
 * line, fill and rotation. The static vertex, segment, guide, text-rectangle and glue-point tables
 * are shared by every instance, and only adjustValues is held per instance. Draw saves the
 * graphics state and turns on anti-aliasing. It then resolves the three adjustments from
 * info.adjustValues and bundles them with the tables into a ShapePathDefinition. An AutoShape
 * draws that definition into the shape's rectangle, then text is drawn and the saved state
 * restored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ShapeGeometry;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class ArrowBlockShape : ShapeBase
	{
		/// <summary>
		/// Only the array reference is readonly, so writing to an element would change it for every
		/// instance of the class.
		/// </summary>
		private static readonly Point[] gluePoints = new Point[]
		{
			new Point(0, -2147483626),
			new Point(-2147483646, -2147483631),
			new Point(0, -2147483629),
			new Point(-2147483646, -2147483630),
			new Point(21600, -2147483633)
		};
		private static readonly ShapeRectangle[] textRectangles = new ShapeRectangle[]
		{
			new ShapeRectangle(2900, -2147483628, 18700, -2147483627)
		};
		/// <summary>
		/// Passed unchanged, together with adjustValues, to ShapePathDefinition. The other shape
		/// classes keep their own identical copies, so an edit here does not reach them.
		/// </summary>
		private static readonly ShapeGuide[] guides = new ShapeGuide[]
		{
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(8192, 328, 0, 0),
			new ShapeGuide(8192, 329, 0, 0),
			new ShapeGuide(32768, 21600, 0, 328),
			new ShapeGuide(32768, 21600, 0, 329),
			new ShapeGuide(24576, 327, 1027, 0),
			new ShapeGuide(57344, 328, 328, 1031),
			new ShapeGuide(8192, 327, 21600, 0),
			new ShapeGuide(24576, 1033, 1030, 0),
			new ShapeGuide(8193, 1029, 1, 2),
			new ShapeGuide(40975, 1028, 21600, 1033),
			new ShapeGuide(24576, 1034, 1033, 0),
			new ShapeGuide(24591, 1030, 1029, 21600),
			new ShapeGuide(32768, 21600, 0, 1036),
			new ShapeGuide(24576, 1029, 1030, 0),
			new ShapeGuide(8193, 1038, 1, 2),
			new ShapeGuide(24576, 1035, 1030, 0),
			new ShapeGuide(40960, 1035, 0, 1027),
			new ShapeGuide(24576, 1040, 1027, 0),
			new ShapeGuide(24576, 1039, 1033, 0),
			new ShapeGuide(8193, 327, 2, 7),
			new ShapeGuide(40960, 328, 0, 1044),
			new ShapeGuide(8193, 1030, 1, 2)
		};
		/// <summary>
		/// Used only as the segment argument beside vertices in the ShapePathDefinition call.
		/// </summary>
		private static readonly ushort[] segmentInfo = new ushort[]
		{
			42244,
			1,
			41732,
			1,
			24576,
			32770,
			42244,
			4,
			41732,
			24576,
			32768
		};
		private static readonly Point[] vertices = new Point[]
		{
			new Point(-21600, 0),
			new Point(21600, -2147483643),
			new Point(0, 0),
			new Point(21600, -2147483639),
			new Point(21600, -2147483640),
			new Point(-21600, -2147483642),
			new Point(21600, -2147483634),
			new Point(21600, -2147483640),
			new Point(0, -2147483642),
			new Point(0, 0),
			new Point(-21600, 0),
			new Point(21600, -2147483643),
			new Point(-2147483636, -2147483633),
			new Point(-2147483646, -2147483637),
			new Point(-2147483646, -2147483631),
			new Point(0, -2147483629),
			new Point(-2147483646, -2147483630),
			new Point(-2147483646, -2147483632),
			new Point(-21600, -2147483642),
			new Point(21600, -2147483634),
			new Point(-2147483646, -2147483632),
			new Point(-2147483636, -2147483633)
		};
		/// <summary>
		/// Starts at 13000, 19400, 7200, the same numbers Draw falls back to slot by slot. Draw
		/// replaces the field whenever info supplies values, and the replacement stays. A later
		/// Draw with no values therefore reuses the last resolved numbers, not these defaults.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			13000,
			19400,
			7200
		};
		/// <summary>
		/// Does no work of its own beyond the base constructor.
		/// </summary>
		internal ArrowBlockShape(IGraphicsContext graphics, float originX, float originY, ShapeInfo shapeInfo) : base(graphics, originX, originY, shapeInfo)
		{
		}
		/// <summary>
		/// Everything between Save and the final Restore(state) call runs with anti-aliasing
		/// set. DrawText runs after the shape is drawn.
		/// </summary>
		internal override void Draw()
		{
			// The casts truncate toward zero, so an X of 10.9 becomes 10. The same truncated
			// numbers feed both the rectangle and the AutoShape, which keeps the two aligned.
			int x = (int)this.info.X;
			int y = (int)this.info.Y;
			int width = (int)this.info.Width;
			int height = (int)this.info.Height;
			RectangleF rectangle = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			int adjustValue = 0;
			int adjustValue2 = 0;
			int adjustValue3 = 0;
			// With an empty list the field is left as it is, holding either the class defaults or
			// numbers from an earlier Draw.
			if (this.info.adjustValues.Values.Count > 0)
			{
				switch (this.info.adjustValues.Values.Count)
				{
				// One value fills the slot chosen by GetPropertyId(): 327 fills the first and 328 the
				// second. Every other id, including unknown ones, fills the third.
				case 1:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
					{
						// For a double, Convert.ToInt32 rounds to the nearest integer with ties to
						// even, so 13000.5 gives 13000 and 13001.5 gives 13002. A value it cannot
						// convert throws.
						adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue2 = 19400;
						adjustValue3 = 7200;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
					{
						adjustValue = 13000;
						adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue3 = 7200;
					}
					else
					{
						adjustValue = 13000;
						adjustValue2 = 19400;
						adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
					}
					break;
				// Only the id orders (327, 328), (327, 329) and (328, 329) are recognized. In each
				// of them the slot not supplied takes its default.
				case 2:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328)
					{
						adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
						adjustValue3 = 7200;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
					{
						adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue2 = 19400;
						adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 329)
					{
						adjustValue = 13000;
						adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
					}
					break;
				// Values are copied by position whatever GetPropertyId() returns, so list order
				// alone decides the slots.
				case 3:
					adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
					adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
					adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[2]).Value);
					break;
				// With four or more values, all of them are ignored and the three defaults are
				// used.
				default:
					adjustValue = 13000;
					adjustValue2 = 19400;
					adjustValue3 = 7200;
					break;
				}
				// A new array replaces the field rather than being written into the old one.
				this.adjustValues = new int[]
				{
					adjustValue,
					adjustValue2,
					adjustValue3
				};
			}
			ShapePathDefinition pathDefinition = new ShapePathDefinition(ArrowBlockShape.vertices, ArrowBlockShape.segmentInfo, ArrowBlockShape.guides, this.adjustValues, ArrowBlockShape.textRectangles, 21600, 21600, int.MinValue, int.MinValue, ArrowBlockShape.gluePoints);
			// The fill is altered on the shape's own Fill object, so this must come before
			// GetColor() feeds the AutoShape. The object stays altered afterwards.
			if (this.info.Fill.IsNonSolid())
			{
				this.info.Fill.SetColor(Color.White);
			}
			// The fill color is read here, after the white substitution above, and the line color
			// and weight are read from info at the same time.
			AutoShape autoShape = new AutoShape(ShapePresetType.const_44, x, y, width, height, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), pathDefinition);
			// Set before the Draw call below, which is where the AutoShape is rendered.
			autoShape.Rotation = this.info.Rotation;
			autoShape.Draw(this.graphics, this.info, rectangle);
			// Runs after autoShape.Draw so the text paints over the shape, and before Restore so
			// it still draws with anti-aliasing.
			base.DrawText();
			this.graphics.Restore(state);
		}
	}
}
