/*
 * Builds and draws a connector as a single straight segment. CreatePath first picks one arrowhead
 * style from the line's begin and end settings. It then chooses a layout: vertical when the shape
 * is no wider than the stroke, horizontal when it is no taller, and otherwise a diagonal between
 * opposite corners, with FlipMode choosing the corners and the direction. Endpoints are pulled in,
 * pushed out or slid by amounts scaled from the line weight, and those amounts depend on the
 * style, on which ends carry arrowheads and on whether the weight exceeds 1. Draw saves the
 * graphics state, turns on anti-aliasing, outlines the shape unless its line is hidden, and
 * restores the state.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using App.DrawingSurfaces;

namespace App.Shapes
{
	/// <summary>
	/// Renders connectors. All the shape-specific geometry lives in CreatePath; Draw only wraps the
	/// inherited DrawOutline call in a saved graphics state.
	/// </summary>
	internal class ConnectorShape : ShapeRenderer
	{
		/// <summary>
		/// Passes the context, position and shape straight to the base renderer and keeps no state
		/// of its own, so every CreatePath call recomputes the geometry from Shape.
		/// </summary>
		internal ConnectorShape(IGraphicsContext context, float left, float top, ShapeElement shape) : base(context, left, top, shape)
		{
		}

		/// <summary>
		/// Returns a path holding at most one line segment, placed at Shape.X/Shape.Y, with bounds
		/// supplying the width and height used for centring and for far edges. The path is empty
		/// when the line is hidden. In the diagonal layout it is also empty when FlipMode is not 1
		/// to 4, because no case adds a line then. GraphicsPath is IDisposable, and the returned
		/// instance belongs to the caller.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float offsetX = 0f;
			float offsetY = 0f;
			// Holds the one style that drives every switch below. When both ends have arrowheads,
			// the end style overwrites the begin style, so begin Oval with end Diamond selects
			// Diamond.
			ArrowheadStyle arrowhead = ArrowheadStyle.None;
			// These flags record which ends carry an arrowhead, whichever style won. Inside each
			// style's case they select the inset variant.
			bool hasBeginArrow = false;
			bool hasEndArrow = false;
			if (Shape.Line.GetBeginArrowheadStyle() != ArrowheadStyle.None)
			{
				arrowhead = Shape.Line.GetBeginArrowheadStyle();
				hasBeginArrow = true;
			}
			// Runs after the begin check, so the end style takes precedence. With only a begin
			// arrowhead, arrowhead keeps the begin style and hasEndArrow stays false.
			if (Shape.Line.GetEndArrowheadStyle() != ArrowheadStyle.None)
			{
				arrowhead = Shape.Line.GetEndArrowheadStyle();
				hasEndArrow = true;
			}
			// Created before the hidden check, so a hidden line still produces an empty, non-null
			// path.
			GraphicsPath graphicsPath = new GraphicsPath();
			if (!Shape.Line.IsHidden())
			{
				// Both points start at (0,0). Every branch of the vertical and horizontal
				// switches, default cases included, assigns both of them before AddLine.
				PointF start = default(PointF);
				PointF end = default(PointF);
				// A shape no wider than its stroke is treated as vertical: X is fixed and only Y
				// varies. This test comes before the height test, so a shape that is both narrow
				// and short (Width 1, Height 1, Weight 2) is drawn vertically.
				if (Shape.Width <= Shape.Line.Weight)
				{
					switch (arrowhead)
					{
					// No arrowhead and the Stealth style both use the full, untrimmed height.
					// Triangle has no case in this switch and falls to default, which produces the
					// same points.
					case ArrowheadStyle.None:
					case ArrowheadStyle.Stealth:
						// X is the centre of bounds: Shape.X 10 with bounds.Width 2 gives X = 11.
						// Y runs from Shape.Y to Shape.Y + Shape.Height, which is Shape.Height
						// rather than bounds.Height.
						start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
						end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
						break;
					case ArrowheadStyle.Diamond:
						// Thin lines use an offset of five times the weight; heavier lines use 1.5
						// × weight + 1. The test is inclusive, so a weight of exactly 1 takes the
						// five-times rule and gets an offset of 5 rather than 2.5.
						if (Shape.Line.Weight <= 1f)
						{
							if (hasBeginArrow && hasEndArrow)
							{
								// Start and end both move down by the same amount, so the segment
								// keeps its length of Shape.Height but slides: weight 0.75 and
								// Height 40 give Y from Shape.Y + 3.75 to Shape.Y + 43.75. Because
								// arrowhead is Diamond here, the end style is Diamond and the
								// begin style may be any non-None value.
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + Shape.Line.Weight * 5f);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								// The begin-only branch gives exactly the same slid points as the
								// both-ends branch above.
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + Shape.Line.Weight * 5f);
							}
							else
							{
								// Reached only when the end alone has an arrowhead, because
								// arrowhead being Diamond rules out neither end having one. The
								// segment keeps its full, unshifted height.
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
							}
						}
						else if (hasBeginArrow && hasEndArrow)
						{
							// For weights above 1 the slide is 1.5 × weight + 1. Weight 2 moves
							// both ends down by 4, and the length stays Shape.Height.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + 1.5f * Shape.Line.Weight + 1f);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + 1.5f * Shape.Line.Weight + 1f);
						}
						else if (hasBeginArrow && !hasEndArrow)
						{
							// The begin-only branch matches the both-ends branch for heavy lines
							// as well.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + 1.5f * Shape.Line.Weight + 1f);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + 1.5f * Shape.Line.Weight + 1f);
						}
						else
						{
							// An end-only Diamond on a heavy line keeps the full height with no
							// offset.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
						}
						break;
					// In the vertical layout Oval uses the same offsets as Diamond, but they are
					// written out separately, so a change to one case has to be repeated in the
					// other to keep them equal.
					case ArrowheadStyle.Oval:
						if (Shape.Line.Weight <= 1f)
						{
							if (hasBeginArrow && hasEndArrow)
							{
								// Weight 1 slides both ends down by 5: Height 40 gives Y from
								// Shape.Y + 5 to Shape.Y + 45.
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + Shape.Line.Weight * 5f);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + Shape.Line.Weight * 5f);
							}
							else
							{
								start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
								end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
							}
						}
						else if (hasBeginArrow && hasEndArrow)
						{
							// Weight 3 slides both ends down by 1.5 × 3 + 1 = 5.5.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + 1.5f * Shape.Line.Weight + 1f);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + 1.5f * Shape.Line.Weight + 1f);
						}
						else if (hasBeginArrow && !hasEndArrow)
						{
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + 1.5f * Shape.Line.Weight + 1f);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + 1.5f * Shape.Line.Weight + 1f);
						}
						else
						{
							// End-only Oval keeps the full, unshifted segment, just as Diamond
							// does.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
						}
						break;
					case ArrowheadStyle.Open:
						// Open ignores which ends carry arrowheads. Thin lines keep the full
						// height, and heavier lines slide both ends down by half the weight.
						if (Shape.Line.Weight <= 1f)
						{
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
						}
						else
						{
							// Weight 4 moves both Y values down by 2, so Height 30 spans Shape.Y +
							// 2 to Shape.Y + 32.
							start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height + Shape.Line.Weight / 2f);
						}
						break;
					default:
						// Catches Triangle and any other style value, giving a full-height segment
						// at the horizontal centre.
						start = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY);
						end = new PointF(Shape.X + offsetX + bounds.Width / 2f, Shape.Y + offsetY + Shape.Height);
						break;
					}
					// FlipMode 1 or 4 runs the segment top to bottom; every other value, including
					// values outside 1 to 4, runs it bottom to top. Only the order of the path's
					// first and last points changes, not where the segment lies.
					if (Shape.FlipMode == 1 || Shape.FlipMode == 4)
					{
						graphicsPath.AddLine(start, end);
					}
					else
					{
						graphicsPath.AddLine(end, start);
					}
				}
				else if (Shape.Height <= Shape.Line.Weight)
				{
					// Reached when the stroke is at least as tall as the shape. Y is fixed at the
					// vertical centre of bounds (Shape.Y + bounds.Height / 2), and X varies across
					// bounds.Width.
					switch (arrowhead)
					{
					case ArrowheadStyle.None:
					case ArrowheadStyle.Stealth:
						// With no arrowhead or a Stealth arrowhead, the segment spans the whole
						// width. Triangle again falls to default and gets the same points.
						start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
						end = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height / 2f);
						break;
					case ArrowheadStyle.Diamond:
						// Unlike the vertical layout, the Diamond offsets here mostly trim the
						// ends inward instead of sliding both of them.
						if (Shape.Line.Weight <= 1f)
						{
							if (hasBeginArrow && hasEndArrow)
							{
								// With both ends set, each end is trimmed by 5 × weight: weight 1
								// and width 60 give X from Shape.X + 5 to Shape.X + 55.
								start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								// With a begin arrowhead only, the start moves in by 5 × weight
								// while the end moves out past the right edge by the same amount.
								// The segment slides right instead of shrinking: weight 1 and
								// width 60 give 5 to 65.
								start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
							}
							else
							{
								// End-only case: the start stays on the left edge and the end is
								// pulled in by 5 × weight, so weight 0.5 and width 60 end at 57.5.
								start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width - 5f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height / 2f);
							}
						}
						else if (hasBeginArrow && hasEndArrow)
						{
							// Heavier lines use 1.5 × weight + 1 instead. Weight 2 trims 4 from
							// each end, so width 60 spans 4 to 56.
							start = new PointF(Shape.X + offsetX + 1.5f * Shape.Line.Weight + 1f, Shape.Y + offsetY + bounds.Height / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width - (1.5f * Shape.Line.Weight + 1f), Shape.Y + offsetY + bounds.Height / 2f);
						}
						else if (hasBeginArrow && !hasEndArrow)
						{
							// As in the thin case, begin-only slides the segment right by 1.5 ×
							// weight + 1 and does not shorten it. Weight 2 and width 60 give 4 to
							// 64.
							start = new PointF(Shape.X + offsetX + 1.5f * Shape.Line.Weight + 1f, Shape.Y + offsetY + bounds.Height / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width + 1.5f * Shape.Line.Weight + 1f, Shape.Y + offsetY + bounds.Height / 2f);
						}
						else
						{
							// An end-only heavy Diamond keeps both ends on the edges, unlike the
							// thin end-only case above, which trims the end.
							start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height / 2f);
						}
						break;
					case ArrowheadStyle.Oval:
						// For thin lines Oval matches Diamond. For heavier lines it differs only
						// in the end-only branch.
						if (Shape.Line.Weight <= 1f)
						{
							if (hasBeginArrow && hasEndArrow)
							{
								start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width + Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height / 2f);
							}
							else
							{
								start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
								end = new PointF(Shape.X + offsetX + bounds.Width - 5f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height / 2f);
							}
						}
						else if (hasBeginArrow && hasEndArrow)
						{
							// Weight 2 trims 1.5 × 2 + 1 = 4 from each end, the same as the heavy
							// Diamond.
							start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 1.5f + 1f, Shape.Y + offsetY + bounds.Height / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width - (Shape.Line.Weight * 1.5f + 1f), Shape.Y + offsetY + bounds.Height / 2f);
						}
						else if (hasBeginArrow && !hasEndArrow)
						{
							start = new PointF(Shape.X + offsetX + Shape.Line.Weight * 1.5f + 1f, Shape.Y + offsetY + bounds.Height / 2f);
							// Begin-only slides the segment right by 1.5 × weight + 1, keeping its
							// length.
							end = new PointF(Shape.X + offsetX + bounds.Width + Shape.Line.Weight * 1.5f + 1f, Shape.Y + offsetY + bounds.Height / 2f);
						}
						else
						{
							start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
							// End-only heavy Oval trims the end by 1.5 × weight + 1, where Diamond
							// leaves it on the edge. Weight 2 and width 60 end at 56.
							end = new PointF(Shape.X + offsetX + bounds.Width - (Shape.Line.Weight * 1.5f + 1f), Shape.Y + offsetY + bounds.Height / 2f);
						}
						break;
					case ArrowheadStyle.Open:
						// Open spans the full width for thin lines, whichever ends have
						// arrowheads.
						if (Shape.Line.Weight <= 1f)
						{
							start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
							end = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height / 2f);
						}
						else
						{
							start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
							// Heavier lines pull in only the end, by half the weight: weight 4 and
							// width 60 give 0 to 58.
							end = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight / 2f, Shape.Y + offsetY + bounds.Height / 2f);
						}
						break;
					default:
						// Catches Triangle and any other style with a full-width centred segment.
						start = new PointF(Shape.X + offsetX, Shape.Y + offsetY + bounds.Height / 2f);
						end = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height / 2f);
						break;
					}
					// The horizontal layout runs left to right for FlipMode 1 or 2 and right to
					// left for every other value. This is a different pair of modes than the
					// vertical layout's 1 or 4.
					if (Shape.FlipMode == 1 || Shape.FlipMode == 2)
					{
						graphicsPath.AddLine(start, end);
					}
					else
					{
						graphicsPath.AddLine(end, start);
					}
				}
				else
				{
					// Diagonal layout. Each style fills its own four-slot array. Slots 0 and 3
					// hold the top-left and bottom-right ends, and slots 1 and 2 hold the
					// bottom-left and top-right ends. In any one case only one pair is assigned;
					// the other two slots stay at (0,0) and are never read.
					PointF[] plainPoints = new PointF[4];
					PointF[] diamondPoints = new PointF[4];
					PointF[] openPoints = new PointF[4];
					PointF[] ovalPoints = new PointF[4];
					PointF[] stealthPoints = new PointF[4];
					switch (arrowhead)
					{
					// None shares its block with default, so any style without a case of its own
					// gets these coordinates. Triangle has a separate block with identical
					// numbers.
					case ArrowheadStyle.None:
					default:
						// FlipMode chooses the diagonal and its direction: 1 runs top-left to
						// bottom-right, 2 bottom-left to top-right, 3 bottom-right to top-left,
						// and 4 top-right to bottom-left. Any other value matches no case and
						// leaves the path empty.
						switch (Shape.FlipMode)
						{
						case 1:
							// For weights above 1, a wide shape uses the exact corners. A tall or
							// square shape moves the start right by half the weight and the end up
							// by the full weight.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin lines are trimmed along the shape's shorter direction: a
								// wide shape shifts the Y values, a tall or square one the X
								// values. With both ends set, each end moves 4 × weight, so weight
								// 1 on a 100×40 box gives Y from 4 to 36.
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									// Begin-only trims 4 × weight at the start but only 1 × weight
									// at the end: weight 0.5 and height 30 give a Y span of 2 to
									// 29.5.
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 1f * Shape.Line.Weight);
								}
								else
								{
									// This branch is reached with no arrowhead at all (style None)
									// or with an end arrowhead alone. In both situations the end
									// is still trimmed by 4 × weight.
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								// Width not greater than Height takes this branch, so a square box
								// is trimmed along X by the same rules.
								plainPoints[0] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							else
							{
								// As in the wide case, no arrowhead or an end arrowhead alone
								// still trims the end's X by 4 × weight.
								plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							// Added start to end, so the path's first point is at the top-left.
							graphicsPath.AddLine(plainPoints[0], plainPoints[3]);
							break;
						case 2:
							// Heavy lines use the exact bottom-left and top-right corners, and
							// both aspect branches give identical points.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									// Thin wide shapes move the bottom-left point up and the
									// top-right point down by 4 × weight when both ends are set.
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									// Begin-only trims only the bottom-left point, which is the
									// path's first point in this mode.
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									// In the no-arrow or end-only branch the start is nudged right
									// by a fixed 1 unit, not by a multiple of the weight, while
									// the top-right point moves down by 4 × weight.
									plainPoints[1] = new PointF(Shape.X + offsetX + 1f, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
							}
							else
							{
								// The same fixed 1-unit nudge appears for tall shapes, together
								// with a 4 × weight trim of the top-right X.
								plainPoints[1] = new PointF(Shape.X + 1f + offsetX, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							// Added from slot 1 to slot 2, so the path starts at the bottom-left.
							graphicsPath.AddLine(plainPoints[1], plainPoints[2]);
							break;
						case 3:
							// FlipMode 3 uses the top-left and bottom-right diagonal of case 1 but
							// adds it in reverse. Heavy lines always move the top-left right by
							// half the weight and the bottom-right up by the full weight, whatever
							// the aspect.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									// Here begin-only leaves slot 0 untrimmed and trims slot 3 by
									// 4 × weight. Slot 3 is the path's first point in this mode,
									// so the trimmed end is the start of the path.
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else
								{
									// No-arrow or end-only trims slot 0 by 4 × weight, while slot
									// 3 moves up by a fixed 1 unit that does not depend on the
									// weight.
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 1f);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								// Tall begin-only mirrors the wide case: slot 0 moves 1 × weight
								// and slot 3 moves 4 × weight.
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 1f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							else
							{
								// Tall no-arrow or end-only: slot 0 moves 4 × weight and slot 3
								// moves 1 × weight.
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 1f, Shape.Y + offsetY + bounds.Height);
							}
							// Added in reverse, so the path starts at the bottom-right.
							graphicsPath.AddLine(plainPoints[3], plainPoints[0]);
							break;
						case 4:
							// FlipMode 4 uses the bottom-left and top-right diagonal of case 2,
							// and heavy lines again take the exact corners.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									// Begin-only keeps the bottom-left corner and moves the
									// top-right down by 4 × weight. The top-right is the first
									// point added in this mode.
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else
								{
									// No-arrow or end-only raises the bottom-left point, which is
									// the path's last point, by 4 × weight.
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width - 4f * Shape.Line.Weight + Shape.X + offsetX, Shape.Y + offsetY);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								// Tall begin-only keeps the bottom-left corner and pulls the
								// top-right X in by 4 × weight.
								plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
								plainPoints[2] = new PointF(bounds.Width - 4f * Shape.Line.Weight + Shape.X + offsetX, Shape.Y + offsetY);
							}
							else
							{
								// Tall with no begin arrowhead: the bottom-left point moves right
								// by 4 × weight and the top-right corner is exact.
								plainPoints[1] = new PointF(Shape.X + 4f * Shape.Line.Weight + offsetX, bounds.Height + Shape.Y + offsetY);
								plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
							}
							// Added from slot 2 to slot 1, so the path starts at the top-right.
							graphicsPath.AddLine(plainPoints[2], plainPoints[1]);
							break;
						}
						break;
					case ArrowheadStyle.Triangle:
						// Triangle repeats the None block's coordinates for all four flip modes.
						// The two blocks are separate copies, so an edit to one does not reach the
						// other.
						switch (Shape.FlipMode)
						{
						case 1:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 1f * Shape.Line.Weight);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							else
							{
								plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height);
							}
							graphicsPath.AddLine(plainPoints[0], plainPoints[3]);
							break;
						case 2:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX + 1f, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
							}
							else
							{
								plainPoints[1] = new PointF(Shape.X + 1f + offsetX, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							graphicsPath.AddLine(plainPoints[1], plainPoints[2]);
							break;
						case 3:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
								}
								else
								{
									plainPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
									plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 1f);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 1f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							else
							{
								plainPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								plainPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 1f, Shape.Y + offsetY + bounds.Height);
							}
							graphicsPath.AddLine(plainPoints[3], plainPoints[0]);
							break;
						case 4:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								if (hasBeginArrow && hasEndArrow)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else if (hasBeginArrow && !hasEndArrow)
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								}
								else
								{
									plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - 4f * Shape.Line.Weight);
									plainPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (hasBeginArrow && hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y);
								plainPoints[2] = new PointF(bounds.Width - 4f * Shape.Line.Weight + Shape.X + offsetX, Shape.Y + offsetY);
							}
							else if (hasBeginArrow && !hasEndArrow)
							{
								plainPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
								plainPoints[2] = new PointF(bounds.Width - 4f * Shape.Line.Weight + Shape.X + offsetX, Shape.Y + offsetY);
							}
							else
							{
								plainPoints[1] = new PointF(Shape.X + 4f * Shape.Line.Weight + offsetX, bounds.Height + Shape.Y + offsetY);
								plainPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
							}
							graphicsPath.AddLine(plainPoints[2], plainPoints[1]);
							break;
						}
						break;
					case ArrowheadStyle.Stealth:
						// In the diagonal layout Stealth ignores which ends carry arrowheads. Thin
						// lines trim both ends by 4 × weight along the shorter direction. Heavy
						// lines in modes 1 and 3 inset only the top-left point, by half the weight
						// on both axes.
						switch (Shape.FlipMode)
						{
						case 1:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Weight 3 moves the top-left point to (X + 1.5, Y + 1.5) and
									// leaves the bottom-right corner exact.
									stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
								else
								{
									stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Weight 1 on a 100×40 box gives Y from 4 to 36 at the left and
								// right edges.
								stealthPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - 4f * Shape.Line.Weight);
							}
							else
							{
								stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							graphicsPath.AddLine(stealthPoints[0], stealthPoints[3]);
							break;
						case 2:
							// Heavy lines in FlipMode 2 use the exact corners, with no inset.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									stealthPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									stealthPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin wide shapes raise the bottom-left point and lower the
								// top-right point by 4 × weight each.
								stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY - Shape.Line.Weight * 4f);
								stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
							}
							else
							{
								stealthPoints[1] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, bounds.Height + offsetY + Shape.Y);
								stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - Shape.Line.Weight * 4f, Shape.Y + offsetY);
							}
							graphicsPath.AddLine(stealthPoints[1], stealthPoints[2]);
							break;
						case 3:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
								else
								{
									stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								stealthPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight * 4f);
							}
							else
							{
								stealthPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								stealthPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							// Same points as FlipMode 1, added bottom-right first.
							graphicsPath.AddLine(stealthPoints[3], stealthPoints[0]);
							break;
						case 4:
							// FlipMode 4 uses the same corners and trims as FlipMode 2, added
							// top-right first.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
								else
								{
									stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								stealthPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY - 4f * Shape.Line.Weight);
								stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY + 4f * Shape.Line.Weight);
							}
							else
							{
								stealthPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y + offsetY);
								stealthPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							graphicsPath.AddLine(stealthPoints[2], stealthPoints[1]);
							break;
						}
						break;
					case ArrowheadStyle.Diamond:
						// In the diagonal layout Diamond takes its lower Y from Shape.Height where
						// other styles use bounds.Height, and thin lines shift both axes, whatever
						// the aspect and whichever ends carry arrowheads.
						switch (Shape.FlipMode)
						{
						case 1:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Heavy lines inset the top-left point by half the weight on
									// both axes and leave the bottom-right corner exact.
									diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + Shape.Height + offsetY);
								}
								else
								{
									diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + Shape.Height);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// For thin lines, X is trimmed by 4 × weight at each end while
								// both Y values move down by 4 × weight, so the lower end sits
								// below the box: weight 1 on a 100×40 box gives (4,4) to (96,44).
								diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY + 4f * Shape.Line.Weight);
								diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + Shape.Height + 4f * Shape.Line.Weight);
							}
							else
							{
								diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 4f * Shape.Line.Weight, Shape.Y + offsetY + Shape.Height + 4f * Shape.Line.Weight);
							}
							graphicsPath.AddLine(diamondPoints[0], diamondPoints[3]);
							break;
						case 2:
							// Heavy lines in FlipMode 2 use the exact bottom-left and top-right
							// corners.
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									diamondPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									diamondPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									diamondPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									diamondPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin lines pull both ends inward on both axes: weight 1 on a
								// 100×40 box gives (4,36) to (96,4). Both aspect branches compute
								// the same points.
								diamondPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y - 4f * Shape.Line.Weight + offsetY);
								diamondPoints[2] = new PointF(bounds.Width + Shape.X - 4f * Shape.Line.Weight + offsetX, Shape.Y + 4f * Shape.Line.Weight + offsetY);
							}
							else
							{
								diamondPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y - 4f * Shape.Line.Weight + offsetY);
								diamondPoints[2] = new PointF(bounds.Width + Shape.X - 4f * Shape.Line.Weight + offsetX, Shape.Y + 4f * Shape.Line.Weight + offsetY);
							}
							graphicsPath.AddLine(diamondPoints[1], diamondPoints[2]);
							break;
						case 3:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + Shape.Height);
								}
								else
								{
									diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + Shape.Height);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + Shape.Height + 4f * Shape.Line.Weight);
							}
							else
							{
								diamondPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								diamondPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + Shape.Height + 4f * Shape.Line.Weight);
							}
							// Same points as FlipMode 1, including the downward shift of the lower
							// end, added bottom-right first.
							graphicsPath.AddLine(diamondPoints[3], diamondPoints[0]);
							break;
						case 4:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									diamondPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									diamondPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
								else
								{
									diamondPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									diamondPoints[2] = new PointF(bounds.Width + Shape.X + offsetX, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Same inward trims as FlipMode 2, with the segment added
								// top-right first.
								diamondPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y + offsetY - 4f * Shape.Line.Weight);
								diamondPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - 4f * Shape.Line.Weight, Shape.Y + offsetY + 4f * Shape.Line.Weight);
							}
							else
							{
								diamondPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y + offsetY - 4f * Shape.Line.Weight);
								diamondPoints[2] = new PointF(bounds.Width + Shape.X + offsetX - 4f * Shape.Line.Weight, Shape.Y + offsetY + 4f * Shape.Line.Weight);
							}
							graphicsPath.AddLine(diamondPoints[2], diamondPoints[1]);
							break;
						}
						break;
					case ArrowheadStyle.Oval:
						// In the diagonal layout Oval also ignores which ends carry arrowheads. It
						// trims on both axes, and both aspect branches give the same points in
						// every mode.
						switch (Shape.FlipMode)
						{
						case 1:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Heavy Oval insets the start by half the weight and the end
									// by 1.5 × weight + 1 on both axes: weight 2 on a 100×40 box
									// gives (1,1) to (96,36).
									ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1.5f * Shape.Line.Weight - 1f, Shape.Y + offsetY + bounds.Height - 1.5f * Shape.Line.Weight - 1f);
								}
								else
								{
									ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1.5f * Shape.Line.Weight - 1f, Shape.Y + offsetY + bounds.Height - 1.5f * Shape.Line.Weight - 1f);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin Oval trims 5 × weight on both axes at both ends: weight 1
								// on a 100×40 box gives (5,5) to (95,35).
								ovalPoints[0] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
								ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 5f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height - 5f * Shape.Line.Weight);
							}
							else
							{
								ovalPoints[0] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
								ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 5f * Shape.Line.Weight, Shape.Y + offsetY + bounds.Height - 5f * Shape.Line.Weight);
							}
							graphicsPath.AddLine(ovalPoints[0], ovalPoints[3]);
							break;
						case 2:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Heavy lines in FlipMode 2 use the exact corners, with no
									// inset.
									ovalPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									ovalPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin lines pull both ends inward by 5 × weight on both axes:
								// weight 1 gives (5,35) to (95,5) on a 100×40 box.
								ovalPoints[1] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, bounds.Height + Shape.Y + offsetY - 5f * Shape.Line.Weight);
								ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
							}
							else
							{
								ovalPoints[1] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y - 5f * Shape.Line.Weight);
								ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
							}
							graphicsPath.AddLine(ovalPoints[1], ovalPoints[2]);
							break;
						case 3:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1.5f * Shape.Line.Weight - 1f, Shape.Y + offsetY + bounds.Height - 1.5f * Shape.Line.Weight - 1f);
								}
								else
								{
									ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - 1.5f * Shape.Line.Weight - 1f, Shape.Y + offsetY + bounds.Height - 1.5f * Shape.Line.Weight - 1f);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight * 5f);
							}
							else
							{
								ovalPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 5f, Shape.Y + offsetY + Shape.Line.Weight * 5f);
								ovalPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 5f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight * 5f);
							}
							// Same points as FlipMode 1, added bottom-right first.
							graphicsPath.AddLine(ovalPoints[3], ovalPoints[0]);
							break;
						case 4:
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									ovalPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									ovalPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								ovalPoints[1] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y - 5f * Shape.Line.Weight);
								ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
							}
							else
							{
								ovalPoints[1] = new PointF(Shape.X + offsetX + 5f * Shape.Line.Weight, bounds.Height + offsetY + Shape.Y - 5f * Shape.Line.Weight);
								ovalPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 5f * Shape.Line.Weight, Shape.Y + offsetY + 5f * Shape.Line.Weight);
							}
							// Same points as FlipMode 2, added top-right first.
							graphicsPath.AddLine(ovalPoints[2], ovalPoints[1]);
							break;
						}
						break;
					case ArrowheadStyle.Open:
						// Open tests FlipMode with an if/else chain rather than a switch, with the
						// same result: values outside 1 to 4 add nothing. It also ignores which
						// ends carry arrowheads.
						if (Shape.FlipMode == 1)
						{
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Heavy Open insets both ends by half the weight on both axes,
									// the only diagonal style that insets both ends in modes 1 and
									// 3: weight 4 on a 100×40 box gives (2,2) to (98,38).
									openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight / 2f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight / 2f);
								}
								else
								{
									openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight / 2f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight / 2f);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								// Thin lines trim 4 × weight along the shorter direction only: Y
								// for wide shapes, X for tall or square ones.
								openPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight * 4f);
							}
							else
							{
								openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							// Added top-left first.
							graphicsPath.AddLine(openPoints[0], openPoints[3]);
						}
						else if (Shape.FlipMode == 2)
						{
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Heavy lines in FlipMode 2 use the exact corners for either
									// aspect.
									openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY);
									openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + Shape.Y + offsetY - Shape.Line.Weight * 4f);
								openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + 4f * Shape.Line.Weight);
							}
							else
							{
								openPoints[1] = new PointF(Shape.X + offsetX + 4f * Shape.Line.Weight, bounds.Height + Shape.Y + offsetY);
								openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - 4f * Shape.Line.Weight, Shape.Y + offsetY);
							}
							// Added bottom-left first.
							graphicsPath.AddLine(openPoints[1], openPoints[2]);
						}
						else if (Shape.FlipMode == 3)
						{
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight / 2f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight / 2f);
								}
								else
								{
									openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight / 2f, Shape.Y + offsetY + Shape.Line.Weight / 2f);
									openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight / 2f, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight / 2f);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								openPoints[0] = new PointF(Shape.X + offsetX, Shape.Y + offsetY + Shape.Line.Weight * 4f);
								openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width, Shape.Y + offsetY + bounds.Height - Shape.Line.Weight * 4f);
							}
							else
							{
								openPoints[0] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, Shape.Y + offsetY);
								openPoints[3] = new PointF(Shape.X + offsetX + bounds.Width - Shape.Line.Weight * 4f, Shape.Y + offsetY + bounds.Height);
							}
							// Same points as FlipMode 1, added bottom-right first.
							graphicsPath.AddLine(openPoints[3], openPoints[0]);
						}
						else if (Shape.FlipMode == 4)
						{
							if (Shape.Line.Weight > 1f)
							{
								if (Shape.Width > Shape.Height)
								{
									// Unlike FlipMode 2, heavy FlipMode 4 depends on the aspect: a
									// wide shape raises the bottom-left point by 4 × weight, while
									// a tall or square one uses the exact corners.
									openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - Shape.Line.Weight * 4f);
									openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
								else
								{
									openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y);
									openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY);
								}
							}
							else if (Shape.Width > Shape.Height)
							{
								openPoints[1] = new PointF(Shape.X + offsetX, bounds.Height + offsetY + Shape.Y - Shape.Line.Weight * 4f);
								openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X, Shape.Y + offsetY + Shape.Line.Weight * 4f);
							}
							else
							{
								openPoints[1] = new PointF(Shape.X + offsetX + Shape.Line.Weight * 4f, bounds.Height + offsetY + Shape.Y);
								openPoints[2] = new PointF(bounds.Width + offsetX + Shape.X - Shape.Line.Weight * 4f, Shape.Y + offsetY);
							}
							// Added from slot 2 to slot 1, so the path starts at the top-right.
							graphicsPath.AddLine(openPoints[2], openPoints[1]);
						}
						break;
					}
				}
			}
			// Every branch reaches this return. Hidden lines and unmatched FlipMode values in the
			// diagonal layout return the empty path created above.
			return graphicsPath;
		}

		/// <summary>
		/// Outlines the connector at the renderer's Left and Top, using the width and height of
		/// Shape.GetBounds(). Anti-aliasing is switched on only between the Save and Restore calls.
		/// A hidden line skips the outline, but the state is still saved and restored.
		/// </summary>
		internal override void Draw()
		{
			// Taken before SmoothingMode changes, so the Restore below gives later drawing the
			// smoothing setting the context had before this call.
			GraphicsState graphicsState = Context.Save();
			this.Context.SmoothingMode = SmoothingMode.AntiAlias;
			if (!Shape.Line.IsHidden())
			{
				// Position comes from the renderer's Left and Top and size from GetBounds, which
				// is evaluated once for the width and once for the height.
				this.DrawOutline(this.Context, this.Left, this.Top, Shape.GetBounds().Width, Shape.GetBounds().Height);
			}
			Context.Restore(graphicsState);
		}
	}
}
