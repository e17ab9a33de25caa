/*
 * Builds the outline and the text area for a rectangle whose corners are rounded in diagonal
 * pairs. CreatePath derives two radii from the shape's adjust values, or falls back to defaults,
 * and chooses which diagonal gets which radius from FlipMode. DrawText takes the shape's own
 * bounds and passes them through GetTextBounds, which repeats the same radius derivation, before
 * handing the shrunk rectangle to the base class's DrawTextInBounds. The two methods do not share
 * state: each one recomputes the radii from the bounds it is given.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;
namespace App.Shapes
{
	/// <summary>
	/// Renderer that rounds opposite corners: the first radius goes on one diagonal and the second
	/// radius on the other.
	/// </summary>
	internal class CutCornerShape : ShapeRenderer
	{
		internal CutCornerShape(IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
		}
		/// <summary>
		/// Returns a closed path for the given bounds: a plain rectangle when no rounding applies,
		/// otherwise quarter arcs at the rounded corners, joined by straight edges.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float firstRadius = 0f;
			float secondRadius = 0f;
			PointF[] points = new PointF[6];
			GraphicsPath graphicsPath = new GraphicsPath();
			// Each radius is the shorter side multiplied by an adjust value divided by 100000. For
			// example, a 100x60 box with values 25000 and 15000 gives radii of 15 and 9.
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 1)
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					secondRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f;
				}
				else
				{
					// With fewer than two adjust values, the first radius defaults to 16% of the
					// shorter side (9.6 for a 100x60 box) and the second diagonal stays square.
					firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
					secondRadius = 0f;
				}
			}
			else
			{
				firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = 0f;
			}
			// With no usable first radius and no second radius, the shape is just the bounds
			// rectangle, so the method returns before any arc boxes are built.
			if (firstRadius <= 0f && secondRadius == 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// Each arc is drawn inside a square of side 2r. These squares start at the top-left
			// corner and are moved to the other corners before each AddArc call.
			RectangleF rc = new RectangleF(bounds.Location, new SizeF(firstRadius * 2f, firstRadius * 2f));
			RectangleF rc2 = new RectangleF(bounds.Location, new SizeF(secondRadius * 2f, secondRadius * 2f));
			// When both radii are set, all four corners are arcs. Modes 1 and 3 put the first
			// radius at top-left and bottom-right, and modes 2 and 4 swap the diagonals; any other
			// FlipMode value adds nothing here.
			if (firstRadius != 0f && secondRadius != 0f)
			{
				switch (base.Shape.FlipMode)
				{
				case 1:
					// Arcs are added clockwise starting at top-left, and GraphicsPath joins the
					// end of each arc to the start of the next with a straight line, so the four
					// sides need no explicit AddLine.
					graphicsPath.AddArc(rc, 180f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 270f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					rc.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(rc, 0f, 90f);
					rc2.X = bounds.Left;
					rc2.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 90f, 90f);
					break;
				case 2:
					graphicsPath.AddArc(rc2, 180f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					graphicsPath.AddArc(rc, 270f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					rc2.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 0f, 90f);
					rc.X = bounds.Left;
					rc.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(rc, 90f, 90f);
					break;
				case 3:
					graphicsPath.AddArc(rc, 180f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 270f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					rc.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(rc, 0f, 90f);
					rc2.X = bounds.Left;
					rc2.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 90f, 90f);
					break;
				case 4:
					graphicsPath.AddArc(rc2, 180f, 90f);
					rc.X = bounds.Right - firstRadius * 2f;
					graphicsPath.AddArc(rc, 270f, 90f);
					rc2.X = bounds.Right - secondRadius * 2f;
					rc2.Y = bounds.Bottom - secondRadius * 2f;
					graphicsPath.AddArc(rc2, 0f, 90f);
					rc.X = bounds.Left;
					rc.Y = bounds.Bottom - firstRadius * 2f;
					graphicsPath.AddArc(rc, 90f, 90f);
					break;
				}
			}
			else
			{
				// Only the first diagonal is rounded here; the other two corners stay sharp, so
				// explicit lines connect the arcs to the square corners.
				if (firstRadius != 0f && secondRadius == 0f)
				{
					switch (base.Shape.FlipMode)
					{
					case 1:
						// The six points are where the outline leaves or meets each corner, in
						// clockwise order. For modes 1 and 3 they trace arc top-left, sharp
						// top-right, arc bottom-right and sharp bottom-left.
						points[0] = new PointF(firstRadius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - firstRadius);
						points[3] = new PointF(bounds.Right - firstRadius, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, firstRadius + bounds.Y);
						graphicsPath.AddArc(rc, 180f, 90f);
						graphicsPath.AddLine(points[0], points[1]);
						graphicsPath.AddLine(points[1], points[2]);
						rc.X = bounds.Right - firstRadius * 2f;
						rc.Y = bounds.Bottom - firstRadius * 2f;
						graphicsPath.AddArc(rc, 0f, 90f);
						graphicsPath.AddLine(points[3], points[4]);
						graphicsPath.AddLine(points[4], points[5]);
						break;
					// Mirror of mode 1: the top-left and bottom-right corners are sharp, and the
					// arcs sit at top-right and bottom-left.
					case 2:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - firstRadius, bounds.Y);
						points[2] = new PointF(bounds.Right, firstRadius + bounds.Y);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(firstRadius + bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, bounds.Bottom - firstRadius);
						graphicsPath.AddLine(points[0], points[1]);
						rc.X = bounds.Right - firstRadius * 2f;
						graphicsPath.AddArc(rc, 270f, 90f);
						graphicsPath.AddLine(points[2], points[3]);
						graphicsPath.AddLine(points[3], points[4]);
						rc.X = bounds.Left;
						rc.Y = bounds.Bottom - firstRadius * 2f;
						graphicsPath.AddArc(rc, 90f, 90f);
						graphicsPath.AddLine(points[5], points[0]);
						break;
					case 3:
						points[0] = new PointF(firstRadius + bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right, bounds.Y);
						points[2] = new PointF(bounds.Right, bounds.Bottom - firstRadius);
						points[3] = new PointF(bounds.Right - firstRadius, bounds.Bottom);
						points[4] = new PointF(bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, firstRadius + bounds.Y);
						graphicsPath.AddArc(rc, 180f, 90f);
						graphicsPath.AddLine(points[0], points[1]);
						graphicsPath.AddLine(points[1], points[2]);
						rc.X = bounds.Right - firstRadius * 2f;
						rc.Y = bounds.Bottom - firstRadius * 2f;
						graphicsPath.AddArc(rc, 0f, 90f);
						graphicsPath.AddLine(points[3], points[4]);
						graphicsPath.AddLine(points[4], points[5]);
						break;
					case 4:
						points[0] = new PointF(bounds.X, bounds.Y);
						points[1] = new PointF(bounds.Right - firstRadius, bounds.Y);
						points[2] = new PointF(bounds.Right, firstRadius + bounds.Y);
						points[3] = new PointF(bounds.Right, bounds.Bottom);
						points[4] = new PointF(firstRadius + bounds.X, bounds.Bottom);
						points[5] = new PointF(bounds.X, bounds.Bottom - firstRadius);
						graphicsPath.AddLine(points[0], points[1]);
						rc.X = bounds.Right - firstRadius * 2f;
						graphicsPath.AddArc(rc, 270f, 90f);
						graphicsPath.AddLine(points[2], points[3]);
						graphicsPath.AddLine(points[3], points[4]);
						rc.X = bounds.Left;
						rc.Y = bounds.Bottom - firstRadius * 2f;
						graphicsPath.AddArc(rc, 90f, 90f);
						graphicsPath.AddLine(points[5], points[0]);
						break;
					}
				}
				else
				{
					// Only the second radius is set. Its diagonal is the reverse of the first
					// radius's diagonal for the same mode, so modes 1 and 3 round top-right and
					// bottom-left, and modes 2 and 4 round top-left and bottom-right.
					if (firstRadius == 0f && secondRadius != 0f)
					{
						switch (base.Shape.FlipMode)
						{
						case 1:
							points[0] = new PointF(bounds.X, bounds.Y);
							points[1] = new PointF(bounds.Right - secondRadius, bounds.Y);
							points[2] = new PointF(bounds.Right, secondRadius + bounds.Y);
							points[3] = new PointF(bounds.Right, bounds.Bottom);
							points[4] = new PointF(secondRadius + bounds.X, bounds.Bottom);
							points[5] = new PointF(bounds.X, bounds.Bottom - secondRadius);
							graphicsPath.AddLine(points[0], points[1]);
							rc2.X = bounds.Right - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 270f, 90f);
							graphicsPath.AddLine(points[2], points[3]);
							graphicsPath.AddLine(points[3], points[4]);
							rc2.X = bounds.Left;
							rc2.Y = bounds.Bottom - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 90f, 90f);
							graphicsPath.AddLine(points[5], points[0]);
							break;
						case 2:
							points[0] = new PointF(secondRadius + bounds.X, bounds.Y);
							points[1] = new PointF(bounds.Right, bounds.Y);
							points[2] = new PointF(bounds.Right, bounds.Bottom - secondRadius);
							points[3] = new PointF(bounds.Right - secondRadius, bounds.Bottom);
							points[4] = new PointF(bounds.X, bounds.Bottom);
							points[5] = new PointF(bounds.X, secondRadius + bounds.Y);
							graphicsPath.AddArc(rc2, 180f, 90f);
							graphicsPath.AddLine(points[0], points[1]);
							graphicsPath.AddLine(points[1], points[2]);
							rc2.X = bounds.Right - secondRadius * 2f;
							rc2.Y = bounds.Bottom - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 0f, 90f);
							graphicsPath.AddLine(points[3], points[4]);
							graphicsPath.AddLine(points[4], points[5]);
							break;
						case 3:
							points[0] = new PointF(bounds.X, bounds.Y);
							points[1] = new PointF(bounds.Right - secondRadius, bounds.Y);
							points[2] = new PointF(bounds.Right, secondRadius + bounds.Y);
							points[3] = new PointF(bounds.Right, bounds.Bottom);
							points[4] = new PointF(secondRadius + bounds.X, bounds.Bottom);
							points[5] = new PointF(bounds.X, bounds.Bottom - secondRadius);
							graphicsPath.AddLine(points[0], points[1]);
							rc2.X = bounds.Right - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 270f, 90f);
							graphicsPath.AddLine(points[2], points[3]);
							graphicsPath.AddLine(points[3], points[4]);
							rc2.X = bounds.Left;
							rc2.Y = bounds.Bottom - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 90f, 90f);
							graphicsPath.AddLine(points[5], points[0]);
							break;
						case 4:
							points[0] = new PointF(secondRadius + bounds.X, bounds.Y);
							points[1] = new PointF(bounds.Right, bounds.Y);
							points[2] = new PointF(bounds.Right, bounds.Bottom - secondRadius);
							points[3] = new PointF(bounds.Right - secondRadius, bounds.Bottom);
							points[4] = new PointF(bounds.X, bounds.Bottom);
							points[5] = new PointF(bounds.X, secondRadius + bounds.Y);
							graphicsPath.AddArc(rc2, 180f, 90f);
							graphicsPath.AddLine(points[0], points[1]);
							graphicsPath.AddLine(points[1], points[2]);
							rc2.X = bounds.Right - secondRadius * 2f;
							rc2.Y = bounds.Bottom - secondRadius * 2f;
							graphicsPath.AddArc(rc2, 0f, 90f);
							graphicsPath.AddLine(points[3], points[4]);
							graphicsPath.AddLine(points[4], points[5]);
							break;
						}
					}
				}
			}
			// Closing the figure draws the last edge back to the starting point, which is the left
			// edge in the branches that end on points[5].
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		/// <summary>
		/// Text is laid out in the shape's own bounds, reduced so that it stays clear of the
		/// rounded corners.
		/// </summary>
		internal override void DrawText()
		{
			RectangleF rc = this.GetTextBounds(base.Shape.GetBounds());
			base.DrawTextInBounds(rc);
		}
		/// <summary>
		/// Shrinks the bounds by one uniform inset on all four sides, using the same radius
		/// derivation as CreatePath.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float firstRadius = 0f;
			float secondRadius = 0f;
			if (base.Shape.adjustValues != null)
			{
				if (base.Shape.adjustValues.Values.Count > 1)
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[0]) / 100000f;
					secondRadius = Math.Min(bounds.Width, bounds.Height) * Convert.ToSingle(base.Shape.adjustValues.Values[1]) / 100000f;
				}
				else
				{
					firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
					secondRadius = 0f;
				}
			}
			else
			{
				firstRadius = Math.Min(bounds.Width, bounds.Height) * 0.16f;
				secondRadius = 0f;
			}
			// If both radii are zero or negative, nothing is rounded and the text may use the full
			// bounds.
			if (firstRadius <= 0f && secondRadius <= 0f)
			{
				return bounds;
			}
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// The inset is a third of the larger radius. With radii 15 and 9 on a 100x60 box at
			// the origin, the insets are 5 and 3, so 5 is used and the result is (5, 5, 90, 50).
			float firstInset = firstRadius / 3f;
			float secondInset = secondRadius / 3f;
			float leftInset = (firstInset > secondInset) ? firstInset : secondInset;
			float rightInset = leftInset;
			float topInset = leftInset;
			float bottomInset = leftInset;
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
