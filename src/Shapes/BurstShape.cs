/*
 * Builds a fixed burst outline. The GraphicsPath holds one closed polygon whose 28 vertices are
 * set as fractions of the given bounds, so the shape stretches with the rectangle and ignores
 * adjust values and flip mode.
 */
namespace Shapes
{
	using App.DrawingSurfaces;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class BurstShape : ShapeBase
	{
		internal BurstShape(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			// Each vertex is x + fx·width, y + fy·height. Fractions of 0 and 1 occur on both axes,
			// so the outline touches all four edges of the bounds. For bounds (10, 20, 200, 100)
			// the first vertex is (10 + 11.14, 20 + 38.32) = (21.14, 58.32).
			PointF[] points = new PointF[]
			{
				new PointF(x + 0.0557f * width, y + 0.3832f * height),
				new PointF(x + 0.2516f * width, y + 0.3641f * height),
				new PointF(x + 0.2103f * width, y + 0.1712f * height),
				new PointF(x + 0.3979f * width, y + 0.2962f * height),
				new PointF(x + 0.4516f * width, y + 0.0898f * height),
				new PointF(x + 0.532f * width, y + 0.2038f * height),
				new PointF(x + 0.6866f * width, y + 0f * height),
				new PointF(x + 0.6742f * width, y + 0.269f * height),
				new PointF(x + 0.8351f * width, y + 0.1495f * height),
				new PointF(x + 0.7588f * width, y + 0.3044f * height),
				new PointF(x + 1f * width, y + 0.3098f * height),
				new PointF(x + 0.7876f * width, y + 0.4375f * height),
				new PointF(x + 0.8474f * width, y + 0.5245f * height),
				new PointF(x + 0.7588f * width, y + 0.5734f * height),
				new PointF(x + 0.8742f * width, y + 0.7228f * height),
				new PointF(x + 0.6784f * width, y + 0.6658f * height),
				new PointF(x + 0.6928f * width, y + 0.8043f * height),
				new PointF(x + 0.5649f * width, y + 0.7391f * height),
				new PointF(x + 0.5402f * width, y + 0.875f * height),
				new PointF(x + 0.4598f * width, y + 0.8043f * height),
				new PointF(x + 0.4062f * width, y + 0.913f * height),
				new PointF(x + 0.3505f * width, y + 0.8397f * height),
				new PointF(x + 0.2287f * width, y + 1f * height),
				new PointF(x + 0.2247f * width, y + 0.8451f * height),
				new PointF(x + 0.0619f * width, y + 0.8261f * height),
				new PointF(x + 0.1567f * width, y + 0.712f * height),
				new PointF(x + 0f * width, y + 0.5978f * height),
				new PointF(x + 0.1835f * width, y + 0.538f * height)
			};
			GraphicsPath graphicsPath = new GraphicsPath();
			// AddPolygon closes the figure back to the first vertex, so no CloseFigure call is
			// needed. A new path is built and returned on each call.
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
