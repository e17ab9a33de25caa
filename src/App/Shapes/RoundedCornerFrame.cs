/*
 * Builds the outline of a rectangle with one rounded corner and one diagonally cut corner, and
 * places text inside it. CreatePath reads up to two adjustment values from the shape and scales
 * them by the shorter side of the bounds: the first value sizes the arc and the second sizes the
 * cut. FlipMode 1 to 4 then picks which pair of corners gets them. GetTextBounds repeats the same
 * size rules on the shape's own bounds and shrinks the text rectangle, so DrawText writes inside
 * the shape. Both methods must derive the sizes the same way for the text and the outline to
 * agree.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class RoundedCornerFrame : ShapeRenderer
	{
		internal RoundedCornerFrame(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}
		/// <summary>
		/// Returns a single closed figure. When adjustment values are present, radius and
		/// secondRadius come from them; when there are none at all, both default to 16% of the
		/// shorter side. A zero radius drops the arc and a zero secondRadius drops the cut; when
		/// both are zero, the plain rectangle is returned.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float radius = 0f;
			float secondRadius = 0f;
			float diameter = 0f;
			PointF[] points = new PointF[6];
			GraphicsPath path = new GraphicsPath();
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Adjustment values are in 1/100000 of the shorter side: for bounds 200 by 100
					// and a value of 25000, radius = 100 * 25000 / 100000 = 25, so the arc box is
					// 50 by 50.
					radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
					// With only one value present, the cut size falls back to 16% of the shorter
					// side, which is 16 for the 200 by 100 example.
					secondRadius = this.Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f : Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
				else
				{
					// An empty value list makes both sizes zero, which leads to the plain
					// rectangle below.
					radius = 0f;
					secondRadius = 0f;
				}
				diameter = radius * 2f;
				SizeF arcSize = new SizeF(diameter, diameter);
				// The arc box starts at the top-left corner of the bounds; the cases below move it
				// by setting X or Y so that the quarter-circle touches the chosen corner.
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				if (radius != 0f && secondRadius != 0f)
				{
					// FlipMode chooses the corners: 1 rounds top-left and cuts top-right, 2 cuts
					// bottom-right and rounds bottom-left, 3 rounds bottom-right and cuts
					// bottom-left, and 4 rounds top-right and cuts top-left.
					switch (this.Shape.FlipMode)
					{
					case 1:
						points[0] = new PointF(radius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - secondRadius, bounds.Y);
						points[2] = new PointF(bounds.Right, secondRadius + bounds.Y);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, radius + bounds.Y);
						// GraphicsPath joins each new segment to the end of the previous one, so
						// the top edge from the arc's end at (X + radius, Y) to points[1] is drawn
						// without an explicit line.
						path.AddArc(arcBounds, 180f, 90f);
						path.AddLine(points[1], points[2]);
						path.AddLine(points[2], points[3]);
						path.AddLine(points[3], points[4]);
						break;
					case 2:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - secondRadius);
						points[3] = new PointF(bounds.Right - secondRadius, bounds.Bottom);
						points[4] = new PointF(radius + bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, bounds.Bottom - radius);
						// The straight edges come first here; the bottom edge from points[3] to
						// the arc's start at (X + radius, Bottom) is filled in by the automatic
						// join.
						path.AddLine(points[0], points[1]);
						path.AddLine(points[1], points[2]);
						path.AddLine(points[2], points[3]);
						arcBounds.Y = bounds.Bottom - diameter;
						path.AddArc(arcBounds, 90f, 90f);
						break;
					case 3:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - radius);
						points[3] = new PointF(bounds.Right - radius, bounds.Bottom);
						points[4] = new PointF(secondRadius + bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, bounds.Bottom - secondRadius);
						path.AddLine(points[0], points[1]);
						// Moving both X and Y puts the arc box in the bottom-right corner; the 0
						// to 90 degree sweep runs from the right edge down to the bottom edge.
						arcBounds.X = bounds.Right - diameter;
						arcBounds.Y = bounds.Bottom - diameter;
						path.AddArc(arcBounds, 0f, 90f);
						path.AddLine(points[4], points[5]);
						path.AddLine(points[5], points[0]);
						break;
					case 4:
						points[0] = new PointF(secondRadius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - radius, bounds.Y);
						points[2] = new PointF(bounds.Right, radius);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, secondRadius + bounds.Y);
						// Only X moves, so the box sits at the top-right, and the 270 to 360
						// degree sweep goes from the top edge to the right edge.
						arcBounds.X = bounds.Right - diameter;
						path.AddArc(arcBounds, 270f, 90f);
						path.AddLine(points[3], points[4]);
						path.AddLine(points[4], points[5]);
						path.AddLine(points[5], points[0]);
						break;
					}
				}
				else if (radius == 0f && secondRadius != 0f)
				{
					// Only the cut is present, so each case fills five corner points and the shape
					// becomes a pentagon of straight lines, with one edge forming the diagonal
					// cut.
					switch (this.Shape.FlipMode)
					{
					case 1:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - secondRadius, bounds.Y);
						points[2] = new PointF(bounds.Right, secondRadius + bounds.Y);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						break;
					case 2:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - secondRadius);
						points[3] = new PointF(bounds.Right - secondRadius, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						break;
					case 3:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom);
						points[3] = new PointF(secondRadius + bounds.X, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom - secondRadius);
						break;
					case 4:
						points[0] = new PointF(secondRadius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom);
						points[3] = new PointF(bounds.X, bounds.Bottom);
						points[4] = new PointF(bounds.X, secondRadius + bounds.Y);
						break;
					}
					// Unlike the branches that contain an arc, this one adds all five edges
					// explicitly, ending back at points[0].
					path.AddLine(points[0], points[1]);
					path.AddLine(points[1], points[2]);
					path.AddLine(points[2], points[3]);
					path.AddLine(points[3], points[4]);
					path.AddLine(points[4], points[0]);
				}
				else if (radius != 0f && secondRadius == 0f)
				{
					// Only the arc is present: the same corners as in the two-size branch are
					// rounded, and the corner that would have been cut stays square through the
					// automatic joins.
					switch (this.Shape.FlipMode)
					{
					case 1:
						points[0] = new PointF(radius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom);
						points[3] = new PointF(bounds.X, bounds.Bottom);
						points[4] = new PointF(bounds.X, radius + bounds.Y);
						path.AddArc(arcBounds, 180f, 90f);
						path.AddLine(points[1], points[2]);
						path.AddLine(points[2], points[3]);
						break;
					case 2:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom);
						points[3] = new PointF(radius + bounds.X, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom - radius);
						path.AddLine(points[0], points[1]);
						path.AddLine(points[1], points[2]);
						arcBounds.Y = bounds.Bottom - diameter;
						path.AddArc(arcBounds, 90f, 90f);
						break;
					case 3:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - radius);
						points[3] = new PointF(bounds.Right - radius, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						path.AddLine(points[0], points[1]);
						arcBounds.X = bounds.Right - diameter;
						arcBounds.Y = bounds.Bottom - diameter;
						path.AddArc(arcBounds, 0f, 90f);
						path.AddLine(points[3], points[4]);
						break;
					case 4:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - radius, bounds.Y);
						points[2] = new PointF(bounds.Right, radius + bounds.Y);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						arcBounds.X = bounds.Right - diameter;
						path.AddArc(arcBounds, 270f, 90f);
						path.AddLine(points[3], points[4]);
						path.AddLine(points[4], points[0]);
						break;
					}
				}
				else
				{
					// Both sizes are zero, so the outline is the bounds rectangle itself.
					path.AddRectangle(bounds);
				}
			}
			else
			{
				// Without any adjustment values, both sizes default to 16% of the shorter side,
				// and the four cases repeat the two-size layout above.
				radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				diameter = radius * 2f;
				SizeF arcSize = new SizeF(diameter, diameter);
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				switch (this.Shape.FlipMode)
				{
				case 1:
					points[0] = new PointF(radius + bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right - secondRadius, bounds.Y);
					points[2] = new PointF(bounds.Right, secondRadius + bounds.Y);
					points[3] = new PointF(bounds.Right, bounds.Bottom);
					points[4] = new PointF(bounds.X, bounds.Bottom);
					points[5] = new PointF(bounds.X, radius + bounds.Y);
					path.AddArc(arcBounds, 180f, 90f);
					path.AddLine(points[1], points[2]);
					path.AddLine(points[2], points[3]);
					path.AddLine(points[3], points[4]);
					break;
				case 2:
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					points[2] = new PointF(bounds.Right, bounds.Bottom - secondRadius);
					points[3] = new PointF(bounds.Right - secondRadius, bounds.Bottom);
					points[4] = new PointF(radius + bounds.X, bounds.Bottom);
					points[5] = new PointF(bounds.X, bounds.Bottom - radius);
					path.AddLine(points[0], points[1]);
					path.AddLine(points[1], points[2]);
					path.AddLine(points[2], points[3]);
					arcBounds.Y = bounds.Bottom - diameter;
					path.AddArc(arcBounds, 90f, 90f);
					break;
				case 3:
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right, bounds.Y);
					points[2] = new PointF(bounds.Right, bounds.Bottom - radius);
					points[3] = new PointF(bounds.Right - radius, bounds.Bottom);
					points[4] = new PointF(secondRadius + bounds.X, bounds.Bottom);
					points[5] = new PointF(bounds.X, bounds.Bottom - secondRadius);
					path.AddLine(points[0], points[1]);
					arcBounds.X = bounds.Right - diameter;
					arcBounds.Y = bounds.Bottom - diameter;
					path.AddArc(arcBounds, 0f, 90f);
					path.AddLine(points[4], points[5]);
					path.AddLine(points[5], points[0]);
					break;
				case 4:
					points[0] = new PointF(secondRadius + bounds.X, bounds.Y);
					points[1] = new PointF(bounds.Right - radius, bounds.Y);
					points[2] = new PointF(bounds.Right, radius + bounds.Y);
					points[3] = new PointF(bounds.Right, bounds.Bottom);
					points[4] = new PointF(bounds.X, bounds.Bottom);
					points[5] = new PointF(bounds.X, secondRadius + bounds.Y);
					arcBounds.X = bounds.Right - diameter;
					path.AddArc(arcBounds, 270f, 90f);
					path.AddLine(points[3], points[4]);
					path.AddLine(points[4], points[5]);
					path.AddLine(points[5], points[0]);
					break;
				}
			}
			// CloseFigure joins the last point back to the first, supplying the edge that each
			// case leaves open.
			path.CloseFigure();
			return path;
		}
		/// <summary>
		/// The text bounds are taken from the shape's own bounds rather than from the rectangle
		/// passed to CreatePath.
		/// </summary>
		internal override void DrawText()
		{
			RectangleF textBounds = this.GetTextBounds(this.Shape.GetBounds());
			base.DrawTextInBounds(textBounds);
		}
		/// <summary>
		/// Shrinks the rectangle so the text keeps clear of the corners, using the same size rules
		/// as CreatePath. If both sizes are zero or negative, the bounds come back unchanged.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float radius = 0f;
			float secondRadius = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					radius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f;
					secondRadius = this.Shape.adjustValues.Values.Count > 1 ? Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f : Math.Min(bounds.Width, bounds.Height) * 0.16f;
				}
				else
				{
					radius = 0f;
					secondRadius = 0f;
				}
			}
			else
			{
				radius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
			}
			if (radius <= 0f && secondRadius <= 0f)
			{
				return bounds;
			}
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// The rounded corner is inset by a third of its radius and the cut by half of its
			// size: with radius 25 and cut 16, roundInset is about 8.33 and clipInset is 8.
			float roundInset = radius / 3f;
			float clipInset = secondRadius / 2f;
			float leftInset = 0f;
			float topInset = 0f;
			float rightInset = 0f;
			float bottomInset = 0f;
			switch (this.Shape.FlipMode)
			{
			case 1:
				// The top edge takes the larger of the two insets, about 8.33 in the example,
				// while right gets roundInset and left gets clipInset. Cases 2 to 4 apply the same
				// pattern to their own edges.
				topInset = ((roundInset > clipInset) ? roundInset : clipInset);
				rightInset = roundInset;
				leftInset = clipInset;
				break;
			case 2:
				rightInset = roundInset;
				bottomInset = ((roundInset > clipInset) ? roundInset : clipInset);
				leftInset = clipInset;
				break;
			case 3:
				leftInset = roundInset;
				bottomInset = ((roundInset > clipInset) ? roundInset : clipInset);
				rightInset = clipInset;
				break;
			case 4:
				topInset = ((roundInset > clipInset) ? roundInset : clipInset);
				leftInset = roundInset;
				rightInset = clipInset;
				break;
			}
			// X moves right by the left inset while Width loses both side insets, so the right
			// edge moves in by rightInset; Y and Height follow the same pattern.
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
