/*
 * Static GDI+ helpers for drawing shapes and measuring how far they reach. One group turns a
 * LineFormat into a Pen with dashes, compound strokes and arrowhead caps, and turns a ShapeFill
 * into a Brush. A second group renders shape text in one of three ways: stacked one character per
 * cell in columns, laid out from text runs, or drawn as a single rotated string. DrawShapeText
 * picks the renderer and wraps it in a save and restore of the graphics state. DrawWrappedText
 * depends on MeasureVerticalText applying the same cell and wrap rules, so the measured block
 * matches what is drawn. The remaining methods compute bounds beyond a shape's own box from line
 * weight, arrowhead sizes, rotation and adjust values, most of them reading adjust values as
 * fractions of 100000 of the width or height. Changes to the shape are limited to DrawTextRuns,
 * which replaces and then clears the runs for distributed or justified text, and
 * GetTableCellBounds, which stores the offsets it measures.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using Aspose.Cells.Drawing;
using App.Helpers;
using App.DrawingSurfaces;
using Shapes;
using Snapshots;
using AdjustValue = App.DrawingSurfaces.AdjustValue;

namespace App.Shapes
{
	/// <summary>
	/// All members are static, so the struct carries no instance state; it only groups the helpers,
	/// and DefaultFont is the one shared value.
	/// </summary>
	internal struct ShapeRenderer3
	{
		/// <summary>
		/// Builds a pen from the line's colour and weight, then adds the dash pattern, compound
		/// stroke and arrowhead caps. A hidden line gets a pen of Color.Empty, whose alpha is zero,
		/// so callers can stroke without checking first. The caller owns the returned pen and its
		/// custom caps and is responsible for disposing them.
		/// </summary>
		internal static Pen CreateLinePen(LineFormat lineFormat)
		{
			if (lineFormat.IsHidden())
			{
				return new Pen(Color.Empty);
			}
			Pen pen = null;
			// Dash styles are applied only when the pattern is Solid. For any other pattern the
			// pen keeps its default continuous dash style.
			if (lineFormat.Pattern != LinePattern.Solid)
			{
				pen = new Pen(lineFormat.ForeColor, (float)lineFormat.Weight);
			}
			else
			{
				pen = new Pen(lineFormat.ForeColor, (float)lineFormat.Weight);
				switch (lineFormat.DashStyle)
				{
				case DashStyleKind.Dash:
					pen.DashStyle = DashStyle.Custom;
					pen.DashPattern = new float[]
					{
						4f,
						4f
					};
					break;
				case DashStyleKind.DashDot:
					pen.DashStyle = DashStyle.Custom;
					pen.DashPattern = new float[]
					{
						4f,
						3f,
						1f,
						3f
					};
					break;
				case DashStyleKind.DashDotDot:
					pen.DashStyle = DashStyle.Dot;
					break;
				case DashStyleKind.LongDash:
					pen.DashStyle = DashStyle.Dot;
					break;
				case DashStyleKind.LongDashDot:
					pen.DashStyle = DashStyle.Dot;
					break;
				case DashStyleKind.RoundDot:
					pen.DashStyle = DashStyle.Dot;
					pen.DashCap = DashCap.Round;
					break;
				case DashStyleKind.Solid:
					pen.DashStyle = DashStyle.Solid;
					break;
				case DashStyleKind.SquareDot:
					pen.DashStyle = DashStyle.Dot;
					break;
				}
			}
			// CompoundArray entries are fractions of the pen width, read in pairs as the start and
			// end of each painted band. ThickBetweenThin paints 0 to 1/6, 1/3 to 2/3 and 5/6 to 1,
			// which gives a thick middle band between two thin ones. ThinThick paints 0 to 0.2 and
			// 0.4 to 1. Any other style keeps a single full-width band.
			switch (lineFormat.Style)
			{
			case LineStyle.ThickBetweenThin:
				pen.CompoundArray = new float[]
				{
					0f,
					0.16666667f,
					0.33333334f,
					0.6666667f,
					0.8333333f,
					1f
				};
				break;
			case LineStyle.ThinThick:
				pen.CompoundArray = new float[]
				{
					0f,
					0.2f,
					0.4f,
					1f
				};
				break;
			case LineStyle.ThickThin:
				pen.CompoundArray = new float[]
				{
					0f,
					0.6f,
					0.8f,
					1f
				};
				break;
			case LineStyle.ThinThin:
				pen.CompoundArray = new float[]
				{
					0f,
					0.33333334f,
					0.6666667f,
					1f
				};
				break;
			}
			// Caps are added last, on the fully configured pen. The begin side becomes the pen's
			// start cap and the end side its end cap.
			ShapeRenderer3.ApplyArrowheads(pen, lineFormat);
			return pen;
		}

		/// <summary>
		/// Each end of the line is handled on its own. An end whose style is None keeps the pen's
		/// default flat cap.
		/// </summary>
		private static void ApplyArrowheads(Pen pen, LineFormat lineFormat)
		{
			if (lineFormat.GetBeginArrowheadStyle() != ArrowheadStyle.None)
			{
				ShapeRenderer3.ApplyArrowhead(pen, lineFormat.GetBeginArrowheadStyle(), lineFormat.GetBeginArrowheadLength(), lineFormat.GetBeginArrowheadWidth(), true, lineFormat);
			}
			if (lineFormat.GetEndArrowheadStyle() != ArrowheadStyle.None)
			{
				ShapeRenderer3.ApplyArrowhead(pen, lineFormat.GetEndArrowheadStyle(), lineFormat.GetEndArrowheadLength(), lineFormat.GetEndArrowheadWidth(), false, lineFormat);
			}
		}

		/// <summary>
		/// Looks up the cap size in a fixed table and then builds the cap for the given style. GDI+
		/// measures custom caps in multiples of the pen width, so a 2-point line with capWidth 3
		/// gets a cap 6 units across, and the sizes are not multiplied by the weight here. For
		/// weights up to 1 the size depends on the style, and Open is larger. For heavier lines it
		/// depends only on the length and width settings. The length setting feeds capWidth, the
		/// first AdjustableArrowCap argument, and the width setting feeds capHeight.
		/// </summary>
		private static void ApplyArrowhead(Pen pen, ArrowheadStyle style, ArrowheadLength length, ArrowheadLengthKind width, bool isStart, LineFormat lineFormat)
		{
			float capWidth = 0f;
			float capHeight = 0f;
			if (lineFormat.Weight <= 1f)
			{
				// All three length branches set the same values for weights of 1 or less: 4 for
				// Triangle, Stealth, Diamond and Oval, and 8 for Open. Any other style leaves
				// capWidth at zero.
				if (length == ArrowheadLength.Short)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						capWidth = 4f;
						break;
					case ArrowheadStyle.Open:
						capWidth = 8f;
						break;
					}
				}
				else if (length == ArrowheadLength.Medium)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						capWidth = 4f;
						break;
					case ArrowheadStyle.Open:
						capWidth = 8f;
						break;
					}
				}
				else
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						capWidth = 4f;
						break;
					case ArrowheadStyle.Open:
						capWidth = 8f;
						break;
					}
				}
				// In the thin-line table, a style outside the five listed returns here without
				// installing a cap. The heavy-line branch below always reaches the style switch.
				if (width == ArrowheadLengthKind.Narrow)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Stealth:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Diamond:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Oval:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Open:
						capHeight = 8f;
						break;
					default:
						return;
					}
				}
				else if (width == ArrowheadLengthKind.Medium)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Stealth:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Diamond:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Oval:
						capHeight = 4f;
						break;
					case ArrowheadStyle.Open:
						capHeight = 10f;
						break;
					default:
						return;
					}
				}
				else
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
						capHeight = 6f;
						break;
					case ArrowheadStyle.Stealth:
						capHeight = 6f;
						break;
					case ArrowheadStyle.Diamond:
						capHeight = 6f;
						break;
					case ArrowheadStyle.Oval:
						capHeight = 6f;
						break;
					case ArrowheadStyle.Open:
						capHeight = 10f;
						break;
					default:
						return;
					}
				}
			}
			else
			{
				// Heavy lines use 3 for Short and Medium and 5 for anything else, with the same
				// split for Narrow, Medium and Wide. For example, a 2.25-point line with Long
				// length and Narrow width gets capWidth 5 and capHeight 3.
				if (length == ArrowheadLength.Short)
				{
					capWidth = 3f;
				}
				else if (length == ArrowheadLength.Medium)
				{
					capWidth = 3f;
				}
				else
				{
					capWidth = 5f;
				}
				if (width == ArrowheadLengthKind.Narrow)
				{
					capHeight = 3f;
				}
				else if (width == ArrowheadLengthKind.Medium)
				{
					capHeight = 3f;
				}
				else
				{
					capHeight = 5f;
				}
			}
			// Triangle and Stealth use the built-in filled arrow cap. Diamond and Oval fill a
			// closed path centred on the line end. Open strokes two lines that meet at the end
			// point. Any other style installs no cap.
			switch (style)
			{
			case ArrowheadStyle.Triangle:
			{
				AdjustableArrowCap adjustableArrowCap = new AdjustableArrowCap(capWidth, capHeight);
				if (isStart)
				{
					pen.CustomStartCap = adjustableArrowCap;
					return;
				}
				pen.CustomEndCap = adjustableArrowCap;
				return;
			}
			case ArrowheadStyle.Stealth:
			{
				AdjustableArrowCap adjustableArrowCap = new AdjustableArrowCap(capWidth, capHeight);
				// MiddleInset moves the middle of the arrow's base 0.9 units toward the tip, which
				// gives the notched Stealth outline instead of a plain triangle.
				adjustableArrowCap.MiddleInset = 0.9f;
				if (isStart)
				{
					pen.CustomStartCap = adjustableArrowCap;
					return;
				}
				pen.CustomEndCap = adjustableArrowCap;
				return;
			}
			case ArrowheadStyle.Diamond:
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				// The four vertices sit on the axes at half capWidth across the line and half
				// capHeight along it. The diamond is therefore centred on the end point, with half
				// of it overhanging the end of the line.
				PointF[] points = new PointF[]
				{
					new PointF(-capWidth / 2f, 0f),
					new PointF(0f, -capHeight / 2f),
					new PointF(capWidth / 2f, 0f),
					new PointF(0f, capHeight / 2f)
				};
				graphicsPath.AddPolygon(points);
				CustomLineCap customLineCap = new CustomLineCap(graphicsPath, null);
				if (isStart)
				{
					pen.CustomStartCap = customLineCap;
					return;
				}
				pen.CustomEndCap = customLineCap;
				return;
			}
			case ArrowheadStyle.Oval:
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				// The ellipse is centred on the end point like the diamond. With capWidth 4 and
				// capHeight 6 it spans -2 to 2 across the line and -3 to 3 along it.
				RectangleF rect = new RectangleF(-capWidth / 2f, -capHeight / 2f, capWidth, capHeight);
				graphicsPath.AddEllipse(rect);
				CustomLineCap customLineCap = new CustomLineCap(graphicsPath, null);
				if (isStart)
				{
					pen.CustomStartCap = customLineCap;
					return;
				}
				pen.CustomEndCap = customLineCap;
				return;
			}
			case ArrowheadStyle.Open:
			{
				// Half a unit is added to both sizes before the open arrow is built, so a
				// thin-line Open cap of 8 by 10 becomes 8.5 by 10.5.
				capWidth += 0.5f;
				capHeight += 0.5f;
				GraphicsPath graphicsPath = new GraphicsPath();
				// Each stroke runs from a point capHeight back along the line and half capWidth to
				// one side, ending at the origin on the line end, so the two form a V. Passing the
				// path as the stroke path rather than the fill path leaves the head open.
				graphicsPath.AddLine(new PointF(capWidth / 2f, -capHeight), new PointF(0f, 0f));
				graphicsPath.AddLine(new PointF(-capWidth / 2f, -capHeight), new PointF(0f, 0f));
				CustomLineCap customLineCap = new CustomLineCap(null, graphicsPath);
				// The flat base cap, round join and round stroke caps keep the tip and the arm
				// ends of the V from showing square corners.
				customLineCap.BaseCap = LineCap.Flat;
				customLineCap.StrokeJoin = LineJoin.Round;
				customLineCap.SetStrokeCaps(LineCap.Round, LineCap.Round);
				if (isStart)
				{
					pen.CustomStartCap = customLineCap;
					return;
				}
				pen.CustomEndCap = customLineCap;
				return;
			}
			default:
				return;
			}
		}

		/// <summary>
		/// Entry point for shape text. The graphics state is saved first because the renderers
		/// below change smoothing and translate or rotate the transform; Restore then brings back
		/// the caller's state whichever branch ran. Horizontal orientation goes to the
		/// per-character column layout. Other orientations use the run-based layout when the shape
		/// has runs or asks for distributed or justified alignment, and otherwise draw the plain
		/// string rotated.
		/// </summary>
		internal static void DrawShapeText(IGraphicsContext graphics, ShapeElement shape, RectangleF rect, string text, TextOrientation orientation, Font font, Color color, TextAlignment alignment, TextAlignment lineAlignment, TextDirection direction)
		{
			GraphicsState gstate = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (orientation == TextOrientation.Horizontal)
			{
				ShapeRenderer3.DrawWrappedText(graphics, text, font, color, rect.X, rect.Y, rect.Width, rect.Height, alignment, lineAlignment, direction);
			}
			else
			{
				// ToStringAlignment would map Distributed and Justify to Near, so they go through
				// the run layout even when the shape has no runs. DrawTextRuns builds a single run
				// for them.
				if (shape.GetTextRuns().Count > 0 || alignment == TextAlignment.Distributed || alignment == TextAlignment.Justify)
				{
					ShapeRenderer3.DrawTextRuns(graphics, shape, rect);
				}
				else if (text != null && !(text == "") && !text.Equals("\n"))
				{
					int angle;
					switch (orientation)
					{
					case TextOrientation.Upward:
						angle = -90;
						break;
					case TextOrientation.Downward:
						angle = 90;
						break;
					case TextOrientation.NoRotation:
						angle = 0;
						break;
					default:
						angle = 0;
						break;
					}
					// The shape's text rotation is subtracted from the orientation angle. For
					// example, Upward (-90) with a text rotation of 30 gives -120. DrawRotatedText
					// handles that in its general branch and turns the text by 120 degrees.
					angle -= (int)shape.GetTextRotation();
					ShapeRenderer3.DrawRotatedText(graphics, shape, rect, text, angle, font, color, alignment, lineAlignment);
				}
			}
			graphics.Restore(gstate);
		}

		/// <summary>
		/// Lays out the shape's text runs in a rectangle rotated to match the text orientation and
		/// draws them through TextLayout. The angle comes from the shape's own orientation, not
		/// from the orientation argument that DrawShapeText received.
		/// </summary>
		private static void DrawTextRuns(IGraphicsContext graphics, ShapeElement shape, RectangleF rect)
		{
			TextBodyProperties properties = new TextBodyProperties();
			properties.TextDirection = shape.TextDirection;
			properties.TextHorizontalAlignment = ShapeRenderer3.ToStringAlignment(shape.TextHorizontalAlignment);
			properties.SetTextOrientation(shape.GetTextOrientation());
			properties.TextVerticalAlignment = ShapeRenderer3.ToStringAlignment(shape.TextVerticalAlignment);
			// For distributed or justified text, the existing runs are discarded. They are
			// replaced by one run holding the whole text in the shape's font and colour, which the
			// layout spreads across the width. Any runs the shape had are overwritten.
			if (shape.TextHorizontalAlignment == TextAlignment.Distributed || shape.TextHorizontalAlignment == TextAlignment.Justify)
			{
				properties.SetDistributed(shape.TextHorizontalAlignment == TextAlignment.Distributed);
				properties.SetJustified(shape.TextHorizontalAlignment == TextAlignment.Justify);
				TextRun item = new TextRun(shape.Text, shape.Font, shape.FontColor, TextRunKind.Text);
				shape.GetTextRuns().Clear();
				shape.GetTextRuns().Add(item);
			}
			int angle;
			switch (shape.GetTextOrientation())
			{
			case TextOrientation.Upward:
				angle = -90;
				break;
			case TextOrientation.Downward:
				angle = 90;
				break;
			default:
				angle = 0;
				break;
			}
			// The layout rectangle is rotated by the negative of the orientation angle. For Upward
			// or Downward, the layout therefore works in a box with width and height swapped, and
			// the drawing call turns the text back.
			RectangleF layoutRect = GeometryHelper.RotateRectangle(rect, -angle);
			TextLayout layout = new TextLayout(layoutRect, properties, shape.GetTextRuns(), shape.Font);
			layout.TextVerticalOverflow = shape.SourceShape.TextVerticalOverflow;
			// Text rotation is added only after the layout box is built. It turns the drawn text
			// without changing the box the lines wrap in. With Downward (90) and rotation 0, the
			// layout is drawn at -90.
			angle -= (int)shape.GetTextRotation();
			layout.Draw(graphics, -angle);
			// Clearing the runs leaves the shape with none after a distributed or justified draw.
			// The next call then rebuilds the single run from the current text.
			if (shape.TextHorizontalAlignment == TextAlignment.Distributed || shape.TextHorizontalAlignment == TextAlignment.Justify)
			{
				shape.GetTextRuns().Clear();
			}
		}

		/// <summary>
		/// Draws text as vertical columns. Each character takes one cell the size of a rounded-up
		/// "H", cells stack downward, and a new column starts when the next cell would pass the
		/// bottom. Columns advance to the right for LeftToRight and to the left for RightToLeft.
		/// The block is first measured by MeasureVerticalText and positioned inside x, y, width and
		/// height. After that, width and height are replaced by the measured size, so all wrapping
		/// below is tested against the measured block, not the original box.
		/// </summary>
		public static void DrawWrappedText(IGraphicsContext graphics, string text, Font font, Color color, float x, float y, float width, float height, TextAlignment alignment, TextAlignment lineAlignment, TextDirection direction)
		{
			if (text == null)
			{
				return;
			}
			Size size = ShapeRenderer3.MeasureVerticalText(graphics, text, font, new SizeF(width, height));
			// Here lineAlignment sets the horizontal placement of the block of columns and
			// alignment sets the vertical placement. With Center, a 100-wide box holding a 40-wide
			// block starts 30 in from the left.
			if (lineAlignment == TextAlignment.Center)
			{
				x += (width - (float)size.Width) / 2f;
			}
			// For LeftToRight, Bottom pushes the block to the right edge. For RightToLeft it is
			// Top that does this, so the first column sits on the right.
			if ((lineAlignment == TextAlignment.Bottom && direction == TextDirection.LeftToRight) || (lineAlignment == TextAlignment.Top && direction == TextDirection.RightToLeft))
			{
				x = x + width - (float)size.Width;
			}
			// alignment Center or Right moves the block down, and Right puts its bottom on the
			// box's bottom. For example, a box 100 high holding a block 60 high starts at y + 40.
			if (alignment == TextAlignment.Center)
			{
				y += (height - (float)size.Height) / 2f;
			}
			else if (alignment == TextAlignment.Right)
			{
				y = y + height - (float)size.Height;
			}
			width = (float)size.Width;
			height = (float)size.Height;
			// Every character gets the same cell, measured from "H" and rounded up with CeilToInt,
			// so a 7.3 by 14.2 measurement gives 8 by 15 cells. MeasureVerticalText uses the same
			// rounding, so its size matches what is drawn here.
			SizeF cellSize = graphics.MeasureString("H", font);
			cellSize.Width = (float)ShapeRenderer3.CeilToInt((double)cellSize.Width);
			cellSize.Height = (float)ShapeRenderer3.CeilToInt((double)cellSize.Height);
			using (Brush brush = new SolidBrush(color))
			{
				float column = x;
				// Right-to-left text starts in the rightmost column of the block.
				if (direction == TextDirection.RightToLeft)
				{
					column = x + width - cellSize.Width;
				}
				float row = y;
				// Splits the text at runs of whitespace. Each match is a separator, the text
				// between two matches is a word, and the text after the last match is handled when
				// i reaches the last match. A string with no whitespace skips all of this and is
				// drawn character by character in the else branch.
				Regex regex = new Regex("(\\s){1,}");
				MatchCollection matches = regex.Matches(text);
				if (matches.Count > 0)
				{
					for (int i = 0; i < matches.Count; i++)
					{
						string word = "";
						// A whitespace run at index 0 leaves the first word empty, so only its
						// separator is processed.
						if (i == 0)
						{
							if (matches[i].Index != 0)
							{
								word = text.Substring(0, matches[i].Index);
							}
						}
						else
						{
							word = text.Substring(matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
						}
						// Word-level wrap: if the column already holds something and the whole
						// word will not fit below it, the word starts a new column instead of
						// being split. A word longer than a full column still splits, through the
						// per-character check below. With cells 12 high, a box 40 high and row at
						// y + 24, a two-letter word needs 24 more and moves to the next column.
						if (row != y && row + cellSize.Height * (float)word.Length > y + height)
						{
							if (direction == TextDirection.RightToLeft)
							{
								column -= cellSize.Width;
							}
							else
							{
								column += cellSize.Width;
							}
							row = y;
						}
						for (int j = 0; j < word.Length; j++)
						{
							string character = word.Substring(j, 1);
							SizeF characterSize = graphics.MeasureString(character, font);
							// Character-level wrap. The row != y guard means a character is always
							// drawn at the top of a fresh column, even when a cell is taller than
							// the box; without it the j-- retry would repeat forever. With 12-high
							// cells and a 40-high box, each column holds three characters at rows
							// 0, 12 and 24, because 36 + 12 passes 40.
							if (row + cellSize.Height > y + height && row != y)
							{
								if (direction == TextDirection.RightToLeft)
								{
									column -= cellSize.Width;
								}
								else
								{
									column += cellSize.Width;
								}
								row = y;
								// With centred line alignment, the new column is pushed down by
								// half the unused height, counting only the characters left in
								// this word. For example, 2 characters left with 12-high cells in
								// a 40-high block start at row y + 8.
								if (lineAlignment == TextAlignment.Center)
								{
									float remaining = 0f;
									for (int k = j; k < word.Length; k++)
									{
										remaining += cellSize.Height;
									}
									if (remaining < height)
									{
										row += (height - remaining) / 2f;
									}
								}
								// Decrementing j retries the same character in the new column.
								j--;
							}
							else
							{
								// Brackets are drawn rotated 90 degrees about the centre of their
								// cell, so they face along the column. ResetTransform then returns
								// to the identity matrix for the next character.
								if (ShapeRenderer3.IsBracket(character))
								{
									graphics.TranslateTransform(column + cellSize.Width / 2f, row + cellSize.Height / 2f);
									graphics.RotateTransform(90f);
									graphics.DrawString(character, font, brush, -cellSize.Width / 2f, -cellSize.Height / 2f);
									graphics.ResetTransform();
								}
								else
								{
									// Other characters are centred across the cell by half the
									// difference between their own width and the cell width. A
									// 5-wide character in an 8-wide cell is drawn 1.5 to the right
									// of the column.
									graphics.DrawString(character, font, brush, column - (characterSize.Width - cellSize.Width) / 2f, row);
								}
								row += cellSize.Height;
							}
						}
						// Whitespace also takes vertical space. Each whitespace character before a
						// newline advances one cell, the newline always starts a new column, and
						// each whitespace character after it advances one cell in that column. If
						// the column fills before the newline, the first loop breaks to a new
						// column and the newline then starts another. A separator of two spaces, a
						// newline and a space uses two cells, breaks, and leaves the next word one
						// cell down.
						int newLineIndex = matches[i].Value.IndexOf("\n");
						if (newLineIndex >= 0)
						{
							for (int l = 0; l < newLineIndex; l++)
							{
								if (row + cellSize.Height > y + height && row != y)
								{
									if (direction == TextDirection.RightToLeft)
									{
										column -= cellSize.Width;
									}
									else
									{
										column += cellSize.Width;
									}
									row = y;
									break;
								}
								row += cellSize.Height;
							}
							if (direction == TextDirection.RightToLeft)
							{
								column -= cellSize.Width;
							}
							else
							{
								column += cellSize.Width;
							}
							row = y;
							for (int m = newLineIndex + 1; m < matches[i].Length; m++)
							{
								if (row + cellSize.Height > y + height && row != y)
								{
									if (direction == TextDirection.RightToLeft)
									{
										column -= cellSize.Width;
									}
									else
									{
										column += cellSize.Width;
									}
									row = y;
									break;
								}
								row += cellSize.Height;
							}
						}
						else
						{
							// Without a newline, each whitespace character is one empty cell.
							// Reaching the bottom starts a new column and drops the rest of the
							// run.
							for (int n = 0; n < matches[i].Length; n++)
							{
								if (row + cellSize.Height > y + height && row != y)
								{
									if (direction == TextDirection.RightToLeft)
									{
										column -= cellSize.Width;
									}
									else
									{
										column += cellSize.Width;
									}
									row = y;
									break;
								}
								row += cellSize.Height;
							}
						}
						// The word after the last separator gets the same word-level and
						// character-level wrapping as the words between separators.
						if (i == matches.Count - 1)
						{
							word = text.Substring(matches[i].Index + matches[i].Length, text.Length - (matches[i].Index + matches[i].Length));
							if (row != y && row + cellSize.Height * (float)word.Length > y + height)
							{
								if (direction == TextDirection.RightToLeft)
								{
									column -= cellSize.Width;
								}
								else
								{
									column += cellSize.Width;
								}
								row = y;
							}
							for (int index = 0; index < word.Length; index++)
							{
								string character = word.Substring(index, 1);
								SizeF characterSize = graphics.MeasureString(character, font);
								if (row + cellSize.Height > y + height && row != y)
								{
									if (direction == TextDirection.RightToLeft)
									{
										column -= cellSize.Width;
									}
									else
									{
										column += cellSize.Width;
									}
									row = y;
									index--;
								}
								else
								{
									if (ShapeRenderer3.IsBracket(character))
									{
										graphics.TranslateTransform(column + cellSize.Width / 2f, row + cellSize.Height / 2f);
										graphics.RotateTransform(90f);
										graphics.DrawString(character, font, brush, -cellSize.Width / 2f, -cellSize.Height / 2f);
										graphics.ResetTransform();
									}
									else
									{
										graphics.DrawString(character, font, brush, column - (characterSize.Width - cellSize.Width) / 2f, row);
									}
									row += cellSize.Height;
								}
							}
						}
					}
				}
				else
				{
					// With no whitespace at all, characters flow cell by cell with only
					// character-level wrapping.
					for (int index = 0; index < text.Length; index++)
					{
						string character = text.Substring(index, 1);
						SizeF characterSize = graphics.MeasureString(character, font);
						if (row + cellSize.Height > y + height && row != y)
						{
							if (direction == TextDirection.RightToLeft)
							{
								column -= cellSize.Width;
							}
							else
							{
								column += cellSize.Width;
							}
							row = y;
							index--;
						}
						else
						{
							if (ShapeRenderer3.IsBracket(character))
							{
								graphics.TranslateTransform(column + cellSize.Width / 2f, row + cellSize.Height / 2f);
								graphics.RotateTransform(90f);
								graphics.DrawString(character, font, brush, -cellSize.Width / 2f, -cellSize.Height / 2f);
								graphics.ResetTransform();
							}
							else
							{
								graphics.DrawString(character, font, brush, column - (characterSize.Width - cellSize.Width) / 2f, row);
							}
							row += cellSize.Height;
						}
					}
				}
			}
		}

		/// <summary>
		/// Computes the pixel size that DrawWrappedText's columns will occupy, walking the text
		/// with the same cell size and wrap rules but without drawing. Width starts at one cell and
		/// grows by a cell at every column break. Height is the tallest column, unless a
		/// character-level wrap happened; then it is the height the column had at the last such
		/// wrap. For "ABCDE" with 10 by 12 cells and a maximum height of 40, the columns hold 3 and
		/// 2 characters, giving Size(20, 36).
		/// </summary>
		private static Size MeasureVerticalText(IGraphicsContext graphics, string text, Font font, SizeF maxSize)
		{
			SizeF cellSize = graphics.MeasureString("H", font);
			cellSize.Width = (float)ShapeRenderer3.CeilToInt((double)cellSize.Width);
			cellSize.Height = (float)ShapeRenderer3.CeilToInt((double)cellSize.Height);
			// Empty text measures as 0 by 0.
			if (text == null || text.Length == 0)
			{
				return new Size(0, 0);
			}
			float totalWidth = cellSize.Width;
			float totalHeight = cellSize.Height;
			bool wrapped = false;
			float wrappedHeight = 0f;
			float columnHeight = 0f;
			Regex regex = new Regex("(\\s){1,}");
			MatchCollection matches = regex.Matches(text);
			if (matches.Count > 0)
			{
				for (int i = 0; i < matches.Count; i++)
				{
					string word = "";
					if (i == 0)
					{
						if (matches[i].Index != 0)
						{
							word = text.Substring(0, matches[i].Index);
						}
					}
					else
					{
						word = text.Substring(matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
					}
					// Word-level wraps add a column but leave wrapped false, so they do not switch
					// the reported height to wrappedHeight.
					if (columnHeight != 0f && columnHeight + cellSize.Height * (float)word.Length > maxSize.Height)
					{
						totalWidth += cellSize.Width;
						columnHeight = 0f;
					}
					for (int j = 0; j < word.Length; j++)
					{
						if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
						{
							totalWidth += cellSize.Width;
							wrappedHeight = columnHeight;
							columnHeight = 0f;
							wrapped = true;
							j--;
						}
						else
						{
							columnHeight += cellSize.Height;
						}
					}
					if (columnHeight > totalHeight)
					{
						totalHeight = columnHeight;
					}
					// Separators are handled as in DrawWrappedText: cells before a newline, a new
					// column for the newline itself, then cells after it. These column breaks also
					// leave wrapped unset.
					int newLineIndex = matches[i].Value.IndexOf("\n");
					if (newLineIndex >= 0)
					{
						for (int k = 0; k < newLineIndex; k++)
						{
							if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
							{
								totalWidth += cellSize.Width;
								columnHeight = 0f;
								break;
							}
							columnHeight += cellSize.Height;
						}
						totalWidth += cellSize.Width;
						columnHeight = 0f;
						for (int l = newLineIndex + 1; l < matches[i].Length; l++)
						{
							if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
							{
								totalWidth += cellSize.Width;
								columnHeight = 0f;
								break;
							}
							columnHeight += cellSize.Height;
						}
					}
					else
					{
						for (int m = 0; m < matches[i].Length; m++)
						{
							if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
							{
								totalWidth += cellSize.Width;
								columnHeight = 0f;
								break;
							}
							columnHeight += cellSize.Height;
						}
					}
					if (i == matches.Count - 1)
					{
						word = text.Substring(matches[i].Index + matches[i].Length, text.Length - (matches[i].Index + matches[i].Length));
						if (columnHeight != 0f && columnHeight + cellSize.Height * (float)word.Length > maxSize.Height)
						{
							totalWidth += cellSize.Width;
							columnHeight = 0f;
						}
						for (int n = 0; n < word.Length; n++)
						{
							if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
							{
								totalWidth += cellSize.Width;
								wrappedHeight = columnHeight;
								columnHeight = 0f;
								wrapped = true;
								n--;
							}
							else
							{
								columnHeight += cellSize.Height;
							}
						}
						if (columnHeight > totalHeight)
						{
							totalHeight = columnHeight;
						}
					}
				}
			}
			else
			{
				for (int index = 0; index < text.Length; index++)
				{
					if (columnHeight + cellSize.Height > maxSize.Height && columnHeight != 0f)
					{
						totalWidth += cellSize.Width;
						wrappedHeight = columnHeight;
						wrapped = true;
						columnHeight = 0f;
						index--;
					}
					else
					{
						columnHeight += cellSize.Height;
					}
				}
				if (columnHeight > totalHeight)
				{
					totalHeight = columnHeight;
				}
			}
			// When text wrapped, the reported height is that of a full column rather than the last
			// column, which may be shorter. If no character-level wrap happened, the tallest
			// column found above is kept.
			if (wrapped)
			{
				totalHeight = wrappedHeight;
			}
			// Adding 0.5 before the int cast rounds the non-negative sizes here to the nearest
			// integer, so 36.4 becomes 36 and 36.5 becomes 37.
			return new Size((int)(totalWidth + 0.5f), (int)(totalHeight + 0.5f));
		}

		/// <summary>
		/// Matches single-character strings only: the ASCII round, square, curly and angle
		/// brackets, plus the full-width round brackets and double angle brackets. DrawWrappedText
		/// turns these 90 degrees so they face along a vertical column.
		/// </summary>
		private static bool IsBracket(string character)
		{
			switch (character)
			{
			case "(":
			case ")":
			case "[":
			case "]":
			case "{":
			case "}":
			case "<":
			case ">":
			case "（":
			case "）":
			case "《":
			case "》":
				return true;
			default:
				return false;
			}
		}

		/// <summary>
		/// Draws the whole string with a StringFormat, rotated about the centre of rect. The switch
		/// tests the absolute angle while the rotation uses the signed one, so -90 and 90 share a
		/// branch but turn opposite ways. 270 and any other value take the general branch.
		/// </summary>
		private static void DrawRotatedText(IGraphicsContext graphics, ShapeElement shape, RectangleF rect, string text, int angle, Font font, Color color, TextAlignment alignment, TextAlignment lineAlignment)
		{
			StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
			// With both overflow modes set to Overflow, LineLimit is cleared so a last line that
			// only partly fits is still laid out. FitBlackBox is cleared as well.
			if (shape.SourceShape.TextHorizontalOverflow == TextOverflowType.Overflow && shape.SourceShape.TextVerticalOverflow == TextOverflowType.Overflow)
			{
				stringFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
				stringFormat.FormatFlags &= ~StringFormatFlags.FitBlackBox;
			}
			stringFormat.Alignment = ShapeRenderer3.ToStringAlignment(alignment);
			stringFormat.LineAlignment = ShapeRenderer3.ToStringAlignment(lineAlignment);
			switch (Math.Abs(angle))
			{
			case 0:
				graphics.DrawFormattedString(text, font, new SolidBrush(color), rect, stringFormat);
				return;
			case 90:
				// Translating to the centre of rect first makes the rotation pivot there. The
				// rectangle is then rebuilt around the origin with width and height swapped, so
				// after a quarter turn it covers the same area as rect. For a 100 by 40 rect, the
				// text box becomes 40 wide and 100 tall.
				graphics.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
				graphics.RotateTransform((float)(-(float)angle));
				rect = new RectangleF(-rect.Height / 2f, -rect.Width / 2f, rect.Height, rect.Width);
				graphics.DrawFormattedString(text, font, new SolidBrush(color), rect, stringFormat);
				// ResetTransform returns to the identity matrix, not to the transform in effect
				// before the translate. DrawShapeText's Restore brings back the caller's transform
				// afterwards.
				graphics.ResetTransform();
				return;
			case 180:
				graphics.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
				graphics.RotateTransform((float)(-(float)angle));
				// A half turn keeps the rect's own width and height, only recentred on the origin.
				rect = new RectangleF(-rect.Width / 2f, -rect.Height / 2f, rect.Width, rect.Height);
				graphics.DrawFormattedString(text, font, new SolidBrush(color), rect, stringFormat);
				graphics.ResetTransform();
				return;
			default:
			{
				// For other angles the text is laid out without wrapping and measured with the
				// rect's diagonal as the width limit; a 30 by 40 rect allows 50. It is then drawn
				// in a box of exactly its measured size centred on the pivot. Assigning NoWrap
				// replaces all flags, including the typographic ones set earlier.
				double diagonal = Math.Sqrt(Math.Pow((double)rect.Width, 2.0) + Math.Pow((double)rect.Height, 2.0));
				stringFormat.FormatFlags = StringFormatFlags.NoWrap;
				SizeF textSize = graphics.MeasureString(text, font, (int)diagonal, stringFormat);
				graphics.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
				graphics.RotateTransform((float)(-(float)angle));
				RectangleF textRect = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
				graphics.DrawFormattedString(text, font, new SolidBrush(color), textRect, stringFormat);
				graphics.ResetTransform();
				return;
			}
			}
		}

		/// <summary>
		/// Maps the shape's alignment onto StringAlignment: Center to Center, Bottom or Right to
		/// Far, and every other value, such as Top, Justify or Distributed, to Near. It is used for
		/// both horizontal and vertical alignment.
		/// </summary>
		public static StringAlignment ToStringAlignment(TextAlignment alignment)
		{
			if (alignment == TextAlignment.Center)
			{
				return StringAlignment.Center;
			}
			if (alignment != TextAlignment.Bottom && alignment != TextAlignment.Right)
			{
				return StringAlignment.Near;
			}
			return StringAlignment.Far;
		}

		/// <summary>
		/// Rounds up before truncating, so 12.1 gives 13 and -2.5 gives -2, while whole numbers are
		/// unchanged.
		/// </summary>
		internal static int CeilToInt(double value)
		{
			return (int)Math.Ceiling(value);
		}

		/// <summary>
		/// Returns a quarter of the font's size in its own unit, for example 2.5 for a 10-point
		/// font.
		/// </summary>
		internal static float GetFontScaleFactor(Font font)
		{
			return font.Size / 4f;
		}

		/// <summary>
		/// Bounding box of a straight line including its arrowheads, after rotation. It collects
		/// the two end points chosen by FlipMode, then adds points for the spread of each
		/// arrowhead, and finally takes the box around all points. A hidden line contributes only
		/// its end points.
		/// </summary>
		internal static RectangleF GetLineArrowBounds(ShapeElement shape)
		{
			LineFormat lineFormat = shape.Line;
			ArrayList points = new ArrayList();
			// Directions 1 and 3 run along the top-left to bottom-right diagonal. Directions 2 and
			// 4 run along the bottom-left to top-right diagonal.
			if (shape.FlipMode == 1 || shape.FlipMode == 3)
			{
				points.Add(new PointF(shape.X, shape.Y));
				points.Add(new PointF(shape.GetBounds().Right, shape.GetBounds().Bottom));
			}
			else
			{
				points.Add(new PointF(shape.X, shape.GetBounds().Bottom));
				points.Add(new PointF(shape.GetBounds().Right, shape.Y));
			}
			if (!lineFormat.IsHidden())
			{
				// Arrowhead sizes here scale with the weight. A 2-point line with Medium width and
				// Medium length gets beginWidth 8 and beginLength 8, and Open adds two weights to
				// each. A setting outside the listed values leaves its size at zero.
				float weight = (float)lineFormat.Weight;
				float beginLength = 0f;
				float beginWidth = 0f;
				switch (lineFormat.GetBeginArrowheadWidth())
				{
				case ArrowheadLengthKind.Narrow:
					beginWidth = 3f * weight;
					break;
				case ArrowheadLengthKind.Medium:
					beginWidth = 4f * weight;
					break;
				case ArrowheadLengthKind.Wide:
					beginWidth = 6f * weight;
					break;
				}
				switch (lineFormat.GetBeginArrowheadLength())
				{
				case ArrowheadLength.Short:
					beginLength = 5f * weight;
					break;
				case ArrowheadLength.Medium:
					beginLength = 4f * weight;
					break;
				case ArrowheadLength.Long:
					beginLength = 6f * weight;
					break;
				}
				if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.Open)
				{
					beginLength += 2f * weight;
					beginWidth += 2f * weight;
				}
				// The offsets below project beginWidth onto the x and y axes along the line. For a
				// 30 by 40 shape the line is 50 long, so a beginWidth of 8 gives offsets 4.8 and
				// 6.4. Only Triangle, Stealth and Open move the tip inward; other styles keep it
				// at the end point.
				double lineLength = Math.Sqrt(Math.Pow((double)shape.Width, 2.0) + Math.Pow((double)shape.Height, 2.0));
				double offsetX = 0.0;
				double offsetY = 0.0;
				switch (lineFormat.GetBeginArrowheadStyle())
				{
				case ArrowheadStyle.Triangle:
				case ArrowheadStyle.Stealth:
				case ArrowheadStyle.Open:
					offsetX = (double)shape.Width * (double)beginWidth / lineLength;
					offsetY = (double)shape.Height * (double)beginWidth / lineLength;
					break;
				}
				double tipX;
				// FlipMode 1 and 2 start at the left edge, so the tip moves right; modes 1 and 4
				// start at the top, so it moves down. The other modes start at the opposite edges,
				// and the tip moves the other way.
				if (shape.FlipMode == 1 || shape.FlipMode == 2)
				{
					tipX = (double)shape.X + offsetX;
				}
				else
				{
					tipX = (double)shape.GetBounds().Right - offsetX;
				}
				double tipY;
				if (shape.FlipMode == 1 || shape.FlipMode == 4)
				{
					tipY = (double)shape.Y + offsetY;
				}
				else
				{
					tipY = (double)shape.GetBounds().Bottom - offsetY;
				}
				PointF[] beginPoints;
				// For each FlipMode, the begin point is the matching corner and the direction runs
				// from it to the opposite corner. Without an arrowhead, the two points are spread
				// by one weight around the begin point itself. With an arrowhead, they are spread
				// by beginLength around the inset tip. Any value other than 2, 3 or 4 is treated
				// like 1.
				switch (shape.FlipMode)
				{
				case 1:
				default:
				{
					double startX = (double)shape.GetBounds().X;
					double startY = (double)shape.GetBounds().Y;
					double endX = (double)shape.GetBounds().Right;
					double endY = (double)shape.GetBounds().Bottom;
					double arrowLength = (double)beginLength;
					if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.None)
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, startX, startY, (double)weight, endX, endY);
					}
					else
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, tipX, tipY, arrowLength, endX, endY);
					}
					break;
				}
				case 2:
				{
					double startX = (double)shape.GetBounds().X;
					double endY = (double)shape.GetBounds().Y;
					double endX = (double)shape.GetBounds().Right;
					double startY = (double)shape.GetBounds().Bottom;
					double arrowLength = (double)beginLength;
					if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.None)
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, startX, startY, (double)weight, endX, endY);
					}
					else
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, tipX, tipY, arrowLength, endX, endY);
					}
					break;
				}
				case 3:
				{
					double startX = (double)shape.GetBounds().Right;
					double startY = (double)shape.GetBounds().Bottom;
					double endX = (double)shape.GetBounds().X;
					double endY = (double)shape.GetBounds().Y;
					double arrowLength = (double)beginLength;
					if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.None)
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, startX, startY, (double)weight, endX, endY);
					}
					else
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, tipX, tipY, arrowLength, endX, endY);
					}
					break;
				}
				case 4:
				{
					double startX = (double)shape.GetBounds().Right;
					double startY = (double)shape.GetBounds().Y;
					double endX = (double)shape.GetBounds().X;
					double endY = (double)shape.GetBounds().Bottom;
					double arrowLength = (double)beginLength;
					if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.None)
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, startX, startY, (double)weight, endX, endY);
					}
					else
					{
						beginPoints = ShapeRenderer3.GetPerpendicularPoints(startX, startY, tipX, tipY, arrowLength, endX, endY);
					}
					break;
				}
				}
				points.AddRange(beginPoints);
				// Diamond and Oval heads are centred on the end point, so a point half their width
				// beyond the end, along the line, is added to cover the overhang.
				if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.Diamond)
				{
					double halfWidth = (double)beginWidth / 2.0;
					offsetX = (double)shape.Width * halfWidth / lineLength;
					offsetY = (double)shape.Height * halfWidth / lineLength;
					if (shape.FlipMode == 1 || shape.FlipMode == 2)
					{
						tipX = (double)shape.X - offsetX;
					}
					else
					{
						tipX = (double)shape.GetBounds().Right + offsetX;
					}
					if (shape.FlipMode == 1 || shape.FlipMode == 4)
					{
						tipY = (double)shape.Y - offsetY;
					}
					else
					{
						tipY = (double)shape.GetBounds().Bottom + offsetY;
					}
					points.Add(new PointF((float)tipX, (float)tipY));
				}
				else if (lineFormat.GetBeginArrowheadStyle() == ArrowheadStyle.Oval)
				{
					double halfWidth = (double)beginWidth / 2.0;
					offsetX = (double)shape.Width * halfWidth / lineLength;
					offsetY = (double)shape.Height * halfWidth / lineLength;
					if (shape.FlipMode == 1 || shape.FlipMode == 2)
					{
						tipX = (double)shape.X - offsetX;
					}
					else
					{
						tipX = (double)shape.GetBounds().Right + offsetX;
					}
					if (shape.FlipMode == 1 || shape.FlipMode == 4)
					{
						tipY = (double)shape.Y - offsetY;
					}
					else
					{
						tipY = (double)shape.GetBounds().Bottom + offsetY;
					}
					points.Add(new PointF((float)tipX, (float)tipY));
				}
				// The end arrowhead uses the same sizing, except that Short length gives 3 weights
				// here instead of the 5 used on the begin side.
				float endLength = 0f;
				float endWidth = 0f;
				switch (lineFormat.GetEndArrowheadWidth())
				{
				case ArrowheadLengthKind.Narrow:
					endWidth = 3f * weight;
					break;
				case ArrowheadLengthKind.Medium:
					endWidth = 4f * weight;
					break;
				case ArrowheadLengthKind.Wide:
					endWidth = 6f * weight;
					break;
				}
				switch (lineFormat.GetEndArrowheadLength())
				{
				case ArrowheadLength.Short:
					endLength = 3f * weight;
					break;
				case ArrowheadLength.Medium:
					endLength = 4f * weight;
					break;
				case ArrowheadLength.Long:
					endLength = 6f * weight;
					break;
				}
				if (lineFormat.GetEndArrowheadStyle() == ArrowheadStyle.Open)
				{
					endLength += 2f * weight;
					endWidth += 2f * weight;
				}
				double endLineLength = Math.Sqrt(Math.Pow((double)shape.Width, 2.0) + Math.Pow((double)shape.Height, 2.0));
				double endOffsetX = 0.0;
				double endOffsetY = 0.0;
				switch (lineFormat.GetEndArrowheadStyle())
				{
				case ArrowheadStyle.Triangle:
				case ArrowheadStyle.Stealth:
				case ArrowheadStyle.Open:
					endOffsetX = (double)shape.Width * (double)endWidth / endLineLength;
					endOffsetY = (double)shape.Height * (double)endWidth / endLineLength;
					break;
				}
				double endTipX;
				// FlipMode 3 and 4 put the end at the left edge, and 3 and 2 put it at the top;
				// the tip moves inward from there. This mirrors the selection on the begin side.
				if (shape.FlipMode == 3 || shape.FlipMode == 4)
				{
					endTipX = (double)shape.X + endOffsetX;
				}
				else
				{
					endTipX = (double)shape.GetBounds().Right - endOffsetX;
				}
				double endTipY;
				if (shape.FlipMode == 3 || shape.FlipMode == 2)
				{
					endTipY = (double)shape.Y + endOffsetY;
				}
				else
				{
					endTipY = (double)shape.GetBounds().Bottom - endOffsetY;
				}
				double originX;
				double originY;
				double targetX;
				double targetY;
				// origin is the end point of the line and target is the begin corner, which gives
				// GetPerpendicularPoints its direction. A FlipMode outside 1 to 4 takes the same
				// corners as mode 3.
				switch (shape.FlipMode)
				{
				case 1:
					originX = (double)shape.GetBounds().Right;
					originY = (double)shape.GetBounds().Bottom;
					targetX = (double)shape.X;
					targetY = (double)shape.Y;
					break;
				case 2:
					originX = (double)shape.GetBounds().Right;
					originY = (double)shape.Y;
					targetX = (double)shape.X;
					targetY = (double)shape.GetBounds().Bottom;
					break;
				case 3:
					originX = (double)shape.X;
					originY = (double)shape.Y;
					targetX = (double)shape.GetBounds().Right;
					targetY = (double)shape.GetBounds().Bottom;
					break;
				case 4:
					originX = (double)shape.X;
					originY = (double)shape.GetBounds().Bottom;
					targetX = (double)shape.GetBounds().Right;
					targetY = (double)shape.Y;
					break;
				default:
					originX = (double)shape.X;
					originY = (double)shape.Y;
					targetX = (double)shape.GetBounds().Right;
					targetY = (double)shape.GetBounds().Bottom;
					break;
				}
				double endArrowLength = (double)endLength;
				PointF[] endPoints;
				if (lineFormat.GetEndArrowheadStyle() == ArrowheadStyle.None)
				{
					endPoints = ShapeRenderer3.GetPerpendicularPoints(originX, originY, originX, originY, (double)weight, targetX, targetY);
				}
				else
				{
					endPoints = ShapeRenderer3.GetPerpendicularPoints(originX, originY, endTipX, endTipY, endArrowLength, targetX, targetY);
				}
				points.AddRange(endPoints);
				// Adds the overhang point for an end Diamond or Oval, half the end width beyond
				// the end point.
				if (lineFormat.GetEndArrowheadStyle() == ArrowheadStyle.Diamond)
				{
					double halfWidth = (double)endWidth / 2.0;
					endOffsetX = (double)shape.Width * halfWidth / endLineLength;
					endOffsetY = (double)shape.Height * halfWidth / endLineLength;
					if (shape.FlipMode == 3 || shape.FlipMode == 4)
					{
						endTipX = (double)shape.X - endOffsetX;
					}
					else
					{
						endTipX = (double)shape.GetBounds().Right + endOffsetX;
					}
					if (shape.FlipMode == 3 || shape.FlipMode == 2)
					{
						endTipY = (double)shape.Y - endOffsetY;
					}
					else
					{
						endTipY = (double)shape.GetBounds().Bottom + endOffsetY;
					}
					points.Add(new PointF((float)endTipX, (float)endTipY));
				}
				else if (lineFormat.GetEndArrowheadStyle() == ArrowheadStyle.Oval)
				{
					double halfWidth = (double)endWidth / 2.0;
					endOffsetX = (double)shape.Width * halfWidth / endLineLength;
					endOffsetY = (double)shape.Height * halfWidth / endLineLength;
					if (shape.FlipMode == 3 || shape.FlipMode == 4)
					{
						endTipX = (double)shape.X - endOffsetX;
					}
					else
					{
						endTipX = (double)shape.GetBounds().Right + endOffsetX;
					}
					if (shape.FlipMode == 3 || shape.FlipMode == 2)
					{
						endTipY = (double)shape.Y - endOffsetY;
					}
					else
					{
						endTipY = (double)shape.GetBounds().Bottom + endOffsetY;
					}
					points.Add(new PointF((float)endTipX, (float)endTipY));
					// For an Oval end, four more points are added at half endWidth to the left and
					// right and half endLength above and below the end point. These are aligned
					// with the axes rather than with the line.
					points.Add(new PointF((float)(originX - (double)endWidth / 2.0), (float)originY));
					points.Add(new PointF((float)(originX + (double)endWidth / 2.0), (float)originY));
					points.Add(new PointF((float)originX, (float)(originY - (double)endLength / 2.0)));
					points.Add(new PointF((float)originX, (float)(originY + (double)endLength / 2.0)));
				}
			}
			PointF[] pointArray = ShapeRenderer3.ToPointArray(points);
			// Points are rotated about the centre of the shape's unrotated bounds unless the shape
			// ignores rotation. GetPointsBounds then skips any point equal to PointF.Empty except
			// the first.
			if (!shape.IgnoreRotation && shape.Rotation != 0)
			{
				Matrix matrix = new Matrix();
				PointF center = new PointF(shape.GetBounds().X + shape.GetBounds().Width / 2f, shape.GetBounds().Y + shape.GetBounds().Height / 2f);
				matrix.RotateAt((float)shape.Rotation, center);
				matrix.TransformPoints(pointArray);
			}
			return ShapeRenderer3.GetPointsBounds(pointArray);
		}

		/// <summary>
		/// Extends the shape's box using its first adjust value as an offset along the longer side.
		/// adjustOffset is the larger side times (adjust - 50000) / 100000, or half the larger side
		/// when there are no adjust values. A wide shape grows in height by the line weight plus
		/// both arrowhead widths, and in width only when the offset reaches half the width or more.
		/// A tall shape follows the same rule with the axes swapped.
		/// </summary>
		internal static RectangleF GetLineExtendedBounds(ShapeElement shape)
		{
			float beginSize = 0f;
			float arrowLength = 0f;
			float endSize = 0f;
			float extraWidth = 0f;
			float extraHeight = 0f;
			float adjustOffset = 0f;
			float weight = (float)shape.Line.Weight;
			if (shape.adjustValues != null)
			{
				// Example: a 200 by 50 shape with adjust 80000 gives 200 × 30000 / 100000 = 60.
				// That is under 100, so the width is unchanged. With adjust 150000 the offset is
				// 200, and the width grows by weight/2 + 100.
				adjustOffset = (float)((shape.Width > shape.Height) ? shape.Width : shape.Height) * (Convert.ToSingle(shape.adjustValues.Values[0]) - 50000f) / 100000f;
			}
			else
			{
				adjustOffset = (float)((shape.Width > shape.Height) ? shape.Width : shape.Height) * 50000f / 100000f;
			}
			if (shape.Line.GetBeginArrowheadStyle() != ArrowheadStyle.None)
			{
				// Only the width results are used. Both calls share arrowLength, which is not read
				// afterwards. The sizes come from GetArrowheadSize's fixed table and are not
				// scaled by the weight.
				ShapeRenderer3.GetArrowheadSize(shape.Line.GetBeginArrowheadStyle(), shape.Line.GetBeginArrowheadLength(), shape.Line.GetBeginArrowheadWidth(), shape.Line, ref arrowLength, ref beginSize);
			}
			if (shape.Line.GetEndArrowheadStyle() != ArrowheadStyle.None)
			{
				ShapeRenderer3.GetArrowheadSize(shape.Line.GetEndArrowheadStyle(), shape.Line.GetEndArrowheadLength(), shape.Line.GetEndArrowheadWidth(), shape.Line, ref arrowLength, ref endSize);
			}
			if (shape.Width > shape.Height)
			{
				extraHeight += weight + beginSize + endSize;
				if (Math.Abs(adjustOffset) < shape.Width / 2f)
				{
					extraWidth += 0f;
				}
				else
				{
					extraWidth += weight / 2f + Math.Abs(adjustOffset) - shape.Width / 2f;
				}
			}
			else
			{
				extraWidth = weight + beginSize + endSize;
				if (Math.Abs(adjustOffset) >= shape.Height / 2f)
				{
					extraHeight += weight / 2f + Math.Abs(adjustOffset) - shape.Height / 2f;
				}
			}
			return new RectangleF(shape.X, shape.Y, shape.GetBounds().Width + extraWidth, shape.GetBounds().Height + extraHeight);
		}

		/// <summary>
		/// Fixed lookup of arrowhead sizes, written into ref parameters. For weights up to 1, a
		/// style outside the five listed leaves both values as the caller passed them in. For
		/// heavier lines the values depend only on the length and width settings.
		/// </summary>
		private static void GetArrowheadSize(ArrowheadStyle style, ArrowheadLength length, ArrowheadLengthKind width, LineFormat lineFormat, ref float arrowLength, ref float arrowWidth)
		{
			if (lineFormat.Weight <= 1f)
			{
				if (length == ArrowheadLength.Short)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowLength = 4f;
						break;
					case ArrowheadStyle.Open:
						arrowLength = 8f;
						break;
					}
				}
				else if (length == ArrowheadLength.Medium)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowLength = 4f;
						break;
					case ArrowheadStyle.Open:
						arrowLength = 8f;
						break;
					}
				}
				else
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowLength = 4f;
						break;
					case ArrowheadStyle.Open:
						arrowLength = 8f;
						break;
					}
				}
				if (width == ArrowheadLengthKind.Narrow)
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowWidth = 4f;
						return;
					case ArrowheadStyle.Open:
						arrowWidth = 8f;
						return;
					default:
						return;
					}
				}
				else if (width == ArrowheadLengthKind.Medium)
				{
					// Under Medium width, Triangle gets 6 while Stealth, Diamond and Oval get 4.
					switch (style)
					{
					case ArrowheadStyle.Triangle:
						arrowWidth = 6f;
						return;
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowWidth = 4f;
						return;
					case ArrowheadStyle.Open:
						arrowWidth = 10f;
						return;
					default:
						return;
					}
				}
				else
				{
					switch (style)
					{
					case ArrowheadStyle.Triangle:
					case ArrowheadStyle.Stealth:
					case ArrowheadStyle.Diamond:
					case ArrowheadStyle.Oval:
						arrowWidth = 6f;
						return;
					case ArrowheadStyle.Open:
						arrowWidth = 10f;
						return;
					default:
						return;
					}
				}
			}
			else
			{
				if (length == ArrowheadLength.Short)
				{
					arrowLength = 3f;
				}
				else if (length == ArrowheadLength.Medium)
				{
					arrowLength = 3f;
				}
				else
				{
					arrowLength = 5f;
				}
				if (width == ArrowheadLengthKind.Narrow)
				{
					arrowWidth = 3f;
					return;
				}
				if (width == ArrowheadLengthKind.Medium)
				{
					arrowWidth = 3f;
					return;
				}
				arrowWidth = 5f;
			}
		}

		/// <summary>
		/// Box for a shape whose two adjust values give a point's distance from the centre, as
		/// fractions of 100000 of the width and height. Each extent is half the side plus that
		/// distance along the axis, and a side grows to its extent only when the extent is larger.
		/// If an extent exactly equals its side, none of the four branches match and the result
		/// stays an empty rectangle at the origin before inflating. The box is then grown by half
		/// the line weight on every side.
		/// </summary>
		internal static RectangleF GetAdjustedShapeBounds(ShapeElement shape, bool applyOffset)
		{
			float extentX = 0f;
			float extentY = 0f;
			float offsetX = 0f;
			float offsetY = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 1)
			{
				extentX = shape.Width / 2f + Math.Abs(shape.Width * (Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f));
				extentY = shape.Height / 2f + Math.Abs(shape.Height * (Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f));
				offsetX = shape.Width / 2f + shape.Width * (Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f);
				offsetY = shape.Height / 2f + shape.Height * (Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f);
			}
			else
			{
				// These defaults apply when fewer than two adjust values exist. For a 100 by 100
				// shape, extentX = 50 + 20.473 = 70.473 keeps the width, and extentY = 50 + 61.957
				// = 111.957 extends the height.
				extentX = shape.Width / 2f + Math.Abs(shape.Width * -0.20473f);
				extentY = shape.Height / 2f + Math.Abs(shape.Height * 0.61957f);
				offsetX = shape.Width / 2f + shape.Width * -0.20473f;
				offsetY = shape.Height / 2f + shape.Height * 0.61957f;
			}
			RectangleF result = default(RectangleF);
			if (extentX > (float)shape.Width && extentY > (float)shape.Height)
			{
				result = new RectangleF(shape.X, shape.Y, extentX, extentY);
			}
			else if (extentX > (float)shape.Width && extentY < (float)shape.Height)
			{
				result = new RectangleF(shape.X, shape.Y, extentX, shape.GetBounds().Height);
			}
			else if (extentX < (float)shape.Width && extentY > (float)shape.Height)
			{
				result = new RectangleF(shape.X, shape.Y, shape.GetBounds().Width, extentY);
			}
			else if (extentX < (float)shape.Width && extentY < (float)shape.Height)
			{
				result = new RectangleF(shape.X, shape.Y, shape.GetBounds().Width, shape.GetBounds().Height);
			}
			// With applyOffset, a point left of or above the shape moves the box's origin by that
			// amount. For example, width 100 with adjust -80000 gives offsetX 50 - 80 = -30, which
			// shifts X left by 30. The size is not increased to make up for the shift.
			if (applyOffset && offsetX < 0f)
			{
				result.X += offsetX;
			}
			if (applyOffset && offsetY < 0f)
			{
				result.Y += offsetY;
			}
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Axis-aligned size of a W by H box rotated by shape.Rotation degrees: the width is |W cos
		/// θ| + |H sin θ| and the height is |W sin θ| + |H cos θ|, written here with the
		/// complementary angle. A 100 by 50 shape at 30 degrees gives about 111.6 by 93.3. The box
		/// keeps the shape's X and Y as its corner and is then grown by the full line weight on
		/// every side.
		/// </summary>
		internal static RectangleF GetRotatedBounds(ShapeElement shape)
		{
			RectangleF result = default(RectangleF);
			float widthSin = 0f;
			float widthCos = 0f;
			float heightCos = 0f;
			float heightSin = 0f;
			double angle = AngleMath.ToRadians((double)shape.Rotation);
			double complementAngle = AngleMath.ToRadians((double)(90 - shape.Rotation));
			widthSin = (float)((double)shape.Width * Math.Sin(angle));
			widthCos = (float)((double)shape.Width * Math.Cos(angle));
			heightCos = (float)((double)shape.Height * Math.Cos(complementAngle));
			heightSin = (float)((double)shape.Height * Math.Sin(complementAngle));
			float width = 0f;
			float height = 0f;
			width = Math.Abs(widthCos) + Math.Abs(heightCos);
			height = Math.Abs(widthSin) + Math.Abs(heightSin);
			result = new RectangleF(shape.X, shape.Y, width, height);
			result.Inflate(shape.Line.Weight, shape.Line.Weight);
			return result;
		}

		internal static RectangleF GetRotatedBoundsWithArrows(ShapeElement shape)
		{
			RectangleF result = default(RectangleF);
			float widthSin = 0f;
			float widthCos = 0f;
			float heightCos = 0f;
			float heightSin = 0f;
			double angle = AngleMath.ToRadians((double)shape.Rotation);
			double complementAngle = AngleMath.ToRadians((double)(90 - shape.Rotation));
			widthSin = (float)((double)shape.Width * Math.Sin(angle));
			widthCos = (float)((double)shape.Width * Math.Cos(angle));
			heightCos = (float)((double)shape.Height * Math.Cos(complementAngle));
			heightSin = (float)((double)shape.Height * Math.Sin(complementAngle));
			float width = 0f;
			float height = 0f;
			width = Math.Abs(widthCos) + Math.Abs(heightCos);
			height = Math.Abs(widthSin) + Math.Abs(heightSin);
			result = new RectangleF(shape.X, shape.Y, width, height);
			result.Inflate(shape.Line.Weight, shape.Line.Weight);
			// If either end has an arrowhead, a fixed 4 is added to the shorter side of the
			// rotated box; when the sides are equal it goes to the height.
			if (shape.Line.GetBeginArrowheadStyle() != ArrowheadStyle.None || shape.Line.GetEndArrowheadStyle() != ArrowheadStyle.None)
			{
				if (result.Width < result.Height)
				{
					result.Width += 4f;
				}
				else
				{
					result.Height += 4f;
				}
			}
			return result;
		}

		/// <summary>
		/// Performs the same computation as GetRotatedBounds.
		/// </summary>
		internal static RectangleF GetRotatedBoundsBasic(ShapeElement shape)
		{
			RectangleF result = default(RectangleF);
			float widthSin = 0f;
			float widthCos = 0f;
			float heightCos = 0f;
			float heightSin = 0f;
			double angle = AngleMath.ToRadians((double)shape.Rotation);
			double complementAngle = AngleMath.ToRadians((double)(90 - shape.Rotation));
			widthSin = (float)((double)shape.Width * Math.Sin(angle));
			widthCos = (float)((double)shape.Width * Math.Cos(angle));
			heightCos = (float)((double)shape.Height * Math.Cos(complementAngle));
			heightSin = (float)((double)shape.Height * Math.Sin(complementAngle));
			float width = 0f;
			float height = 0f;
			width = Math.Abs(widthCos) + Math.Abs(heightCos);
			height = Math.Abs(widthSin) + Math.Abs(heightSin);
			result = new RectangleF(shape.X, shape.Y, width, height);
			result.Inflate(shape.Line.Weight, shape.Line.Weight);
			return result;
		}

		/// <summary>
		/// Adds offset, truncated to an integer, to each colour channel, clamps the result to
		/// 0..255 and then multiplies by factor; alpha is kept. Red 200 with offset 80.7 and factor
		/// 0.8 becomes 255 and then 204. Color.FromArgb throws for channels outside 0..255, so
		/// factor must lie between 0 and 1.
		/// </summary>
		private static Color GetAdjustedFillColor(ShapeFill fill, float factor, float offset)
		{
			Color color = fill.GetColor();
			float alpha = (float)color.A;
			float red = (float)color.R + (float)((int)offset);
			red = (float)(Math.Max(0f, Math.Min(red, 255f)) * (double)factor);
			float green = (float)color.G + (float)((int)offset);
			green = (float)(Math.Max(0f, Math.Min(green, 255f)) * (double)factor);
			float blue = (float)color.B + (float)((int)offset);
			blue = (float)(Math.Max(0f, Math.Min(blue, 255f)) * (double)factor);
			return Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue);
		}

		/// <summary>
		/// No fill yields a transparent brush, so callers can fill without checking first. A fill
		/// with its own format builds its brush over bounds; otherwise the result is a solid brush
		/// of the adjusted colour. The caller owns the returned brush.
		/// </summary>
		internal static Brush CreateFillBrush(ShapeFill fill, RectangleF bounds, float factor, float offset)
		{
			if (fill.IsNoFill())
			{
				return new SolidBrush(Color.Empty);
			}
			Brush result;
			if (fill.HasFillFormat())
			{
				result = fill.FillFormat.CreateBrush(bounds);
			}
			else
			{
				result = new SolidBrush(ShapeRenderer3.GetAdjustedFillColor(fill, factor, offset));
			}
			return result;
		}

		/// <summary>
		/// Makes the same choice as CreateFillBrush, but uses the plain fill colour without
		/// adjustment.
		/// </summary>
		internal static Brush CreateSolidOrFillBrush(ShapeFill fill, RectangleF bounds)
		{
			if (fill.IsNoFill())
			{
				return new SolidBrush(Color.Empty);
			}
			Brush result;
			if (fill.HasFillFormat())
			{
				result = fill.FillFormat.CreateBrush(bounds);
			}
			else
			{
				result = new SolidBrush(fill.GetColor());
			}
			return result;
		}

		/// <summary>
		/// Path-based variant: a formatted fill builds its brush from the path instead of a
		/// rectangle.
		/// </summary>
		internal static Brush CreatePathFillBrush(ShapeFill fill, GraphicsPath path)
		{
			if (fill.IsNoFill())
			{
				return new SolidBrush(Color.Empty);
			}
			Brush result;
			if (fill.HasFillFormat())
			{
				result = fill.FillFormat.CreateBrush(path, null, false, 1f);
			}
			else
			{
				result = new SolidBrush(fill.GetColor());
			}
			return result;
		}

		/// <summary>
		/// Grows the box to reach two points given by four adjust values, read as (y, x) pairs at
		/// indices 0–1 and 2–3, each a fraction of 100000 of the height or width. Extra width is
		/// how far the points lie left of 0 plus how far they lie right of the width, and extra
		/// height is found the same way. The box keeps its origin at the shape's X and Y, so
		/// overhang to the left or top is added as size rather than shifting the box.
		/// </summary>
		internal static RectangleF GetTextRectangleBounds(ShapeElement shape)
		{
			float y1 = 0f;
			float x1 = 0f;
			float y2 = 0f;
			float x2 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 3)
			{
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
			}
			else
			{
				// These defaults apply when fewer than four adjust values exist. For a 120 by 80
				// shape, x2 = -46 gives 46 extra width and y2 = 90 gives 10 extra height, so the
				// box is 166 by 90 before it grows by half the line weight.
				y1 = 0.1875f * (float)shape.Height;
				x1 = -0.08333f * (float)shape.Width;
				y2 = 1.125f * (float)shape.Height;
				x2 = -0.38333f * (float)shape.Width;
			}
			float extraWidth = 0f;
			float minX = (x1 > x2) ? x2 : x1;
			float maxX = (x1 < x2) ? x2 : x1;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minY = (y1 > y2) ? y2 : y1;
			float maxY = (y1 < y2) ? y2 : y1;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Same extension as GetTextRectangleBounds, but over three points read as (y, x) pairs
		/// from six adjust values at indices 0–1, 2–3 and 4–5. Fewer than six values selects the
		/// defaults below.
		/// </summary>
		internal static RectangleF GetTrapezoidBounds(ShapeElement shape)
		{
			float x3 = 0f;
			float y3 = 0f;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 5)
			{
				x3 = Convert.ToSingle(shape.adjustValues.Values[5]) / 100000f * (float)shape.Width;
				y3 = Convert.ToSingle(shape.adjustValues.Values[4]) / 100000f * (float)shape.Height;
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
			}
			else
			{
				x3 = -0.46667f * (float)shape.Width;
				y3 = 1.125f * (float)shape.Height;
				x1 = -0.08333f * (float)shape.Width;
				y1 = 0.1875f * (float)shape.Height;
				x2 = -0.16667f * (float)shape.Width;
				y2 = 0.1875f * (float)shape.Height;
			}
			float extraWidth = 0f;
			float minPair = (x3 <= x1) ? x3 : x1;
			float minX = (x2 <= minPair) ? x2 : minPair;
			float maxPair = (x3 >= x1) ? x3 : x1;
			float maxX = (x2 >= maxPair) ? x2 : maxPair;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minPairY = (y3 <= y1) ? y3 : y1;
			float minY = (y2 <= minPairY) ? y2 : minPairY;
			float maxPairY = (y3 >= y1) ? y3 : y1;
			float maxY = (y2 >= maxPairY) ? y2 : maxPairY;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Four-point version: eight adjust values read as (y, x) pairs at indices 0–1 through 6–7,
		/// with the minimum and maximum taken across all four x values and all four y values.
		/// </summary>
		internal static RectangleF GetWedgeBounds(ShapeElement shape)
		{
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 7)
			{
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
				x3 = Convert.ToSingle(shape.adjustValues.Values[5]) / 100000f * (float)shape.Width;
				y3 = Convert.ToSingle(shape.adjustValues.Values[4]) / 100000f * (float)shape.Height;
				x4 = Convert.ToSingle(shape.adjustValues.Values[7]) / 100000f * (float)shape.Width;
				y4 = Convert.ToSingle(shape.adjustValues.Values[6]) / 100000f * (float)shape.Height;
			}
			else
			{
				x1 = -0.08333f * (float)shape.Width;
				y1 = 0.1875f * (float)shape.Height;
				x2 = -0.16667f * (float)shape.Width;
				y2 = 0.1875f * (float)shape.Height;
				x3 = -0.16667f * (float)shape.Width;
				y3 = 1f * (float)shape.Height;
				x4 = -0.08333f * (float)shape.Width;
				y4 = 1.12963f * (float)shape.Height;
			}
			float extraWidth = 0f;
			// The nested conditionals pick the minimum of x1, x2 and x3 and then compare it with
			// x4. The same pattern gives the maximum and the y extremes.
			float minThree = (x3 <= ((x1 <= x2) ? x1 : x2)) ? x3 : ((x1 <= x2) ? x1 : x2);
			float minX = (x4 <= minThree) ? x4 : minThree;
			float maxThree = (x3 >= ((x1 >= x2) ? x1 : x2)) ? x3 : ((x1 >= x2) ? x1 : x2);
			float maxX = (x4 >= maxThree) ? x4 : maxThree;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minThreeY = (y3 <= ((y1 <= y2) ? y1 : y2)) ? y3 : ((y1 <= y2) ? y1 : y2);
			float minY = (y4 <= minThreeY) ? y4 : minThreeY;
			float maxThreeY = (y3 >= ((y1 >= y2) ? y1 : y2)) ? y3 : ((y1 >= y2) ? y1 : y2);
			float maxY = (y4 >= maxThreeY) ? y4 : maxThreeY;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Two-point version computed the same way as GetTextRectangleBounds, with x read from
		/// indices 1 and 3 and y from 0 and 2.
		/// </summary>
		internal static RectangleF GetRightTriangleBounds(ShapeElement shape)
		{
			float x1 = 0f;
			float x2 = 0f;
			float y1 = 0f;
			float y2 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 3)
			{
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
			}
			else
			{
				x1 = -0.08333f * (float)shape.Width;
				x2 = -0.38333f * (float)shape.Width;
				y1 = 0.1875f * (float)shape.Height;
				y2 = 1.125f * (float)shape.Height;
			}
			float extraWidth = 0f;
			float minX = (x1 > x2) ? x2 : x1;
			float maxX = (x1 < x2) ? x2 : x1;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minY = (y1 > y2) ? y2 : y1;
			float maxY = (y1 < y2) ? y2 : y1;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Uses the same three-point computation and the same defaults as GetTrapezoidBounds.
		/// </summary>
		internal static RectangleF GetParallelogramBounds(ShapeElement shape)
		{
			float x3 = 0f;
			float y3 = 0f;
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 5)
			{
				x3 = Convert.ToSingle(shape.adjustValues.Values[5]) / 100000f * (float)shape.Width;
				y3 = Convert.ToSingle(shape.adjustValues.Values[4]) / 100000f * (float)shape.Height;
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
			}
			else
			{
				x3 = -0.46667f * (float)shape.Width;
				y3 = 1.125f * (float)shape.Height;
				x1 = -0.08333f * (float)shape.Width;
				y1 = 0.1875f * (float)shape.Height;
				x2 = -0.16667f * (float)shape.Width;
				y2 = 0.1875f * (float)shape.Height;
			}
			float extraWidth = 0f;
			float minPair = (x3 <= x1) ? x3 : x1;
			float minX = (x2 <= minPair) ? x2 : minPair;
			float maxPair = (x3 >= x1) ? x3 : x1;
			float maxX = (x2 >= maxPair) ? x2 : maxPair;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minPairY = (y3 <= y1) ? y3 : y1;
			float minY = (y2 <= minPairY) ? y2 : minPairY;
			float maxPairY = (y3 >= y1) ? y3 : y1;
			float maxY = (y2 >= maxPairY) ? y2 : maxPairY;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Uses the same four-point computation as GetWedgeBounds, with its own default points.
		/// </summary>
		internal static RectangleF GetChevronBounds(ShapeElement shape)
		{
			float x1 = 0f;
			float y1 = 0f;
			float x2 = 0f;
			float y2 = 0f;
			float x3 = 0f;
			float y3 = 0f;
			float x4 = 0f;
			float y4 = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 7)
			{
				x1 = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * (float)shape.Width;
				y1 = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * (float)shape.Height;
				x2 = Convert.ToSingle(shape.adjustValues.Values[3]) / 100000f * (float)shape.Width;
				y2 = Convert.ToSingle(shape.adjustValues.Values[2]) / 100000f * (float)shape.Height;
				x3 = Convert.ToSingle(shape.adjustValues.Values[5]) / 100000f * (float)shape.Width;
				y3 = Convert.ToSingle(shape.adjustValues.Values[4]) / 100000f * (float)shape.Height;
				x4 = Convert.ToSingle(shape.adjustValues.Values[7]) / 100000f * (float)shape.Width;
				y4 = Convert.ToSingle(shape.adjustValues.Values[6]) / 100000f * (float)shape.Height;
			}
			else
			{
				x1 = -0.08333f * (float)shape.Width;
				y1 = 0.1875f * (float)shape.Height;
				x2 = -0.08333f * (float)shape.Width;
				y2 = 0.1875f * (float)shape.Height;
				x3 = -0.16667f * (float)shape.Width;
				y3 = 1f * (float)shape.Height;
				x4 = -0.08918f * (float)shape.Width;
				y4 = 1.12963f * (float)shape.Height;
			}
			float extraWidth = 0f;
			float minThree = (x3 <= ((x1 <= x2) ? x1 : x2)) ? x3 : ((x1 <= x2) ? x1 : x2);
			float minX = (x4 <= minThree) ? x4 : minThree;
			float maxThree = (x3 >= ((x1 >= x2) ? x1 : x2)) ? x3 : ((x1 >= x2) ? x1 : x2);
			float maxX = (x4 >= maxThree) ? x4 : maxThree;
			if (minX < 0f)
			{
				extraWidth += -minX;
			}
			if (maxX > (float)shape.Width)
			{
				extraWidth += maxX - (float)shape.Width;
			}
			float extraHeight = 0f;
			float minThreeY = (y3 <= ((y1 <= y2) ? y1 : y2)) ? y3 : ((y1 <= y2) ? y1 : y2);
			float minY = (y4 <= minThreeY) ? y4 : minThreeY;
			float maxThreeY = (y3 >= ((y1 >= y2) ? y1 : y2)) ? y3 : ((y1 >= y2) ? y1 : y2);
			float maxY = (y4 >= maxThreeY) ? y4 : maxThreeY;
			if (minY < 0f)
			{
				extraHeight += -minY;
			}
			if (maxY > (float)shape.Height)
			{
				extraHeight += maxY - (float)shape.Height;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Grows a side when the magnitude of its adjust distance exceeds half that side, adding
		/// the excess plus a thirty-sixth of the side. For a 72 by 72 shape with the defaults,
		/// adjustX is -15, which is within 36, so there is no extra width. adjustY is 45, giving 45
		/// - 36 + 2 = 11 extra height.
		/// </summary>
		internal static RectangleF GetDonutBounds(ShapeElement shape)
		{
			float width = (float)shape.Width;
			float height = (float)shape.Height;
			float adjustX = 0f;
			float adjustY = 0f;
			float extraWidth = 0f;
			float extraHeight = 0f;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 1)
			{
				adjustX = Convert.ToSingle(shape.adjustValues.Values[0]) / 100000f * width;
				adjustY = Convert.ToSingle(shape.adjustValues.Values[1]) / 100000f * height;
			}
			else
			{
				adjustX = -0.20833f * width;
				adjustY = 0.625f * height;
			}
			if (Math.Abs(adjustX) > width / 2f)
			{
				extraWidth = Math.Abs(adjustX) - width / 2f + width / 36f;
			}
			else
			{
				extraWidth = 0f;
			}
			if (Math.Abs(adjustY) > height / 2f)
			{
				extraHeight = Math.Abs(adjustY) - height / 2f + height / 36f;
			}
			else
			{
				extraHeight = 0f;
			}
			RectangleF result = new RectangleF(shape.X, shape.Y, (float)shape.Width + extraWidth, (float)shape.Height + extraHeight);
			result.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
			return result;
		}

		/// <summary>
		/// Returns the two points at distance size/2 on either side of (tipX, tipY), on the line
		/// through it that is perpendicular to start→end. Horizontal and vertical lines are handled
		/// directly, horizontal first, so a zero-length line spreads vertically. Otherwise it
		/// intersects the perpendicular y = m·x + b with a circle of radius size/2 around the tip.
		/// That gives a quadratic in x whose discriminant is positive for non-zero size, because
		/// the line passes through the circle's centre.
		/// </summary>
		private static PointF[] GetPerpendicularPoints(double startX, double startY, double tipX, double tipY, double size, double endX, double endY)
		{
			if (endY == startY)
			{
				return new PointF[]
				{
					new PointF((float)tipX, (float)(tipY - size / 2.0)),
					new PointF((float)tipX, (float)(tipY + size / 2.0))
				};
			}
			if (endX == startX)
			{
				return new PointF[]
				{
					new PointF((float)(tipX - size / 2.0), (float)tipY),
					new PointF((float)(tipX + size / 2.0), (float)tipY)
				};
			}
			// Example: start (0,0) and end (4,4) give slope 1 and perpendicular slope -1. With the
			// tip at (1,1) and size 2, the roots are x = 1 ∓ 0.707, giving about (0.293, 1.707)
			// and (1.707, 0.293).
			double slope = (endY - startY) / (endX - startX);
			double perpendicularSlope = -1.0 / slope;
			double intercept = tipY - perpendicularSlope * tipX;
			double quadA = 1.0 + perpendicularSlope * perpendicularSlope;
			double quadB = 2.0 * perpendicularSlope * intercept - 2.0 * tipX - 2.0 * tipY * perpendicularSlope;
			double quadC = tipX * tipX + tipY * tipY + intercept * intercept - size / 2.0 * (size / 2.0) - 2.0 * tipY * intercept;
			double x1 = (-quadB - Math.Sqrt(quadB * quadB - 4.0 * quadA * quadC)) / (2.0 * quadA);
			double x2 = (-quadB + Math.Sqrt(quadB * quadB - 4.0 * quadA * quadC)) / (2.0 * quadA);
			double y1 = perpendicularSlope * x1 + intercept;
			double y2 = perpendicularSlope * x2 + intercept;
			return new PointF[]
			{
				new PointF((float)x1, (float)y1),
				new PointF((float)x2, (float)y2)
			};
		}

		/// <summary>
		/// Axis-aligned box around the points. The first point always seeds the extremes, and later
		/// points equal to PointF.Empty, which is (0, 0), are skipped. Width and height are rounded
		/// up, and a zero result becomes 1. An empty array gives (0, 0, 1, 1), and the points (2.5,
		/// 1) and (7.1, 4) give (2.5, 1, 5, 3).
		/// </summary>
		internal static RectangleF GetPointsBounds(PointF[] points)
		{
			float minX = 0f;
			float maxX = 0f;
			float minY = 0f;
			float maxY = 0f;
			if (points.Length > 0)
			{
				minX = points[0].X;
				maxX = points[0].X;
				minY = points[0].Y;
				maxY = points[0].Y;
			}
			for (int i = 1; i < points.Length; i++)
			{
				PointF point = points[i];
				if (!(point == PointF.Empty))
				{
					if (point.X < minX)
					{
						minX = point.X;
					}
					if (point.X > maxX)
					{
						maxX = point.X;
					}
					if (point.Y < minY)
					{
						minY = point.Y;
					}
					if (point.Y > maxY)
					{
						maxY = point.Y;
					}
				}
			}
			float left = minX;
			float top = minY;
			float width = (float)Math.Ceiling((double)(maxX - left));
			if (width == 0f)
			{
				width = 1f;
			}
			float height = (float)Math.Ceiling((double)(maxY - top));
			if (height == 0f)
			{
				height = 1f;
			}
			return new RectangleF(left, top, width, height);
		}

		/// <summary>
		/// Removes null entries from the list in place, so the caller's list is changed. i steps
		/// back after each removal so the next entry is not skipped. Each remaining entry is
		/// unboxed as PointF, and any other type throws InvalidCastException.
		/// </summary>
		internal static PointF[] ToPointArray(ArrayList list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
				{
					list.RemoveAt(i);
					i--;
				}
			}
			PointF[] array = new PointF[list.Count];
			for (int j = 0; j < list.Count; j++)
			{
				array[j] = (PointF)list[j];
			}
			return array;
		}

		/// <summary>
		/// Builds a preset geometry from the shape's first adjust value and returns the bounds of
		/// the first path it generates over the shape's box. The adjust value defaults to 50000
		/// when absent. It is made non-negative when the shape is flipped, unless the rotation is
		/// exactly 180. The guide, range and path tables are fixed; only the adjust value changes
		/// between calls.
		/// </summary>
		internal static RectangleF GetArcPresetBounds(ShapeElement shape)
		{
			long adjust = 0L;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 0)
			{
				adjust = Convert.ToInt64(shape.adjustValues.Values[0]);
				if (shape.IsFlipped() && shape.Rotation != 180)
				{
					adjust = Math.Abs(adjust);
				}
			}
			else
			{
				adjust = 50000L;
			}
			AdjustValue[] pathAdjustList = new AdjustValue[]
			{
				new AdjustValue("adj1", adjust)
			};
			GuideFormula[] adjustmentPointList = new GuideFormula[]
			{
				new GuideFormula("x1", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false)
			};
			GeometryPathRange[] adjustmentPointXYList = new GeometryPathRange[]
			{
				new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329612L, -27273042329607L)
			};
			PathDefinition[] pathList = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329612L,
					-27273042329609L,
					-27273042329612L,
					-27273042329611L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.None, true, true)
			};
			GeometryPresetShape presetShape = new GeometryPresetShape(pathAdjustList, adjustmentPointList, null, adjustmentPointXYList, pathList, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Stroke);
			RectangleF bounds = new RectangleF(shape.X, shape.Y, shape.GetBounds().Width, shape.GetBounds().Height);
			GraphicsPath[] paths = presetShape.CreatePaths(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			return GraphicsPathHelper.GetBounds(paths[0]);
		}

		/// <summary>
		/// Variant with two adjust values, each defaulting to 50000 when fewer than two exist. The
		/// first path's bounds are grown by the full line weight on every side before being
		/// returned.
		/// </summary>
		internal static RectangleF GetBlockArcBounds(ShapeElement shape)
		{
			long adjust1 = 0L;
			long adjust2 = 0L;
			if (shape.adjustValues != null && shape.adjustValues.Values.Count > 1)
			{
				adjust1 = Convert.ToInt64(shape.adjustValues.Values[0]);
				adjust2 = Convert.ToInt64(shape.adjustValues.Values[1]);
			}
			else
			{
				adjust1 = 50000L;
				adjust2 = 50000L;
			}
			AdjustValue[] pathAdjustList = new AdjustValue[]
			{
				new AdjustValue("adj1", adjust1),
				new AdjustValue("adj2", adjust2)
			};
			GuideFormula[] adjustmentPointList = new GuideFormula[]
			{
				new GuideFormula("x1", FormulaType.MultiplyDivide, -27273042329602L, 27273042316901L, 100000L, false),
				new GuideFormula("x2", FormulaType.AddDivide, -27273042329612L, -27273042329610L, 2L, false),
				new GuideFormula("y2", FormulaType.MultiplyDivide, -27273042329603L, 27273042316902L, 100000L, false),
				new GuideFormula("y1", FormulaType.AddDivide, -27273042329609L, -27273042329614L, 2L, false)
			};
			GeometryPathRange[] adjustmentPointXYList = new GeometryPathRange[]
			{
				new GeometryPathRange(false, 27273042316901L, -2147483647L, 2147483647L, long.MaxValue, long.MaxValue, long.MaxValue, -27273042329612L, -27273042329615L),
				new GeometryPathRange(false, long.MaxValue, long.MaxValue, long.MaxValue, 27273042316902L, -2147483647L, 2147483647L, -27273042329613L, -27273042329614L)
			};
			PathDefinition[] pathList = new PathDefinition[]
			{
				new PathDefinition(new GeometryPathCommand[]
				{
					GeometryPathCommand.MoveTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo,
					GeometryPathCommand.LineTo
				}, new long[]
				{
					-27273042329608L,
					-27273042329609L,
					-27273042329612L,
					-27273042329609L,
					-27273042329612L,
					-27273042329614L,
					-27273042329610L,
					-27273042329614L,
					-27273042329610L,
					-27273042329611L
				}, 0L, 0L, PathFillMode.None, true, true)
			};
			GeometryPresetShape presetShape = new GeometryPresetShape(pathAdjustList, adjustmentPointList, null, adjustmentPointXYList, pathList, new GeometryPoint(-27273042329608L, -27273042329609L), new GeometryPoint(-27273042329610L, -27273042329611L));
			presetShape.SetFillMode(GeometryFillMode.Stroke);
			RectangleF bounds = new RectangleF(shape.X, shape.Y, shape.GetBounds().Width, shape.GetBounds().Height);
			GraphicsPath[] paths = presetShape.CreatePaths(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			RectangleF result = GraphicsPathHelper.GetBounds(paths[0]);
			result.Inflate(shape.Line.Weight, shape.Line.Weight);
			return new RectangleF(result.X, result.Y, result.Width, result.Height);
		}

		/// <summary>
		/// Measures a box spanning from the shape's upper-left cell to its Column and Row. It adds
		/// the spans returned by GetColumnWidth and GetRowHeight to the shape's own size, plus 5.
		/// The spans are also stored on the shape through SetOffsetX and SetOffsetY, and the
		/// applyOffset step reads them back, so the stores must come first.
		/// </summary>
		internal static RectangleF GetTableCellBounds(ShapeElement shape, bool applyOffset)
		{
			int column = shape.GetUpperLeftColumn();
			int row = shape.GetUpperLeftRow();
			int endColumn = shape.Column;
			int endRow = shape.Row;
			float offsetX;
			float width;
			// When the upper-left column plus one is at or before Column, the span is added to the
			// shape's width. Otherwise the width is the span plus 5, but no less than the shape's
			// width plus 5. Rows follow the same rule without the plus one.
			if (column + 1 <= endColumn)
			{
				offsetX = shape.GetColumnWidth(column + 1, 0, endColumn, shape.Left);
				width = offsetX + shape.GetBounds().Width + 5f;
			}
			else
			{
				offsetX = shape.GetColumnWidth(endColumn, shape.Left, column + 1, 0);
				width = offsetX + 5f;
				if (shape.GetBounds().Width > offsetX)
				{
					width = shape.GetBounds().Width + 5f;
				}
			}
			float offsetY;
			float height;
			if (row <= endRow)
			{
				offsetY = shape.GetRowHeight(row, 0, endRow, shape.Top);
				height = offsetY + shape.GetBounds().Height + 5f;
			}
			else
			{
				offsetY = shape.GetRowHeight(endRow, shape.Top, row, 0);
				height = offsetY + 5f;
				if (shape.GetBounds().Height > offsetY)
				{
					height = shape.GetBounds().Height + 5f;
				}
			}
			shape.SetOffsetX(offsetX);
			shape.SetOffsetY(offsetY);
			RectangleF result = new RectangleF(shape.GetBounds().X, shape.GetBounds().Y, width, height);
			// With applyOffset, the box moves back by the stored span on each axis where the
			// upper-left cell comes before the end cell. An axis where it comes after is left in
			// place.
			if (applyOffset)
			{
				float deltaX;
				float deltaY;
				if (shape.GetUpperLeftRow() > shape.Row && shape.GetUpperLeftColumn() + 1 <= shape.Column)
				{
					deltaX = -shape.GetOffsetX();
					deltaY = 0f;
				}
				else if (shape.GetUpperLeftColumn() + 1 > shape.Column && shape.GetUpperLeftRow() <= shape.Row)
				{
					deltaX = 0f;
					deltaY = -shape.GetOffsetY();
				}
				else if (shape.GetUpperLeftColumn() + 1 > shape.Column && shape.GetUpperLeftRow() > shape.Row)
				{
					deltaX = 0f;
					deltaY = 0f;
				}
				else
				{
					deltaX = -shape.GetOffsetX();
					deltaY = -shape.GetOffsetY();
				}
				result.X += deltaX;
				result.Y += deltaY;
			}
			return result;
		}

		/// <summary>
		/// Bounds of a block arrow built from up to two adjust values. The first sets the shaft
		/// thickness as a fraction of 100000 of the height. The second sets the head length and is
		/// divided by the width-to-height ratio, so on wide shapes the head scales with the height;
		/// the ratio is forced to 1 when the shape is taller than it is wide. Missing values
		/// default to 50000. GeometryHelper then rotates the polygon about the rect's centre and
		/// returns its bounds.
		/// </summary>
		internal static RectangleF GetArrowPolygonBounds(RectangleF rect, GeometryValues adjustments, int arrowKind, int rotation)
		{
			float scale = 100000f;
			float shaftHeight = 1f;
			float shaftLength = 1f;
			ArrayList points = new ArrayList();
			float ratio = rect.Width / rect.Height;
			if (adjustments != null)
			{
				if (adjustments.Values.Count > 0)
				{
					shaftHeight = rect.Height * Convert.ToSingle(adjustments.Values[0]) / scale;
					if (rect.Width < rect.Height)
					{
						ratio = 1f;
					}
					// Example: a 200 by 50 shape with both values at 50000 gives shaftHeight 25,
					// ratio 4 and shaftLength 200 × (1 - 0.125) = 175. The head is therefore 25
					// long, half the height.
					shaftLength = adjustments.Values.Count > 1 ? rect.Width * (1f - Convert.ToSingle(adjustments.Values[1]) / (scale * ratio)) : rect.Width * (1f - 50000f / (scale * ratio));
				}
				else
				{
					shaftHeight = rect.Height * (50000f / scale);
					if (rect.Width < rect.Height)
					{
						ratio = 1f;
					}
					shaftLength = rect.Width * (1f - 50000f / (scale * ratio));
				}
			}
			else
			{
				shaftHeight = rect.Height * (50000f / scale);
				if (rect.Width < rect.Height)
				{
					ratio = 1f;
				}
				shaftLength = rect.Width * (1f - 50000f / (scale * ratio));
			}
			// A zero or negative shaft with full length leaves only the left midpoint and three
			// points on the right edge. With no shaft length either, the polygon collapses to a
			// triangle pointing right across the whole rect.
			if (shaftHeight <= 0f && shaftLength == rect.Width)
			{
				points.Add(new PointF(rect.X, rect.Height / 2f + rect.Y));
				points.Add(new PointF(rect.Width + rect.X, rect.Y));
				points.Add(new PointF(rect.Width + rect.X, rect.Height / 2f + rect.Y));
				points.Add(new PointF(rect.Width + rect.X, rect.Height + rect.Y));
			}
			else if (shaftHeight <= 0f && shaftLength <= 0f)
			{
				points.Add(new PointF(rect.X, rect.Y));
				points.Add(new PointF(rect.Width + rect.X, rect.Height / 2f + rect.Y));
				points.Add(new PointF(rect.X, rect.Height + rect.Y));
			}
			else
			{
				// Kinds 1 and 2 put the head on the right, with shaftLength measured from the left
				// edge. Kinds 3 and 4 put it on the left, with the head length taken as the width
				// minus shaftLength. Any other kind adds no points.
				switch (arrowKind)
				{
				case 1:
				case 2:
					points.Add(new PointF(rect.X, (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(shaftLength + rect.X, (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(shaftLength + rect.X, rect.Y));
					points.Add(new PointF(rect.Width + rect.X, rect.Height / 2f + rect.Y));
					points.Add(new PointF(shaftLength + rect.X, rect.Height + rect.Y));
					points.Add(new PointF(shaftLength + rect.X, rect.Height - (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(rect.X, rect.Height - (rect.Height - shaftHeight) / 2f + rect.Y));
					break;
				case 3:
				case 4:
					points.Add(new PointF(rect.X, rect.Height / 2f + rect.Y));
					points.Add(new PointF(rect.Width - shaftLength + rect.X, rect.Y));
					points.Add(new PointF(rect.Width - shaftLength + rect.X, (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(rect.Width + rect.X, (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(rect.Width + rect.X, (rect.Height - shaftHeight) / 2f + shaftHeight + rect.Y));
					points.Add(new PointF(rect.Width - shaftLength + rect.X, rect.Height - (rect.Height - shaftHeight) / 2f + rect.Y));
					points.Add(new PointF(rect.Width - shaftLength + rect.X, rect.Height + rect.Y));
					break;
				}
			}
			PointF[] polygon = GeometryHelper.ToPointArray(points);
			PointF center = new PointF(rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f);
			return GeometryHelper.GetRotatedBounds(polygon, center, rotation);
		}

		/// <summary>
		/// This static field holds one font instance shared by every caller, so disposing it would
		/// leave it unusable everywhere.
		/// </summary>
		internal static Font DefaultFont = new Font("Arial", 8f);
	}
}
