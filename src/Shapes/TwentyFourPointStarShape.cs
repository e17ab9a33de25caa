/*
 * Builds a twenty-four-point star as a path of forty-eight edges alternating between the bounding
 * ellipse and an inner ellipse, and positions the shape's text inside the star. CreatePath keeps
 * the inner radius in a field for DrawText, so the path has to be built before the text is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using App.Shapes;

namespace Shapes
{
	internal class TwentyFourPointStarShape : ShapeBase
	{
		private float innerRadius;

		internal TwentyFourPointStarShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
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
				innerRadius = height / 2f * (1f - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 10800f);
			}
			else
			{
				// With no adjust value, the inner radius is 0.7708333 of half the height, so for
				// height 100 it is about 38.54.
				innerRadius = height / 2f * 0.7708333f;
			}
			float inset = bounds.Height / 2f - innerRadius;
			float innerHeight = height - 2f * inset;
			float innerWidth = innerHeight * width / height;
			GraphicsPath path = new GraphicsPath();
			PointF[] points = new PointF[3];
			for (int i = 0; i < 24; i++)
			{
				// Tips fall every 15 degrees, with inner vertices 7.5 degrees past each tip; the
				// last pass ends its edge at 360 degrees.
				points[0] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(i * 15))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)(i * 15))) * (double)height / 2.0));
				points[2] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)((i + 1) * 15))) * (double)width / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)((i + 1) * 15))) * (double)height / 2.0));
				points[1] = new PointF((float)(int)(x + width / 2f + Math.Cos(AngleMath.ToRadians((double)(7.5f + (float)i * 15f))) * (double)innerWidth / 2.0), (float)(int)(y + height / 2f + -Math.Sin(AngleMath.ToRadians((double)(7.5f + (float)i * 15f))) * (double)innerHeight / 2.0));
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
			}
			return path;
		}

		internal override void DrawText()
		{
			graphics.ResetTransform();
			RectangleF textBounds = info.GetBounds();
			textBounds.Width -= innerRadius;
			textBounds.Height -= innerRadius;
			if (!info.Line.IsHidden())
			{
				// A visible outline takes half its weight off each side, so a 4-unit line moves
				// every edge of the text box in by 2.
				textBounds.Inflate(-(info.Line.Weight / 2f), -(info.Line.Weight / 2f));
			}
			float fontWidth = GeometryHelper.GetTextIndent(info.Font);
			// Alignments const_7 and const_9 push the box right by one text indent, while const_0
			// and const_8 narrow it by the same amount; any other alignment leaves it unchanged.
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
			// A box shorter than one line of text is grown to the font height around its middle.
			// Height 10 with font height 16 gives a shift of 3, so Y moves up by 3 and the height
			// becomes 16.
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
