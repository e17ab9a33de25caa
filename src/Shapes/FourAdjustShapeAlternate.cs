/*
 * Draws a preset auto shape, const_107, controlled by four adjust values. Its path tables match
 * FourAdjustShapeDefault except that the third command is 32768 rather than 32784. Draw merges
 * info's adjust entries with ids 327–330 over the defaults and builds a path definition from the
 * static tables and those values. It draws the result through an AutoShape with the line, fill and
 * rotation from info, then draws the text, all within a Save/Restore pair.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class FourAdjustShapeAlternate : ShapeBase
	{
		private static readonly Point[] pathPoints = new Point[]
		{
			new Point(0, 0),
			new Point(21600, 0),
			new Point(21600, 21600),
			new Point(0, 21600),
			new Point(0, 0),
			new Point(-2147483648, -2147483647),
			new Point(-2147483646, -2147483645)
		};

		private static readonly ushort[] pathCommands = new ushort[]
		{
			4,
			24576,
			32768,
			1,
			43520,
			32768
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
		/// The defaults include negative values, and they are passed to the path definition
		/// unchanged. Only when info has adjust entries does Draw replace this array.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			-1800,
			24300,
			-1800,
			4050
		};

		internal FourAdjustShapeAlternate(App.DrawingSurfaces.IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// Position and size are truncated to int, so 3.9 becomes 3, before both the bounds and
			// the AutoShape use them.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// These locals hold the field's defaults, so any of the four ids missing from info
			// keeps its default. For example, only 330 = 3000 gives {-1800, 24300, -1800, 3000}.
			int adjust1 = -1800;
			int adjust2 = 24300;
			int adjust3 = -1800;
			int adjust4 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// Only ids 327–330 are read here, and entries with any other id have no effect. A
				// repeated id keeps its last value, and Convert.ToInt32 throws on a value it
				// cannot turn into an int.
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
				}
				adjustValues = new int[]
				{
					adjust1,
					adjust2,
					adjust3,
					adjust4
				};
			}
			ShapeGeometry.ShapePathDefinition path = new ShapeGeometry.ShapePathDefinition(pathPoints, pathCommands, guides, adjustValues, textRectangles, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
			// Before the fill color is read, a non-solid fill is set to white.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			ShapeGeometry.AutoShape shape = new ShapeGeometry.AutoShape(ShapeGeometry.ShapePresetType.const_107, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), path);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// The text is drawn after the shape and before the graphics state is restored.
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
