/*
 * Draws an auto shape of preset const_109 from a closed square in a 21600-unit coordinate space
 * and six adjust values. Draw takes position, size, fill, line and rotation from the inherited
 * info. It overlays adjust values stored under property ids 327 to 332 on built-in defaults and
 * combines them with the static path tables into a ShapePathDefinition. It passes that definition
 * to AutoShape, then draws the text, all between one save and restore of the graphics state.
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
	internal class SixAdjustShapeRenderer : ShapeBase
	{
		/// <summary>
		/// The first five vertices trace the 21600-by-21600 square; this table and the segment list
		/// are static and shared, so they must stay unmodified.
		/// </summary>
		private static readonly Point[] pathVertices
			= new Point[8]
				{
					new Point(0, 0), new Point(21600, 0), new Point(21600, 21600), new Point(
					0, 21600), new Point(0, 0), new Point(int.MinValue, -int.MaxValue
					), new Point(-2147483646, -2147483645), new Point(-2147483644, 
					-2147483643)
				};

		private static readonly ushort[] pathSegments
			= new ushort[]{
					4, 24576, 32768, 2, 43520, 32768
				};

		/// <summary>
		/// The first four points sit at the midpoints of the top, left, bottom and right edges.
		/// </summary>
		private static readonly Point[] connectionPoints
			= new Point[5]
				{
					new Point(10800, 0), new Point(0, 10800), new Point(10800, 21600), 
					new Point(21600, 10800), new Point(int.MinValue, -int.MaxValue)
				};

		/// <summary>
		/// Guides refer to adjust property ids from 327 onward, the ids Draw looks for in the
		/// stored values.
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
		/// Used unchanged when the info holds no adjust values; negative defaults pass through as
		/// they are.
		/// </summary>
		private int[] adjustValues = new int[6]
											{
												-10080, 24300, -3600, 4050, -1800, 4050
											};

		internal SixAdjustShapeRenderer(IGraphicsContext graphics, float scaleX, float scaleY,
			ShapeInfo shapeInfo)
			: base(graphics, scaleX, scaleY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// Truncating casts: a width of 99.9 becomes 99.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF(x, y, width, height);
			// Saved before the smoothing mode changes and restored last, so anti-aliasing stays
			// confined to this call.
			GraphicsState graphicsState = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// Same values as the field initializer, so an id absent from the stored values keeps
			// its default.
			int adjust1 = -10080;
			int adjust2 = 24300;
			int adjust3 = -3600;
			int adjust4 = 4050;
			int adjust5 = -1800;
			int adjust6 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// Only ids 327 to 332 are read here, and for a repeated id the last item wins.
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
				}
				// Index 0 holds the id 327 value and index 5 the id 332 value, matching guide
				// order.
				adjustValues = new int[6]
										{
											adjust1,
											adjust2,
											adjust3,
											adjust4,
											adjust5,
											adjust6
										};
			}
			ShapePathDefinition preset = new ShapePathDefinition(pathVertices, pathSegments, guides, adjustValues, textRectangles, 21600, 21600
	, int.MinValue, int.MinValue, connectionPoints);
			// Replaced with white on the shared info before GetColor, since AutoShape takes one
			// Color.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			AutoShape shape = new AutoShape(ShapePresetType.const_109, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), preset);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// Drawn after the shape so the text lies on top, and before the restore so it keeps
			// anti-aliasing.
			base.DrawText();
			graphics.Restore(graphicsState);
		}
	}
}
