/*
 * Builds the outline of a horizontal arrow with a head at each end and a shaft between them, sized
 * to a rectangle's width and height. CreatePath turns up to two stored adjust values into a shaft
 * thickness and a head position, using fixed fractions of 21600 when they are absent. From these
 * it draws one of three figures: a pair of open lines, a triangle, or the ten-point double-headed
 * arrow. The caller owns the returned GraphicsPath.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{
	/// <summary>
	/// Reads the inherited info for adjust values and FlipMode, and the inherited Left and Top as
	/// the drawing offset.
	/// </summary>
	internal class ArrowShapeGeometry : ShapeBase
	{
		internal ArrowShapeGeometry(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// The point coordinates come from bounds.Width and bounds.Height offset by Left and
		/// Top. bounds.X and bounds.Y are never used.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float shaftHeight = 1f;
			float headOffset = 1f;
			PointF[] points = new PointF[10];
			GraphicsPath graphicsPath = new GraphicsPath();
			// headOffset is the x of the right head's base, measured from the left edge, and
			// shaftHeight is the shaft's thickness. The left head's base therefore sits at
			// bounds.Width - headOffset.
			switch (info.adjustValues.Values.Count)
			{
			// Applies with zero values or with three or more. For a 216 by 216 box, headOffset =
			// 161.36 and shaftHeight = 216 - 2 * 50.47 = 115.06, so the shaft runs from x 54.64 to
			// 161.36 and from y 50.47 to 165.53.
			default:
				shaftHeight = bounds.Height - 2f * (bounds.Height * (5047f / 21600f));
				headOffset = bounds.Width * (16136f / 21600f);
				break;
			case 1:
				// A single value sets the head only when its tag is 327. Any other tag sets the
				// shaft instead, and the head keeps its default.
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					// Value v is the left head's base as a fraction of the width, mirrored to the
					// right head. With v = 0, headOffset equals the width and the first special
					// case below is taken.
					headOffset = bounds.Width - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f * bounds.Width;
					shaftHeight = bounds.Height - 2f * (bounds.Height * (5047f / 21600f));
				}
				else
				{
					headOffset = bounds.Width * (16136f / 21600f);
					// Here v is the shaft's top edge as a fraction of the height, mirrored to the
					// bottom edge. Any v of 10800 or more makes shaftHeight zero or negative.
					shaftHeight = bounds.Height - 2f * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f * bounds.Height);
				}
				break;
			// With two values the tags are not read: the first value sets the head and the second
			// sets the shaft.
			case 2:
				headOffset = bounds.Width - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f * bounds.Width;
				shaftHeight = bounds.Height - 2f * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f * bounds.Height);
				break;
			}
			// With no shaft and the head value at exactly 0, the lines trace a horizontal line
			// across the middle and the right edge from top to bottom. The figure encloses no
			// area.
			if (shaftHeight <= 0f && headOffset == bounds.Width)
			{
				points[0] = new PointF(Left, bounds.Height / 2f + Top);
				points[1] = new PointF(bounds.Width + Left, Top);
				points[2] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
				points[3] = new PointF(bounds.Width + Left, bounds.Height + Top);
				graphicsPath.AddLine(points[0], points[2]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[3]);
			}
			else if (shaftHeight <= 0f && headOffset <= 0f)
			{
				// With no shaft and a head value of 21600 or more, the figure is a single triangle
				// from both left corners to the right middle.
				points[0] = new PointF(Left, Top);
				points[1] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
				points[2] = new PointF(Left, bounds.Height + Top);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[0]);
			}
			else
			{
				// All four cases build identical points. If FlipMode is outside 1 to 4, every point
				// stays at (0,0) and the path degenerates to a point.
				switch (info.FlipMode)
				{
				// Points run clockwise on screen from the left tip, through the left head's top
				// corner, along the shaft's top edge, and out to the right head's top corner and
				// tip. They return along the bottom in mirrored order, with both heads spanning
				// the full height.
				case 1:
					points[0] = new PointF(Left, bounds.Height / 2f + Top);
					points[1] = new PointF(bounds.Width - headOffset + Left, Top);
					points[2] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[3] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[4] = new PointF(headOffset + Left, Top);
					points[5] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
					points[6] = new PointF(headOffset + Left, bounds.Height + Top);
					points[7] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[8] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[9] = new PointF(bounds.Width - headOffset + Left, bounds.Height + Top);
					break;
				case 2:
					points[0] = new PointF(Left, bounds.Height / 2f + Top);
					points[1] = new PointF(bounds.Width - headOffset + Left, Top);
					points[2] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[3] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[4] = new PointF(headOffset + Left, Top);
					points[5] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
					points[6] = new PointF(headOffset + Left, bounds.Height + Top);
					points[7] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[8] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[9] = new PointF(bounds.Width - headOffset + Left, bounds.Height + Top);
					break;
				case 3:
					points[0] = new PointF(Left, bounds.Height / 2f + Top);
					points[1] = new PointF(bounds.Width - headOffset + Left, Top);
					points[2] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[3] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[4] = new PointF(headOffset + Left, Top);
					points[5] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
					points[6] = new PointF(headOffset + Left, bounds.Height + Top);
					points[7] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[8] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[9] = new PointF(bounds.Width - headOffset + Left, bounds.Height + Top);
					break;
				case 4:
					points[0] = new PointF(Left, bounds.Height / 2f + Top);
					points[1] = new PointF(bounds.Width - headOffset + Left, Top);
					points[2] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[3] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + Top);
					points[4] = new PointF(headOffset + Left, Top);
					points[5] = new PointF(bounds.Width + Left, bounds.Height / 2f + Top);
					points[6] = new PointF(headOffset + Left, bounds.Height + Top);
					points[7] = new PointF(headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[8] = new PointF(bounds.Width - headOffset + Left, (bounds.Height - shaftHeight) / 2f + shaftHeight + Top);
					points[9] = new PointF(bounds.Width - headOffset + Left, bounds.Height + Top);
					break;
				}
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[3]);
				graphicsPath.AddLine(points[3], points[4]);
				graphicsPath.AddLine(points[4], points[5]);
				graphicsPath.AddLine(points[5], points[6]);
				graphicsPath.AddLine(points[6], points[7]);
				graphicsPath.AddLine(points[7], points[8]);
				graphicsPath.AddLine(points[8], points[9]);
				graphicsPath.AddLine(points[9], points[0]);
				// After the ten lines return to points[0], CloseFigure joins the ends, so fills
				// and line joins treat the outline as one shape.
				graphicsPath.CloseFigure();
			}
			return graphicsPath;
		}
	}
}
