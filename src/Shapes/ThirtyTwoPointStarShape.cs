/*
 * Builds a thirty-two-point star as one path of sixty-four edges, with tips on the bounding
 * ellipse every 11.25 degrees and valleys on an inner ellipse sized from the first adjust value or
 * a fixed default ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;

namespace Shapes
{
	internal class ThirtyTwoPointStarShape : ShapeBase
	{
		internal ThirtyTwoPointStarShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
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
				innerRadius = height / 2f * (1f - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 10800f);
			}
			else
			{
				innerRadius = height / 2f * 0.7708333f;
			}
			float inset = bounds.Height / 2f - innerRadius;
			float innerHeight = height - 2f * inset;
			// Because inset is half the height minus innerRadius, innerHeight reduces to 2 *
			// innerRadius. Dividing by height here makes a zero-height box produce a non-finite
			// width.
			float innerWidth = innerHeight * width / height;
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[3];
			for (int i = 0; i < 32; i++)
			{
				points[0] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((float)i * 11.25f))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)((float)i * 11.25f))) * (double)height / 2.0));
				points[2] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((float)(i + 1) * 11.25f))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)((float)(i + 1) * 11.25f))) * (double)height / 2.0));
				// Each valley lies 5.625 degrees past its tip, and y is the center minus the sine
				// because screen y grows downward. A 64-unit-tall box with the default ratio
				// places the valleys about 24.67 units from the center vertically.
				points[1] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(5.625f + (float)i * 11.25f))) * (double)innerWidth / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)(5.625f + (float)i * 11.25f))) * (double)innerHeight / 2.0));
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
			}
			return path;
		}
	}
}
