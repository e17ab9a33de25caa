/*
 * Builds a five-pointed star path fitted to the bounds without drawing it. The first adjust value
 * sets the notch depth, and some flip modes mirror the star vertically. The outer ellipse is
 * stretched and shifted so that the star's tips, rather than the ellipse, meet the bounds. Every
 * vertex is truncated to whole units.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class StarPathShape : ShapeRenderer
	{
		internal StarPathShape(IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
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
					// Both branches pick the height as the side. The default scale is 20040, so a
					// height of 100 gives an inset of 20.04.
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
						inset = side * 20040f / 100000f;
					}
					else
					{
						float side = Math.Max(width, height);
						inset = side * 20040f / 100000f;
					}
				}
			}
			else
			{
				if (width > height)
				{
					float side = Math.Min(width, height);
					inset = side * 20040f / 100000f;
				}
				else
				{
					float side = Math.Max(width, height);
					inset = side * 20040f / 100000f;
				}
			}
			// This stretch puts the top tip on the top edge and the tips at 234° and 306° exactly
			// on the bottom edge. The tips at 18° and 162° reach the sides. A 100×100 box gives a
			// 105.146 by 110.557 ellipse.
			height = (float)(2.0 * (double)height / (1.0 + Math.Sin(AngleMath.ToRadians(54.0))));
			width = (float)((double)width / Math.Cos(AngleMath.ToRadians(18.0)));
			// innerOffset uses the unstretched height plus 6. For a 100×100 box with the default,
			// it is 35.96 and the inner ellipse is 36.746 by 38.637.
			float innerOffset = bounds.Height / 2f - inset + 6f;
			float innerHeight = height - 2f * innerOffset;
			float innerWidth = innerHeight * width / height;
			// Moving x left by width × (1 − cos 18°) / 2 keeps the star centred on the bounds. For
			// a width of 100, x moves by 2.573 and the centre stays at 50.
			x = (float)((double)x - (double)width * (1.0 - Math.Cos(AngleMath.ToRadians(18.0))) / 2.0);
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] points = new PointF[3];
			// Flip modes 1 and 4 draw upright and 2 and 3 mirror y within the bounds. Any
			// other value yields an empty path.
			switch (Shape.FlipMode)
			{
			case 1:
			case 4:
			{
				for (int i = 0; i < 5; i++)
				{
					// The (int) casts truncate toward zero, so every coordinate is a whole number.
					points[0] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(18 + i * 72)) * width / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians(18 + i * 72)) * height / 2.0)));
					points[1] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(54 + i * 72)) * innerWidth / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians(54 + i * 72)) * innerHeight / 2.0)));
					points[2] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(18 + (i + 1) * 72)) * width / 2.0)), (float)((int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians(18 + (i + 1) * 72)) * height / 2.0)));
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
				break;
			}
			case 2:
			case 3:
			{
				for (int j = 0; j < 5; j++)
				{
					// Subtracting from y + bounds.Height mirrors each point within the original
					// height, so the top tip lands on the bottom edge.
					points[0] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(18 + j * 72)) * width / 2.0)), (float)((int)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians(18 + j * 72)) * height / 2.0))));
					points[1] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(54 + j * 72)) * innerWidth / 2.0)), (float)((int)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians(54 + j * 72)) * innerHeight / 2.0))));
					points[2] = new PointF((float)((int)(x + width / 2f + Math.Cos(AngleMath.ToRadians(18 + (j + 1) * 72)) * width / 2.0)), (float)((int)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians(18 + (j + 1) * 72)) * height / 2.0))));
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
				break;
			}
			}
			return graphicsPath;
		}
	}
}
