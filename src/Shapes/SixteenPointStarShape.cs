/*
 * Builds a sixteen-point star as one path of thirty-two straight edges. The edges alternate
 * between tips on the bounding ellipse and valleys on a smaller inner ellipse, whose size comes
 * from the first adjust value or a fixed default ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;

namespace Shapes
{
	internal class SixteenPointStarShape : ShapeBase
	{
		internal SixteenPointStarShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float innerRadius = 0f;
			if (info.adjustValues.Values.Count > 0)
			{
				// Adjust value 0 puts the valleys on the outer ellipse, and 10800 collapses them
				// to the center; for height 100 and value 5400 the inner radius is 25.
				innerRadius = height / 2f * (1f - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 10800f);
			}
			else
			{
				innerRadius = height / 2f * 0.7708333f;
			}
			float inset = bounds.Height / 2f - innerRadius;
			float innerHeight = height - 2f * inset;
			float innerWidth = innerHeight * width / height;
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[3];
			for (int i = 0; i < 16; i++)
			{
				points[0] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((float)i * 22.5f))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)((float)i * 22.5f))) * (double)height / 2.0));
				points[2] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((float)(i + 1) * 22.5f))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)((float)(i + 1) * 22.5f))) * (double)height / 2.0));
				// Valleys sit 11.25 degrees past each tip, half of the 22.5-degree step. Each
				// edge's end point uses the same expression as the next pass's start point, so
				// consecutive edges meet exactly after truncation.
				points[1] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(11.25f + (float)i * 22.5f))) * (double)innerWidth / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)(11.25f + (float)i * 22.5f))) * (double)innerHeight / 2.0));
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
			}
			return path;
		}
	}
}
