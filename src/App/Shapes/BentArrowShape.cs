/*
 * Builds the outline of two horizontal bars, stacked around a gap and centred in the bounds, with
 * a slanted strip running through both and past them above and below. The constructor reads the
 * shape's FlipMode and, for three of its values, multiplies a mirroring matrix into the drawing
 * context before any path is built. CreatePath turns up to three adjust values (bar thickness,
 * slant angle, gap height) into lengths. It then works out where the strip's edges cross each bar
 * edge and joins twenty vertices into one closed figure placed at OriginX and OriginY.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class BentArrowShape : ShapeRenderer
	{
		internal BentArrowShape(IGraphicsContext context, float originX, float originY, ShapeElement shape)
            : base(context, originX, originY, shape)
		{
			// FlipMode 0 and 1, and any value outside 2 to 4, leave the context's transform as it
			// is; each matrix below is sized from the shape's own bounds, not from the bounds
			// later given to CreatePath.
			switch (base.Shape.FlipMode)
			{
			case 0:
				break;
			case 1:
				break;
                //垂直翻转
			case 2:
			{
					// This matrix maps (x, y) to (x, h − y) with h the shape's bounds height, so
					// in a 50-high shape a point at y = 10 lands at y = 40.
					float m11 = 1f;
					float m12 = 0f;
					float m21 = 0f;
					float m22 = -1f;
					float dx = 0f;
					RectangleF shapeBounds = base.Shape.GetBounds();
					Matrix matrix = new Matrix(m11, m12, m21, m22, dx, shapeBounds.Height);
					base.Context.MultiplyTransform(matrix);
					break;
			}
                //垂直,水平翻转
			case 3:
			{
					// Maps (x, y) to (w − x, h − y), mirroring both axes at once, which matches a
					// half turn about the centre of the shape's bounds.
					float m11 = -1f;
					float m12 = 0f;
					float m21 = 0f;
					float m22 = -1f;
					float dx = base.Shape.GetBounds().Width;
					RectangleF shapeBounds = base.Shape.GetBounds();
					Matrix matrix = new Matrix(m11, m12, m21, m22, dx, shapeBounds.Height);
					base.Context.MultiplyTransform(matrix);
					break;
			}
                //水平翻转
			case 4:
			{
					// Maps (x, y) to (w − x, y), so in a 120-wide shape a point at x = 20 lands at
					// x = 100.
					float m11 = -1f;
					float m12 = 0f;
					float m21 = 0f;
					float m22 = 1f;
					RectangleF shapeBounds = base.Shape.GetBounds();
					Matrix matrix = new Matrix(m11, m12, m21, m22, shapeBounds.Width, 0f);
					base.Context.MultiplyTransform(matrix);
					break;
			}
			}
		}
		/// <summary>
		/// Sizes come from bounds.Width and bounds.Height while positions are offset by OriginX and
		/// OriginY, so bounds.X and bounds.Y play no part; a bar thickness of zero or less yields a
		/// path with no figures.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float single_bar = 0f;
			float single_ang_deg = 0f;
			float single_height = 0f;
			if (base.Shape.adjustValues!=null)
			if (base.Shape.adjustValues.Values.Count > 0)
			{
				// Bar and gap sizes scale with the shape's own Height, not the bounds passed in,
				// so the two must agree for the shape to fit. Values missing from a shorter list
				// keep their defaults.
				single_bar = base.Shape.Height * Convert.ToSingle(base.Shape.adjustValues.Values[0]) /100000f;
                // The angle is stored in 60000ths of a degree, so 6600000 becomes 110; without a
                // second value it stays at 110 degrees.
                single_ang_deg = base.Shape.adjustValues.Values.Count > 1 ? Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 60000f : 110;
                single_height = base.Shape.adjustValues.Values.Count > 2 ? base.Shape.Height * Convert.ToSingle(base.Shape.adjustValues.Values[2]) / 100000f : base.Shape.Height * 11759f / 100000f;
			}
			else
			{
				single_bar = base.Shape.Height * 23520f / 100000f;
				single_ang_deg = 110;
                single_height = base.Shape.Height * 11759f / 100000f;
			}
            else
            {
                // A null list takes the same defaults as an empty one: on a 100-high shape, a
                // 23.52 bar and an 11.759 gap.
                single_bar = base.Shape.Height * 23520f / 100000f;
                single_ang_deg = 110;
                single_height = base.Shape.Height * 11759f / 100000f;
            }
			float single_ang_rad = 0;
			// Obtuse angles fold to their supplement, so 110 becomes 70 degrees for the
			// trigonometry below, while the unfolded single_ang_deg still decides which way the
			// strip leans.
			if (single_ang_deg < 90)
				single_ang_rad = (float)AngleMath.ToRadians(single_ang_deg);
			else
				single_ang_rad = (float)AngleMath.ToRadians(180 - single_ang_deg);
			// Both bars are inset 13.5 percent of the width on each side: a 100-wide box gives
			// bars from x = 13.5 to x = 86.5.
			float single_par_adj2 = 0.135f * bounds.Width;
			float single_par_adj3 = bounds.Width - single_par_adj2;
			// Top edge of the upper bar, chosen so the two bars and the gap are centred
			// vertically: with defaults on a 100-high box, (100 − 47.04 − 11.759) / 2 ≈ 20.60, and
			// the lower bar ends at 100 − 20.60.
			float single_adj4_location = (bounds.Height - single_bar * 2-single_height) / 2;
			float single_adj7_location = bounds.Height - single_adj4_location;
			float single_sinx1_ang = 0;
			float single_cosx1_ang = 0;
			float ang_len = single_bar;
			// single_sinx1_ang holds bar · cos(angle), the height of the strip's square end, and
			// single_cosx1_ang holds bar · sin(angle), its width; at 70 degrees with a 23.52 bar
			// these are about 8.04 and 22.10.
			single_sinx1_ang = (float)(ang_len * Math.Cos(single_ang_rad));
			single_cosx1_ang = (float)(ang_len * Math.Sin(single_ang_rad));
			
            float single_temp_len = 0;
			float single_temp_Arctan = 0;
			// Vertical distance from the lower corner of the strip's top end down to the upper
			// bar, and its horizontal run along the slant: 20.60 − 8.04 = 12.56, then 12.56 / tan
			// 70° ≈ 4.57.
			single_temp_len = single_adj4_location - single_sinx1_ang;
			single_temp_Arctan = (float)(single_temp_len / Math.Tan(single_ang_rad));
			
			float single_adj7_temp_len = 0;
			float single_adj7_temp_Arctan = 0;
			// Horizontal run of the slant over the height from the upper bar's top edge to the
			// bottom of the bounds: 79.40 / tan 70° ≈ 28.90.
			single_adj7_temp_len = bounds.Height - single_adj4_location;
			single_adj7_temp_Arctan = (float)(single_adj7_temp_len / Math.Tan(single_ang_rad));
			
			// Left offset that centres the strip's whole horizontal extent: (100 − 22.10 − 28.90)
			// / 2 ≈ 24.50 for the default shape in a 100-by-100 box.
			float single_par_adj6 = (bounds.Width - single_cosx1_ang - single_adj7_temp_Arctan) / 2;
			float single_adj8 = 0;
			float single_adj9 = 0;
			float single_adj4 = 0;
			float single_adj5 = 0;
			float single_adj6 = 0;
			float single_adj7 = 0;
			float single_adj2 = 0;
			float single_adj3 = 0;
			float single_adj10 = 0;
			// Each value is an x where a strip edge meets a bar edge, found by dividing a height
			// by the tangent of the slant and measuring from single_par_adj6 or from the right
			// side; the two branches mirror each other for the two lean directions, and
			// single_adj7 is set only in the acute branch, the only one that reads it.
			if(single_ang_deg<90)
			{
				single_adj8 = bounds.Width - single_par_adj6 - (2 * single_bar + single_height + single_temp_len)/(float)Math.Tan(single_ang_rad);
				single_adj9 = bounds.Width - single_par_adj6 - (single_temp_len + single_bar + single_height)/(float)Math.Tan(single_ang_rad);
				single_adj4 = bounds.Width - single_par_adj6 - (single_temp_len + single_bar)/(float)Math.Tan(single_ang_rad);
				single_adj5 = bounds.Width - single_par_adj6 - single_temp_len/(float)Math.Tan(single_ang_rad);
				single_adj6 = bounds.Width - single_par_adj6;
				
				single_adj7 = (single_temp_len + 2 * single_bar + single_height)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				single_adj2 = (single_temp_len + 2 * single_bar + single_height)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				single_adj3 = (single_temp_len + single_bar + single_height)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				single_adj10 = (single_temp_len + single_bar)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
			}
			else
			{
				single_adj8 = bounds.Width - single_par_adj6 - single_temp_Arctan;
				single_adj9 = bounds.Width - single_par_adj6 - (single_temp_len + single_bar)/(float)Math.Tan(single_ang_rad);
				single_adj4 = bounds.Width - single_par_adj6 - (single_temp_len + single_bar + single_height)/(float)Math.Tan(single_ang_rad);
				single_adj5 = bounds.Width - single_par_adj6 - (single_temp_len + 2 * single_bar + single_height)/(float)Math.Tan(single_ang_rad);
				single_adj6 = bounds.Width - single_par_adj6 - (single_temp_len + 2 * single_bar + single_height + single_adj4_location)/(float)Math.Tan(single_ang_rad);
				
				single_adj2 = (single_temp_len + 2 * single_bar + single_height)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				single_adj3 = (single_temp_len + single_bar)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				single_adj10 = (single_temp_len + single_bar + single_height)/(float)Math.Tan(single_ang_rad) + single_par_adj6;
				
			}
			// The vertices run along the top of the upper bar, over the strip's top end, to the
			// upper bar's right end, down across the gap and the lower bar, round the strip's
			// bottom end, then back along the bars' undersides and through the gap at the strip's
			// left edge.
			PointF[] pointFArray = new PointF[20];
			if(single_bar > 0)
			{
				// Under 90 degrees the strip's top end sits at the left and it leans down to the
				// right; otherwise its top end sits at the right.
				if(single_ang_deg <90)
				{
					pointFArray[0] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location);
					pointFArray[1] = new PointF(OriginX + single_par_adj6 + single_temp_Arctan, OriginY + single_adj4_location);
					pointFArray[2] = new PointF(OriginX + single_par_adj6, OriginY + single_sinx1_ang);
					pointFArray[3] = new PointF(OriginX + single_par_adj6 + single_cosx1_ang, OriginY);
					pointFArray[4] = new PointF(OriginX + single_adj8 + single_temp_Arctan, OriginY + single_adj4_location);
					pointFArray[5] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location);
					pointFArray[6] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + single_bar);
					pointFArray[7] = new PointF(OriginX + single_adj9 + single_temp_Arctan, OriginY + single_adj4_location + single_bar);
					pointFArray[8] = new PointF(OriginX + single_adj4 + single_temp_Arctan, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[9] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[10] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + 2 * single_bar + single_height);
					pointFArray[11] = new PointF(OriginX + single_adj5 + single_temp_Arctan, OriginY + single_adj4_location + 2 * single_bar + single_height);
					pointFArray[12] = new PointF(OriginX + single_adj6 + single_temp_Arctan, OriginY + bounds.Height - single_sinx1_ang);
					pointFArray[13] = new PointF(OriginX + bounds.Width - single_par_adj6 - single_cosx1_ang + single_temp_Arctan, OriginY + bounds.Height);
					pointFArray[14] = new PointF(OriginX + single_adj7, OriginY + bounds.Height - single_adj4_location);
					pointFArray[15] = new PointF(OriginX + single_par_adj2, OriginY + bounds.Height - single_adj4_location);
					pointFArray[16] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[17] = new PointF(OriginX + single_adj3, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[18] = new PointF(OriginX + single_adj10, OriginY + single_adj4_location + single_bar);
					pointFArray[19] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location + single_bar);
				}
				else
				{
					pointFArray[0] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location);
					pointFArray[1] = new PointF(OriginX + single_adj2 - single_temp_Arctan, OriginY + single_adj4_location);
					pointFArray[2] = new PointF(OriginX + single_par_adj6 + single_adj7_temp_Arctan, OriginY);
					pointFArray[3] = new PointF(OriginX + single_par_adj6 + single_adj7_temp_Arctan + single_cosx1_ang, OriginY + single_sinx1_ang);
					pointFArray[4] = new PointF(OriginX + single_adj8, OriginY + single_adj4_location);
					pointFArray[5] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location);
					pointFArray[6] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + single_bar);
					pointFArray[7] = new PointF(OriginX + single_adj9, OriginY + single_adj4_location + single_bar);
					pointFArray[8] = new PointF(OriginX + single_adj4, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[9] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[10] = new PointF(OriginX + single_par_adj3, OriginY + single_adj4_location + 2 * single_bar + single_height);
					pointFArray[11] = new PointF(OriginX + single_adj5, OriginY + single_adj4_location + 2 * single_bar + single_height);
					pointFArray[12] = new PointF(OriginX + single_adj6, OriginY + bounds.Height);
					pointFArray[13] = new PointF(OriginX + single_par_adj6 - single_temp_Arctan, OriginY + bounds.Height - single_sinx1_ang);
					pointFArray[14] = new PointF(OriginX + single_par_adj6, OriginY + bounds.Height - single_adj4_location);
					pointFArray[15] = new PointF(OriginX + single_par_adj2, OriginY + bounds.Height - single_adj4_location);
					pointFArray[16] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[17] = new PointF(OriginX + single_adj3 - single_temp_Arctan, OriginY + single_adj4_location + single_bar + single_height);
					pointFArray[18] = new PointF(OriginX + single_adj10 - single_temp_Arctan, OriginY + single_adj4_location + single_bar);
					pointFArray[19] = new PointF(OriginX + single_par_adj2, OriginY + single_adj4_location + single_bar);
				}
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
				graphicsPath.AddLine(pointFArray[11], pointFArray[12]);
				graphicsPath.AddLine(pointFArray[12], pointFArray[13]);
				graphicsPath.AddLine(pointFArray[13], pointFArray[14]);
				// GraphicsPath joins each new line to the end of the previous one in an open
				// figure, so the step from vertex 14 to vertex 15 is still drawn.
				graphicsPath.AddLine(pointFArray[15], pointFArray[16]);
				graphicsPath.AddLine(pointFArray[16], pointFArray[17]);
				graphicsPath.AddLine(pointFArray[17], pointFArray[18]);
				graphicsPath.AddLine(pointFArray[18], pointFArray[19]);
				graphicsPath.AddLine(pointFArray[19], pointFArray[0]);
				graphicsPath.CloseFigure();
			}
			return graphicsPath;
		}
	}
}
