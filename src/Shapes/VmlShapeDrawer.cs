/*
 * Draws a shape from fixed path tables. Draw rebuilds the per-instance adjust value from the
 * shape's first adjust value and packs it with the static vertex, segment, guide, text-rectangle
 * and connection tables into a ShapePathDefinition. That definition goes to an AutoShape created
 * with the Moon preset. The graphics state is saved before anti-aliasing is switched on and
 * restored only after the text is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	internal class VmlShapeDrawer : ShapeBase
	{
		/// <summary>
		/// The static tables are shared by every instance and passed through unchanged; only
		/// adjustValues varies per shape.
		/// </summary>
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(21600, 0),
			new Point(-2147483645, -2147483644),
			new Point(-2147483648, 5080),
			new Point(-2147483648, 10800),
			new Point(-2147483648, 16520),
			new Point(-2147483645, -2147483643),
			new Point(21600, 21600),
			new Point(9740, 21600),
			new Point(0, 16730),
			new Point(0, 10800),
			new Point(0, 4870),
			new Point(9740, 0),
			new Point(21600, 0)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			8196,
			24576,
			32768
		};

		private static readonly Point[] ConnectionPoints = new Point[]
		{
			new Point(21600, 0),
			new Point(0, 10800),
			new Point(21600, 21600),
			new Point(-2147483648, 10800)
		};

		/// <summary>
		/// Holds the single adjust value fed to the path definition; Draw replaces it on every call
		/// and falls back to the same 10800 as this initializer.
		/// </summary>
		private int[] adjustValues = new int[]
		{
			10800
		};

		private static readonly ShapeGuide[] Guides = new ShapeGuide[]
		{
			new ShapeGuide(8192, 327, 0, 0),
			new ShapeGuide(32768, 21600, 0, 327),
			new ShapeGuide(8193, 1025, 1, 2),
			new ShapeGuide(24576, 1026, 327, 0),
			new ShapeGuide(8193, 327, 1794, 10000),
			new ShapeGuide(32768, 21600, 0, 1028),
			new ShapeGuide(8193, 327, 4000, 18900),
			new ShapeGuide(32897, 0, 10800, 1030),
			new ShapeGuide(32898, 0, 10800, 1030),
			new ShapeGuide(24576, 1031, 1031, 0),
			new ShapeGuide(32768, 21600, 0, 1032)
		};

		private static readonly ShapeRectangle[] TextRectangles = new ShapeRectangle[]
		{
			new ShapeRectangle(new Point(-2147483639, -2147483640), new Point(-2147483648, -2147483638))
		};

		private static readonly ConnectionKind[] ConnectionKinds = new ConnectionKind[]
		{
			ConnectionKind.Top,
			ConnectionKind.Left,
			ConnectionKind.Bottom,
			ConnectionKind.Right
		};

		internal VmlShapeDrawer(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override void Draw()
		{
			// Casting truncates the bounds, so an X of 10.7 becomes 10. The same integers are used
			// for both the AutoShape and the text rectangle.
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			RectangleF textRect = new RectangleF((float)x, (float)y, (float)width, (float)height);
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (info.adjustValues.Values.Count > 0)
			{
				int num = Convert.ToInt32(((AdjustValue)info.adjustValues.Values[0]).Value);
				this.adjustValues = new int[]
				{
					num
				};
			}
			else
			{
				this.adjustValues = new int[]
				{
					10800
				};
			}
			ShapePathDefinition pathDefinition = new ShapePathDefinition(VmlShapeDrawer.Vertices, VmlShapeDrawer.Segments, VmlShapeDrawer.Guides, this.adjustValues, VmlShapeDrawer.TextRectangles, 21600, 21600, -2147483648, -2147483648, VmlShapeDrawer.ConnectionPoints, VmlShapeDrawer.ConnectionKinds);
			// A non-solid fill is replaced with white on info.Fill itself, so the change persists
			// on the shape after this call.
			if (info.Fill.IsNonSolid())
			{
				info.Fill.SetColor(Color.White);
			}
			AutoShape autoShape = new AutoShape(ShapePresetType.Moon, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), pathDefinition);
			autoShape.Rotation = info.Rotation;
			autoShape.Draw(graphics, info, textRect);
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
