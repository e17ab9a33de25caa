/*
 * Builds an 8-vertex notched arrow outline: a vertically centred shaft, a triangular head at one
 * end and an inward notch cut into the other. Adjust values set the head length and shaft
 * thickness, and FlipMode decides whether the head points right or left.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class NotchedArrow : ShapeBase
	{
		internal NotchedArrow(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float shaftHeight = 0f;
			float headLength = 0f;
			// Both measures are stored inverted: head = width · (21600 − v0) / 21600 and shaft =
			// height · (10800 − v1) / 10800, so v0 = 16200 gives a quarter of the width and v1 =
			// 5400 gives half the height. With a single value, id 327 sets the head and any other
			// id sets the shaft.
			if (this.info.adjustValues.Values.Count == 2)
			{
				headLength = width * (Convert.ToSingle(21600 - ((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				shaftHeight = height * Convert.ToSingle(10800 - ((AdjustValue)this.info.adjustValues.Values[1]).Value) / 10800f;
			}
			else if (this.info.adjustValues.Values.Count == 1)
			{
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					headLength = width * (Convert.ToSingle(21600 - ((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					shaftHeight = height * 0.46666667f;
				}
				else
				{
					headLength = width * 0.23333333f;
					shaftHeight = height * Convert.ToSingle(10800 - ((AdjustValue)this.info.adjustValues.Values[0]).Value) / 10800f;
				}
			}
			else
			{
				headLength = width * 0.23333333f;
				shaftHeight = height * 0.46666667f;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			float shaftTop = (height - shaftHeight) / 2f;
			// shaftTop + shaftHeight / 2 always equals height / 2, so the notch depth is
			// headLength · shaftHeight / height; for height 100 and shaftHeight 50 it is half the
			// head length.
			float notchDepth = shaftHeight / 2f / (shaftTop + shaftHeight / 2f) * headLength;
			PointF[] points = new PointF[8];
			if (this.info.FlipMode == 1 || this.info.FlipMode == 2)
			{
				points[0] = new PointF(x, y + shaftTop);
				points[1] = new PointF(x + width - headLength, y + shaftTop);
				points[2] = new PointF(x + width - headLength, y);
				points[3] = new PointF(x + width, y + height / 2f);
				points[4] = new PointF(x + width - headLength, y + height);
				points[5] = new PointF(x + width - headLength, y + height - shaftTop);
				points[6] = new PointF(x, y + height - shaftTop);
				points[7] = new PointF(x + notchDepth, y + shaftTop + shaftHeight / 2f);
			}
			else if (this.info.FlipMode == 3 || this.info.FlipMode == 4)
			{
				points[0] = new PointF(x + width, y + shaftTop);
				points[1] = new PointF(x + headLength, y + shaftTop);
				points[2] = new PointF(x + headLength, y);
				points[3] = new PointF(x, y + height / 2f);
				points[4] = new PointF(x + headLength, y + height);
				points[5] = new PointF(x + headLength, y + height - shaftTop);
				points[6] = new PointF(x + width, y + height - shaftTop);
				points[7] = new PointF(x + width - notchDepth, y + shaftTop + shaftHeight / 2f);
			}
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
	}
}
