/*
 * Draws one preset auto shape from fixed outline tables plus eight adjust values. Draw reads
 * position and size from info and lays any adjust entries found there over built-in defaults. It
 * then bundles the static points, commands, guides and text rectangle with those values into a
 * path definition. An AutoShape built from that path, the line and fill settings and the rotation
 * draws the outline, and the base class then adds the text. All of it runs between Save and
 * Restore on the graphics context, with anti-aliasing switched on in between.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	internal class EightAdjustShapeA : ShapeBase
	{
		/// <summary>
		/// The first five points run around the 0–21600 square and close at the origin. That square
		/// matches the two 21600 arguments later given to the path definition.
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
			new Point(-2147483642, -2147483641)
		};

		private static readonly ushort[] pathCommands = new ushort[]
		{
			4,
			24576,
			32784,
			3,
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
		/// Unlike the static tables, this array belongs to each instance. Draw replaces it only
		/// when info has adjust entries, so with none the field keeps its current array, at first
		/// these defaults.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			23400,
			24400,
			25200,
			21600,
			25200,
			4050,
			23400,
			4050
		};

		internal EightAdjustShapeA(App.DrawingSurfaces.IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// Casting to int drops any fraction, so 12.9 becomes 12. Bounds is built from the
			// truncated values, so it covers the same rectangle the AutoShape receives.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF bounds = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ArrayList adjustments = info.adjustValues.Values;
			// These locals start from the same defaults as the field, so ids that info leaves out
			// keep their default. For example, if only 328 = 20000 is given, the result is {23400,
			// 20000, 25200, 21600, 25200, 4050, 23400, 4050}.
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
				// Each entry is tested against all eight ids, so an unknown id changes nothing and
				// a repeated id keeps the last value seen. Convert.ToInt32 throws when a value
				// cannot be converted or is outside the int range.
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
					if (adjustment.GetPropertyId() == 333)
					{
						adjust7 = System.Convert.ToInt32(adjustment.Value);
					}
					if (adjustment.GetPropertyId() == 334)
					{
						adjust8 = System.Convert.ToInt32(adjustment.Value);
					}
				}
				adjustValues = new int[]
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
			ShapeGeometry.ShapePathDefinition path = new ShapeGeometry.ShapePathDefinition(pathPoints, pathCommands, guides, adjustValues, textRectangles, 21600, 21600, int.MinValue, int.MinValue, connectionPoints);
			// A non-solid fill is set to white before GetColor is read below, so the AutoShape
			// gets white as its fill color.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			ShapeGeometry.AutoShape shape = new ShapeGeometry.AutoShape(ShapeGeometry.ShapePresetType.const_118, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), path);
			shape.Rotation = info.Rotation;
			shape.Draw(graphics, info, bounds);
			// The text is drawn after the shape, so it lies on top, and before Restore, so it
			// falls inside the same saved-state block.
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
