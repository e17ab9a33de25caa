/*
 * Draws an auto shape of preset const_110 whose geometry is a closed square in a 21600-unit
 * coordinate space, shaped further by eight adjust values. Draw reads position, size, fill, line
 * and rotation from the inherited info. It merges any adjust values stored under property ids 327
 * to 334 over built-in defaults and packs them with the static path tables into a
 * ShapePathDefinition. It hands that definition to AutoShape and then draws the shape's text, all
 * inside one saved graphics state.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using ShapeGeometry;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class EightAdjustShapeRenderer : ShapeBase
	{
		/// <summary>
		/// The first five vertices trace the 21600-by-21600 square back to its start; these static
		/// tables are shared by every instance, so they must not be modified.
		/// </summary>
		private static readonly Point[] pathVertices
			= new Point[9]
				{
					new Point(0, 0), new Point(21600, 0), new Point(21600, 21600), new Point(
					0, 21600), new Point(0, 0), new Point(int.MinValue, -int.MaxValue
					), new Point(-2147483646, -2147483645), new Point(-2147483644, 
					-2147483643), new Point(-2147483642, -2147483641)
				};

		private static readonly ushort[] pathSegments
			= new ushort[]{
					4, 24576, 32768, 3, 43520, 32768
				};

		/// <summary>
		/// The first four connection points are the midpoints of the top, left, bottom and right
		/// edges of the square.
		/// </summary>
		private static readonly Point[] connectionPoints
			= new Point[5]
				{
					new Point(10800, 0), new Point(0, 10800), new Point(10800, 21600), 
					new Point(21600, 10800), new Point(int.MinValue, -int.MaxValue)
				};

		/// <summary>
		/// One guide per property id 327 to 334, the same ids Draw matches against the stored
		/// adjust values.
		/// </summary>
		private static readonly ShapeGuide[] guides
			= new ShapeGuide[8]
				{
					new ShapeGuide(8192, 327, 0, 0), new ShapeGuide(8192, 328, 0, 0),
					new ShapeGuide(8192, 329, 0, 0), new ShapeGuide(8192, 330, 0, 0),
					new ShapeGuide(8192, 331, 0, 0), new ShapeGuide(8192, 332, 0, 0),
					new ShapeGuide(8192, 333, 0, 0), new ShapeGuide(8192, 334, 0, 0)
				};

		private static readonly ShapeRectangle[] textRectangles
			= new ShapeRectangle[1]
				{
					new ShapeRectangle(0, 0, 21600, 21600)
				};

		/// <summary>
		/// Left unchanged when the shape info carries no adjust values, so these defaults then
		/// reach the path definition.
		/// </summary>
		private int[] adjustValues = new int[8]
											{
												23400, 24400, 25200, 21600, 25200, 4050, 23400, 4050
											};

		internal EightAdjustShapeRenderer(IGraphicsContext graphics, float scaleX, float scaleY,
			ShapeInfo shapeInfo)
			: base(graphics, scaleX, scaleY, shapeInfo)
		{ 
		}

		internal override void Draw()
		{
			// The casts truncate toward zero, so an X of 10.7 becomes 10 and the bounds sit on
			// whole units.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF(x, y, width, height);
			// Saved before anti-aliasing is switched on and restored at the end, so the smoothing
			// mode set here does not outlast this call.
			GraphicsState graphicsState = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// These defaults equal the field initializer, so any id missing from the stored values
			// keeps its default.
			int adjust1 = 23400;
			int adjust2 = 24400;
			int adjust3 = 25200;
			int adjust4 = 21600;
			int adjust5 = 25200;
			int adjust6 = 4050;
			int adjust7 = 23400;
			int adjust8 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// Each id is tested on its own; ids outside 327 to 334 are ignored, and if an id
				// appears twice the later item wins.
				foreach (AdjustValue item in adjustments)
				{
					if (item.GetPropertyId() == 327)
					{
						adjust1 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 328)
					{
						adjust2 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 329)
					{
						adjust3 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 330)
					{
						adjust4 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 331)
					{
						adjust5 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 332)
					{
						adjust6 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 333)
					{
						adjust7 = Convert.ToInt32(item.Value);
					}
					if (item.GetPropertyId() == 334)
					{
						adjust8 = Convert.ToInt32(item.Value);
					}
				}
				// Built in guide order, so index 0 holds the value for id 327 and index 7 the
				// value for id 334.
				adjustValues = new int[8]
										{
											adjust1,
											adjust2,
											adjust3,
											adjust4,
											adjust5,
											adjust6,
											adjust7,
											adjust8
										};
			}
			ShapePathDefinition preset = new ShapePathDefinition(pathVertices, pathSegments, guides, adjustValues, textRectangles, 21600, 21600
	, int.MinValue, int.MinValue, connectionPoints);
			// A non-solid fill is overwritten with white on the info itself before its color is
			// read, because AutoShape is given a single Color.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			AutoShape shape = new AutoShape(ShapePresetType.const_110, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), preset);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// Text is drawn after the shape so it sits on top, and before the restore so it uses
			// the same smoothing mode.
			base.DrawText();
			graphics.Restore(graphicsState);
		}
	}
}
