/*
 * Builds an arrow outline with a rectangular shaft and a triangular head, sized from the bounds
 * argument and placed at Left and Top. CreatePath turns zero, one or two adjust values into a
 * shaft width and a shaft length. When the shaft width collapses it returns an open T or a bare
 * triangle. Otherwise it traces a seven-point closed outline whose tip points up or down according
 * to info.FlipMode.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes {
	internal class OutlinePathShape : ShapeBase {
		internal OutlinePathShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo shapeInfo) : base(graphicsContext, x, y, shapeInfo) {
		}
		/// <summary>
		/// Only bounds.Width and bounds.Height are read here; every vertex is offset from Left and
		/// Top, not from bounds.X or bounds.Y.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds) {
			// Here width is the shaft's width and height is the shaft's length along the arrow;
			// every branch of the following switch overwrites both.
			float width = 1f;
			float height = 1f;
			PointF[] points = new PointF[7];
			GraphicsPath graphicsPath = new GraphicsPath();
			switch (info.adjustValues.Values.Count) {
			// With one value, id 327 sets the shaft length measured back from the tip end. Any
			// other id sets the shaft's side inset, so width 100 and value 5400 give 100 - 2 * 25
			// = 50. The other dimension uses its fixed fraction.
			case 1:
				if (((AdjustValue)info.adjustValues.Values[0]).GetPropertyId() == 327) {
					height = bounds.Height - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f * bounds.Height;
					width = bounds.Width - 2f * (bounds.Width * 0.24685185f);
				} else {
					width = bounds.Width - 2f * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f) * bounds.Width;
					height = bounds.Height - bounds.Height * 0.24615741f;
				}
				break;
			// With two values, positions are used rather than ids: Values[0] sets the shaft length
			// and Values[1] the shaft width.
			case 2:
				width = bounds.Width - 2f * (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[1]).Value) / 21600f) * bounds.Width;
				height = bounds.Height - Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) / 21600f * bounds.Height;
				break;
			// With no values or more than two, bounds of 100 by 200 give height 200 - 49.23 =
			// 150.77 and width 100 - 49.37 = 50.63.
			default:
				height = bounds.Height - bounds.Height * 0.24615741f;
				width = bounds.Width - 2f * (bounds.Width * 0.24685185f);
				break;
			}
			// If the shaft has no width but full length, for example id 327 with value 0, the
			// result is an open T. It is the top edge plus a line from its midpoint down to the
			// bottom centre.
			if (width <= 0f && height == bounds.Height) {
				points[0] = new PointF(Left, Top);
				points[1] = new PointF(Left + bounds.Width / 2f, Top);
				points[2] = new PointF(Left + bounds.Width, Top);
				points[3] = new PointF(Left + bounds.Width / 2f, bounds.Height + Top);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[1], points[3]);
				return graphicsPath;
			}
			// If both dimensions have collapsed, only the head remains, as a triangle from the top
			// centre to the two bottom corners.
			if (width <= 0f && height <= 0f) {
				points[0] = new PointF(Left + bounds.Width / 2f, Top);
				points[1] = new PointF(Left + bounds.Width, bounds.Height + Top);
				points[2] = new PointF(Left, bounds.Height + Top);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				graphicsPath.AddLine(points[2], points[0]);
				return graphicsPath;
			}
			// Modes 1 and 4 build the same up-pointing arrow, and modes 2 and 3 build the same
			// down-pointing one. Any other mode leaves all seven points at (0,0).
			switch (info.FlipMode) {
			// The wings sit at Top + bounds.Height - height and the tip at the top centre. The
			// shaft is centred by (bounds.Width - width) / 2 and ends on the bottom edge.
			case 1:
				points[0] = new PointF(Left, bounds.Height - height + Top);
				points[1] = new PointF(bounds.Width / 2f + Left, Top);
				points[2] = new PointF(bounds.Width + Left, bounds.Height - height + Top);
				points[3] = new PointF((bounds.Width - width) / 2f + width + Left, bounds.Height - height + Top);
				points[4] = new PointF((bounds.Width - width) / 2f + width + Left, bounds.Height + Top);
				points[5] = new PointF((bounds.Width - width) / 2f + Left, bounds.Height + Top);
				points[6] = new PointF((bounds.Width - width) / 2f + Left, bounds.Height - height + Top);
				break;
			// The shaft runs from Top to Top + height, the wings span the full width, and the tip
			// sits at the bottom centre. With the 100 by 200 defaults, the shaft covers x from
			// Left + 24.69 to Left + 75.31.
			case 2:
				points[0] = new PointF(Left + (bounds.Width - width) / 2f, Top);
				points[1] = new PointF(Left + (bounds.Width - width) / 2f + width, Top);
				points[2] = new PointF(Left + (bounds.Width - width) / 2f + width, height + Top);
				points[3] = new PointF(Left + bounds.Width, height + Top);
				points[4] = new PointF(Left + bounds.Width / 2f, bounds.Height + Top);
				points[5] = new PointF(Left, height + Top);
				points[6] = new PointF(Left + (bounds.Width - width) / 2f, height + Top);
				break;
			case 3:
				points[0] = new PointF(Left + (bounds.Width - width) / 2f, Top);
				points[1] = new PointF(Left + (bounds.Width - width) / 2f + width, Top);
				points[2] = new PointF(Left + (bounds.Width - width) / 2f + width, height + Top);
				points[3] = new PointF(Left + bounds.Width, height + Top);
				points[4] = new PointF(Left + bounds.Width / 2f, bounds.Height + Top);
				points[5] = new PointF(Left, height + Top);
				points[6] = new PointF(Left + (bounds.Width - width) / 2f, height + Top);
				break;
			case 4:
				points[0] = new PointF(Left, bounds.Height - height + Top);
				points[1] = new PointF(Left + bounds.Width / 2f, Top);
				points[2] = new PointF(Left + bounds.Width, bounds.Height - height + Top);
				points[3] = new PointF(Left + (bounds.Width - width) / 2f + width, bounds.Height - height + Top);
				points[4] = new PointF(Left + (bounds.Width - width) / 2f + width, bounds.Height + Top);
				points[5] = new PointF(Left + (bounds.Width - width) / 2f, bounds.Height + Top);
				points[6] = new PointF(Left + (bounds.Width - width) / 2f, bounds.Height - height + Top);
				break;
			}
			// The seven segments run end to end, and the last one returns to points[0], so the
			// outline is already closed when CloseFigure marks it.
			graphicsPath.AddLine(points[0], points[1]);
			graphicsPath.AddLine(points[1], points[2]);
			graphicsPath.AddLine(points[2], points[3]);
			graphicsPath.AddLine(points[3], points[4]);
			graphicsPath.AddLine(points[4], points[5]);
			graphicsPath.AddLine(points[5], points[6]);
			graphicsPath.AddLine(points[6], points[0]);
			graphicsPath.CloseFigure();
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
