/*
 * Builds an eight-point star as a path of sixteen straight edges that alternate between the
 * bounding ellipse and a smaller inner ellipse, and fits the shape's text inside it. CreatePath
 * stores the inner radius in a field that DrawText reads later. CreatePath must therefore run
 * first, or the text box is laid out with a radius of zero.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;

namespace Shapes
{
	internal class OctagonStarShape : ShapeBase
	{
		private float innerRadius;

		internal OctagonStarShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			if (info.adjustValues.Values.Count > 0)
			{
				// The first adjust value shrinks the radius linearly, from half the height at 0
				// down to zero at 10800. For height 100 and value 2700 the radius is 50 * 0.75 =
				// 37.5.
				innerRadius = height / 2f * (1f - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 10800f);
			}
			else
			{
				innerRadius = height / 2f * 0.7364815f;
			}
			float inset = bounds.Height / 2f - innerRadius;
			float innerHeight = height - 2f * inset;
			// innerHeight reduces to 2 * innerRadius, and scaling by width/height keeps the outer
			// ellipse's aspect ratio. A 200x100 box with radius 37.5 gets a 150x75 inner ellipse.
			float innerWidth = innerHeight * width / height;
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[3];
			for (int i = 0; i < 8; i++)
			{
				// Outer tips sit every 45 degrees, with each inner vertex halfway between two
				// tips. The sine is subtracted because screen y grows downward, and every
				// coordinate is cast to int, which drops its fraction.
				points[0] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(i * 45))) * (double)width / 2.0), (float)(int)(y + height / 2f - Math.Sin(AngleMath.ToRadians((double)(i * 45))) * (double)height / 2.0));
				points[2] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((i + 1) * 45))) * (double)width / 2.0), (float)(int)(y + height / 2f - Math.Sin(AngleMath.ToRadians((double)((i + 1) * 45))) * (double)height / 2.0));
				points[1] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(22.5f + (float)i * 45f))) * (double)innerWidth / 2.0), (float)(int)(y + height / 2f - Math.Sin(AngleMath.ToRadians((double)(22.5f + (float)i * 45f))) * (double)innerHeight / 2.0));
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
			}
			return path;
		}

		internal override void DrawText()
		{
			graphics.ResetTransform();
			RectangleF textBounds = info.GetBounds();
			// The box loses one innerRadius from its width and height and is later shifted by half
			// of it, which pulls the text toward the star's middle.
			textBounds.Width -= innerRadius;
			textBounds.Height -= innerRadius;
			if (!info.Line.IsHidden())
			{
				textBounds.Inflate(-(info.Line.Weight / 2f), -(info.Line.Weight / 2f));
			}
			float fontWidth = GeometryHelper.GetTextIndent(info.Font);
			if (info.TextHorizontalAlignment == TextAlignment.const_7 || info.TextHorizontalAlignment == TextAlignment.const_9)
			{
				textBounds.X += fontWidth;
			}
			else if (info.TextHorizontalAlignment == TextAlignment.const_0 || info.TextHorizontalAlignment == TextAlignment.const_8)
			{
				textBounds.Width -= fontWidth;
			}
			textBounds.X += (float)info.TextFrame.LeftMargin + innerRadius / 2f;
			textBounds.Y += (float)info.TextFrame.TopMargin + innerRadius / 2f;
			if (textBounds.Height < (float)info.Font.Height)
			{
				float shift = ((float)info.Font.Height - textBounds.Height) / 2f;
				textBounds = new RectangleF(textBounds.X, textBounds.Y - shift, textBounds.Width, (float)info.Font.Height);
			}
			if (info.Text.Equals("\n"))
			{
				return;
			}
			GeometryHelper.DrawText(graphics, info, textBounds, info.Text, info.GetTextOrientation(), info.Font, info.FontColor, info.TextHorizontalAlignment, info.TextVerticalAlignment);
		}
	}
}
