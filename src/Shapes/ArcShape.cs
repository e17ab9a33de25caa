using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using ShapeGeometry;

namespace Shapes
{
	/// <summary>
	/// The arc: a quarter of the ellipse centred on the box's lower left corner, clockwise from
	/// the upper left corner to the lower right one. Its path is open, so it is only stroked.
	/// </summary>
	internal class ArcShape : ShapeBase
	{
		private static readonly Point[] Vertices = new Point[]
		{
			new Point(-21600, 0),
			new Point(21600, 43200),
			new Point(0, 0),
			new Point(21600, 21600)
		};

		private static readonly ushort[] Segments = new ushort[]
		{
			0xA504,
			0x8000
		};

		internal ArcShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		internal override void Draw()
		{
			int x = (int)info.X;
			int y = (int)info.Y;
			int width = (int)info.Width;
			int height = (int)info.Height;
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			ShapePathDefinition definition = new ShapePathDefinition(ArcShape.Vertices, ArcShape.Segments, null, null, null, 21600, 21600, int.MinValue, int.MinValue, null);
			AutoShape autoShape = new AutoShape(ShapePresetType.Custom, x, y, width, height, info.Line.ForeColor, info.Line.Weight, info.Fill.GetColor(), definition);
			autoShape.Rotation = info.Rotation;
			autoShape.Draw(graphics, info, new RectangleF(x, y, width, height));
			base.DrawText();
			graphics.Restore(state);
		}
	}
}
