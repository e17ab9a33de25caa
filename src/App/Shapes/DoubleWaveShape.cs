/*
 * Builds the closed outline of a band whose top and bottom edges are each two-part Bezier waves.
 * CreatePath passes the Shape's stored X, Y, Width and Height to BuildDoubleWavePath.
 * BuildDoubleWavePath reads up to two adjust values in 1/100000 units: the first sets the wave
 * amplitude as a fraction of the height, and the second sets a horizontal shift as a fraction of
 * the width. One edge is offset sideways by twice the shift magnitude. The flip flags and the sign
 * of the shift choose which edge carries that offset and which way each edge is traced.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace App.Shapes
{
	internal class DoubleWaveShape : ShapeRenderer
	{
		internal DoubleWaveShape(App.DrawingSurfaces.IGraphicsContext context, float originX, float originY, ShapeElement shape) : base(context, originX, originY, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			return this.BuildDoubleWavePath(x, y, width, height);
		}

		/// <summary>
		/// Amplitude scales with height and shift with width. For example, the default 6520 at
		/// height 100 gives an amplitude of 6.52, and a second value of 5000 at width 200 gives a
		/// shift of 10.
		/// </summary>
		public GraphicsPath BuildDoubleWavePath(float x, float y, float width, float height)
		{
			GraphicsPath path = new GraphicsPath();
			float amplitude = 0f;
			float shift = 0f;
			// If adjust values are missing or the list is empty, the amplitude falls back to 6.52%
			// of the height and the shift to zero.
			if (this.Shape.adjustValues != null)
			{
				// A list holding one value keeps the default shift of 0.
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					amplitude = Convert.ToSingle(this.Shape.adjustValues.Values[0]) * height / 100000f;
					shift = this.Shape.adjustValues.Values.Count > 1 ? Convert.ToSingle(this.Shape.adjustValues.Values[1]) * width / 100000f : 0f;
				}
				else
				{
					amplitude = 6520f * height / 100000f;
					shift = 0f * width / 100000f;
				}
			}
			else
			{
				amplitude = 6520f * height / 100000f;
				shift = 0f * width / 100000f;
			}
			// Each wave spans the width minus twice the shift magnitude, so the edge offset by
			// 2·|shift| still ends at the box border. With width 200 and shift 10, waveWidth is
			// 180: the top edge covers x to x+180 and the bottom edge covers x+20 to x+200.
			float waveWidth = width - 2f * Math.Abs(shift);
			// Equal flip flags (neither set or both set) trace the top edge from left to right.
			// Exactly one flip mirrors both edges, which moves the offset to the other edge.
			if (this.Shape.IsFlippedHorizontally() == this.Shape.IsFlippedVertically())
			{
				if (shift >= 0f)
				{
					// Each half ends at the same height as it starts, with control points at −2
					// and +4 amplitudes. This swings the curve first toward smaller y and then
					// toward larger y.
					path.AddBezier(x, y + amplitude, x + waveWidth / 4f, y - 2f * amplitude, x + 1f * waveWidth / 4f, y + 4f * amplitude, x + waveWidth / 2f, y + amplitude);
					path.AddBezier(x + 1f * waveWidth / 2f, y + amplitude, x + 1f * waveWidth / 2f + waveWidth / 4f, y - 2f * amplitude, x + 1f * waveWidth / 2f + 1f * waveWidth / 4f, y + 4f * amplitude, x + waveWidth, y + amplitude);
					// GraphicsPath joins this curve to the previous end point with a straight
					// line, which forms the right side. The bottom edge then runs from right to
					// left at height − amplitude and stops 2·|shift| from the left.
					path.AddBezier(x + width, y + height - amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y + height - 4f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - amplitude);
					path.AddBezier(x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 4f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 4f, y + height - 4f * amplitude, x + 2f * Math.Abs(shift), y + height - amplitude);
					// CloseFigure draws the straight left side back to the start of the top edge.
					path.CloseFigure();
				}
				else
				{
					// For a negative shift, the top edge carries the offset: it starts at
					// x+2·|shift| and reaches the right border, while the bottom edge ends at x.
					path.AddBezier(x + 2f * Math.Abs(shift), y + amplitude, x + 2f * Math.Abs(shift) + waveWidth / 4f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 4f, y + 4f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + amplitude);
					path.AddBezier(x + 2f * Math.Abs(shift) + 1f * waveWidth / 2f, y + amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 2f + waveWidth / 4f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + 1f * waveWidth / 2f + 1f * waveWidth / 4f, y + 4f * amplitude, x + width, y + amplitude);
					path.AddBezier(x + waveWidth, y + height - amplitude, x + 3f * waveWidth / 4f, y + height + 2f * amplitude, x + 3f * waveWidth / 4f, y + height - 4f * amplitude, x + waveWidth / 2f, y + height - amplitude);
					path.AddBezier(x + waveWidth / 2f, y + height - amplitude, x + 1f * waveWidth / 4f, y + height + 2f * amplitude, x + 1f * waveWidth / 4f, y + height - 4f * amplitude, x, y + height - amplitude);
					path.CloseFigure();
				}
			}
			else if (shift >= 0f)
			{
				// In the mirrored case with shift ≥ 0, the top edge runs from right to left and
				// stops 2·|shift| in from the left. The bottom edge starts at x.
				path.AddBezier(x + width, y + amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y + 4f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + amplitude);
				path.AddBezier(x + 2f * Math.Abs(shift) + 1f * waveWidth / 2f, y + amplitude, x + 2f * Math.Abs(shift) + waveWidth / 4f, y - 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 4f, y + 4f * amplitude, x + 2f * Math.Abs(shift), y + amplitude);
				path.AddBezier(x, y + height - amplitude, x + waveWidth / 4f, y + height + 2f * amplitude, x + waveWidth / 4f, y + height - 4f * amplitude, x + waveWidth / 2f, y + height - amplitude);
				path.AddBezier(x + waveWidth / 2f, y + height - amplitude, x + 3f * waveWidth / 4f, y + height + 2f * amplitude, x + 3f * waveWidth / 4f, y + height - 4f * amplitude, x + waveWidth, y + height - amplitude);
				path.CloseFigure();
			}
			else
			{
				// In the mirrored case with a negative shift, the top edge runs from x+waveWidth
				// back to x. The bottom edge starts 2·|shift| in and reaches the right border.
				path.AddBezier(x + waveWidth, y + amplitude, x + 3f * waveWidth / 4f, y - 2f * amplitude, x + 3f * waveWidth / 4f, y + 4f * amplitude, x + waveWidth / 2f, y + amplitude);
				path.AddBezier(x + waveWidth / 2f, y + amplitude, x + waveWidth / 4f, y - 2f * amplitude, x + waveWidth / 4f, y + 4f * amplitude, x, y + amplitude);
				path.AddBezier(x + 2f * Math.Abs(shift), y + height - amplitude, x + 2f * Math.Abs(shift) + waveWidth / 4f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 4f, y + height - 4f * amplitude, x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - amplitude);
				path.AddBezier(x + 2f * Math.Abs(shift) + waveWidth / 2f, y + height - amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y + height + 2f * amplitude, x + 2f * Math.Abs(shift) + 3f * waveWidth / 4f, y + height - 4f * amplitude, x + width, y + height - amplitude);
				path.CloseFigure();
			}
			return path;
		}
	}
}
