/*
 * Draws an arrow pointing right with two thin bars to its left, filling and outlining each piece
 * separately and then drawing the text. Draw sets the head base and the body inset from up to two
 * adjust values divided by 21600, with fixed default fractions for any that are missing. The bars
 * and the start of the arrow body sit at fixed fractions of the width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shapes
{

	internal class BevelBarRenderer : ShapeBase
	{
		internal BevelBarRenderer(App.DrawingSurfaces.IGraphicsContext context, float offsetX, float offsetY, ShapeInfo info)
			: base(context, offsetX, offsetY, info)
		{
		}

		internal override void Draw()
		{
			float x = Left;
			float y = Top;
			float width = this.info.Width;
			float height = this.info.Height;
			float bodyHeight = 0f;
			float headLength = 0f;
			RectangleF bounds = new RectangleF(x, y, width, height);
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(bounds);
			// The fill brush is built from the whole bounding rectangle rather than from the
			// outline of each piece.
			Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, boundsPath);
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			if (this.info.adjustValues.Values.Count == 2)
			{
				headLength = width - width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				bodyHeight = height - 2f * (height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[1]).Value) / 21600f);
			}
			else if (this.info.adjustValues.Values.Count == 1)
			{
				// A lone value is taken as the head base when its id is 327, and as the body inset
				// for any other id.
				if (((AdjustValue)this.info.adjustValues.Values[0]).GetPropertyId() == 327)
				{
					bodyHeight = height - 2f * (height * 0.27027777f);
					headLength = width - width * (Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
				}
				else
				{
					bodyHeight = height - 2f * (height * Convert.ToSingle(((AdjustValue)this.info.adjustValues.Values[0]).Value) / 21600f);
					headLength = width - width * 0.7558333f;
				}
			}
			else
			{
				// With width 100 and height 100 the defaults put the head base at 75.58 and the
				// body inset at 27.03, leaving a body 45.94 high.
				headLength = width - width * 0.7558333f;
				bodyHeight = height - 2f * (height * 0.27027777f);
			}
			float headBase = width - headLength;
			float bodyTop = (height - bodyHeight) / 2f;
			// barHeight works out equal to bodyHeight, so the bars are exactly as tall as the
			// arrow body.
			float barHeight = height - 2f * bodyTop;
			float baseWidth = width;
			float firstBarWidth = 0.03333f * baseWidth;
			float secondBarWidth = 0.06065f * baseWidth;
			RectangleF firstBar = new RectangleF(x, y + bodyTop, firstBarWidth, barHeight);
			RectangleF secondBar = new RectangleF(x + 0.06444f * baseWidth, y + bodyTop, secondBarWidth, barHeight);
			PointF[] points = new PointF[7];
			GraphicsPath arrowPath = new GraphicsPath();
			points[0] = new PointF(x + 0.15777f * baseWidth, y + bodyTop);
			points[1] = new PointF(x + headBase, y + bodyTop);
			points[2] = new PointF(x + headBase, y);
			points[3] = new PointF(x + width, y + height / 2f);
			points[4] = new PointF(x + headBase, y + height);
			points[5] = new PointF(x + headBase, y + height - bodyTop);
			points[6] = new PointF(x + 0.15777f * baseWidth, y + height - bodyTop);
			arrowPath.AddPolygon(points);
			// Fill runs before the outline so the pen is drawn over the fill, and both run before
			// DrawText so the text ends up on top.
			if (!this.info.Fill.IsNoFill())
			{
				this.graphics.FillRect(brush, firstBar);
				this.graphics.FillRect(brush, secondBar);
				this.graphics.FillPath(brush, arrowPath);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawRectangle(pen, x, y + bodyTop, firstBarWidth, barHeight);
				this.graphics.DrawRectangle(pen, x + 0.06444f * baseWidth, y + bodyTop, secondBarWidth, barHeight);
				this.graphics.DrawPath(pen, arrowPath);
			}
			base.DrawText();
		}
	}
}
