/*
 * Draws one preset chevron-style shape from static path tables plus three per-instance adjustment
 * numbers. Draw saves the graphics state and switches to anti-aliasing. It fills three adjustment
 * slots from info.adjustValues, using GetPropertyId() to route one or two values and position for
 * three. The slots and the shared tables go into a ShapePathDefinition, which an AutoShape draws
 * with the shape's line, fill and rotation. Text is drawn after the shape, and the saved state is
 * restored last.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ShapeGeometry;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class ChevronShape : ShapeBase
	{
		/// <summary>
		/// Only the array reference is readonly, so the points are shared by every instance and can
		/// still be changed element by element.
		/// </summary>
		private static readonly Point[] vertices = new Point[]
		{
			new Point(0, 0),
			new Point(43200, -2147483643),
			new Point(21600, 0),
			new Point(-2147483635, -2147483633),
			new Point(0, -2147483642),
			new Point(43200, -2147483634),
			new Point(-2147483635, -2147483633),
			new Point(21600, -2147483642),
			new Point(21600, 0),
			new Point(0, 0),
			new Point(43200, -2147483643),
			new Point(0, -2147483639),
			new Point(-2147483646, -2147483637),
			new Point(-2147483646, -2147483631),
			new Point(21600, -2147483629),
			new Point(-2147483646, -2147483630),
			new Point(-2147483646, -2147483632),
			new Point(0, -2147483642),
			new Point(43200, -2147483634),
			new Point(-2147483646, -2147483632),
			new Point(0, -2147483640),
			new Point(0, -2147483639)
		};
		/// <summary>
		/// Handed to ShapePathDefinition as the segment argument, next to vertices.
		/// </summary>
		private static readonly ushort[] segmentInfo = new ushort[]
		{
			41732,
			42244,
			1,
			24576,
			32770,
			41732,
			4,
			42244,
			1,
			24576,
			32768
		};
		/// <summary>
		/// The three shape classes each hold an identical but separate copy of this table, so
		/// editing one changes only that class.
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
		private static readonly ShapeRectangle[] textRectangles = new ShapeRectangle[]
		{
			new ShapeRectangle(2900, -2147483628, 18700, -2147483627)
		};
		/// <summary>
		/// Supplied as the final ShapePathDefinition argument without change.
		/// </summary>
		private static readonly Point[] gluePoints = new Point[]
		{
			new Point(0, -2147483633),
			new Point(-2147483646, -2147483630),
			new Point(21600, -2147483629),
			new Point(-2147483646, -2147483631),
			new Point(21600, -2147483626)
		};
		/// <summary>
		/// The initial values 13000, 19400 and 14400 are also the per-slot fallbacks in Draw.
		/// Because Draw reassigns this field, values from one call carry over to a later call whose
		/// info has none.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			13000,
			19400,
			14400
		};
		internal ChevronShape(IGraphicsContext graphics, float originX, float originY, ShapeInfo shapeInfo) : base(graphics, originX, originY, shapeInfo)
		{
		}
		/// <summary>
		/// The graphics state is saved before smoothing changes. The same state object is passed to
		/// Restore after drawing and DrawText.
		/// </summary>
		internal override void Draw()
		{
			// Casting truncates toward zero, so a Y of 5.99 gives 5. One set of integers feeds
			// both the rectangle and the AutoShape.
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
			// If there are no values, the field is used as it already stands, holding either the
			// defaults or values resolved earlier.
			if (this.info.adjustValues.Values.Count > 0)
			{
				switch (this.info.adjustValues.Values.Count)
				{
				// GetPropertyId() picks the slot: 327 is the first and 328 the second. Any other id
				// goes to the third.
				case 1:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
					{
						// Convert.ToInt32 on a double rounds to the nearest integer with ties
						// going to the even one, so 19400.5 gives 19400 and 19401.5 gives 19402.
						// Unconvertible values throw.
						adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue2 = 19400;
						adjustValue3 = 14400;
					}
					else if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 328)
					{
						adjustValue = 13000;
						adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue3 = 14400;
					}
					else
					{
						adjustValue = 13000;
						adjustValue2 = 19400;
						adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
					}
					break;
				// Only the orders (327, 328), (327, 329) and (328, 329) are matched. The
				// unsupplied slot keeps its default in each case.
				case 2:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327 && ((AdjustValue)this.info.adjustValues.Values[1]).GetPropertyId() == 328)
					{
						adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
						adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
						adjustValue3 = 14400;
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
				// Read by position, without checking GetPropertyId().
				case 3:
					adjustValue = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[0]).Value);
					adjustValue2 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[1]).Value);
					adjustValue3 = Convert.ToInt32(((AdjustValue)this.info.adjustValues.Values[2]).Value);
					break;
				// Any count above three falls through to all defaults, so none of the supplied
				// values is used.
				default:
					adjustValue = 13000;
					adjustValue2 = 19400;
					adjustValue3 = 14400;
					break;
				}
				// The field is given a new three-element array instead of being updated in place.
				this.adjustValues = new int[]
				{
					adjustValue,
					adjustValue2,
					adjustValue3
				};
			}
			// The path is built from the static tables together with the adjustments resolved
			// above.
			ShapePathDefinition pathDefinition = new ShapePathDefinition(ChevronShape.vertices, ChevronShape.segmentInfo, ChevronShape.guides, this.adjustValues, ChevronShape.textRectangles, 21600, 21600, int.MinValue, int.MinValue, ChevronShape.gluePoints);
			// This mutates the shape's own Fill and has to precede the GetColor() read in the
			// AutoShape constructor. It is not undone after drawing.
			if (this.info.Fill.IsNonSolid())
			{
				this.info.Fill.SetColor(Color.White);
			}
			// GetColor() is read at construction, after the optional switch to white. The line
			// color and weight also come from info at this point.
			AutoShape autoShape = new AutoShape(ShapePresetType.const_43, x, y, width, height, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), pathDefinition);
			// Assigned before the Draw call that renders the AutoShape.
			autoShape.Rotation = this.info.Rotation;
			autoShape.Draw(this.graphics, this.info, rectangle);
			// Placed after the shape is drawn so the text lies above it, and before Restore so the
			// anti-aliasing setting still applies.
			base.DrawText();
			this.graphics.Restore(state);
		}
	}
}
