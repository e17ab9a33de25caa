/*
 * Builds a four-point star path. Its tips touch the middle of each bounds edge, and its notches
 * lie on a smaller ellipse with the same aspect ratio, sized by the first adjust value or a
 * default factor.
 */
using App.Shapes;
namespace Shapes
{
	using App.DrawingSurfaces;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class FourPointStarShape : ShapeBase
	{
		internal FourPointStarShape(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float innerHalfHeight = 0f;
			if (this.info.adjustValues.Values.Count > 0)
			{
				// For a height of 200 and a value of 8100, innerHalfHeight = 100 × (1 − 8100 /
				// 10800) = 25.
				innerHalfHeight = height / 2f * (1f - Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 10800f);
			}
			else
			{
				innerHalfHeight = height / 2f * 0.24898148f;
			}
			// The inset cancels out, so innerHeight is 2 × innerHalfHeight (50 in that example),
			// and innerWidth scales it by width / height.
			float inset = height / 2f - innerHalfHeight;
			float innerHeight = height - 2f * inset;
			float innerWidth = innerHeight * width / height;
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[3];
			for (int i = 0; i < 4; i++)
			{
				// Tips sit at i × 90 degrees and notches at 45 + 90i. The negated sine makes
				// rising angles move up the screen, and the eighth segment ends where the first
				// began.
				points[0] = new PointF((float)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(i * 90))) * (double)width / 2.0), (float)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)(i * 90))) * (double)height / 2.0));
				points[1] = new PointF((float)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(45 + i * 90))) * (double)innerWidth / 2.0), (float)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)(45 + i * 90))) * (double)innerHeight / 2.0));
				points[2] = new PointF((float)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)((i + 1) * 90))) * (double)width / 2.0), (float)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)((i + 1) * 90))) * (double)height / 2.0));
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
			return graphicsPath;
		}
	}
}
