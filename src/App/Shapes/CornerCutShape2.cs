/*
 * Builds the outline of a rectangle with opposite corners cut off at 45 degrees, and places the
 * shape's text inside it. CreatePath turns up to two adjust values into cut lengths. FlipMode then
 * picks which diagonal corner pair gets which length, giving a hexagon when one cut is zero, an
 * octagon when both are set and a plain rectangle when both are zero. DrawText asks GetTextBounds
 * for a text box, and GetTextBounds recomputes the same cut lengths to shrink the shape's bounds
 * evenly on every side. The two methods share no state: each reads Shape.adjustValues and derives
 * the cuts on its own, so a change to the cut formula has to be made in both places.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using App.DrawingSurfaces;

namespace App.Shapes
{
	/// <summary>
	/// Renderer for the corner-cut shape; it supplies its own outline through CreatePath and its
	/// own text area through DrawText.
	/// </summary>
	internal class CornerCutShape2 : ShapeRenderer
	{
		/// <summary>
		/// Passes every argument unchanged to the base constructor and keeps no state of its own.
		/// </summary>
		internal CornerCutShape2(IGraphicsContext context, float offsetX, float offsetY, ShapeElement shape) : base(context, offsetX, offsetY, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			// cut1 and cut2 are corner cut lengths in the units of bounds; an adjust value of
			// 100000 means the full shorter side, so for a 200x100 box a value of 25000 gives 100
			// * 25000 / 100000 = 25.
			float cut1 = 0f;
			float cut2 = 0f;
			GraphicsPath graphicsPath = new GraphicsPath();
			// ptf holds the six hexagon vertices and octagonPoints the eight octagon vertices,
			// each listed along the top edge left to right, down the right edge, back along the
			// bottom and up the left edge.
			PointF[] ptf = new PointF[6];
			PointF[] octagonPoints = new PointF[8];
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					cut1 = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
					// With only one adjust value, cut2 falls back to 16% of the shorter side,
					// which is 16 for a 200x100 box; so the cut1-only branch below is reached only
					// when a second value of zero is given or the box has no width or height.
					cut2 = Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f : Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
				else
				{
					cut1 = 0f;
					cut2 = 0f;
				}
				// The branches compare exactly against zero, so any nonzero cut, however small,
				// selects a cut shape over the rectangle.
				if (cut1 != 0f && cut2 == 0f)
				{
					// FlipMode selects which diagonal pair is cut. Values 1 and 3 produce the same
					// hexagon, and so do 2 and 4. Any other value leaves ptf all zeros, so the
					// path collapses to a point.
					switch (Shape.FlipMode)
					{
					case 1:
						ptf[0] = new PointF(cut1 + bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right, bounds.Y);
						ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut1);
						ptf[3] = new PointF(bounds.Right - cut1, bounds.Bottom);
						ptf[4] = new PointF(bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, cut1 + bounds.Y);
						break;
					case 2:
						ptf[0] = new PointF(bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right - cut1, bounds.Y);
						ptf[2] = new PointF(bounds.Right, cut1 + bounds.Y);
						ptf[3] = new PointF(bounds.Right, bounds.Bottom);
						ptf[4] = new PointF(cut1 + bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, bounds.Bottom - cut1);
						break;
					case 3:
						ptf[0] = new PointF(cut1 + bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right, bounds.Y);
						ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut1);
						ptf[3] = new PointF(bounds.Right - cut1, bounds.Bottom);
						ptf[4] = new PointF(bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, cut1 + bounds.Y);
						break;
					case 4:
						ptf[0] = new PointF(bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right - cut1, bounds.Y);
						ptf[2] = new PointF(bounds.Right, cut1 + bounds.Y);
						ptf[3] = new PointF(bounds.Right, bounds.Bottom);
						ptf[4] = new PointF(cut1 + bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, bounds.Bottom - cut1);
						break;
					}
					graphicsPath.AddLine(ptf[0], ptf[1]);
					graphicsPath.AddLine(ptf[1], ptf[2]);
					graphicsPath.AddLine(ptf[2], ptf[3]);
					graphicsPath.AddLine(ptf[3], ptf[4]);
					graphicsPath.AddLine(ptf[4], ptf[5]);
					graphicsPath.AddLine(ptf[5], ptf[0]);
				}
				else if (cut1 == 0f && cut2 != 0f)
				{
					switch (Shape.FlipMode)
					{
					case 1:
						ptf[0] = new PointF(bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right - cut2, bounds.Y);
						ptf[2] = new PointF(bounds.Right, cut2 + bounds.Y);
						ptf[3] = new PointF(bounds.Right, bounds.Bottom);
						ptf[4] = new PointF(cut2 + bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, bounds.Bottom - cut2);
						break;
					case 2:
						ptf[0] = new PointF(cut2 + bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right, bounds.Y);
						ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut2);
						ptf[3] = new PointF(bounds.Right - cut2, bounds.Bottom);
						ptf[4] = new PointF(bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, cut2 + bounds.Y);
						break;
					case 3:
						ptf[0] = new PointF(bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right - cut2, bounds.Y);
						ptf[2] = new PointF(bounds.Right, cut2 + bounds.Y);
						ptf[3] = new PointF(bounds.Right, bounds.Bottom);
						ptf[4] = new PointF(cut2 + bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, bounds.Bottom - cut2);
						break;
					case 4:
						ptf[0] = new PointF(cut2 + bounds.X, bounds.Y);
						ptf[1] = new PointF(bounds.Right, bounds.Y);
						ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut2);
						ptf[3] = new PointF(bounds.Right - cut2, bounds.Bottom);
						ptf[4] = new PointF(bounds.X, bounds.Bottom);
						ptf[5] = new PointF(bounds.X, cut2 + bounds.Y);
						break;
					}
					graphicsPath.AddLine(ptf[0], ptf[1]);
					graphicsPath.AddLine(ptf[1], ptf[2]);
					graphicsPath.AddLine(ptf[2], ptf[3]);
					graphicsPath.AddLine(ptf[3], ptf[4]);
					graphicsPath.AddLine(ptf[4], ptf[5]);
					graphicsPath.AddLine(ptf[5], ptf[0]);
				}
				else if (cut1 != 0f && cut2 != 0f)
				{
					switch (Shape.FlipMode)
					{
					case 1:
						octagonPoints[0] = new PointF(cut1 + bounds.X, bounds.Y);
						octagonPoints[1] = new PointF(bounds.Right - cut2, bounds.Y);
						octagonPoints[2] = new PointF(bounds.Right, cut2 + bounds.Y);
						octagonPoints[3] = new PointF(bounds.Right, bounds.Bottom - cut1);
						octagonPoints[4] = new PointF(bounds.Right - cut1, bounds.Bottom);
						octagonPoints[5] = new PointF(cut2 + bounds.X, bounds.Bottom);
						octagonPoints[6] = new PointF(bounds.X, bounds.Bottom - cut2);
						octagonPoints[7] = new PointF(bounds.X, cut1 + bounds.Y);
						break;
					case 2:
						octagonPoints[0] = new PointF(cut2 + bounds.X, bounds.Y);
						octagonPoints[1] = new PointF(bounds.Right - cut1, bounds.Y);
						octagonPoints[2] = new PointF(bounds.Right, cut1 + bounds.Y);
						octagonPoints[3] = new PointF(bounds.Right, bounds.Bottom - cut2);
						octagonPoints[4] = new PointF(bounds.Right - cut2, bounds.Bottom);
						octagonPoints[5] = new PointF(cut1 + bounds.X, bounds.Bottom);
						octagonPoints[6] = new PointF(bounds.X, bounds.Bottom - cut1);
						octagonPoints[7] = new PointF(bounds.X, cut2 + bounds.Y);
						break;
					case 3:
						octagonPoints[0] = new PointF(cut1 + bounds.X, bounds.Y);
						octagonPoints[1] = new PointF(bounds.Right - cut2, bounds.Y);
						octagonPoints[2] = new PointF(bounds.Right, cut2 + bounds.Y);
						octagonPoints[3] = new PointF(bounds.Right, bounds.Bottom - cut1);
						octagonPoints[4] = new PointF(bounds.Right - cut1, bounds.Bottom);
						octagonPoints[5] = new PointF(cut2 + bounds.X, bounds.Bottom);
						octagonPoints[6] = new PointF(bounds.X, bounds.Bottom - cut2);
						octagonPoints[7] = new PointF(bounds.X, cut1 + bounds.Y);
						break;
					case 4:
						octagonPoints[0] = new PointF(cut2 + bounds.X, bounds.Y);
						octagonPoints[1] = new PointF(bounds.Right - cut1, bounds.Y);
						octagonPoints[2] = new PointF(bounds.Right, cut1 + bounds.Y);
						octagonPoints[3] = new PointF(bounds.Right, bounds.Bottom - cut2);
						octagonPoints[4] = new PointF(bounds.Right - cut2, bounds.Bottom);
						octagonPoints[5] = new PointF(cut1 + bounds.X, bounds.Bottom);
						octagonPoints[6] = new PointF(bounds.X, bounds.Bottom - cut1);
						octagonPoints[7] = new PointF(bounds.X, cut2 + bounds.Y);
						break;
					}
					graphicsPath.AddLine(octagonPoints[0], octagonPoints[1]);
					graphicsPath.AddLine(octagonPoints[1], octagonPoints[2]);
					graphicsPath.AddLine(octagonPoints[2], octagonPoints[3]);
					graphicsPath.AddLine(octagonPoints[3], octagonPoints[4]);
					graphicsPath.AddLine(octagonPoints[4], octagonPoints[5]);
					graphicsPath.AddLine(octagonPoints[5], octagonPoints[6]);
					graphicsPath.AddLine(octagonPoints[6], octagonPoints[7]);
					graphicsPath.AddLine(octagonPoints[7], octagonPoints[0]);
				}
				else if (cut1 == 0f && cut2 == 0f)
				{
					graphicsPath.AddRectangle(bounds);
				}
			}
			else
			{
				// Without any adjust values, the shape behaves like the cut2-only hexagon above
				// with the default 16% cut and the same FlipMode mapping, including the collapse
				// to the origin for other FlipMode values.
				cut2 = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				switch (Shape.FlipMode)
				{
				case 1:
					ptf[0] = new PointF(bounds.X, bounds.Y);
					ptf[1] = new PointF(bounds.Right - cut2, bounds.Y);
					ptf[2] = new PointF(bounds.Right, cut2 + bounds.Y);
					ptf[3] = new PointF(bounds.Right, bounds.Bottom);
					ptf[4] = new PointF(cut2 + bounds.X, bounds.Bottom);
					ptf[5] = new PointF(bounds.X, bounds.Bottom - cut2);
					break;
				case 2:
					ptf[0] = new PointF(cut2 + bounds.X, bounds.Y);
					ptf[1] = new PointF(bounds.Right, bounds.Y);
					ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut2);
					ptf[3] = new PointF(bounds.Right - cut2, bounds.Bottom);
					ptf[4] = new PointF(bounds.X, bounds.Bottom);
					ptf[5] = new PointF(bounds.X, cut2 + bounds.Y);
					break;
				case 3:
					ptf[0] = new PointF(bounds.X, bounds.Y);
					ptf[1] = new PointF(bounds.Right - cut2, bounds.Y);
					ptf[2] = new PointF(bounds.Right, cut2 + bounds.Y);
					ptf[3] = new PointF(bounds.Right, bounds.Bottom);
					ptf[4] = new PointF(cut2 + bounds.X, bounds.Bottom);
					ptf[5] = new PointF(bounds.X, bounds.Bottom - cut2);
					break;
				case 4:
					ptf[0] = new PointF(cut2 + bounds.X, bounds.Y);
					ptf[1] = new PointF(bounds.Right, bounds.Y);
					ptf[2] = new PointF(bounds.Right, bounds.Bottom - cut2);
					ptf[3] = new PointF(bounds.Right - cut2, bounds.Bottom);
					ptf[4] = new PointF(bounds.X, bounds.Bottom);
					ptf[5] = new PointF(bounds.X, cut2 + bounds.Y);
					break;
				}
				graphicsPath.AddLine(ptf[0], ptf[1]);
				graphicsPath.AddLine(ptf[1], ptf[2]);
				graphicsPath.AddLine(ptf[2], ptf[3]);
				graphicsPath.AddLine(ptf[3], ptf[4]);
				graphicsPath.AddLine(ptf[4], ptf[5]);
				graphicsPath.AddLine(ptf[5], ptf[0]);
			}
			// Closing the figure joins the last vertex back to the first; the returned
			// GraphicsPath is created fresh on each call and is not disposed here.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		/// <summary>
		/// The text box is taken from Shape.GetBounds() and then shrunk, so text stays clear of the
		/// cut corners before the base class draws it.
		/// </summary>
		internal override void DrawText()
		{
			RectangleF textBounds = this.GetTextBounds(Shape.GetBounds());
			base.DrawTextInBounds(textBounds);
		}

		/// <summary>
		/// Recomputes cut1 and cut2 with the same rules CreatePath uses, including the 16% default
		/// when adjust values are absent or only one is given, but ignores FlipMode because the
		/// inset is the same on every side.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float cut1 = 0f;
			float cut2 = 0f;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 0)
				{
					cut1 = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f;
					cut2 = Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f : Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
				else
				{
					cut1 = 0f;
					cut2 = 0f;
				}
			}
			else
			{
				cut2 = Math.Min(bounds.Width, bounds.Height) * 0.16f;
			}
			// Uses <= rather than == so that the rectangle case, and any case where both cuts are
			// negative, returns the bounds unchanged.
			if (cut1 <= 0f && cut2 <= 0f)
			{
				return bounds;
			}
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			float halfCut1 = cut1 / 2f;
			float halfCut2 = cut2 / 2f;
			// The inset on every side is half the larger cut. For a 200x100 box at the origin with
			// cut1 = 25 and cut2 = 16, the inset is 12.5 and the result is (12.5, 12.5, 175, 75).
			float leftInset = ((halfCut1 > halfCut2) ? halfCut1 : halfCut2);
			float rightInset = leftInset;
			float topInset = leftInset;
			float bottomInset = leftInset;
			// Each side is applied separately, so X and Y move by the inset while width and height
			// each lose twice the inset.
			result.X += leftInset;
			result.Width -= leftInset;
			result.Width -= rightInset;
			result.Y += topInset;
			result.Height -= topInset;
			result.Height -= bottomInset;
			return result;
		}
	}
}
