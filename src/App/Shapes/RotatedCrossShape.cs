/*
 * Builds an X from two thick strokes along the diagonals of the bounds, each stroke's centre line
 * running between points inset 24 percent from the sides. The stroke thickness comes from the
 * first adjust value. The code offsets each diagonal sideways by half that thickness, finds where
 * the offset edges meet on the centre lines, and joins twelve corners into one closed figure. A
 * thickness of zero or less gives two crossing lines instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
using System.Windows.Forms;
namespace App.Shapes
{
	internal class RotatedCrossShape : ShapeRenderer
	{
		internal RotatedCrossShape(IGraphicsContext context, float originX, float originY, ShapeElement shape)
            : base(context, originX, originY, shape)
		{

		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			
            // The slant of the diagonals is atan(H / W), passed through degrees and back, so a
            // 100-by-100 box gives 45 degrees in radians.
            float double_ang1 = (float)AngleMath.ToRadians(AngleMath.RadiansToDegrees(Math.Atan(bounds.Height / bounds.Width)));
			PointF[] pointFArray = new PointF[12];
            float single_adj1 = 0;
			if (base.Shape.adjustValues != null)
                if (base.Shape.adjustValues.Values.Count > 0)
            {
                // Thickness is in 100000ths of the shorter side; null and empty lists both take
                // 0.24153 of it, which is 24.153 on a 100-by-100 box.
                single_adj1 = (Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0])) / 100000;
            }
				else
				{
                    single_adj1 = Math.Min(bounds.Width, bounds.Height) * 0.24153f;
				}
            else
            {
                single_adj1 = Math.Min(bounds.Width, bounds.Height) * 0.24153f;
            }

            // The fallback draws each diagonal between the 24 and 76 percent corners as its own
            // open figure.
            if (single_adj1 <= 0)
            {
                pointFArray[0] = new PointF(0.24f * bounds.Width + OriginX, 0.24f * bounds.Height + OriginY);
                pointFArray[1] = new PointF(bounds.Width * 0.76f + OriginX, bounds.Height * 0.24f + OriginY);
                pointFArray[2] = new PointF(0.76f * bounds.Width + OriginX, bounds.Height * 0.76f + OriginY);
                pointFArray[3] = new PointF(0.24f * bounds.Width + OriginX, bounds.Height * 0.76f + OriginY);
                graphicsPath.AddLine(pointFArray[0], pointFArray[2]);
                graphicsPath.StartFigure();
                graphicsPath.AddLine(pointFArray[1], pointFArray[3]);
                graphicsPath.StartFigure();

                return graphicsPath;
            }
            float single_a1 = 0;
            float single_b1 = 0;
            float single_t1 = 0;
            // Half the thickness is split along the perpendicular to the diagonal, a1 = t · sin
            // and b1 = t · cos; with t = 12.08 at 45 degrees both are about 8.54.
            single_t1 = single_adj1 / 2;
            single_a1 = (float)(single_t1 * Math.Sin(double_ang1));
            single_b1 = (float)(single_t1 * Math.Cos(double_ang1));
            float single_adj2 = 0.24f * bounds.Width;
            float single_adj3 = 0.24f * bounds.Height;
            

            float single_e1 = 0;
            float single_d1 = 0;
            // A stroke edge crosses the vertical centre line t / cos above or below the middle,
            // and the horizontal centre line t / sin beside it; both are about 17.08 in the
            // 100-by-100 example.
            single_e1 = single_t1 / (float)Math.Cos(double_ang1);
            single_d1 = single_t1 / (float)Math.Sin(double_ang1);
            // Corners run clockwise on screen from the upper-left stroke end: along its top edge
            // to the notch above the centre, out to the upper-right end, in to the notch on the
            // right, and so on round all four ends.
            pointFArray[0] = new PointF(OriginX + single_a1 + single_adj2, OriginY + single_adj3 - single_b1);
            pointFArray[1] = new PointF(OriginX + bounds.Width / 2, OriginY + bounds.Height / 2 - single_e1);
            pointFArray[2] = new PointF(OriginX + bounds.Width - single_adj2 - single_a1, OriginY + single_adj3 - single_b1);
            pointFArray[3] = new PointF(OriginX + bounds.Width - single_adj2 + single_a1, OriginY + single_adj3 + single_b1);
            pointFArray[4] = new PointF(OriginX + bounds.Width / 2 + single_d1, OriginY + bounds.Height / 2);
            pointFArray[5] = new PointF(OriginX + bounds.Width - single_adj2 + single_a1, OriginY + bounds.Height - (single_adj3 + single_b1));
            pointFArray[6] = new PointF(OriginX + bounds.Width - single_adj2 - single_a1, OriginY + bounds.Height - (single_adj3 - single_b1));
            pointFArray[7] = new PointF(OriginX + bounds.Width / 2, OriginY + bounds.Height / 2 + single_e1);
            pointFArray[8] = new PointF(OriginX + single_adj2 + single_a1, OriginY + bounds.Height - (single_adj3 - single_b1));
            pointFArray[9] = new PointF(OriginX + single_adj2 - single_a1, OriginY + bounds.Height - (single_adj3 + single_b1));
            pointFArray[10] = new PointF(OriginX + bounds.Width / 2 - single_d1, OriginY + bounds.Height / 2);
            pointFArray[11] = new PointF(OriginX + single_adj2 - single_a1, OriginY + single_adj3 + single_b1);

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
			return graphicsPath;
		}
	}
}
