/*
 * Builds a four-pointed star path without drawing it. The tips lie on the ellipse inscribed in the
 * bounds, at the right, top, left and bottom. The notches between the tips lie on a smaller
 * ellipse whose size comes from the first adjust value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class ArcLoopShape : ShapeRenderer
	{
		internal ArcLoopShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float inset = 0f;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					// Both branches pick the height as the side, so the inset is height × value /
					// 100000. With no value the scale is 13542, so a height of 100 gives an inset
					// of 13.542.
					if (width > height)
					{
						float side = Math.Min(width, height);
						inset = side * Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
					}
					else
					{
						float side = Math.Max(width, height);
						inset = side * Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
					}
				}
				else
				{
					if (width > height)
					{
						float side = Math.Min(width, height);
						inset = side * 13542f / 100000f;
					}
					else
					{
						float side = Math.Max(width, height);
						inset = side * 13542f / 100000f;
					}
				}
			}
			else
			{
				if (width > height)
				{
					float side = Math.Min(width, height);
					inset = side * 13542f / 100000f;
				}
				else
				{
					float side = Math.Max(width, height);
					inset = side * 13542f / 100000f;
				}
			}
			float innerOffset = height / 2f - inset;
			// innerHeight reduces to 2 × inset, and innerWidth keeps the bounds' aspect ratio, so
			// a 200×100 box with the default gives 54.168 by 27.084.
			float innerHeight = height - 2f * innerOffset;
			float innerWidth = innerHeight * width / height;
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[3];
			// Each pass links the tip at i×90° through the notch at 45° + i×90° to the next tip.
			// The y term uses −sin because screen y grows downward.
			for (int i = 0; i < 4; i++)
			{
				points[0] = new PointF((float)(x + width / 2f + Math.Cos(AngleMath.ToRadians(i * 90)) * width / 2.0), (float)(y + height / 2f + -Math.Sin(AngleMath.ToRadians(i * 90)) * height / 2.0));
				points[1] = new PointF((float)(x + width / 2f + Math.Cos(AngleMath.ToRadians(45 + i * 90)) * innerWidth / 2.0), (float)(y + height / 2f + -Math.Sin(AngleMath.ToRadians(45 + i * 90)) * innerHeight / 2.0));
				points[2] = new PointF((float)(x + width / 2f + Math.Cos(AngleMath.ToRadians((i + 1) * 90)) * width / 2.0), (float)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((i + 1) * 90)) * height / 2.0));
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
			return graphicsPath;
		}
	}
}
