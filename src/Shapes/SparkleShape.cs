/*
 * Builds a fixed sparkle outline as one closed 24-vertex polygon. Each vertex is given as
 * fractions of the bounds width and height, so the shape stretches with the rectangle and ignores
 * adjust values and flip mode.
 */
namespace Shapes
{
	using App.DrawingSurfaces;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class SparkleShape : ShapeBase
	{
		internal SparkleShape(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			// Coordinates are x + fx·width, y + fy·height, so for bounds (0, 0, 100, 50) the first
			// vertex is (1.5, 5.25). Fractions 0 and 1 appear on both axes, so the polygon reaches
			// every edge of the bounds.
			PointF[] points = new PointF[]
			{
				new PointF(x + 0.015f * width, y + 0.105f * height),
				new PointF(x + 0.3369f * width, y + 0.2916f * height),
				new PointF(x + 0.3841f * width, y + 0.105f * height),
				new PointF(x + 0.5f * width, y + 0.2682f * height),
				new PointF(x + 0.6717f * width, y + 0f * height),
				new PointF(x + 0.6545f * width, y + 0.2478f * height),
				new PointF(x + 0.8519f * width, y + 0.207f * height),
				new PointF(x + 0.7725f * width, y + 0.3382f * height),
				new PointF(x + 0.9742f * width, y + 0.3761f * height),
				new PointF(x + 0.8155f * width, y + 0.484f * height),
				new PointF(x + 1f * width, y + 0.6152f * height),
				new PointF(x + 0.779f * width, y + 0.6006f * height),
				new PointF(x + 0.8412f * width, y + 0.8367f * height),
				new PointF(x + 0.6502f * width, y + 0.6706f * height),
				new PointF(x + 0.6137f * width, y + 0.9155f * height),
				new PointF(x + 0.4871f * width, y + 0.691f * height),
				new PointF(x + 0.3927f * width, y + 1f * height),
				new PointF(x + 0.3562f * width, y + 0.7201f * height),
				new PointF(x + 0.221f * width, y + 0.8192f * height),
				new PointF(x + 0.2618f * width, y + 0.6443f * height),
				new PointF(x + 0.0064f * width, y + 0.6764f * height),
				new PointF(x + 0.1695f * width, y + 0.5481f * height),
				new PointF(x + 0f * width, y + 0.3994f * height),
				new PointF(x + 0.2124f * width, y + 0.3557f * height)
			};
			GraphicsPath graphicsPath = new GraphicsPath();
			// AddPolygon closes the figure itself, and a new path is returned on each call.
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
