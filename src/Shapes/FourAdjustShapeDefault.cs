/*
 * Draws preset auto shape const_111 from fixed path tables and four adjust values. Draw takes the
 * bounds from info and starts from default adjust values, replacing any that info supplies under
 * ids 327–330. It combines them with the static points, commands, guides and text rectangle into a
 * path definition. An AutoShape then draws that path with info's line, fill and rotation, and the
 * base class draws the text, between saving and restoring the graphics state.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class FourAdjustShapeDefault : ShapeBase
	{
		/// <summary>
		/// There are seven points; the first five go around the 0–21600 square that the two 21600
		/// arguments below describe.
		/// </summary>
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
			32784,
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
		/// Each instance has its own copy, and Draw replaces it only if info holds adjust entries.
		/// Without entries the field's current array is used.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			-1800,
			24300,
			-1800,
			4050
		};

		internal FourAdjustShapeDefault(App.DrawingSurfaces.IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// The int casts truncate any fractional coordinates or sizes, for example 5.5 becomes
			// 5.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// Starting from the field defaults means a partial entry list leaves the other values
			// at their defaults.
			int adjust1 = -1800;
			int adjust2 = 24300;
			int adjust3 = -1800;
			int adjust4 = 4050;
			if (info.adjustValues.Values.Count > 0)
			{
				// Each entry is compared with all four ids, a later duplicate id wins, and
				// unrelated ids are ignored. A value out of the int range makes Convert.ToInt32
				// throw.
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
				// The order of the new array must follow ids 327, 328, 329, 330, the order of the
				// first four guides.
				adjustValues = new int[]
				{
					adjust1,
					adjust2,
					adjust3,
					adjust4
				};
			}
			ShapeGeometry.ShapePathDefinition path = new ShapeGeometry.ShapePathDefinition(pathPoints, pathCommands, guides, adjustValues, textRectangles, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
			// A non-solid fill becomes white before GetColor supplies the fill color to the
			// AutoShape.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			ShapeGeometry.AutoShape shape = new ShapeGeometry.AutoShape(ShapeGeometry.ShapePresetType.const_111, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), path);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// The text goes on top of the drawn shape, still inside the saved graphics state.
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
