/*
 * Builds a bent arrow as one nine-point polygon: a shaft runs along one edge of the bounds, turns
 * at a right angle and ends in a triangular head at the far corner. CreatePath turns up to three
 * adjustment values into lengths scaled by the shorter side, then picks one of four mirrored point
 * layouts by FlipMode and returns them in a new GraphicsPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CrossShape : ShapeRenderer
	{
		internal CrossShape(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			float adjust1 = 0f;
			float adjust2 = 0f;
			float adjust3 = 0f;
			float minSide = Math.Min(width, height);
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Values are thousandths of a percent of the shorter side; values missing
					// from a shorter list keep their defaults.
					adjust1 = minSide * (Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f);
					adjust2 = this.Shape.adjustValues.Values.Count > 1 ? minSide * Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f : minSide * 0.25f;
					adjust3 = this.Shape.adjustValues.Values.Count > 2 ? minSide * Convert.ToSingle(this.Shape.adjustValues.Values[2]) / 100000f : minSide * 0.25f;
				}
				else
				{
					// An empty list and a null list both set every length to 25% of the shorter
					// side.
					adjust1 = minSide * 0.25f;
					adjust2 = minSide * 0.25f;
					adjust3 = minSide * 0.25f;
				}
			}
			else
			{
				adjust1 = minSide * 0.25f;
				adjust2 = minSide * 0.25f;
				adjust3 = minSide * 0.25f;
			}
			GraphicsPath path = new GraphicsPath();
			// adjust1 is the shaft thickness, adjust2 half the head width and adjust3 the head
			// length; offset sets the shaft's near edge so the shaft is centred under the head
			// tip. For a 100×100 box with defaults, all three are 25 and offset is 12.5.
			float offset = adjust2 - adjust1 / 2f;
			PointF[] points = new PointF[9];
			switch (this.Shape.FlipMode)
			{
				// Head at the top right pointing up, arm along the bottom; with the 100×100
				// defaults the tip is (75,0), the head base runs from x=50 to 100 at y=25, the
				// shaft lies between x=62.5 and 87.5 and the arm between y=75 and 100.
				case 1:
					points[0] = new PointF(x + (width - 2f * adjust2), y + adjust3);
					points[1] = new PointF(x + (width - adjust2), y);
					points[2] = new PointF(x + width, y + adjust3);
					points[3] = new PointF(x + (width - offset), y + adjust3);
					points[4] = new PointF(x + (width - offset), y + height);
					points[5] = new PointF(x, y + height);
					points[6] = new PointF(x, y + (height - adjust1));
					points[7] = new PointF(x + (width - adjust1 - offset), y + (height - adjust1));
					points[8] = new PointF(x + (width - adjust1 - offset), y + adjust3);
					break;
				// Case 2 flips case 1 top to bottom, case 3 flips it both ways and case 4 flips it
				// left to right.
				case 2:
					points[0] = new PointF(x + (width - 2f * adjust2), y + height - adjust3);
					points[1] = new PointF(x + (width - adjust2), y + height);
					points[2] = new PointF(x + width, y + height - adjust3);
					points[3] = new PointF(x + (width - offset), y + height - adjust3);
					points[4] = new PointF(x + (width - offset), y);
					points[5] = new PointF(x, y);
					points[6] = new PointF(x, y + adjust1);
					points[7] = new PointF(x + (width - adjust1 - offset), y + adjust1);
					points[8] = new PointF(x + (width - adjust1 - offset), y + height - adjust3);
					break;
				case 3:
					points[0] = new PointF(x + 2f * adjust2, y + height - adjust3);
					points[1] = new PointF(x + adjust2, y + height);
					points[2] = new PointF(x, y + height - adjust3);
					points[3] = new PointF(x + offset, y + height - adjust3);
					points[4] = new PointF(x + offset, y);
					points[5] = new PointF(x + width, y);
					points[6] = new PointF(x + width, y + adjust1);
					points[7] = new PointF(x + adjust1 + offset, y + adjust1);
					points[8] = new PointF(x + adjust1 + offset, y + height - adjust3);
					break;
				case 4:
					points[0] = new PointF(x + 2f * adjust2, y + adjust3);
					points[1] = new PointF(x + adjust2, y);
					points[2] = new PointF(x, y + adjust3);
					points[3] = new PointF(x + offset, y + adjust3);
					points[4] = new PointF(x + offset, y + height);
					points[5] = new PointF(x + width, y + height);
					points[6] = new PointF(x + width, y + height - adjust1);
					points[7] = new PointF(x + adjust1 + offset, y + height - adjust1);
					points[8] = new PointF(x + adjust1 + offset, y + adjust3);
					break;
			}
			// A FlipMode outside 1–4 matches no case, so all nine points stay at (0,0) and the
			// polygon has no area.
			path.AddPolygon(points);
			return path;
		}
	}
}
