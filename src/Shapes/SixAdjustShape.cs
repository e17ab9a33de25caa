/*
 * Draws preset auto shape const_113 from a ten-point, nine-command path and six adjust values.
 * Draw turns info's position and size into integer bounds and starts from six defaults. It
 * replaces any default whose id, from 327 to 332, appears among info's adjust entries. The values
 * and static tables form a path definition that an AutoShape draws with info's line, fill and
 * rotation, after which the base class draws the text. Everything runs between Save and Restore on
 * the graphics context, with anti-aliasing on.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class SixAdjustShape : ShapeBase
	{
		/// <summary>
		/// There are ten points. The last two share the eighth point's x value, one at y 0 and one
		/// at y 21600.
		/// </summary>
		private static readonly Point[] pathPoints = new Point[]
		{
			new Point(0, 0),
			new Point(21600, 0),
			new Point(21600, 21600),
			new Point(0, 21600),
			new Point(0, 0),
			new Point(-2147483648, -2147483647),
			new Point(-2147483646, -2147483645),
			new Point(-2147483644, -2147483643),
			new Point(-2147483644, 0),
			new Point(-2147483644, 21600)
		};

		/// <summary>
		/// This list matches FourAdjustShapeOffset's commands except that the fourth entry is 2
		/// instead of 1.
		/// </summary>
		private static readonly ushort[] pathCommands = new ushort[]
		{
			4,
			24576,
			32784,
			2,
			43520,
			32768,
			1,
			43520,
			32803
		};

		private static readonly Point[] connectionPoints = new Point[]
		{
			new Point(10800, 0),
			new Point(0, 10800),
			new Point(10800, 21600),
			new Point(21600, 10800),
			new Point(-2147483648, -2147483647)
		};

		private static readonly ShapeGeometry.ShapeGuide[] guides = new ShapeGeometry.ShapeGuide[]
		{
			new ShapeGeometry.ShapeGuide(8192, 327, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 328, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 329, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 330, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 331, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 332, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 333, 0, 0),
			new ShapeGeometry.ShapeGuide(8192, 334, 0, 0)
		};

		private static readonly ShapeGeometry.ShapeRectangle[] textRectangles = new ShapeGeometry.ShapeRectangle[]
		{
			new ShapeGeometry.ShapeRectangle(0, 0, 21600, 21600)
		};

		/// <summary>
		/// Six defaults are listed, several of them negative. Draw overwrites this per-instance
		/// array only when info has adjust entries.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			-10080,
			24300,
			-3600,
			4050,
			-1800,
			4050
		};

		internal SixAdjustShape(App.DrawingSurfaces.IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// The int casts drop any fraction, for example 6.8 becomes 6, before bounds is formed.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// These locals reuse the field defaults, so any id missing from info keeps its
			// default. For example, only 331 = -900 gives {-10080, 24300, -3600, 4050, -900,
			// 4050}.
			int adjust1 = -10080;
			int adjust2 = 24300;
			int adjust3 = -3600;
			int adjust4 = 4050;
			int adjust5 = -1800;
			int adjust6 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// Ids 327–332 map in order to adjust1–adjust6, and any other id, including 333 and
				// 334, is ignored. For a repeated id the last value is kept, and Convert.ToInt32
				// throws on a value it cannot convert.
				foreach (AdjustValue adjustment in adjustments)
				{
					if (adjustment.GetPropertyId() == 327)
					{
						adjust1 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 328)
					{
						adjust2 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 329)
					{
						adjust3 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 330)
					{
						adjust4 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 331)
					{
						adjust5 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 332)
					{
						adjust6 = System.Convert.ToInt32(adjustment.Value);
					}
				}
				// Index i of the new array corresponds to id 327 + i.
				adjustValues = new int[]
				{
					adjust1,
					adjust2,
					adjust3,
					adjust4,
					adjust5,
					adjust6
				};
			}
			ShapeGeometry.ShapePathDefinition path = new ShapeGeometry.ShapePathDefinition(pathPoints, pathCommands, guides, adjustValues, textRectangles, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
			// A non-solid fill is set to white before its color is read for the AutoShape.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			ShapeGeometry.AutoShape shape = new ShapeGeometry.AutoShape(ShapeGeometry.ShapePresetType.const_113, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), path);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// The text is drawn after the shape and before the saved graphics state is restored.
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
