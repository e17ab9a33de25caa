/*
 * Builds the outline of a plus sign: a horizontal arm spanning 13.5 to 86.5 percent of the width
 * and a vertical arm spanning the same share of the height. Both arms are as thick as the first
 * adjust value gives, centred, and merged into one twelve-corner figure. When that thickness is
 * zero or less it draws two crossing lines instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Windows.Forms;
namespace App.Shapes
{
	internal class PlusShape : ShapeRenderer
	{
        //十子透明四角
        internal PlusShape(IGraphicsContext context, float originX, float originY, ShapeElement shape)
            : base(context, originX, originY, shape)
		{
		}
		/// <summary>
		/// Only bounds.Width and bounds.Height set the sizes; OriginX and OriginY place the figure.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] pointFArray = new PointF[12];
            float single_adj1 = 0;
            #region
            if (base.Shape.adjustValues != null)
            if (base.Shape.adjustValues.Values.Count > 0)
            {
                // The arm thickness is in 100000ths of the shorter side, and the same thickness
                // serves both arms, so on a wide box the horizontal arm is no thicker than the
                // vertical one.
                single_adj1 = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0])) / 100000;
            }
				else
				{
                    single_adj1 = Math.Min(bounds.Width, bounds.Height) * 0.24153f;
				}
            else
            {
                // A null list falls back to the same 0.24153 default as an empty one.
                single_adj1 = Math.Min(bounds.Width, bounds.Height) * 0.24153f;
            }
            #endregion
            // Each line is started as its own figure, so the two strokes stay separate open lines
            // rather than one joined path.
            if (single_adj1 <= 0)
            {
                pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                pointFArray[1] = new PointF(bounds.Width / 2 + OriginX, 0.135f * bounds.Height + OriginY);
                pointFArray[2] = new PointF(0.865f * bounds.Width + OriginX, bounds.Height / 2 + OriginY);
                pointFArray[3] = new PointF(bounds.Width / 2 + OriginX, 0.865f * bounds.Height + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[2]);
                graphicsPath.StartFigure();
                graphicsPath.AddLine(pointFArray[1], pointFArray[3]);
                graphicsPath.StartFigure();
                return graphicsPath;
            }
            #region
            // Corners go clockwise on screen from the left end of the horizontal arm's top edge;
            // on a 100-by-100 box the default thickness 24.153 puts the arm edges at 37.92 and
            // 62.08 on both axes, with arm tips at 13.5 and 86.5.
            pointFArray[0] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_adj1) / 2 + OriginY);
            pointFArray[1] = new PointF((bounds.Width - single_adj1) / 2 + OriginX, (bounds.Height - single_adj1) / 2 + OriginY);
            pointFArray[2] = new PointF((bounds.Width - single_adj1) / 2 + OriginX, 0.135f * bounds.Height + OriginY);
            pointFArray[3] = new PointF((bounds.Width - single_adj1) / 2 + single_adj1 + OriginX, 0.135f * bounds.Height + OriginY);
            pointFArray[4] = new PointF((bounds.Width - single_adj1) / 2 + single_adj1 + OriginX, (bounds.Height - single_adj1) / 2 + OriginY);
            pointFArray[5] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_adj1) / 2 + OriginY);
            pointFArray[6] = new PointF(0.865f * bounds.Width + OriginX, (bounds.Height - single_adj1) / 2 + single_adj1 + OriginY);
            pointFArray[7] = new PointF((bounds.Width - single_adj1) / 2 + single_adj1 + OriginX, (bounds.Height - single_adj1) / 2 + single_adj1 + OriginY);
            pointFArray[8] = new PointF((bounds.Width - single_adj1) / 2 + single_adj1 + OriginX, 0.865f * bounds.Height + OriginY);
            pointFArray[9] = new PointF((bounds.Width - single_adj1) / 2 + OriginX, 0.865f * bounds.Height + OriginY);
            pointFArray[10] = new PointF((bounds.Width - single_adj1) / 2 + OriginX, (bounds.Height - single_adj1) / 2 + single_adj1 + OriginY);
            pointFArray[11] = new PointF(0.135f * bounds.Width + OriginX, (bounds.Height - single_adj1) / 2 + single_adj1 + OriginY);
            graphicsPath.AddLine(pointFArray[0], pointFArray[1]);
            graphicsPath.AddLine(pointFArray[1], pointFArray[2]);
            graphicsPath.AddLine(pointFArray[2], pointFArray[3]);
            graphicsPath.AddLine(pointFArray[3], pointFArray[4]);
            graphicsPath.AddLine(pointFArray[4], pointFArray[5]);
            graphicsPath.AddLine(pointFArray[5], pointFArray[6]);
            graphicsPath.AddLine(pointFArray[6], pointFArray[7]);
            graphicsPath.AddLine(pointFArray[7], pointFArray[8]);
            graphicsPath.AddLine(pointFArray[8], pointFArray[9]);
            graphicsPath.AddLine(pointFArray[9], pointFArray[10]);
            graphicsPath.AddLine(pointFArray[10], pointFArray[11]);
            graphicsPath.AddLine(pointFArray[11], pointFArray[0]);
            graphicsPath.CloseFigure();
            #endregion
			return graphicsPath;
		}
	}
}
