/*
 * Builds two equal horizontal bars as separate rectangles, each spanning 13.5 to 86.5 percent of
 * the width, stacked around a gap and centred vertically in the bounds. Bar thickness and gap come
 * from the first two adjust values or from defaults, and sizes of zero or less fall back to plain
 * lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class DoubleBarShape : ShapeRenderer
	{
		internal DoubleBarShape(IGraphicsContext context, float originX, float originY, ShapeElement shape)
            : base(context, originX, originY, shape)
		{

		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] pointFArray = new PointF[8];
            float single_adj_1 = 0;//垂直偏差
            float single_hgt_1 = 0;//高度
			if (base.Shape.adjustValues != null)
            if (base.Shape.adjustValues.Values.Count > 0)
            {
                // Adjustment values are in 1/100000 of the shorter side; a value of 23520 on a
                // 100-by-200 box gives 100 * 23520 / 100000 = 23.52 units. A list holding one
                // value keeps the default gap.
                single_adj_1 = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0])) / 100000;
                single_hgt_1 = base.Shape.adjustValues.Values.Count > 1 ? (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1])) / 100000 : Math.Min(bounds.Width, bounds.Height) * 0.1176f;
            }
            else
            {
                // Defaults for an empty list: on a 100-by-200 box the bars are 24.562 thick and
                // the gap 11.76.
                single_adj_1 = Math.Min(bounds.Width, bounds.Height) * 0.24562f;
                single_hgt_1 = Math.Min(bounds.Width, bounds.Height) * 0.1176f;
            }
            else 
            {
                // A null list gets the same defaults as an empty one.
                single_adj_1 = Math.Min(bounds.Width, bounds.Height) * 0.24562f;
                single_hgt_1 = Math.Min(bounds.Width, bounds.Height) * 0.1176f;
            }
            // With no bar thickness but a gap, only the two gap edges are drawn as open lines; a
            // 40-high box with an 11.76 gap puts them at y = 14.12 and y = 25.88.
            if ((single_adj_1 <= 0) && single_hgt_1 != 0)
            {
                pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_hgt_1) / 2 + OriginY);
                pointFArray[1] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_hgt_1) / 2 + OriginY);
                pointFArray[2] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_hgt_1) / 2 + single_hgt_1 + OriginY);
                pointFArray[3] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_hgt_1) / 2 + single_hgt_1 + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
                // StartFigure here keeps the second line from being joined to the first.
                graphicsPath.StartFigure();
                graphicsPath.AddLine(pointFArray[2], pointFArray[3]);
                graphicsPath.StartFigure();

                return graphicsPath;
            }
            // Reached with thickness 0 and gap 0: a single line at mid-height is traced out and
            // back, so the closed figure has no area.
            if (single_adj_1 == 0 && single_hgt_1 == 0)
            {
                pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                pointFArray[1] = new PointF(0.865f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
                graphicsPath.AddLine(pointFArray[1], pointFArray[0]);
                graphicsPath.CloseFigure();
            }
            else
            {
                // The top of the upper bar is (H − 2 · thickness − gap) / 2, so defaults on a
                // 100-by-100 box give 19.558; the upper bar ends at 44.12, and the lower bar runs
                // from 55.88 to 80.44.
                pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + OriginY);
                pointFArray[1] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + OriginY);
                pointFArray[2] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + OriginY);
                pointFArray[3] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + OriginY);
                pointFArray[4] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + single_hgt_1 + OriginY);
                pointFArray[5] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + single_hgt_1 + OriginY);
                pointFArray[6] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + single_hgt_1 + single_adj_1 + OriginY);
                pointFArray[7] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - 2 * single_adj_1 - single_hgt_1) / 2 + single_adj_1 + single_hgt_1 + single_adj_1 + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
                graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
                graphicsPath.AddLine(pointFArray[2], pointFArray[3]);
                graphicsPath.AddLine(pointFArray[3], pointFArray[0]);
                // StartFigure begins the second bar as a new figure without closing the first; the
                // first already ends at its starting corner, so its outline is complete.
                graphicsPath.StartFigure();
                graphicsPath.AddLine(pointFArray[4], pointFArray[5]);
                graphicsPath.AddLine(pointFArray[5], pointFArray[6]);
                graphicsPath.AddLine(pointFArray[6], pointFArray[7]);
                graphicsPath.AddLine(pointFArray[7], pointFArray[4]);
                graphicsPath.CloseFigure();
            }
			return graphicsPath;
		}
	}
}
