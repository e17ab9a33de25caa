/*
 * Builds a five-point star path inside the given bounds. It stretches an outer ellipse so the tips
 * reach the bounds edges, then traces tip, inner notch and next tip for each point. The notch
 * depth is fixed rather than read from adjust values. The flip mode picks which of the two tracing
 * loops runs.
 */
using App.Shapes;
namespace Shapes
{
	using App.DrawingSurfaces;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	internal class FivePointStarShape : ShapeBase
	{
		internal FivePointStarShape(IGraphicsContext graphicsContext, float offsetX, float offsetY, ShapeInfo info) : base(graphicsContext, offsetX, offsetY, info)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float innerHalfHeight = 0f;
			innerHalfHeight = height / 2f * 0.4f;
			// Enlarging the height by 2 / (1 + sin 54°), about 1.106, makes the span from the top
			// tip at 90° down to the lower tips at 234° and 306° equal the bounds height. A height
			// of 100 becomes about 110.56.
			height = (float)(2f * height / (1.0 + Math.Sin(AngleMath.ToRadians(54.0))));
			// Dividing by cos 18° puts the side tips at 18° and 162° on the bounds edges. The x
			// shift below keeps the centre at bounds.X + bounds.Width / 2.
			width = (float)((double)width / Math.Cos(AngleMath.ToRadians(18.0)));
			// The inset is 0.3 of the bounds height plus 6, so a height of 100 gives 36 and
			// innerHeight = 110.56 − 72 = 38.56. innerWidth keeps the outer ellipse's aspect
			// ratio.
			float inset = bounds.Height / 2f - innerHalfHeight + 6f;
			float innerHeight = height - 2f * inset;
			float innerWidth = innerHeight * width / height;
			x = (float)((double)x - (double)width * (1.0 - Math.Cos(AngleMath.ToRadians(18.0))) / 2.0);
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[3];
			int index;
			// Flips 1 and 4 draw point-up; flips 2 and 3 mirror y within the bounds,
			// giving point-down. Any other flip value yields an empty path.
			switch (this.info.FlipMode)
			{
			case 1:
			case 4:
				for (int i = 0; i < 5; i++)
				{
					// Tips sit at 18 + 72i degrees and notches at 54 + 72i. The int casts truncate
					// coordinates to whole numbers. The last segment ends at 378°, the first tip
					// again.
					array[0] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(18 + i * 72))) * (double)width / 2.0)), (float)((int)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)(18 + i * 72))) * (double)height / 2.0)));
					array[1] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(54 + i * 72))) * (double)innerWidth / 2.0)), (float)((int)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)(54 + i * 72))) * (double)innerHeight / 2.0)));
					array[2] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(18 + (i + 1) * 72))) * (double)width / 2.0)), (float)((int)((double)(y + height / 2f) + -Math.Sin(AngleMath.ToRadians((double)(18 + (i + 1) * 72))) * (double)height / 2.0)));
					graphicsPath.AddLine(array[0], array[1]);
					graphicsPath.AddLine(array[1], array[2]);
				}
				break;
			case 2:
			case 3:
				for (index = 0; index < 5; index++)
				{
					// Each point's offset from the top is subtracted from bounds.Height, so the
					// top tip lands on the bottom edge.
					array[0] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(18 + index * 72))) * (double)width / 2.0)), (float)((int)((double)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians((double)(18 + index * 72))) * (double)height / 2.0)))));
					array[1] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(54 + index * 72))) * (double)innerWidth / 2.0)), (float)((int)((double)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians((double)(54 + index * 72))) * (double)innerHeight / 2.0)))));
					array[2] = new PointF((float)((int)((double)(x + width / 2f) + Math.Cos(AngleMath.ToRadians((double)(18 + (index + 1) * 72))) * (double)width / 2.0)), (float)((int)((double)(y + bounds.Height - (height / 2f + -Math.Sin(AngleMath.ToRadians((double)(18 + (index + 1) * 72))) * (double)height / 2.0)))));
					graphicsPath.AddLine(array[0], array[1]);
					graphicsPath.AddLine(array[1], array[2]);
				}
				break;
			}
			return graphicsPath;
		}
	}
}
