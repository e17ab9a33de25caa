/*
 * Builds the outline of a rectangle with snipped corners as a GraphicsPath and works out a smaller
 * rectangle for its text. CreatePath and GetTextBounds each derive two cut lengths the same way.
 * Each scales one of the first two adjustment values by the shorter side of the bounds and divides
 * by 100000. When there is no adjustment object, 0.16 of the shorter side becomes the first cut.
 * FlipMode 1 and 4 put the first cut on the top corners and the second on the bottom ones, and 2
 * and 3 swap that. DrawText passes the shape's own bounds through GetTextBounds and gives the
 * inset rectangle to the base class text drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.Shapes
{
	/// <summary>
	/// Renders a rectangle with one or both pairs of corners snipped. The adjustment values set the
	/// cut sizes, and FlipMode chooses which end gets which cut.
	/// </summary>
	internal class CutCornerShape2 : ShapeRenderer
	{
		/// <summary>
		/// Passes everything to ShapeRenderer unchanged. The class has no fields of its own, so
		/// each result is recomputed from Shape on every call.
		/// </summary>
		internal CutCornerShape2(App.DrawingSurfaces.IGraphicsContext graphicsContext, float x, float y, ShapeElement shape)
			: base(graphicsContext, x, y, shape)
		{
		}

		/// <summary>
		/// Each call allocates a new GraphicsPath and returns it. Which outline it holds depends on
		/// which cuts are nonzero and on FlipMode.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float firstCut = 0f;
			float secondCut = 0f;
			// Only one of the two arrays is filled per call: six points when one pair of corners
			// is cut, eight when both pairs are.
			PointF[] sixPoints = new PointF[6];
			PointF[] eightPoints = new PointF[8];
			GraphicsPath graphicsPath = new GraphicsPath();
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 0)
				{
					// For bounds of 200 by 100 and a first value of 25000, the shorter side 100
					// times 25000 over 100000 gives a cut of 25. That length is taken along both
					// edges that meet at each snipped corner.
					firstCut = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					// A list holding one value keeps the default second cut of 0.
					secondCut = base.Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f : 0f;
				}
				else
				{
					// An empty value list gives no cuts, which falls through to the plain
					// rectangle below.
					firstCut = 0f;
					secondCut = 0f;
				}
				// The three tests pick the outline by which cuts are nonzero: only the first, only
				// the second, or both. Both zero reaches AddRectangle.
				if (firstCut != 0f && secondCut == 0f)
				{
					// A FlipMode value outside 1..4 matches no case and leaves every point at
					// (0,0). That adds a degenerate figure instead of throwing.
					switch (base.Shape.FlipMode)
					{
					// Cases 1 and 4 snip the two top corners. With bounds at (10,20), size 200 by
					// 100 and a cut of 25, the points run clockwise (35,20), (185,20), (210,45),
					// (210,120), (10,120), (10,45).
					case 1:
						sixPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
						sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
						sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, firstCut + bounds.Y);
						break;
					// Cases 2 and 3 keep the top edge whole and snip the two bottom corners
					// instead, so the same cut lands on opposite ends depending on FlipMode.
					case 2:
						sixPoints[0] = new PointF(bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - firstCut);
						sixPoints[3] = new PointF(bounds.Right - firstCut, bounds.Bottom);
						sixPoints[4] = new PointF(firstCut + bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, bounds.Bottom - firstCut);
						break;
					case 3:
						sixPoints[0] = new PointF(bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - firstCut);
						sixPoints[3] = new PointF(bounds.Right - firstCut, bounds.Bottom);
						sixPoints[4] = new PointF(firstCut + bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, bounds.Bottom - firstCut);
						break;
					case 4:
						sixPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
						sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
						sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, firstCut + bounds.Y);
						break;
					}
					// Consecutive AddLine calls stay in one open figure. The segment back to point
					// 0, plus CloseFigure after the branches, completes the outline.
					graphicsPath.AddLine(sixPoints[0], sixPoints[1]);
					graphicsPath.AddLine(sixPoints[1], sixPoints[2]);
					graphicsPath.AddLine(sixPoints[2], sixPoints[3]);
					graphicsPath.AddLine(sixPoints[3], sixPoints[4]);
					graphicsPath.AddLine(sixPoints[4], sixPoints[5]);
					graphicsPath.AddLine(sixPoints[5], sixPoints[0]);
				}
				else if (firstCut == 0f && secondCut != 0f)
				{
					switch (base.Shape.FlipMode)
					{
					// With only the second cut set, the mapping is reversed: cases 1 and 4 snip
					// the bottom corners and cases 2 and 3 the top ones, opposite to where a lone
					// first cut would go.
					case 1:
						sixPoints[0] = new PointF(bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - secondCut);
						sixPoints[3] = new PointF(bounds.Right - secondCut, bounds.Bottom);
						sixPoints[4] = new PointF(secondCut + bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, bounds.Bottom - secondCut);
						break;
					case 2:
						sixPoints[0] = new PointF(secondCut + bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right - secondCut, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, secondCut + bounds.Y);
						sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
						sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, secondCut + bounds.Y);
						break;
					case 3:
						sixPoints[0] = new PointF(secondCut + bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right - secondCut, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, secondCut + bounds.Y);
						sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
						sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, secondCut + bounds.Y);
						break;
					case 4:
						sixPoints[0] = new PointF(bounds.X, bounds.Y);
						sixPoints[1] = new PointF(bounds.Right, bounds.Y);
						sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - secondCut);
						sixPoints[3] = new PointF(bounds.Right - secondCut, bounds.Bottom);
						sixPoints[4] = new PointF(secondCut + bounds.X, bounds.Bottom);
						sixPoints[5] = new PointF(bounds.X, bounds.Bottom - secondCut);
						break;
					}
					graphicsPath.AddLine(sixPoints[0], sixPoints[1]);
					graphicsPath.AddLine(sixPoints[1], sixPoints[2]);
					graphicsPath.AddLine(sixPoints[2], sixPoints[3]);
					graphicsPath.AddLine(sixPoints[3], sixPoints[4]);
					graphicsPath.AddLine(sixPoints[4], sixPoints[5]);
					graphicsPath.AddLine(sixPoints[5], sixPoints[0]);
				}
				else if (firstCut != 0f && secondCut != 0f)
				{
					switch (base.Shape.FlipMode)
					{
					// Eight points walk clockwise from the top edge. In cases 1 and 4 the top
					// corners use firstCut and the bottom ones secondCut, while cases 2 and 3
					// below exchange them.
					case 1:
						eightPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
						eightPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
						eightPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
						eightPoints[3] = new PointF(bounds.Right, bounds.Bottom - secondCut);
						eightPoints[4] = new PointF(bounds.Right - secondCut, bounds.Bottom);
						eightPoints[5] = new PointF(secondCut + bounds.X, bounds.Bottom);
						eightPoints[6] = new PointF(bounds.X, bounds.Bottom - secondCut);
						eightPoints[7] = new PointF(bounds.X, firstCut + bounds.Y);
						break;
					case 2:
						eightPoints[0] = new PointF(secondCut + bounds.X, bounds.Y);
						eightPoints[1] = new PointF(bounds.Right - secondCut, bounds.Y);
						eightPoints[2] = new PointF(bounds.Right, secondCut + bounds.Y);
						eightPoints[3] = new PointF(bounds.Right, bounds.Bottom - firstCut);
						eightPoints[4] = new PointF(bounds.Right - firstCut, bounds.Bottom);
						eightPoints[5] = new PointF(firstCut + bounds.X, bounds.Bottom);
						eightPoints[6] = new PointF(bounds.X, bounds.Bottom - firstCut);
						eightPoints[7] = new PointF(bounds.X, secondCut + bounds.Y);
						break;
					case 3:
						eightPoints[0] = new PointF(secondCut + bounds.X, bounds.Y);
						eightPoints[1] = new PointF(bounds.Right - secondCut, bounds.Y);
						eightPoints[2] = new PointF(bounds.Right, secondCut + bounds.Y);
						eightPoints[3] = new PointF(bounds.Right, bounds.Bottom - firstCut);
						eightPoints[4] = new PointF(bounds.Right - firstCut, bounds.Bottom);
						eightPoints[5] = new PointF(firstCut + bounds.X, bounds.Bottom);
						eightPoints[6] = new PointF(bounds.X, bounds.Bottom - firstCut);
						eightPoints[7] = new PointF(bounds.X, secondCut + bounds.Y);
						break;
					case 4:
						eightPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
						eightPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
						eightPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
						eightPoints[3] = new PointF(bounds.Right, bounds.Bottom - secondCut);
						eightPoints[4] = new PointF(bounds.Right - secondCut, bounds.Bottom);
						eightPoints[5] = new PointF(secondCut + bounds.X, bounds.Bottom);
						eightPoints[6] = new PointF(bounds.X, bounds.Bottom - secondCut);
						eightPoints[7] = new PointF(bounds.X, firstCut + bounds.Y);
						break;
					}
					graphicsPath.AddLine(eightPoints[0], eightPoints[1]);
					graphicsPath.AddLine(eightPoints[1], eightPoints[2]);
					graphicsPath.AddLine(eightPoints[2], eightPoints[3]);
					graphicsPath.AddLine(eightPoints[3], eightPoints[4]);
					graphicsPath.AddLine(eightPoints[4], eightPoints[5]);
					graphicsPath.AddLine(eightPoints[5], eightPoints[6]);
					graphicsPath.AddLine(eightPoints[6], eightPoints[7]);
					graphicsPath.AddLine(eightPoints[7], eightPoints[0]);
				}
				else
				{
					// Both cuts zero means no snipping, so the full bounds rectangle is the
					// outline.
					graphicsPath.AddRectangle(bounds);
				}
			}
			else
			{
				// With no adjustment object, the default is treated as a first cut and drawn with
				// the same six-point mapping as the first-only branch, so FlipMode 1 and 4 snip
				// the top.
				firstCut = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				switch (base.Shape.FlipMode)
				{
				case 1:
					sixPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
					sixPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
					sixPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
					sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
					sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
					sixPoints[5] = new PointF(bounds.X, firstCut + bounds.Y);
					break;
				case 2:
					sixPoints[0] = new PointF(bounds.X, bounds.Y);
					sixPoints[1] = new PointF(bounds.Right, bounds.Y);
					sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - firstCut);
					sixPoints[3] = new PointF(bounds.Right - firstCut, bounds.Bottom);
					sixPoints[4] = new PointF(firstCut + bounds.X, bounds.Bottom);
					sixPoints[5] = new PointF(bounds.X, bounds.Bottom - firstCut);
					break;
				case 3:
					sixPoints[0] = new PointF(bounds.X, bounds.Y);
					sixPoints[1] = new PointF(bounds.Right, bounds.Y);
					sixPoints[2] = new PointF(bounds.Right, bounds.Bottom - firstCut);
					sixPoints[3] = new PointF(bounds.Right - firstCut, bounds.Bottom);
					sixPoints[4] = new PointF(firstCut + bounds.X, bounds.Bottom);
					sixPoints[5] = new PointF(bounds.X, bounds.Bottom - firstCut);
					break;
				case 4:
					sixPoints[0] = new PointF(firstCut + bounds.X, bounds.Y);
					sixPoints[1] = new PointF(bounds.Right - firstCut, bounds.Y);
					sixPoints[2] = new PointF(bounds.Right, firstCut + bounds.Y);
					sixPoints[3] = new PointF(bounds.Right, bounds.Bottom);
					sixPoints[4] = new PointF(bounds.X, bounds.Bottom);
					sixPoints[5] = new PointF(bounds.X, firstCut + bounds.Y);
					break;
				}
				graphicsPath.AddLine(sixPoints[0], sixPoints[1]);
				graphicsPath.AddLine(sixPoints[1], sixPoints[2]);
				graphicsPath.AddLine(sixPoints[2], sixPoints[3]);
				graphicsPath.AddLine(sixPoints[3], sixPoints[4]);
				graphicsPath.AddLine(sixPoints[4], sixPoints[5]);
				graphicsPath.AddLine(sixPoints[5], sixPoints[0]);
			}
			// Closes the current figure so fills and strokes treat the polygon as one closed
			// outline.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void DrawText()
		{
			// Text is placed from the shape's own bounds, not from the rectangle CreatePath
			// received, and is then shrunk to stay clear of the snipped corners.
			RectangleF rect = GetTextBounds(base.Shape.GetBounds());
			base.DrawTextInBounds(rect);
		}

		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float firstCut = 0f;
			float secondCut = 0f;
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 0)
				{
					// This must stay in step with CreatePath so that the text insets match the
					// drawn cuts.
					firstCut = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					secondCut = base.Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f : 0f;
				}
				else
				{
					firstCut = 0f;
					secondCut = 0f;
				}
			}
			else
			{
				// With no adjustment object, this sets firstCut, as CreatePath puts the
				// default in firstCut. The result is top/bottom insets that follow the first-cut
				// orientation mapping below.
				firstCut = Math.Min(bounds.Width, bounds.Height) * 0.16f;
			}
			// With neither cut positive, the text area is the whole bounds.
			if (firstCut <= 0f && secondCut <= 0f)
			{
				return bounds;
			}
			// The result starts as a copy of the bounds, and the four insets are then taken off
			// its edges.
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			float halfFirst = firstCut / 2f;
			float halfSecond = secondCut / 2f;
			float left = 0f;
			float right = 0f;
			float top = 0f;
			float bottom = 0f;
			if (base.Shape.FlipMode == 1 || base.Shape.FlipMode == 4)
			{
				// Left and right both take the larger half cut, so the text clears whichever
				// snipped pair reaches further in from the sides.
				left = ((halfFirst > halfSecond) ? halfFirst : halfSecond);
				right = ((halfFirst > halfSecond) ? halfFirst : halfSecond);
				// Top gets the first half and bottom the second, matching CreatePath cases 1 and
				// 4, where the first cut is on top.
				top = halfFirst;
				bottom = halfSecond;
			}
			else
			{
				// For every other FlipMode, including values outside 1..4, the halves are swapped
				// to match cases 2 and 3.
				left = ((halfFirst > halfSecond) ? halfFirst : halfSecond);
				right = ((halfFirst > halfSecond) ? halfFirst : halfSecond);
				top = halfSecond;
				bottom = halfFirst;
			}
			// With firstCut 25 and secondCut 10 on bounds (10,20,200,100) in FlipMode 1, the
			// halves are 12.5 and 5. The result is X 22.5, Y 32.5, width 175 and height 82.5.
			result.X += left;
			result.Width -= left;
			result.Width -= right;
			result.Y += top;
			result.Height -= top;
			result.Height -= bottom;
			return result;
		}
	}
}
