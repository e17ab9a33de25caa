/*
 * Builds a right- or left-pointing block arrow as a GraphicsPath inside the given bounds.
 * CreatePath takes the head base as a fraction of width and the body inset as a fraction of
 * height, from up to two adjust values divided by 21600, with fixed defaults for any not given. It
 * handles two degenerate sizes first, then lays out seven points whose order depends on FlipMode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{

	internal class NotchedTabGeometry : ShapeBase
	{
		internal NotchedTabGeometry(App.DrawingSurfaces.IGraphicsContext context, float offsetX, float offsetY, ShapeInfo info)
			: base(context, offsetX, offsetY, info)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float bodyHeight = 1f;
			float headBase = 1f;
			PointF[] points = new PointF[7];
			GraphicsPath graphicsPath = new GraphicsPath();
			switch (this.info.adjustValues.Values.Count)
			{
				default:
					bodyHeight = bounds.Height - 2f * (bounds.Height * 0.2336574f);
					headBase = bounds.Width * 0.74703705f;
					break;
				// A single value sets the head base when its id is 327, and the body inset for any
				// other id.
				case 1:
					if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
					{
						headBase = Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Width;
						bodyHeight = bounds.Height - 2f * (bounds.Height * 0.2336574f);
					}
					else
					{
						headBase = bounds.Width * 0.74703705f;
						bodyHeight = bounds.Height - 2f * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Height);
					}
					break;
				// Two values are taken by position, whatever their ids: Values[0] is the head base
				// and Values[1] the body inset.
				case 2:
					headBase = Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f * bounds.Width;
					bodyHeight = bounds.Height - 2f * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f * bounds.Height);
					break;
			}
			// A body inset of at least half the height, from a value of 10800 or more, leaves no
			// body; if the head base also equals the width exactly, as with a value of 21600, only
			// three unclosed lines are added: a centre line from the left edge, and the right edge
			// split at mid-height.
			if (bodyHeight <= 0f && headBase == bounds.Width)
			{
				points[0] = new PointF(bounds.X, bounds.Height / 2f + bounds.Y);
				points[1] = new PointF(bounds.Width + bounds.X, bounds.Y);
				points[2] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
				points[3] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
				graphicsPath.AddLine(points[0], points[2]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[3]);
				return graphicsPath;
			}
			// With no body and the head base at or left of x, the whole box becomes a
			// right-pointing triangle; both degenerate cases ignore FlipMode.
			if (bodyHeight <= 0f && headBase <= 0f)
			{
				points[0] = new PointF(bounds.X, bounds.Y);
				points[1] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
				points[2] = new PointF(bounds.X, bounds.Height + bounds.Y);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[0]);
				return graphicsPath;
			}
			// FlipMode 1 and 2 give identical points, as do 3 and 4; any other value leaves all
			// seven points at (0,0), so the figure collapses to the origin.
			switch (this.info.FlipMode)
			{
				case 1:
					// Right-pointing: the body runs from the left edge to headBase between the
					// insets, and the head spans the full height to the tip on the right edge;
					// with 100 by 100 bounds and defaults, headBase is 74.70 and the body runs
					// from y 23.37 to 76.63.
					points[0] = new PointF(bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[1] = new PointF(headBase + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[2] = new PointF(headBase + bounds.X, bounds.Y);
					points[3] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
					points[4] = new PointF(headBase + bounds.X, bounds.Height + bounds.Y);
					points[5] = new PointF(headBase + bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[6] = new PointF(bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					break;
				case 2:
					points[0] = new PointF(bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[1] = new PointF(headBase + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[2] = new PointF(headBase + bounds.X, bounds.Y);
					points[3] = new PointF(bounds.Width + bounds.X, bounds.Height / 2f + bounds.Y);
					points[4] = new PointF(headBase + bounds.X, bounds.Height + bounds.Y);
					points[5] = new PointF(headBase + bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[6] = new PointF(bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					break;
				case 3:
					// Left-pointing mirror: the tip is on the left edge, the head base sits at
					// width - headBase from the left, and the body runs to the right edge.
					points[0] = new PointF(bounds.X, bounds.Height / 2f + bounds.Y);
					points[1] = new PointF(bounds.Width - headBase + bounds.X, bounds.Y);
					points[2] = new PointF(bounds.Width - headBase + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[3] = new PointF(bounds.Width + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[4] = new PointF(bounds.Width + bounds.X, (bounds.Height - bodyHeight) / 2f + bodyHeight + bounds.Y);
					points[5] = new PointF(bounds.Width - headBase + bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[6] = new PointF(bounds.Width - headBase + bounds.X, bounds.Height + bounds.Y);
					break;
				case 4:
					points[0] = new PointF(bounds.X, bounds.Height / 2f + bounds.Y);
					points[1] = new PointF(bounds.Width - headBase + bounds.X, bounds.Y);
					points[2] = new PointF(bounds.Width - headBase + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[3] = new PointF(bounds.Width + bounds.X, (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[4] = new PointF(bounds.Width + bounds.X, (bounds.Height - bodyHeight) / 2f + bodyHeight + bounds.Y);
					points[5] = new PointF(bounds.Width - headBase + bounds.X, bounds.Height - (bounds.Height - bodyHeight) / 2f + bounds.Y);
					points[6] = new PointF(bounds.Width - headBase + bounds.X, bounds.Height + bounds.Y);
					break;
			}
			// The seven segments link the points in order and back to points[0]; CloseFigure then
			// marks the figure closed.
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			graphicsPath.AddLine(points[2], points[3]);
			graphicsPath.AddLine(points[3], points[4]);
			graphicsPath.AddLine(points[4], points[5]);
			graphicsPath.AddLine(points[5], points[6]);
			graphicsPath.AddLine(points[6], points[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
