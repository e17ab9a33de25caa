/*
 * Builds the closed outline of a band whose top and bottom edges are each a single cubic Bezier
 * wave. CreatePath feeds the Shape's stored X, Y, Width and Height into BuildWavePath.
 * BuildWavePath reads an amplitude (first adjust value, as a fraction of the height) and a shift
 * (second value, as a fraction of the width), both in 1/100000 units. It then picks one of four
 * edge layouts from the flip flags and the shift's sign.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace App.Shapes
{
	internal class WaveShape2 : ShapeRenderer
	{
		internal WaveShape2(App.DrawingSurfaces.IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			return this.BuildWavePath(x, y, width, height);
		}

		private GraphicsPath BuildWavePath(float x, float y, float width, float height)
		{
			GraphicsPath path = new GraphicsPath();
			float amplitude = 0f;
			float shift = 0f;
			if (this.Shape.adjustValues != null)
			{
				// A list holding one value keeps the default shift of 0.
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// For example, the default 12500 at height 100 gives an amplitude of 12.5, and
					// a second value of 5000 at width 200 gives a shift of 10.
					amplitude = Convert.ToSingle(this.Shape.adjustValues.Values[0]) * height / 100000f;
					shift = this.Shape.adjustValues.Values.Count > 1 ? Convert.ToSingle(this.Shape.adjustValues.Values[1]) * width / 100000f : 0f;
				}
				else
				{
					amplitude = 12500f * height / 100000f;
					shift = 0f * width / 100000f;
				}
			}
			else
			{
				amplitude = 12500f * height / 100000f;
				shift = 0f * width / 100000f;
			}
			// One edge is offset by 2·|shift|, so each wave spans that much less than the full
			// width. With width 200 and shift 10, waveWidth is 180.
			float waveWidth = width - 2f * Math.Abs(shift);
			// Equal flip flags trace the top edge from left to right. A single flip mirrors both
			// edges.
			if (this.Shape.IsFlippedHorizontally() == this.Shape.IsFlippedVertically())
			{
				if (shift >= 0f)
				{
					// Both control points sit at the middle of the wave, at y−2·amplitude and
					// y+4·amplitude. The zero-shift default then runs from (x, y+12.5) to (x+200,
					// y+12.5), with controls at (x+100, y−25) and (x+100, y+50).
					path.AddBezier(x, y + amplitude, x + waveWidth / 2f, y - 2f * amplitude, x + 1f * waveWidth / 2f, y + 4f * amplitude, x + waveWidth, y + amplitude);
					// The straight right side comes from GraphicsPath joining this curve to the
					// top wave's end. CloseFigure then adds the left side.
					path.AddBezier(x + width, y + height - amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 2f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - 4f * amplitude, x + 2f * Math.Abs(shift), y + height - amplitude);
					path.CloseFigure();
				}
				else
				{
					// For a negative shift, the offset moves to the top edge, which starts
					// 2·|shift| in. The bottom edge ends at x.
					path.AddBezier(x + 2f * Math.Abs(shift), y + amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + 4f * amplitude, x + width, y + amplitude);
					path.AddBezier(x + waveWidth, y + height - amplitude, x + waveWidth / 2f, y + height + 2f * amplitude, x + waveWidth / 2f, y + height - 4f * amplitude, x, y + height - amplitude);
					path.CloseFigure();
				}
			}
			else if (shift >= 0f)
			{
				// In the mirrored case with shift ≥ 0, the top edge runs from the right border
				// back to x+2·|shift|. The bottom edge runs from x to x+waveWidth.
				path.AddBezier(x + width, y + amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + 4f * amplitude, x + 2f * Math.Abs(shift), y + amplitude);
				path.AddBezier(x, y + height - amplitude, x + waveWidth / 2f, y + height + 2f * amplitude, x + waveWidth / 2f, y + height - 4f * amplitude, x + waveWidth, y + height - amplitude);
				path.CloseFigure();
			}
			else
			{
				path.AddBezier(x + waveWidth, y + amplitude, x + waveWidth / 2f, y - 2f * amplitude, x + waveWidth / 2f, y + 4f * amplitude, x, y + amplitude);
				path.AddBezier(x + 2f * Math.Abs(shift), y + height - amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - 4f * amplitude, x + width, y + height - amplitude);
				path.CloseFigure();
			}
			return path;
		}
	}
}
