/*
 * Builds one rectangle centred in the bounds, spanning 13.5 to 86.5 percent of the width, whose
 * height comes from the first adjust value as a fraction of the shorter side, or a single
 * horizontal line when that height is zero or less.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class InsetRectangleShape : ShapeRenderer
	{
        //双横形,2个平行横线
		internal InsetRectangleShape(IGraphicsContext context, float originX, float originY, ShapeElement shape)
            : base(context, originX, originY, shape)
		{
            
		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] pointFArray = new PointF[12];
            float single_adj_1 = 0;//偏移量
			
			if(base.Shape.adjustValues!=null)
            if (base.Shape.adjustValues.Values.Count > 0)
            {
                // Adjust values are in 100000ths of the shorter side: 30000 on an 80-by-200 box
                // gives a height of 24.
                single_adj_1 = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0])) / 100000;
            }
            else
            {
                single_adj_1 =Math.Min(bounds.Width, bounds.Height) * 0.24153f;
            }
            else
            {
                // Null and empty lists share the default of 0.24153 of the shorter side.
                single_adj_1 = Math.Min(bounds.Width, bounds.Height) * 0.24153f;
            }
            // A height of zero or less, including one from a negative adjust value, draws just the
            // mid-height line.
            if (single_adj_1 <= 0)
            {
                pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                pointFArray[2] = new PointF(0.865f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[2]);
                graphicsPath.StartFigure();
                return graphicsPath;
            }
            // The rectangle's top is (H − height) / 2, so on a 100-high box a height of 24 runs
            // from 38 to 62.
            pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_adj_1) / 2 + OriginY);
            pointFArray[5] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_adj_1) / 2 + OriginY);
            pointFArray[6] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_adj_1) / 2 + single_adj_1 + OriginY);
            pointFArray[11] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_adj_1) / 2 + single_adj_1 + OriginY);
            graphicsPath.AddLine(pointFArray[0], pointFArray[5]);
            graphicsPath.AddLine(pointFArray[5], pointFArray[6]);
            graphicsPath.AddLine(pointFArray[6], pointFArray[11]);
            graphicsPath.AddLine(pointFArray[11], pointFArray[0]);
            graphicsPath.CloseFigure();

			return graphicsPath;
		}
	}
}
