/*
 * Draws one preset callout-style shape by combining static path tables with three adjustment
 * numbers taken from the shape's info. The static tables are shared by all instances, and only the
 * adjustValues field differs between instances and between Draw calls. Draw saves the graphics
 * state, enables anti-aliasing and resolves the adjustments. It then builds a ShapePathDefinition
 * and passes it to an AutoShape along with the line, fill and rotation. The shape's text is drawn
 * afterwards and the state is then restored.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using ShapeGeometry;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class ArrowCalloutShape : ShapeBase
	{
		/// <summary>
		/// Only the reference is readonly, so the element values are shared and changeable for
		/// every instance.
		/// </summary>
		private static readonly Point[] vertices = new Point[]
		{
			new Point(0, 0),
			new Point(-2147483643, 43200),
			new Point(0, 21600),
			new Point(-2147483633, -2147483635),
			new Point(-2147483642, 0),
			new Point(-2147483634, 43200),
			new Point(-2147483633, -2147483635),
			new Point(-2147483642, 21600),
			new Point(0, 21600),
			new Point(0, 0),
			new Point(-2147483643, 43200),
			new Point(-2147483639, 0),
			new Point(-2147483637, -2147483646),
			new Point(-2147483631, -2147483646),
			new Point(-2147483629, 21600),
			new Point(-2147483630, -2147483646),
			new Point(-2147483632, -2147483646),
			new Point(-2147483642, 0),
			new Point(-2147483634, 43200),
			new Point(-2147483632, -2147483646),
			new Point(-2147483640, 0),
			new Point(-2147483639, 0)
		};
		private static readonly ushort[] segmentInfo = new ushort[]
		{
			42244,
			41732,
			1,
			24576,
			32770,
			42244,
			4,
			41732,
			1,
			24576,
			32768
		};
		/// <summary>
		/// Passed as the last argument of the ShapePathDefinition call, unchanged between calls.
		/// </summary>
		private static readonly Point[] gluePoints = new Point[]
		{
			new Point(-2147483633, 0),
			new Point(-2147483626, 21600),
			new Point(-2147483631, -2147483646),
			new Point(-2147483629, 21600),
			new Point(-2147483630, -2147483646)
		};
		/// <summary>
		/// This class keeps its own copy of the guide table. It matches the tables in the other two
		/// shape classes, so a change made here stays local to this class.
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
		/// The single text rectangle is handed to ShapePathDefinition as it stands.
		/// </summary>
		private static readonly ShapeRectangle[] textRectangles = new ShapeRectangle[]
		{
			new ShapeRectangle(-2147483628, 2900, -2147483627, 18700)
		};
		/// <summary>
		/// The defaults are 13000, 19400 and 14400, repeated as fallbacks inside Draw. Draw
		/// overwrites this field whenever info has values, so the numbers persist into later calls
		/// that supply none.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			13000,
			19400,
			14400
		};
		internal ArrowCalloutShape(IGraphicsContext graphics, float originX, float originY, ShapeInfo shapeInfo) : base(graphics, originX, originY, shapeInfo)
		{
		}
		/// <summary>
		/// Smoothing is changed only after Save. The saved state goes to Restore after drawing
		/// and DrawText have run.
		/// </summary>
		internal override void Draw()
		{
			// Truncating casts mean a Width of 99.7 becomes 99. The rectangle and the AutoShape
			// both use these same integers.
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
			// This takes the same list object, not a copy, so Count and the indexed reads below
			// come straight from info.
			ArrayList adjustments = this.info.adjustValues.Values;
			// An empty list leaves the field holding the defaults or the numbers from a previous
			// Draw.
			if (adjustments.Count > 0)
			{
				switch (adjustments.Count)
				{
				// A single value is routed by its GetPropertyId() id: 327 goes to the first slot, 328
				// to the second, and any other id to the third.
				case 1:
					if (((AdjustValue)adjustments[0]).GetPropertyId() == 327)
					{
						// If Value holds a double, Convert.ToInt32 rounds it half to even, so
						// 14400.5 becomes 14400. A value that cannot be converted throws, and an
						// element that is not an AdjustValue fails the cast.
						adjustValue = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
						adjustValue2 = 19400;
						adjustValue3 = 14400;
					}
					else if (((AdjustValue)adjustments[0]).GetPropertyId() == 328)
					{
						adjustValue = 13000;
						adjustValue2 = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
						adjustValue3 = 14400;
					}
					else
					{
						adjustValue = 13000;
						adjustValue2 = 19400;
						adjustValue3 = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
					}
					break;
				// Three id pairings are handled: (327, 328), (327, 329) and (328, 329). Each fills
				// the two slots named and defaults the third.
				case 2:
					if (((AdjustValue)adjustments[0]).GetPropertyId() == 327 && ((AdjustValue)adjustments[1]).GetPropertyId() == 328)
					{
						adjustValue = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
						adjustValue2 = Convert.ToInt32(((AdjustValue)adjustments[1]).Value);
						adjustValue3 = 14400;
					}
					else if (((AdjustValue)adjustments[0]).GetPropertyId() == 327 && ((AdjustValue)adjustments[1]).GetPropertyId() == 329)
					{
						adjustValue = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
						adjustValue2 = 19400;
						adjustValue3 = Convert.ToInt32(((AdjustValue)adjustments[1]).Value);
					}
					else if (((AdjustValue)adjustments[0]).GetPropertyId() == 328 && ((AdjustValue)adjustments[1]).GetPropertyId() == 329)
					{
						adjustValue = 13000;
						adjustValue2 = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
						adjustValue3 = Convert.ToInt32(((AdjustValue)adjustments[1]).Value);
					}
					break;
				// Three values are taken by position, and GetPropertyId() is not checked.
				case 3:
					adjustValue = Convert.ToInt32(((AdjustValue)adjustments[0]).Value);
					adjustValue2 = Convert.ToInt32(((AdjustValue)adjustments[1]).Value);
					adjustValue3 = Convert.ToInt32(((AdjustValue)adjustments[2]).Value);
					break;
				// Four or more entries are all disregarded in favour of the defaults.
				default:
					adjustValue = 13000;
					adjustValue2 = 19400;
					adjustValue3 = 14400;
					break;
				}
				// A new array is assigned here; the previous array is not modified.
				this.adjustValues = new int[]
				{
					adjustValue,
					adjustValue2,
					adjustValue3
				};
			}
			// Combines the shared static tables with this instance's resolved adjustments.
			ShapePathDefinition pathDefinition = new ShapePathDefinition(ArrowCalloutShape.vertices, ArrowCalloutShape.segmentInfo, ArrowCalloutShape.guides, this.adjustValues, ArrowCalloutShape.textRectangles, 21600, 21600, int.MinValue, int.MinValue, ArrowCalloutShape.gluePoints);
			// This changes the shape's own Fill, so it must run before GetColor() is read below.
			// The change remains after Draw returns.
			if (this.info.Fill.IsNonSolid())
			{
				this.info.Fill.SetColor(Color.White);
			}
			// GetColor() is evaluated here, so it sees the white set above when the fill was
			// non-solid.
			AutoShape autoShape = new AutoShape(ShapePresetType.const_46, x, y, width, height, this.info.Line.ForeColor, this.info.Line.Weight, this.info.Fill.GetColor(), pathDefinition);
			autoShape.Rotation = this.info.Rotation;
			autoShape.Draw(this.graphics, this.info, rectangle);
			// Runs after the shape so the text sits on top, and before Restore so anti-aliasing is
			// still on.
			base.DrawText();
			this.graphics.Restore(state);
		}
	}
}
