/*
 * Draws spreadsheet shapes and form controls onto an IGraphicsContext, working from the geometry,
 * line, fill, font and state held by a ShapeElement. Connector lines, ellipse text boxes, callout
 * frames, buttons, check boxes, option buttons, list boxes, combo boxes, scroll bars, spin
 * buttons, cell-linked arrows, pictures and embedded object images each have their own routine
 * here. The long run of PaintShapeKind methods at the end hands every other shape kind to its own
 * painter class. Several routines share helpers: DrawButtonFace gives combo and spin buttons their
 * gradient face, DrawScrollButton draws list box scroll parts, GetEllipseInnerRect places text
 * inside ellipses, and LoadPictureImage, ApplyBrightness and ApplyContrast supply the bitmap that
 * DrawPictureShape draws after CreateShapeTransform has set the transform. Some routines write
 * back to the shape, either permanently (connector end points) or for the length of one pen
 * creation (arrowhead styles).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using Shapes;
using App.Helpers;
using ChartRendering.Helpers;
using App.DrawingSurfaces;
namespace App.Shapes
{
	/// <summary>
	/// A struct used only as a holder for static drawing routines; it has no fields, so its
	/// instances carry no state.
	/// </summary>
	internal struct ShapeRenderer2
	{
		/// <summary>
		/// Draws a straight connector across the shape's box. An arrowhead style at either end can
		/// pull that end point inward along the line, and for diagonal lines the drawn end points
		/// are written back to shape.StartPoint and shape.EndPoint.
		/// </summary>
		private static void DrawConnectorLine(IGraphicsContext graphics, ShapeElement shape)
		{
			// The graphics state is saved before anti-aliasing is switched on, so the caller's
			// smoothing mode comes back at the Restore at the end, even when the line is hidden.
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (!shape.Line.IsHidden())
			{
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				float weight = shape.Line.Weight;
				// How far the start point moves inward. Only ArrowheadStyle.const_5 moves it, by
				// 0.6 times the line weight; for example, a weight of 2.5 gives an inset of 1.5.
				// Every other style, including any value not listed in the switch, leaves it at 0.
				double startInset = 0.0;
				ArrowheadStyle startStyle = shape.Line.GetBeginArrowheadStyle();
				switch (startStyle)
				{
				case ArrowheadStyle.const_1:
				case ArrowheadStyle.const_2:
					startInset = 0.0;
					break;
				case ArrowheadStyle.const_3:
					startInset = 0.0;
					break;
				case ArrowheadStyle.const_4:
					startInset = 0.0;
					break;
				case ArrowheadStyle.const_5:
					startInset = (double)weight * 0.6f;
					break;
				}
				// The same rule for the far end: only const_5 at the end moves that point inward
				// by 0.6 times the weight.
				double endInset = 0.0;
				ArrowheadStyle endStyle = shape.Line.GetEndArrowheadStyle();
				switch (endStyle)
				{
				case ArrowheadStyle.const_1:
				case ArrowheadStyle.const_2:
					endInset = 0.0;
					break;
				case ArrowheadStyle.const_3:
					endInset = 0.0;
					break;
				case ArrowheadStyle.const_4:
					endInset = 0.0;
					break;
				case ArrowheadStyle.const_5:
					endInset = (double)weight * 0.6f;
					break;
				}
				// A zero-width shape is drawn as a vertical line from shape.Y down to the bottom
				// of its bounds; FlipMode then decides which of the two points counts as the
				// start.
				if ((double)shape.Width == 0.0)
				{
					PointF start = new PointF(shape.X, shape.Y);
					PointF end = new PointF(shape.X, shape.GetBounds().Bottom);
					// FlipMode 1 or 4 puts the start at the top, so the start inset pushes the top
					// point down and the end inset pulls the bottom point up.
					if (shape.FlipMode == 1 || shape.FlipMode == 4)
					{
						start.Y += (float)startInset;
						end.Y -= (float)endInset;
						graphics.DrawLineBetween(pen, start, end);
					}
					else
					{
						// In every other FlipMode the start is at the bottom: the start inset
						// raises the bottom point, the end inset lowers the top point, and the
						// line is passed bottom-first so the pen's start sits at the bottom.
						end.Y -= (float)startInset;
						start.Y += (float)endInset;
						graphics.DrawLineBetween(pen, end, start);
					}
				}
				else if ((double)shape.Height == 0.0)
				{
					// A zero-height shape (width not zero) becomes a horizontal line from X to X +
					// Width.
					PointF start = new PointF(shape.X, shape.Y);
					PointF end = new PointF(shape.X + shape.Width, shape.Y);
					// FlipMode 1 or 2 runs left to right; any other value swaps the roles so the
					// line is passed right-first and each inset applies to its own end.
					if (shape.FlipMode == 1 || shape.FlipMode == 2)
					{
						start.X += (float)startInset;
						end.X -= (float)endInset;
						graphics.DrawLineBetween(pen, start, end);
					}
					else
					{
						end.X -= (float)startInset;
						start.X += (float)endInset;
						graphics.DrawLineBetween(pen, end, start);
					}
				}
				else
				{
					// For a diagonal, each inset is split along the line's direction. With width
					// 30, height 40 and an inset of 1.2, the length is 50, so dx = 30 * 1.2 / 50 =
					// 0.72 and dy = 40 * 1.2 / 50 = 0.96.
					double length = Math.Sqrt(Math.Pow(shape.Width, 2.0) + Math.Pow(shape.Height, 2.0));
					double startDx = (double)shape.Width * startInset / length;
					double startDy = (double)shape.Height * startInset / length;
					double endDx = (double)shape.Width * endInset / length;
					double endDy = (double)shape.Height * endInset / length;
					PointF topLeft = new PointF(shape.X, shape.Y);
					PointF bottomLeft = new PointF(shape.X, shape.Y + shape.Height);
					PointF bottomRight = new PointF(shape.X + shape.Width, shape.Y + shape.Height);
					PointF topRight = new PointF(shape.X + shape.Width, shape.Y);
					// FlipMode 1 runs from the top-left corner to the bottom-right corner, so the
					// start point moves down-right and the end point moves up-left.
					if (shape.FlipMode == 1)
					{
						topLeft.X += (float)startDx;
						topLeft.Y += (float)startDy;
						bottomRight.X -= (float)endDx;
						bottomRight.Y -= (float)endDy;
						graphics.DrawLineBetween(pen, topLeft, bottomRight);
						// Only this diagonal branch records the drawn end points on the shape; the
						// vertical and horizontal branches leave StartPoint and EndPoint
						// unchanged.
						shape.StartPoint = topLeft;
						shape.EndPoint = bottomRight;
					}
					else if (shape.FlipMode == 2)
					{
						// FlipMode 2 runs from the bottom-left corner to the top-right corner; the
						// y offsets change sign because this diagonal rises.
						bottomLeft.X += (float)startDx;
						bottomLeft.Y -= (float)startDy;
						topRight.X -= (float)endDx;
						topRight.Y += (float)endDy;
						graphics.DrawLineBetween(pen, bottomLeft, topRight);
						shape.StartPoint = bottomLeft;
						shape.EndPoint = topRight;
					}
					else if (shape.FlipMode == 3)
					{
						// FlipMode 3 is the top-left to bottom-right diagonal drawn in reverse,
						// starting at the bottom-right corner.
						bottomRight.X -= (float)startDx;
						bottomRight.Y -= (float)startDy;
						topLeft.X += (float)endDx;
						topLeft.Y += (float)endDy;
						graphics.DrawLineBetween(pen, bottomRight, topLeft);
						shape.StartPoint = bottomRight;
						shape.EndPoint = topLeft;
					}
					else
					{
						// Any other FlipMode value draws from the top-right corner to the
						// bottom-left corner.
						topRight.X -= (float)startDx;
						topRight.Y += (float)startDy;
						bottomLeft.X += (float)endDx;
						bottomLeft.Y -= (float)endDy;
						graphics.DrawLineBetween(pen, topRight, bottomLeft);
						shape.StartPoint = topRight;
						shape.EndPoint = bottomLeft;
					}
				}
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Fills and outlines an ellipse that fills the shape's bounds, then lays the shape's text
		/// out in a rectangle inscribed in that ellipse.
		/// </summary>
		internal static void DrawFilledTextBox(IGraphicsContext graphics, ShapeElement shape)
		{
			GraphicsState state = graphics.Save();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF bounds = shape.GetBounds();
			// A hidden source shape, or bounds with zero width or height, draws nothing.
			if (shape.SourceShape.IsHidden || bounds.Width == 0f || bounds.Height == 0f)
			{
				return;
			}
			if (!shape.Fill.IsNoFill())
			{
				Brush brush = ShapeRenderer3.CreateSolidOrFillBrush(shape.Fill, shape.GetBounds());
				GraphicsPath path = new GraphicsPath();
				// A pie swept through a full 360 degrees gives a closed elliptical region, which
				// is then filled with the shape's fill brush.
				path.AddPie(bounds.X, bounds.Y, bounds.Width, bounds.Height, 0f, 360f);
				path.CloseFigure();
				graphics.FillPath(brush, path);
			}
			if (!shape.Line.IsHidden())
			{
				// Both arrowhead styles are set to const_0 before the pen is built, so the ellipse
				// outline carries no caps. Unlike DrawCheckBoxControl, this method does not put
				// the old styles back, so the shape's Line keeps const_0 afterwards.
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				graphics.DrawEllipse(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			RectangleF textBounds = shape.GetBounds();
			// GetEllipseInnerRect shrinks the box to the largest rectangle with the box's
			// proportions that fits inside the ellipse. When there is a visible outline, half its
			// weight is then taken off each side so the text stays inside the stroke.
			textBounds = ShapeRenderer2.GetEllipseInnerRect(textBounds);
			if (!shape.Line.IsHidden())
			{
				textBounds.Inflate(-(shape.Line.Weight / 2f), -(shape.Line.Weight / 2f));
			}
			// When the inscribed rectangle is shorter than one line of the font, it is grown to
			// exactly the font height, centred on its old middle. A 10-high rectangle with a
			// 16-high font moves up by 3 and becomes 16 high.
			if ((double)textBounds.Height < shape.Font.Height)
			{
				float offset = ((float)shape.Font.Height - textBounds.Height) / 2f;
				textBounds = new RectangleF(textBounds.X, textBounds.Y - offset, textBounds.Width, (float)shape.Font.Height);
			}
			// The value from GetFontScaleFactor is used as a horizontal indent. Alignments const_7
			// and const_9 move the left edge right by it (the width is kept); const_0 and const_8
			// take it off the width; other alignments are left unchanged.
			float indent = ShapeRenderer3.GetFontScaleFactor(shape.Font);
			TextAlignment textHorizontalAlignment = shape.TextHorizontalAlignment;
			if (textHorizontalAlignment != TextAlignment.const_7)
			{
				if (textHorizontalAlignment != TextAlignment.const_9)
				{
					if (textHorizontalAlignment == TextAlignment.const_0 || textHorizontalAlignment == TextAlignment.const_8)
					{
						textBounds.Width -= indent;
					}
				}
				else
				{
					textBounds.X += indent;
				}
			}
			else
			{
				textBounds.X += indent;
			}
			ShapeRenderer3.DrawShapeText(graphics, shape, textBounds, shape.Text, shape.GetTextOrientation(), shape.Font, shape.FontColor, shape.TextHorizontalAlignment, shape.TextVerticalAlignment, shape.TextDirection);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws only the shape's text, in black, with fixed orientation const_2 and alignments
		/// const_7 and const_9. Line and fill are not drawn.
		/// </summary>
		internal static void DrawTextOnly(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = shape.GetBounds();
			// As in DrawFilledTextBox, bounds shorter than the font are grown to the font height
			// around their centre, so at least one line can be laid out.
			if ((double)bounds.Height < shape.Font.Height)
			{
				float offset = ((float)shape.Font.Height - bounds.Height) / 2f;
				bounds = new RectangleF(bounds.X, bounds.Y - offset, bounds.Width, (float)shape.Font.Height);
			}
			ShapeRenderer3.DrawShapeText(graphics, shape, bounds, shape.Text, TextOrientation.const_2, shape.Font, Color.Black, TextAlignment.const_7, TextAlignment.const_9, shape.TextDirection);
		}

		/// <summary>
		/// Draws a frame with a gap in its top edge and writes the shape's text in that gap. The
		/// frame is drawn with a black one-pixel pen and the text is black.
		/// </summary>
		internal static void DrawCalloutBox(IGraphicsContext graphics, ShapeElement shape)
		{
			float leftGap = 8f;
			float rightGap = 8f;
			Pen pen = new Pen(Color.Black);
			SizeF textSize = graphics.MeasureString(shape.Text, shape.Font);
			RectangleF rect = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
			// If the text plus an 8-unit margin on each side fits inside the width, rightGap is
			// widened so the gap is exactly as wide as the text. For example, width 100 and text
			// width 40 give rightGap = 100 - 8 - 40 = 52, so the gap runs from X + 8 to X + 48.
			// Text that does not fit keeps the 8-unit default and runs over the frame.
			if (!((double)(textSize.Width + leftGap + rightGap) > (double)shape.Width))
			{
				rightGap = shape.Width - leftGap - textSize.Width;
			}
			GraphicsPath path = new GraphicsPath();
			// The path runs: the short top-left piece, the left side, the bottom (at Bottom - 1 so
			// it stays inside the box), the right side, and the top-right piece that stops
			// rightGap short of the right edge.
			path.AddLine(rect.X, rect.Y, rect.X + leftGap, rect.Y);
			path.AddLine(rect.X, rect.Y, rect.X, rect.Bottom - 1f);
			path.AddLine(rect.X, rect.Bottom - 1f, rect.Right, rect.Bottom - 1f);
			path.AddLine(rect.Right, rect.Bottom - 1f, rect.Right, rect.Y);
			path.AddLine(rect.Right, rect.Y, rect.Right - rightGap, rect.Y);
			graphics.DrawPath(pen, path);
			// The text box starts at the gap and is moved up by half the text height, so the text
			// is centred vertically on the top edge.
			RectangleF layoutRectangle = new RectangleF(rect.X + leftGap, rect.Y - textSize.Height / 2f, textSize.Width, textSize.Height);
			graphics.DrawStringInRect(shape.Text, shape.Font, new SolidBrush(Color.Black), layoutRectangle);
		}

		/// <summary>
		/// Draws a raised push button: a face filled with the system Control colour, edges drawn as
		/// lines, and the shape's text clipped to the button.
		/// </summary>
		internal static void DrawButton(IGraphicsContext graphics, ShapeElement shape)
		{
			Color btnFace = Color.FromKnownColor(KnownColor.Control);
			Color controlDark = Color.FromKnownColor(KnownColor.ControlDark);
			Color white = Color.White;
			Color black = Color.Black;
			RectangleF bounds = shape.GetBounds();
			graphics.FillRectangle(new SolidBrush(btnFace), bounds.X, bounds.Y, bounds.Width, bounds.Height);
			GraphicsPath shadowPath = new GraphicsPath();
			// The ControlDark shadow runs one pixel inside the bottom and right edges. It is drawn
			// first so that the black outline drawn later sits outside it.
			shadowPath.AddLine(bounds.X + 1f, bounds.Bottom - 1f, bounds.Right - 1f, bounds.Bottom - 1f);
			shadowPath.AddLine(bounds.Right - 1f, bounds.Y + 1f, bounds.Right - 1f, bounds.Bottom - 1f);
			graphics.DrawPath(new Pen(controlDark), shadowPath);
			GraphicsPath highlightPath = new GraphicsPath();
			// The white highlight covers the top and left edges at the outermost pixel.
			highlightPath.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Y);
			highlightPath.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom);
			graphics.DrawPath(new Pen(white), highlightPath);
			GraphicsPath outlinePath = new GraphicsPath();
			// A black line is drawn on the very bottom and right edges to finish the raised look.
			outlinePath.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
			outlinePath.AddLine(bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
			graphics.DrawPath(new Pen(black), outlinePath);
			// The clip is set inside a saved state, so text longer than the button is cut off and
			// the caller's clip comes back at Restore.
			GraphicsState state = graphics.Save();
			graphics.SetClip(shape.GetBounds());
			ShapeRenderer3.DrawShapeText(graphics, shape, shape.GetBounds(), shape.Text, shape.GetTextOrientation(), shape.Font, shape.FontColor, shape.TextHorizontalAlignment, shape.TextVerticalAlignment, shape.TextDirection);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws a check box or option button control: an optional fill and border, a 10-unit glyph
		/// 5 units in from the left and centred vertically, and the label to the right of the
		/// glyph.
		/// </summary>
		internal static void DrawCheckBoxControl(IGraphicsContext graphics, ShapeElement shape)
		{
			// The bounds are built from X, Y, Width and Height rather than GetBounds; the same
			// rectangle is passed to the glyph routines.
			RectangleF bounds = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
			if (!shape.Fill.IsNoFill())
			{
				Brush brush = ShapeRenderer3.CreateSolidOrFillBrush(shape.Fill, bounds);
				graphics.FillRect(brush, bounds);
			}
			if (!shape.Line.IsHidden())
			{
				// The arrowhead styles are kept, cleared while the pen is built so the border has
				// no caps, and put back at the end, so the shape's Line is unchanged after the
				// call.
				ArrowheadStyle startStyle = shape.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endStyle = shape.Line.GetEndArrowheadStyle();
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				RectangleF frame = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
				// Growing the frame by half the line weight puts the whole stroke outside the
				// bounds, so the border never covers the fill or the glyph.
				frame.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
				graphics.DrawRectangle(pen, frame.X, frame.Y, frame.Width, frame.Height);
				shape.Line.SetBeginArrowheadStyle(startStyle);
				shape.Line.SetEndArrowheadStyle(endStyle);
			}
			// Only the CheckBox and RadioButton kinds get a glyph; any other kind gets the fill,
			// border and label only.
			if (shape.Type == ShapeKind.CheckBox)
			{
				ShapeRenderer2.DrawCheckBoxGlyph(graphics, shape, bounds);
			}
			else if (shape.Type == ShapeKind.RadioButton)
			{
				ShapeRenderer2.DrawOptionButtonGlyph(graphics, shape, bounds);
			}
			// These repeat the glyph's 5-unit margin and 10-unit size so that the label can start
			// just right of the glyph.
			float margin = 5f;
			float glyphSize = 10f;
			RectangleF glyphBounds = new RectangleF(bounds.X + margin, bounds.Y + (bounds.Height - glyphSize) / 2f, glyphSize, glyphSize);
			StringFormat stringFormat = new StringFormat();
			// LineLimit makes measuring and drawing keep only lines that fit completely in the
			// layout height, so no half line is shown.
			stringFormat.FormatFlags |= StringFormatFlags.LineLimit;
			// The layout width is the shape width plus 1, but never less than the width of the
			// first character (or of "a" when the text is empty), so at least one character can
			// always fit.
			float layoutWidth = shape.Width + 1f;
			string firstChar = "a";
			if (shape.Text.Length > 0)
			{
				firstChar = shape.Text.Substring(0, 1);
			}
			SizeF charSize = graphics.MeasureString(firstChar, shape.Font);
			if (layoutWidth < charSize.Width)
			{
				layoutWidth = charSize.Width;
			}
			// The layout height leaves 10 units for vertical padding, but is never less than one
			// character's height; for example, a 14-high shape with an 18-high font still gets 18.
			float layoutHeight = shape.Height - 10f;
			if (layoutHeight <= charSize.Height)
			{
				layoutHeight = charSize.Height;
			}
			SizeF layoutArea = new SizeF(layoutWidth, layoutHeight);
			SizeF textSize = graphics.MeasureStringInArea(shape.Text, shape.Font, layoutArea, stringFormat);
			// The measured text is placed 1 unit right of the glyph and centred vertically in the
			// bounds.
			RectangleF textBounds = new RectangleF(glyphBounds.Right + 1f, bounds.Y + (bounds.Height - textSize.Height) / 2f, textSize.Width, textSize.Height);
			graphics.DrawFormattedString(shape.Text, shape.Font, new SolidBrush(shape.FontColor), textBounds, stringFormat);
		}

		/// <summary>
		/// Draws the 10-unit check box glyph for the shape's check state, clipped to the control's
		/// bounds.
		/// </summary>
		private static void DrawCheckBoxGlyph(IGraphicsContext graphics, ShapeElement shape, RectangleF bounds)
		{
			GraphicsState state = graphics.Save();
			RectangleF clip = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// A width or height of zero or less is replaced by 0.01 so that SetClip always gets a
			// rectangle with a positive size.
			if (clip.Width <= 0f)
			{
				clip.Width = 0.01f;
			}
			if (clip.Height <= 0f)
			{
				clip.Height = 0.01f;
			}
			graphics.SetClip(clip);
			float margin = 5f;
			float glyphSize = 10f;
			// The glyph box is 5 units in from the left edge and centred vertically: in a 30-high
			// control its top is at Y + 10.
			RectangleF box = new RectangleF(bounds.X + margin, bounds.Y + (bounds.Height - glyphSize) / 2f, glyphSize, glyphSize);
			CheckState checkState = shape.GetCheckState();
			// CheckState.const_1 draws a tick mark, const_2 fills the box with a 50%
			// black-and-white hatch, and any other state leaves the box empty.
			if (checkState != CheckState.const_1)
			{
				if (checkState == CheckState.const_2)
				{
					Brush brush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
					graphics.FillRectangle(brush, box.X, box.Y, box.Width, box.Height);
				}
			}
			else
			{
				GraphicsPath checkMark = new GraphicsPath();
				// The tick is two segments in box coordinates: from (3,6) down to (5,8), then up
				// to (7,4).
				checkMark.AddLine(box.X + 3f, box.Y + 6f, box.X + 5f, box.Y + 8f);
				checkMark.AddLine(box.X + 5f, box.Y + 8f, box.X + 7f, box.Y + 4f);
				graphics.DrawPath(new Pen(Color.Black), checkMark);
			}
			// The black square is drawn after the state mark, so the hatch never covers the box
			// edge.
			graphics.DrawRectangle(new Pen(Color.Black), box.X, box.Y, box.Width, box.Height);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws the round option button glyph in the same 10-unit spot as the check box: a black
		/// ring, a white inside and, for CheckState.const_1, a black dot.
		/// </summary>
		private static void DrawOptionButtonGlyph(IGraphicsContext graphics, ShapeElement shape, RectangleF bounds)
		{
			GraphicsState state = graphics.Save();
			RectangleF clip = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			if (clip.Width <= 0f)
			{
				clip.Width = 0.01f;
			}
			if (clip.Height <= 0f)
			{
				clip.Height = 0.01f;
			}
			graphics.SetClip(clip);
			float margin = 5f;
			float glyphSize = 10f;
			RectangleF circle = new RectangleF(bounds.X + margin, bounds.Y + (bounds.Height - glyphSize) / 2f, glyphSize, glyphSize);
			// The black ring is a full 360-degree pie outline around the 10-unit square.
			graphics.DrawPie(new Pen(Color.Black), circle.X, circle.Y, circle.Width, circle.Height, 0f, 360f);
			Brush brush = new SolidBrush(Color.White);
			// The white fill is 1 unit smaller on each side, so the black ring stays visible
			// around it; the sweep starts at -90 degrees.
			graphics.FillPie(brush, circle.X + 1f, circle.Y + 1f, circle.Width - 2f, circle.Height - 2f, -90f, 450f);
			if (shape.GetCheckState() == CheckState.const_1)
			{
				// The selected dot is 5 units across and offset 2.5 units, so it is centred in the
				// 10-unit circle.
				graphics.FillPie(new SolidBrush(Color.Black), circle.X + 2.5f, circle.Y + 2.5f, glyphSize / 2f, glyphSize / 2f, 0f, 360f);
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws a list box: a white list area showing items from the top index down, outlines
		/// around selected rows, and a 14-unit scroll column with up and down buttons and, when not
		/// every item is shown, a thumb.
		/// </summary>
		internal static void DrawListBoxControl(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = shape.GetBounds();
			float scrollWidth = 14f;
			// The list area is the bounds minus the 14-unit scroll column on the right.
			RectangleF listBounds = new RectangleF(bounds.X, bounds.Y, bounds.Width - scrollWidth, bounds.Height);
			graphics.FillRectangle(new SolidBrush(Color.White), listBounds.X, listBounds.Y, listBounds.Width, listBounds.Height);
			GraphicsPath borderPath = new GraphicsPath();
			// Only the top, left and bottom edges are outlined; the right side meets the scroll
			// column.
			borderPath.AddLine(listBounds.X, listBounds.Y, listBounds.Right, listBounds.Y);
			borderPath.AddLine(listBounds.X, listBounds.Y, listBounds.X, listBounds.Bottom);
			borderPath.AddLine(listBounds.X, listBounds.Bottom, listBounds.Right, listBounds.Bottom);
			graphics.DrawPath(new Pen(Color.Black), borderPath);
			// Every row is as tall as the measured height of "a" in the shape's font.
			SizeF charSize = graphics.MeasureString("a", shape.Font);
			float itemHeight = charSize.Height;
			float itemY = bounds.Y + 1f;
			int index = shape.GetTopIndex();
			// Rows are drawn from GetTopIndex while items remain and the next row starts above
			// Bottom - 1. A null item list draws no rows, and the last row may be cut off at the
			// bottom.
			while (shape.GetItems() != null && index < shape.GetItems().Count && itemY < bounds.Bottom - 1f)
			{
				string item = Convert.ToString(shape.GetItems()[index]);
				RectangleF itemBounds = new RectangleF(bounds.X + 1f, itemY, listBounds.Width - 2f, itemHeight);
				graphics.DrawStringInRect(item, shape.Font, new SolidBrush(shape.FontColor), itemBounds);
				if (shape.GetSelectedItems() != null)
				{
					foreach (object value in shape.GetSelectedItems())
					{
						// Each selected value is turned into a 16-bit integer and compared with
						// the row index; every match draws a black outline around that row.
						if (Convert.ToInt16(value) == index)
						{
							graphics.DrawRectangle(new Pen(Color.Black), itemBounds.X, itemBounds.Y, itemBounds.Width, itemBounds.Height);
						}
					}
				}
				itemY += itemHeight;
				index++;
			}
			// lastIndex is the last item drawn. When no row was drawn it is GetTopIndex() - 1.
			int lastIndex = index - 1;
			// The scroll column starts 1 unit right of the list area and is filled with a fixed
			// light grey, one unit taller than the bounds.
			RectangleF scrollBounds = new RectangleF(listBounds.Right + 1f, listBounds.Y, scrollWidth, bounds.Height);
			graphics.FillRectangle(new SolidBrush(Color.FromArgb(212, 208, 200)), scrollBounds.X, scrollBounds.Y, scrollBounds.Width, scrollBounds.Height + 1f);
			// The 11-unit up button is drawn here line by line. It matches DrawScrollButton except
			// for that helper's extra lines below the bottom edge.
			RectangleF upButton = new RectangleF(scrollBounds.X, scrollBounds.Y, scrollWidth, 11f);
			graphics.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.Control)), upButton.X, upButton.Y, upButton.Width, upButton.Height);
			graphics.DrawLine(new Pen(Color.White), upButton.X + 1f, upButton.Y + 1f, upButton.X + 1f, upButton.Bottom - 1f);
			graphics.DrawLine(new Pen(Color.FromKnownColor(KnownColor.ControlDark)), upButton.X + 1f, upButton.Bottom, upButton.Right - 2f, upButton.Bottom);
			graphics.DrawLine(new Pen(Color.FromKnownColor(KnownColor.ControlDark)), upButton.Right - 1f, upButton.Y + 1f, upButton.Right - 1f, upButton.Bottom - 1f);
			GraphicsPath edgePath = new GraphicsPath();
			edgePath.AddLine(upButton.Right, upButton.Y, upButton.Right, upButton.Bottom);
			edgePath.AddLine(upButton.Right - 1f, upButton.Bottom, upButton.Right, upButton.Bottom);
			graphics.DrawPath(new Pen(Color.Black), edgePath);
			// A 2 by 2 black square at offset (5,5) marks the button.
			graphics.FillRectangle(new SolidBrush(Color.Black), upButton.X + 5f, upButton.Y + 5f, 2f, 2f);
			// The down button sits at the bottom of the column and is drawn with DrawScrollButton.
			RectangleF downButton = new RectangleF(scrollBounds.X, scrollBounds.Bottom - 11f, scrollWidth, 11f);
			ShapeRenderer2.DrawScrollButton(graphics, downButton);
			graphics.FillRectangle(new SolidBrush(Color.Black), downButton.X + 5f, downButton.Y + 5f, 2f, 2f);
			// The number of visible rows is lastIndex - top + 1, so the thumb appears only when
			// fewer rows are shown than there are items.
			if (shape.GetItems() != null && lastIndex - shape.GetTopIndex() < shape.GetItems().Count - 1)
			{
				// The thumb height and offset are fractions of the track left between the two
				// 11-unit buttons. With 20 items, top index 0, 5 rows shown and a bounds height of
				// 100, the track is 78, the thumb height is 5 / 20 * 78 = 19.5 and the offset is 1
				// / 20 * 78 = 3.9.
				float thumbHeight = (float)(lastIndex + 1) / (float)shape.GetItems().Count * (bounds.Height - upButton.Height - downButton.Height);
				float thumbOffset = (float)(shape.GetTopIndex() + 1) / (float)shape.GetItems().Count * (bounds.Height - upButton.Height - downButton.Height);
				RectangleF thumb = new RectangleF(scrollBounds.X, scrollBounds.Y + upButton.Height + thumbOffset, scrollWidth, thumbHeight);
				ShapeRenderer2.DrawScrollButton(graphics, thumb);
			}
		}

		/// <summary>
		/// Draws a combo box: a white field, a square drop button with a down-pointing triangle at
		/// the right end, the selected value as text, and a grey outline.
		/// </summary>
		internal static void DrawComboBoxControl(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = shape.GetBounds();
			graphics.FillRectangle(new SolidBrush(Color.White), bounds.X, bounds.Y, bounds.Width, bounds.Height);
			float buttonWidth = 0f;
			// The button is square, with a side equal to the smaller of the width and height.
			if (bounds.Width > bounds.Height)
			{
				buttonWidth = bounds.Height;
			}
			else
			{
				buttonWidth = bounds.Width;
			}
			RectangleF button = new RectangleF(bounds.Right - buttonWidth, bounds.Y, buttonWidth, bounds.Height);
			ShapeRenderer2.DrawButtonFace(graphics, button);
			// The triangle's width is half the button's smaller side and its height is half of
			// that. For a 20 by 20 button: width 10, height 5.
			float arrowWidth = button.Width / 2f;
			if (button.Height < button.Width)
			{
				arrowWidth = button.Height / 2f;
			}
			float arrowHeight = arrowWidth / 2f;
			// The tip sits 0.4 of the triangle height below the button centre and the base sits
			// one triangle height above the tip. For the 20 by 20 button the tip is at centre + 2
			// and the base at centre - 3, from x - 5 to x + 5.
			PointF tip = new PointF(button.X + button.Width / 2f, button.Y + button.Height / 2f + arrowHeight * 0.4f);
			PointF left = new PointF(tip.X - arrowWidth / 2f, tip.Y - arrowHeight);
			PointF right = new PointF(tip.X + arrowWidth / 2f, left.Y);
			graphics.FillPolygon(new SolidBrush(Color.Black), new PointF[]
			{
				tip,
				left,
				right
			});
			// Text is drawn only when the field is wider than it is tall (so it is not all button)
			// and SelectedValue is neither null nor empty. It is padded 5 units from the left and
			// uses alignments const_7 and const_1.
			if (((double)bounds.Width > (double)bounds.Height && shape.SelectedValue != null) && shape.SelectedValue != "")
			{
				RectangleF rect = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
				rect.X += 5f;
				ShapeRenderer3.DrawShapeText(graphics, shape, rect, shape.SelectedValue, shape.GetTextOrientation(), shape.Font, shape.FontColor, TextAlignment.const_7, TextAlignment.const_1, shape.TextDirection);
			}
			// The outline is drawn last, so it sits over the edges of the button face.
			graphics.DrawRectangle(new Pen(Color.FromArgb(130, 135, 144)), bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Draws a framed text box with a drop shadow inside a translated coordinate space, then
		/// resets the transform and draws a line with an arrow cap at its start. Both the
		/// translation and the arrow's end points depend on where GetUpperLeftRow and
		/// GetUpperLeftColumn fall compared with shape.Row and shape.Column.
		/// </summary>
		internal static void DrawCellArrowLine(IGraphicsContext graphics, ShapeElement shape)
		{
			// Four cases. Upper-left row greater than Row with upper-left column + 1 not above
			// Column shifts by OffsetX only. Column + 1 above Column with row not above Row shifts
			// by OffsetY only. Both above shifts by nothing. Otherwise both offsets apply.
			if ((float)shape.GetUpperLeftRow() > (float)shape.Row && (float)shape.GetUpperLeftColumn() + 1f <= (float)shape.Column)
			{
				graphics.TranslateTransform(shape.GetOffsetX(), 0f);
			}
			else if ((float)shape.GetUpperLeftColumn() + 1f > (float)shape.Column && (float)shape.GetUpperLeftRow() <= (float)shape.Row)
			{
				graphics.TranslateTransform(0f, shape.GetOffsetY());
			}
			else if ((float)shape.GetUpperLeftColumn() + 1f > (float)shape.Column && (float)shape.GetUpperLeftRow() > (float)shape.Row)
			{
				graphics.TranslateTransform(0f, 0f);
			}
			else
			{
				graphics.TranslateTransform(shape.GetOffsetX(), shape.GetOffsetY());
			}
			// The frame, text and shadow below are all drawn in the translated space set above.
			ShapeRenderer2.DrawCellFrame(graphics, shape);
			RectangleF textBounds = shape.GetBounds();
			// The text is inset 3 units horizontally and 1 unit vertically from the bounds.
			textBounds.Inflate(-3f, -1f);
			ShapeRenderer3.DrawShapeText(graphics, shape, textBounds, shape.Text, TextOrientation.const_2, shape.Font, Color.Black, TextAlignment.const_7, TextAlignment.const_9, shape.TextDirection);
			RectangleF bounds = shape.GetBounds();
			PointF arrowStart = new PointF(bounds.X, bounds.Y);
			// The shadow is two 3-unit-wide strokes: one down the right side, offset 1 unit out
			// and starting 3 units below the top, and one along the bottom, starting 3 units in
			// from the left.
			PointF shadowTop = new PointF(bounds.Right + 1f, bounds.Y + 3f);
			PointF shadowBottom = new PointF(bounds.Right + 1f, bounds.Bottom + 2f);
			PointF shadowLeft = new PointF(bounds.X + 3f, bounds.Bottom + 1f);
			Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
			pen.Width = 3f;
			graphics.DrawLineBetween(pen, shadowTop, shadowBottom);
			shadowBottom = new PointF(bounds.Right + 3f, bounds.Bottom + 1f);
			graphics.DrawLineBetween(pen, shadowLeft, shadowBottom);
			// ResetTransform removes the translation and any transform set before this call, so
			// the arrow coordinates below are in the context's untransformed space.
			graphics.ResetTransform();
			pen.Width = 1f;
			// The pen from CreateLinePen is changed in place: its width goes back to 1 and a 3 by
			// 3 arrow cap is put on the start of the line.
			AdjustableArrowCap arrowCap = new AdjustableArrowCap(3f, 3f);
			pen.CustomStartCap = arrowCap;
			// By default the arrow runs from the bounds' top-left corner to (OffsetX, OffsetY).
			// This is used in the last translation case and whenever no branch below replaces it.
			PointF arrowEnd = new PointF(shape.GetOffsetX(), shape.GetOffsetY());
			if ((float)shape.GetUpperLeftRow() > (float)shape.Row && (float)shape.GetUpperLeftColumn() + 1f <= (float)shape.Column)
			{
				// The arrow starts 5 units above the bottom of the image bounds on the left edge
				// and ends at OffsetX on the top edge. When OffsetY is less than the bounds
				// height, the start moves up to OffsetY.
				arrowStart = new PointF(0f, shape.GetImageBounds().Height - 5f);
				arrowEnd = new PointF(shape.GetOffsetX(), 0f);
				if (shape.GetOffsetY() < shape.GetBounds().Height)
				{
					arrowStart = new PointF(0f, shape.GetOffsetY());
				}
			}
			else if ((float)shape.GetUpperLeftColumn() + 1f > (float)shape.Column && (float)shape.GetUpperLeftRow() <= (float)shape.Row)
			{
				// The mirror of the case above: the start sits on the top edge, 5 units left of
				// the image bounds' right side, unless OffsetX is less than the bounds width. The
				// end sits at the bounds width, at height OffsetY.
				arrowStart = new PointF(shape.GetImageBounds().Width - 5f, 0f);
				arrowEnd = new PointF(shape.GetBounds().Width, shape.GetOffsetY());
				if (shape.GetOffsetX() < shape.GetBounds().Width)
				{
					arrowStart = new PointF(shape.GetOffsetX(), 0f);
				}
			}
			else if ((float)shape.GetUpperLeftColumn() + 1f > (float)shape.Column && (float)shape.GetUpperLeftRow() > (float)shape.Row)
			{
				// When both the row and the column compare above, the end points depend on whether
				// each offset passes the bounds size. If neither offset passes, the defaults set
				// before the branches are kept.
				if (shape.GetOffsetY() > shape.GetBounds().Height && shape.GetOffsetX() > shape.GetBounds().Width)
				{
					arrowStart = new PointF(shape.GetImageBounds().Width - 5f, shape.GetOffsetY());
					arrowEnd = new PointF(shape.GetBounds().Width, shape.GetBounds().Height);
				}
				else if (shape.GetOffsetY() <= shape.GetBounds().Height && shape.GetOffsetX() > shape.GetBounds().Width)
				{
					arrowStart = new PointF(shape.GetImageBounds().Width - 5f, shape.GetOffsetY());
					arrowEnd = new PointF(shape.GetBounds().Width, 0f);
				}
				else if (shape.GetOffsetY() > shape.GetBounds().Height && shape.GetOffsetX() <= shape.GetBounds().Width)
				{
					arrowStart = new PointF(shape.GetOffsetX(), shape.GetImageBounds().Height - 5f);
					arrowEnd = new PointF(shape.GetImageBounds().Width - 5f, shape.GetBounds().Height);
				}
			}
			// The arrow is drawn with the untransformed coordinates chosen above.
			graphics.DrawLineBetween(pen, arrowStart, arrowEnd);
		}

		/// <summary>
		/// Draws a picture shape under the shape's own flip and rotation transform: an optional
		/// fill, the image (cropped, or with brightness and contrast applied), and an optional
		/// border.
		/// </summary>
		internal static void DrawPictureShape(IGraphicsContext graphics, ShapeElement shape)
		{
			// SetTransform replaces the whole current transform with the one from
			// CreateShapeTransform; nothing else here sets it back.
			graphics.SetTransform(ShapeRenderer2.CreateShapeTransform(shape));
			RectangleF rectF = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
			if (!shape.Fill.IsNoFill())
			{
				Brush brush = ShapeRenderer3.CreateSolidOrFillBrush(shape.Fill, rectF);
				graphics.FillRect(brush, rectF);
			}
			// The source shape must really be a picture for this cast to work. LoadPictureImage
			// returns null when there is no usable image data, and then the method stops without
			// drawing the border.
			Aspose.Cells.Drawing.Picture picture = (Aspose.Cells.Drawing.Picture)shape.SourceShape;
			Image image = ShapeRenderer2.LoadPictureImage(picture);
			if (image == null)
			{
				return;
			}
			double leftCrop = shape.SourceShape.FormatPicture.LeftCrop;
			double rightCrop = shape.SourceShape.FormatPicture.RightCrop;
			double topCrop = shape.SourceShape.FormatPicture.TopCrop;
			double bottomCrop = shape.SourceShape.FormatPicture.BottomCrop;
			// Crop values are fractions of the image size. A 200 by 100 image with a left crop of
			// 0.1 and a right crop of 0.2 gives srcx = 20 and srcwidth = 200 * 0.7 = 140.
			float srcx = (float)((double)image.Size.Width * leftCrop);
			float srcy = (float)((double)image.Size.Height * topCrop);
			float srcwidth = (float)((double)image.Size.Width * (1.0 - leftCrop - rightCrop));
			float srcheight = (float)((double)image.Size.Height * (1.0 - topCrop - bottomCrop));
			// The source rectangle is grown by half a pixel on every side before the cropped part
			// is drawn.
			RectangleF rect = new RectangleF(srcx - 0.5f, srcy - 0.5f, srcwidth + 1f, srcheight + 1f);
			// When any crop is set, the cropped part is drawn into the shape box and brightness
			// and contrast are skipped. They are applied only to uncropped images.
			if (leftCrop + rightCrop + topCrop + bottomCrop != 0.0)
			{
				graphics.DrawImagePart(image, rectF, rect, GraphicsUnit.Pixel);
			}
			else
			{
				// Brightness needs a non-zero width and height after conversion to int, since
				// ApplyBrightness makes a bitmap of exactly that size; a width of 0.7, for
				// example, becomes 0 and skips it.
				if (shape.SourceShape.FormatPicture.Brightness != 0.0 && (int)shape.Width != 0 && (int)shape.Height != 0)
				{
					image = ShapeRenderer2.ApplyBrightness(image, shape);
				}
				// Contrast runs after brightness, on its output when there was one, so the two
				// effects stack.
				if (shape.SourceShape.FormatPicture.Contrast != 0.0)
				{
					image = ShapeRenderer2.ApplyContrast(image, shape);
				}
				graphics.DrawImage(image, shape.X, shape.Y, shape.Width, shape.Height);
			}
			// Disposes the image that was drawn: the loaded image, or the last bitmap made from
			// it.
			image.Dispose();
			if (!shape.Line.IsHidden())
			{
				// The border is drawn after the image, grown by half the line weight so it falls
				// outside the picture. The arrowhead styles are cleared for the pen and then put
				// back.
				ArrowheadStyle startStyle = shape.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endStyle = shape.Line.GetEndArrowheadStyle();
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				rectF.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
				graphics.DrawRectangle(pen, rectF.X, rectF.Y, rectF.Width, rectF.Height);
				shape.Line.SetBeginArrowheadStyle(startStyle);
				shape.Line.SetEndArrowheadStyle(endStyle);
			}
		}

		/// <summary>
		/// Draws a vertical scroll bar from fixed grey values: a light background, shaded edge
		/// lines, two pixel grids at the ends, and a 7-line-high thumb whose position follows
		/// CurrentValue.
		/// </summary>
		internal static void DrawScrollBarControl(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = shape.GetBounds();
			graphics.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), bounds.X, bounds.Y, bounds.Width, bounds.Height);
			// Six one-pixel rows are drawn upward from Bottom - 1, one shade each.
			float lineY = bounds.Bottom - 1f;
			int[] bottomShades = new int[]
			{
				234,
				244,
				244,
				243,
				242,
				241
			};
			foreach (int shade in bottomShades)
			{
				graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), bounds.Left, lineY, bounds.Right, lineY);
				lineY -= 1f;
			}
			// Six one-pixel columns are drawn rightward from the left edge, one shade each.
			float x = bounds.Left;
			int[] leftShades = new int[]
			{
				248,
				227,
				227,
				231,
				237,
				239
			};
			foreach (int shade in leftShades)
			{
				graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), x, bounds.Top, x, bounds.Bottom);
				x += 1f;
			}
			// Three one-pixel columns are drawn leftward from Right - 1.
			x = bounds.Right - 1f;
			int[] rightShades = new int[]
			{
				234,
				242,
				241
			};
			foreach (int shade in rightShades)
			{
				graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), x, bounds.Top, x, bounds.Bottom);
				x -= 1f;
			}
			// A grid of grey levels, 10 rows by 15 columns, drawn one pixel at a time near the top
			// of the bar.
			int[,] upArrowPixels = new int[,]
			{
				{
					245,
					246,
					243,
					241,
					236,
					246,
					238,
					249,
					243,
					242,
					241,
					240,
					240,
					240,
					240
				},
				{
					237,
					235,
					232,
					237,
					242,
					245,
					247,
					244,
					244,
					244,
					242,
					242,
					241,
					240,
					240
				},
				{
					240,
					245,
					242,
					239,
					250,
					243,
					243,
					34,
					246,
					244,
					243,
					241,
					240,
					240,
					240
				},
				{
					244,
					231,
					242,
					247,
					245,
					249,
					32,
					36,
					66,
					249,
					242,
					242,
					242,
					241,
					240
				},
				{
					239,
					247,
					245,
					248,
					236,
					33,
					42,
					89,
					88,
					78,
					254,
					243,
					248,
					240,
					234
				},
				{
					241,
					247,
					243,
					246,
					31,
					55,
					86,
					117,
					116,
					93,
					78,
					240,
					244,
					246,
					244
				},
				{
					238,
					243,
					247,
					45,
					78,
					125,
					153,
					154,
					155,
					148,
					126,
					113,
					252,
					237,
					247
				},
				{
					243,
					247,
					104,
					138,
					176,
					191,
					186,
					191,
					191,
					196,
					195,
					193,
					167,
					246,
					246
				},
				{
					241,
					249,
					242,
					249,
					241,
					251,
					247,
					244,
					239,
					246,
					247,
					239,
					239,
					243,
					247
				},
				{
					242,
					245,
					249,
					243,
					243,
					241,
					244,
					247,
					247,
					250,
					248,
					240,
					250,
					249,
					234
				}
			};
			int rows = ArrayDimensionHelper.GetLength(upArrowPixels, 0);
			int columns = ArrayDimensionHelper.GetLength(upArrowPixels, 1);
			// The grid is centred horizontally in the bar and centred vertically in a square at
			// the top whose side equals the bar's width. rows / 2 and columns / 2 are integer
			// divisions, so a 15-column grid is offset by 7.
			float originX = bounds.X + bounds.Width / 2f - (float)(columns / 2);
			float originY = bounds.Y + bounds.Width / 2f - (float)(rows / 2);
			float y = originY;
			for (int row = 0; row < rows; row++)
			{
				x = originX;
				for (int column = 0; column < columns; column++)
				{
					int shade = upArrowPixels[row, column];
					// Each cell becomes a one-unit line segment in its own grey, which acts as a
					// single pixel.
					graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), x, y, x + 1f, y);
					x += 1f;
				}
				y += 1f;
			}
			// A second grid of grey levels, 9 rows by 14 columns, placed the same way but centred
			// in a square of the bar's width at the bottom.
			int[,] downArrowPixels = new int[,]
			{
				{
					242,
					248,
					241,
					245,
					249,
					242,
					243,
					246,
					245,
					241,
					251,
					238,
					244,
					245
				},
				{
					244,
					245,
					243,
					240,
					245,
					244,
					249,
					247,
					241,
					248,
					243,
					247,
					249,
					245
				},
				{
					246,
					55,
					45,
					31,
					29,
					35,
					28,
					26,
					37,
					41,
					84,
					122,
					244,
					233
				},
				{
					244,
					247,
					100,
					104,
					88,
					84,
					91,
					85,
					108,
					156,
					180,
					238,
					245,
					251
				},
				{
					244,
					245,
					249,
					124,
					130,
					132,
					121,
					155,
					183,
					204,
					246,
					247,
					245,
					239
				},
				{
					241,
					241,
					246,
					243,
					133,
					139,
					154,
					178,
					198,
					241,
					245,
					245,
					241,
					243
				},
				{
					240,
					241,
					246,
					242,
					247,
					132,
					185,
					205,
					254,
					244,
					253,
					238,
					237,
					239
				},
				{
					240,
					239,
					245,
					244,
					242,
					251,
					189,
					244,
					241,
					246,
					236,
					238,
					247,
					241
				},
				{
					240,
					239,
					240,
					241,
					244,
					245,
					246,
					245,
					244,
					240,
					240,
					240,
					240,
					240
				}
			};
			rows = ArrayDimensionHelper.GetLength(downArrowPixels, 0);
			columns = ArrayDimensionHelper.GetLength(downArrowPixels, 1);
			originX = bounds.X + bounds.Width / 2f - (float)(columns / 2);
			originY = bounds.Bottom - bounds.Width / 2f - (float)(rows / 2);
			y = originY;
			for (int row = 0; row < rows; row++)
			{
				x = originX;
				for (int column = 0; column < columns; column++)
				{
					int shade = downArrowPixels[row, column];
					graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), x, y, x + 1f, y);
					x += 1f;
				}
				y += 1f;
			}
			// Grey levels for the thumb's seven horizontal rows, top to bottom. The values after
			// it are the thumb's left and right edge shades, its four corner pixels, and a 5 by 6
			// grid drawn at its left end.
			int[] thumbShades = new int[]
			{
				154,
				227,
				221,
				215,
				211,
				221,
				150
			};
			int thumbOuterRight = 150;
			int thumbInnerRight = 207;
			int thumbLeft = 151;
			int[] thumbCornerShades = new int[]
			{
				203,
				206,
				199,
				187
			};
			int[,] thumbGripPixels = new int[,]
			{
				{
					246,
					246,
					246,
					242,
					241,
					239
				},
				{
					245,
					245,
					243,
					240,
					238,
					236
				},
				{
					245,
					243,
					240,
					236,
					234,
					232
				},
				{
					244,
					241,
					236,
					233,
					231,
					230
				},
				{
					228,
					241,
					239,
					236,
					235,
					234
				}
			};
			// The thumb centre is placed along the track between the two end squares, in
			// proportion to CurrentValue / (Max - Min). With Y = 0, width 17, height 200,
			// CurrentValue 50, Min 0 and Max 100, the centre is 17 + 166 * 0.5 = 100.
			float thumbCenter = bounds.Y + bounds.Width + (bounds.Height - 2f * bounds.Width) * shape.CurrentValue / (shape.Max - shape.Min);
			rows = ArrayDimensionHelper.GetLength(thumbGripPixels, 0);
			columns = ArrayDimensionHelper.GetLength(thumbGripPixels, 1);
			// The grid starts 2 units in from the left and 2 units above the thumb centre, so its
			// 5 rows cover centre - 2 to centre + 2.
			originX = bounds.X + 2f;
			originY = thumbCenter - 2f;
			y = originY;
			for (int row = 0; row < rows; row++)
			{
				x = originX;
				for (int column = 0; column < columns; column++)
				{
					int shade = thumbGripPixels[row, column];
					graphics.DrawLine(new Pen(Color.FromArgb(shade, shade, shade)), x, y, x + 1f, y);
					x += 1f;
				}
				y += 1f;
			}
			// Four single-pixel corner marks sit 3 units above and below the centre, near each
			// side.
			graphics.DrawLine(new Pen(Color.FromArgb(thumbCornerShades[0], thumbCornerShades[0], thumbCornerShades[0])), bounds.X + 1f, thumbCenter - 3f, bounds.X + 2f, thumbCenter - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(thumbCornerShades[1], thumbCornerShades[1], thumbCornerShades[1])), bounds.Right - 3f, thumbCenter - 3f, bounds.Right - 2f, thumbCenter - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(thumbCornerShades[2], thumbCornerShades[2], thumbCornerShades[2])), bounds.X + 1f, thumbCenter + 3f, bounds.X + 2f, thumbCenter + 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(thumbCornerShades[3], thumbCornerShades[3], thumbCornerShades[3])), bounds.Right - 3f, thumbCenter + 3f, bounds.Right - 2f, thumbCenter + 3f);
			// Rows 1 to 5 of the thumb continue from the right end of the grid to Right - 3.
			x = bounds.X + 2f + (float)ArrayDimensionHelper.GetLength(thumbGripPixels, 1);
			y = thumbCenter - 2f;
			for (int i = 1; i < thumbShades.Length - 1; i++)
			{
				graphics.DrawLine(new Pen(Color.FromArgb(thumbShades[i], thumbShades[i], thumbShades[i])), x, y, bounds.Right - 3f, y);
				y += 1f;
			}
			// Rows 0 and 6 are the full-width top and bottom edges of the thumb, at centre - 3 and
			// centre + 3.
			x = bounds.X + 2f;
			y = thumbCenter - 3f;
			graphics.DrawLine(new Pen(Color.FromArgb(thumbShades[0], thumbShades[0], thumbShades[0])), x, y, bounds.Right - 3f, y);
			x = bounds.X + 2f;
			y = thumbCenter + 3f;
			graphics.DrawLine(new Pen(Color.FromArgb(thumbShades[6], thumbShades[6], thumbShades[6])), x, y, bounds.Right - 3f, y);
			// The vertical edge lines cover centre - 2 to centre + 2: one on the left, and two
			// shades on the right side.
			graphics.DrawLine(new Pen(Color.FromArgb(thumbLeft, thumbLeft, thumbLeft)), bounds.X + 1f, thumbCenter - 2f, bounds.X + 1f, thumbCenter + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(thumbOuterRight, thumbOuterRight, thumbOuterRight)), bounds.Right - 2f, thumbCenter - 2f, bounds.Right - 2f, thumbCenter + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(thumbInnerRight, thumbInnerRight, thumbInnerRight)), bounds.Right - 3f, thumbCenter - 2f, bounds.Right - 3f, thumbCenter + 2f);
		}

		/// <summary>
		/// Draws a spin button: the bounds split into an upper and a lower half, each with a button
		/// face, an upward triangle in the top half and a downward one in the bottom half.
		/// </summary>
		internal static void DrawSpinButtonControl(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = shape.GetBounds();
			graphics.FillRectangle(new SolidBrush(Color.White), bounds.X, bounds.Y, bounds.Width, bounds.Height);
			RectangleF upButton = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height / 2f);
			ShapeRenderer2.DrawButtonFace(graphics, upButton);
			// The triangle size comes from the upper half: its width is half the half-button's
			// smaller side and its height is half that. Both halves are the same size, so the
			// lower triangle reuses these sizes.
			float arrowWidth = upButton.Width / 2f;
			if (upButton.Height < upButton.Width)
			{
				arrowWidth = upButton.Height / 2f;
			}
			float arrowHeight = arrowWidth / 2f;
			// The upward tip sits 0.4 triangle heights above the half's centre, with the base one
			// height below the tip.
			PointF tip = new PointF(upButton.X + upButton.Width / 2f, upButton.Y + upButton.Height / 2f - arrowHeight * 0.4f);
			PointF left = new PointF(tip.X - arrowWidth / 2f, tip.Y + arrowHeight);
			PointF right = new PointF(tip.X + arrowWidth / 2f, left.Y);
			graphics.FillPolygon(new SolidBrush(Color.Black), new PointF[]
			{
				tip,
				left,
				right
			});
			RectangleF downButton = new RectangleF(bounds.X, bounds.Y + bounds.Height / 2f, bounds.Width, bounds.Height / 2f);
			ShapeRenderer2.DrawButtonFace(graphics, downButton);
			// The lower triangle mirrors the upper one: the tip is 0.4 heights below the centre
			// and the base is above it.
			tip = new PointF(downButton.X + downButton.Width / 2f, downButton.Y + downButton.Height / 2f + arrowHeight * 0.4f);
			left = new PointF(tip.X - arrowWidth / 2f, tip.Y - arrowHeight);
			right = new PointF(tip.X + arrowWidth / 2f, left.Y);
			graphics.FillPolygon(new SolidBrush(Color.Black), new PointF[]
			{
				tip,
				left,
				right
			});
		}

		/// <summary>
		/// Paints a gradient button face with dark borders and corner pixels inside bounds. It is
		/// shared by the combo box button and both spin button halves.
		/// </summary>
		private static void DrawButtonFace(IGraphicsContext graphics, RectangleF bounds)
		{
			int[] upperShades = new int[]
			{
				242,
				241,
				240,
				239,
				237,
				236,
				235
			};
			int[] lowerShades = new int[]
			{
				221,
				219,
				218,
				216,
				214,
				212,
				210,
				209,
				207
			};
			// Each of the 7 upper shades fills linesPerShade one-unit lines, starting at Y + 3.
			// For a height of 24: ceil(20 / 2 / 7) = 2, so 14 lines cover Y + 3 to Y + 16,
			// reaching past the middle.
			int linesPerShade = ShapeRenderer3.CeilToInt((bounds.Height - 4f) / 2f / (float)upperShades.Length);
			float y = bounds.Y + 3f;
			for (int i = 0; i < upperShades.Length; i++)
			{
				for (int j = 0; j < linesPerShade; j++)
				{
					using (Pen pen = new Pen(Color.FromArgb(upperShades[i], upperShades[i], upperShades[i])))
					{
						graphics.DrawLine(pen, bounds.X + 2f, y, bounds.Right - 3f, y);
						y += 1f;
					}
				}
			}
			// The lower gradient starts again at the vertical middle and paints over any upper
			// lines that ran past it. For a height of 24, each of the 9 shades gets ceil(10 / 9) =
			// 2 lines.
			y = bounds.Y + bounds.Height / 2f;
			linesPerShade = ShapeRenderer3.CeilToInt((bounds.Height - 4f) / 2f / (float)lowerShades.Length);
			for (int k = 0; k < lowerShades.Length; k++)
			{
				for (int l = 0; l < linesPerShade; l++)
				{
					using (Pen pen2 = new Pen(Color.FromArgb(lowerShades[k], lowerShades[k], lowerShades[k])))
					{
						graphics.DrawLine(pen2, bounds.X + 2f, y, bounds.Right - 3f, y);
						y += 1f;
						// The lower gradient stops at Bottom - 3, leaving room for the bottom
						// border lines; both loops check this so no more shades follow.
						if (y >= bounds.Bottom - 3f)
						{
							break;
						}
					}
				}
				if (y >= bounds.Bottom - 3f)
				{
					break;
				}
			}
			// The lines below set single pixels around the four corners in fixed greys, giving the
			// face rounded corners.
			graphics.DrawLine(new Pen(Color.FromArgb(138, 138, 138)), bounds.X, bounds.Y + 1f, bounds.X + 1f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(147, 147, 147)), bounds.X + 1f, bounds.Y, bounds.X + 1f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(143, 143, 143)), bounds.X + 1f, bounds.Y + 1f, bounds.X + 2f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(226, 226, 226)), bounds.X + 1f, bounds.Y + 2f, bounds.X + 2f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(228, 228, 228)), bounds.X + 2f, bounds.Y + 1f, bounds.X + 3f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.X + 2f, bounds.Y + 2f, bounds.X + 3f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(226, 226, 226)), bounds.X + 1f, bounds.Bottom - 3f, bounds.X + 2f, bounds.Bottom - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.X + 2f, bounds.Bottom - 3f, bounds.X + 3f, bounds.Bottom - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(138, 138, 138)), bounds.X, bounds.Bottom - 2f, bounds.X + 1f, bounds.Bottom - 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(143, 143, 143)), bounds.X + 1f, bounds.Bottom - 2f, bounds.X + 2f, bounds.Bottom - 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(228, 228, 228)), bounds.X + 2f, bounds.Bottom - 2f, bounds.X + 3f, bounds.Bottom - 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(147, 147, 147)), bounds.X + 1f, bounds.Bottom - 1f, bounds.X + 2f, bounds.Bottom - 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(147, 147, 147)), bounds.Right - 3f, bounds.Y, bounds.Right - 2f, bounds.Y);
			graphics.DrawLine(new Pen(Color.FromArgb(226, 226, 226)), bounds.Right - 3f, bounds.Y + 1f, bounds.Right - 2f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(143, 143, 143)), bounds.Right - 2f, bounds.Y + 1f, bounds.Right - 1f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(138, 138, 138)), bounds.Right - 1f, bounds.Y + 1f, bounds.Right - 1f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.Right - 3f, bounds.Y + 2f, bounds.Right - 2f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(228, 228, 228)), bounds.Right - 2f, bounds.Y + 2f, bounds.Right - 1f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.Right - 3f, bounds.Bottom - 3f, bounds.Right - 2f, bounds.Bottom - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(226, 226, 226)), bounds.Right - 2f, bounds.Bottom - 3f, bounds.Right - 1f, bounds.Bottom - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(228, 228, 228)), bounds.Right - 3f, bounds.Bottom - 2f, bounds.Right - 2f, bounds.Bottom - 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(147, 147, 147)), bounds.Right - 2f, bounds.Bottom - 2f, bounds.Right - 2f, bounds.Bottom - 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(143, 143, 143)), bounds.Right - 2f, bounds.Bottom - 2f, bounds.Right - 1f, bounds.Bottom - 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(138, 138, 138)), bounds.Right - 1f, bounds.Bottom - 3f, bounds.Right - 1f, bounds.Bottom - 2f);
			// The dark border lines on the top, right, left and bottom edges stop 2 to 3 units
			// short of each corner, where the corner pixels are.
			graphics.DrawLine(new Pen(Color.FromArgb(112, 112, 112)), bounds.X + 2f, bounds.Y, bounds.Right - 3f, bounds.Y);
			graphics.DrawLine(new Pen(Color.FromArgb(252, 252, 252)), bounds.X + 3f, bounds.Y + 1f, bounds.Right - 4f, bounds.Y + 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(upperShades[0], upperShades[0], upperShades[0])), bounds.X + 3f, bounds.Y + 2f, bounds.Right - 4f, bounds.Y + 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(112, 112, 112)), bounds.Right - 1f, bounds.Y + 2f, bounds.Right - 1f, bounds.Bottom - 3f);
			// The inner highlight columns on the right and left are split at the middle, with one
			// grey above it and a slightly different grey below, to follow the two-tone face.
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.Right - 2f, bounds.Y + 3f, bounds.Right - 2f, bounds.Bottom - 4f - (bounds.Height - 4f) / 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(245, 245, 245)), bounds.Right - 2f, bounds.Y + 3f + (bounds.Height - 4f) / 2f, bounds.Right - 2f, bounds.Bottom - 4f);
			graphics.DrawLine(new Pen(Color.FromArgb(112, 112, 112)), bounds.X, bounds.Y + 2f, bounds.X, bounds.Bottom - 3f);
			graphics.DrawLine(new Pen(Color.FromArgb(250, 250, 250)), bounds.X + 1f, bounds.Y + 3f, bounds.X + 1f, bounds.Bottom - 4f - (bounds.Height - 4f) / 2f);
			graphics.DrawLine(new Pen(Color.FromArgb(246, 246, 246)), bounds.X + 1f, bounds.Y + 3f + (bounds.Height - 4f) / 2f, bounds.X + 1f, bounds.Bottom - 4f);
			graphics.DrawLine(new Pen(Color.FromArgb(112, 112, 112)), bounds.X + 2f, bounds.Bottom - 1f, bounds.Right - 3f, bounds.Bottom - 1f);
			graphics.DrawLine(new Pen(Color.FromArgb(243, 243, 243)), bounds.X + 3f, bounds.Bottom - 2f, bounds.Right - 4f, bounds.Bottom - 2f);
			// The line just above the bottom border uses the last lower shade, so the gradient
			// meets the border without a gap.
			graphics.DrawLine(new Pen(Color.FromArgb(lowerShades[lowerShades.Length - 1], lowerShades[lowerShades.Length - 1], lowerShades[lowerShades.Length - 1])), bounds.X + 3f, bounds.Bottom - 3f, bounds.Right - 4f, bounds.Bottom - 3f);
		}

		/// <summary>
		/// Builds the matrix for a shape's flips and rotation, around the shape's centre rounded by
		/// MathHelper.RoundToPixel.
		/// </summary>
		internal static global::System.Drawing.Drawing2D.Matrix CreateShapeTransform(ShapeElement shape)
		{
			RectangleF bounds = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
			float centerX;
			float centerY;
			// For rotations from 45 up to 135 and from 225 up to 315, a shape reporting
			// IsChanged() has its centre worked out with X and Y swapped: centerX = Y + Height / 2
			// and centerY = X + Width / 2. All other cases use the normal box centre.
			if (shape.Rotation >= 45 && shape.Rotation < 135 || shape.Rotation >= 225 && shape.Rotation < 315)
			{
				if (shape.IsChanged())
				{
					centerX = shape.Y + shape.Height / 2f;
					centerY = shape.X + shape.Width / 2f;
				}
				else
				{
					centerX = shape.X + shape.Width / 2f;
					centerY = shape.Y + shape.Height / 2f;
				}
			}
			else
			{
				centerX = bounds.X + bounds.Width / 2f;
				centerY = bounds.Y + bounds.Height / 2f;
			}
			// A flip sets the axis scale to -1 and adds twice the centre as translation, so x' =
			// -x + 2 * cx mirrors around the centre line. With cx = 50, x = 30 maps to 70.
			global::System.Drawing.Drawing2D.Matrix matrix = new global::System.Drawing.Drawing2D.Matrix(shape.IsFlippedHorizontally() ? -1f : 1f, 0f, 0f, shape.IsFlippedVertically() ? -1f : 1f, shape.IsFlippedHorizontally() ? ((float)MathHelper.RoundToPixel(centerX) * 2f) : 0f, shape.IsFlippedVertically() ? ((float)MathHelper.RoundToPixel(centerY) * 2f) : 0f);
			// Exactly one flip reverses the rotation's direction, so the angle is negated in that
			// case. RotateAt prepends by default, so points are rotated before the flip is
			// applied.
			matrix.RotateAt((float)((shape.IsFlippedHorizontally() ^ shape.IsFlippedVertically()) ? (-shape.Rotation) : shape.Rotation), new PointF((float)MathHelper.RoundToPixel(centerX), (float)MathHelper.RoundToPixel(centerY)));
			// For the same rotation ranges, a rotated anchor or a shape in a group that is at
			// exactly 270 degrees with no flips gets an extra translation of (Height / 2 - Width /
			// 2, X + Width / 2), rounded. It is prepended like the rotation.
			if (shape.Rotation >= 45 && shape.Rotation < 135 || shape.Rotation >= 225 && shape.Rotation < 315)
			{
				if (shape.IsRotatedAnchor || shape.IsInGroup)
				{
					if (shape.Rotation == 270 && !shape.IsFlippedVertically() && !shape.IsFlippedHorizontally())
					{
						matrix.Translate((float)MathHelper.RoundToPixel(bounds.Height / 2f - bounds.Width / 2f), (float)MathHelper.RoundToPixel(bounds.X + bounds.Width / 2f));
					}
				}
			}
			return matrix;
		}

		/// <summary>
		/// Returns a new bitmap of the shape's integer size with the contrast setting applied to
		/// every pixel's red, green and blue; alpha is kept.
		/// </summary>
		private static Bitmap ApplyContrast(Image image, ShapeElement shape)
		{
			Bitmap bitmap = new Bitmap(image, (int)shape.Width, (int)shape.Height);
			Aspose.Cells.Drawing.MsoFormatPicture formatPicture = shape.SourceShape.FormatPicture;
			double contrast = formatPicture.Contrast;
			// A setting c becomes the factor (100 + c) / 100; for example, 50 gives 1.5 and -100
			// gives 0, which turns every channel into mid grey.
			contrast = (100.0 + contrast) / 100.0;
			for (int i = 0; i < bitmap.Height; i++)
			{
				for (int j = 0; j < bitmap.Width; j++)
				{
					Color pixel = bitmap.GetPixel(j, i);
					double alpha = (double)pixel.A;
					double red = (double)pixel.R / 255.0;
					// Each channel is scaled away from the 0.5 midpoint and clamped to 0 to 255.
					// With factor 1.5, red 200 gives ((200 / 255 - 0.5) * 1.5 + 0.5) * 255 = 236.
					red -= 0.5;
					red *= contrast;
					red += 0.5;
					red *= 255.0;
					if (red > 255.0)
					{
						red = 255.0;
					}
					else if (red < 0.0)
					{
						red = 0.0;
					}
					double green = (double)pixel.G / 255.0;
					green -= 0.5;
					green *= contrast;
					green += 0.5;
					green *= 255.0;
					if (green > 255.0)
					{
						green = 255.0;
					}
					else if (green < 0.0)
					{
						green = 0.0;
					}
					double blue = (double)pixel.B / 255.0;
					blue -= 0.5;
					blue *= contrast;
					blue += 0.5;
					blue *= 255.0;
					if (blue > 255.0)
					{
						blue = 255.0;
					}
					else if (blue < 0.0)
					{
						blue = 0.0;
					}
					// The clamped values are cut down to integers when the pixel is written back.
					bitmap.SetPixel(j, i, Color.FromArgb((int)alpha, (int)red, (int)green, (int)blue));
				}
			}
			return bitmap;
		}

		/// <summary>
		/// Returns a new bitmap of the shape's integer size with the brightness setting added to
		/// every pixel that is not fully transparent.
		/// </summary>
		private static Bitmap ApplyBrightness(Image image, ShapeElement shape)
		{
			Bitmap bitmap = new Bitmap(image, (int)shape.Width, (int)shape.Height);
			Aspose.Cells.Drawing.MsoFormatPicture formatPicture = shape.SourceShape.FormatPicture;
			float brightness = (float)formatPicture.Brightness;
			// The pixels are walked from the last column and row back to the first; each pixel is
			// changed on its own, so the order does not affect the result.
			for (int i = bitmap.Width - 1; i >= 0; i--)
			{
				for (int j = bitmap.Height - 1; j >= 0; j--)
				{
					Color pixel = bitmap.GetPixel(i, j);
					int alpha = (int)pixel.A;
					// Pixels with alpha 0 are left as they are; every other pixel is written back
					// with alpha 255.
					if (alpha != 0)
					{
						// The shift is 190 * brightness / 100, cut down to an integer, and is
						// added to each channel and clamped. A brightness of 50 adds 95, so red
						// 100 becomes 195 and red 200 becomes 255.
						float delta = 190f * (brightness / 100f);
						int red = (int)pixel.R + (int)delta;
						red = Math.Max(0, Math.Min(red, 255));
						int green = (int)pixel.G + (int)delta;
						green = Math.Max(0, Math.Min(green, 255));
						int blue = (int)pixel.B + (int)delta;
						blue = Math.Max(0, Math.Min(blue, 255));
						Color color = Color.FromArgb(255, red, green, blue);
						bitmap.SetPixel(i, j, color);
					}
				}
			}
			return bitmap;
		}

		/// <summary>
		/// Draws an embedded object as its stored image stretched over the shape box, with an
		/// optional fill under it and a border over it.
		/// </summary>
		internal static void DrawOleObjectImage(IGraphicsContext graphics, ShapeElement shape)
		{
			RectangleF bounds = new RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
			if (!shape.Fill.IsNoFill())
			{
				Brush brush = ShapeRenderer3.CreateSolidOrFillBrush(shape.Fill, bounds);
				graphics.FillRect(brush, bounds);
			}
			byte[] imageData = ((Aspose.Cells.Drawing.OleObject)shape.SourceShape).ImageData;
			if (imageData != null)
			{
				// An empty image data array draws no image; the stream is closed whether or not an
				// image was decoded.
				Stream stream = new MemoryStream(imageData);
				if (stream != null && stream.Length != 0L)
				{
					Image image = Image.FromStream(stream);
					// The image is stretched to the shape's full width and height; the aspect
					// ratio is not kept.
					graphics.DrawImage(image, shape.X, shape.Y, shape.Width, shape.Height);
					if (image != null)
					{
						image.Dispose();
					}
				}
				if (stream != null)
				{
					stream.Close();
				}
			}
			// The border follows the same rule as the other image shapes: grown by half the
			// weight, with the arrowhead styles cleared for the pen and then put back.
			if (!shape.Line.IsHidden())
			{
				ArrowheadStyle startStyle = shape.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endStyle = shape.Line.GetEndArrowheadStyle();
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				bounds.Inflate(shape.Line.Weight / 2f, shape.Line.Weight / 2f);
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
				shape.Line.SetBeginArrowheadStyle(startStyle);
				shape.Line.SetEndArrowheadStyle(endStyle);
			}
		}

		/// <summary>
		/// Loads the image for a picture, trying three sources in order: embedded data, a path
		/// containing "http:" fetched over the web, and then an existing local file. It returns
		/// null when none of these gives an image.
		/// </summary>
		internal static Image LoadPictureImage(Aspose.Cells.Drawing.Picture picture)
		{
			if (picture == null)
			{
				return null;
			}
			// Embedded data always wins; when it is present, the source path is never looked at,
			// and empty data gives null.
			if (picture.Data != null)
			{
				Stream stream = new MemoryStream(picture.Data);
				if (stream == null || stream.Length == 0L)
				{
					return null;
				}
				return Image.FromStream(stream);
			}
			else
			{
				if (picture.HasSourceFullName())
				{
					string sourceFullName = picture.SourceFullName;
					// A failed web request or a failed decode is caught, and null is returned
					// instead of an exception.
					if (sourceFullName.IndexOf("http:") >= 0)
					{
						try
						{
							Stream remoteStream = new WebClient().OpenRead(sourceFullName);
							if (remoteStream == null)
							{
								return null;
							}
							return Image.FromStream(remoteStream);
						}
						catch
						{
							return null;
						}
					}
					// Any path without "http:" is only loaded if File.Exists finds it; otherwise
					// null is returned.
					if (File.Exists(sourceFullName))
					{
						return Image.FromFile(sourceFullName);
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the rectangle, with the same centre and proportions as the box, whose corners
		/// lie on the ellipse inscribed in the box. For a 200 by 100 box the corner angle is
		/// atan(0.5), the radius there is about 79.06, the insets are about 29.29 and 14.64, and
		/// the result is about 141.4 by 70.7 (each side divided by the square root of 2).
		/// </summary>
		internal static RectangleF GetEllipseInnerRect(RectangleF bounds)
		{
			double radiusX = (double)bounds.Width / 2.0;
			double radiusY = (double)bounds.Height / 2.0;
			double angle = Math.Atan(radiusY / radiusX);
			double radius = Math.Sqrt(1.0 / (Math.Cos(angle) * Math.Cos(angle) / (radiusX * radiusX) + Math.Sin(angle) * Math.Sin(angle) / (radiusY * radiusY)));
			float width = (float)(radiusX - radius * Math.Cos(angle));
			float height = (float)(radiusY - radius * Math.Sin(angle));
			RectangleF result = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			result.Inflate(-width, -height);
			return result;
		}

		/// <summary>
		/// Draws the fill and border of the box used by DrawCellArrowLine, in whatever transform is
		/// active.
		/// </summary>
		private static void DrawCellFrame(IGraphicsContext graphics, ShapeElement shape)
		{
			if (!shape.Fill.IsNoFill())
			{
				GraphicsPath path = new GraphicsPath();
				path.AddRectangle(shape.GetBounds());
				// The brush is built for a path around GetBounds, so gradient or texture fills
				// line up with the box they fill.
				Brush brush = ShapeRenderer3.CreatePathFillBrush(shape.Fill, path);
				graphics.FillRect(brush, shape.GetBounds());
			}
			if (!shape.Line.IsHidden())
			{
				ArrowheadStyle startStyle = shape.Line.GetBeginArrowheadStyle();
				ArrowheadStyle endStyle = shape.Line.GetEndArrowheadStyle();
				shape.Line.SetBeginArrowheadStyle(ArrowheadStyle.const_0);
				shape.Line.SetEndArrowheadStyle(ArrowheadStyle.const_0);
				Pen pen = ShapeRenderer3.CreateLinePen(shape.Line);
				// Lines of weight 1 or less are drawn at GetImageBounds' position; heavier lines
				// are drawn at the shape's X and Y. Both use the shape's width and height.
				if (shape.Line.Weight <= 1f)
				{
					graphics.DrawRectangle(pen, shape.GetImageBounds().X, shape.GetImageBounds().Y, shape.Width, shape.Height);
				}
				else
				{
					graphics.DrawRectangle(pen, shape.X, shape.Y, shape.Width, shape.Height);
				}
				shape.Line.SetBeginArrowheadStyle(startStyle);
				shape.Line.SetEndArrowheadStyle(endStyle);
			}
		}

		/// <summary>
		/// Draws a 3D scroll button face: Control fill, white left highlight, ControlDark inner
		/// shadow, and black right and bottom edges.
		/// </summary>
		private static void DrawScrollButton(IGraphicsContext graphics, RectangleF bounds)
		{
			graphics.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.Control)), bounds.X, bounds.Y, bounds.Width, bounds.Height);
			graphics.DrawLine(new Pen(Color.White), bounds.X + 1f, bounds.Y + 1f, bounds.X + 1f, bounds.Bottom - 1f);
			graphics.DrawLine(new Pen(Color.FromKnownColor(KnownColor.ControlDark)), bounds.X + 1f, bounds.Bottom, bounds.Right - 2f, bounds.Bottom);
			graphics.DrawLine(new Pen(Color.FromKnownColor(KnownColor.ControlDark)), bounds.Right - 1f, bounds.Y + 1f, bounds.Right - 1f, bounds.Bottom - 1f);
			GraphicsPath path = new GraphicsPath();
			path.AddLine(bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
			path.AddLine(bounds.Right - 1f, bounds.Bottom, bounds.Right, bounds.Bottom);
			// The last two segments run along Bottom + 1, so the black edge ends one unit below
			// the bounds.
			path.AddLine(bounds.Right - 1f, bounds.Bottom, bounds.Right - 1f, bounds.Bottom + 1f);
			path.AddLine(bounds.X, bounds.Bottom + 1f, bounds.Right - 1f, bounds.Bottom + 1f);
			graphics.DrawPath(new Pen(Color.Black), path);
		}

		/// <summary>
		/// Like every PaintShapeKind method after it, this builds a painter from the context, the
		/// shape's X and Y, and the shape, then calls Draw; the painter class decides the geometry.
		/// </summary>
		internal static void PaintShapeKind23(IGraphicsContext graphics, ShapeElement shape)
		{
			new TextShadowShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind24(IGraphicsContext graphics, ShapeElement shape)
		{
			new RectangleShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind25(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter283(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind26(IGraphicsContext graphics, ShapeElement shape)
		{
			new SmileyFaceShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind27(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundRectShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind28(IGraphicsContext graphics, ShapeElement shape)
		{
			new SnipCornerRectShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind29(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter282(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind30(IGraphicsContext graphics, ShapeElement shape)
		{
			new TriangleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind31(IGraphicsContext graphics, ShapeElement shape)
		{
			new TrapezoidShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind32(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter281(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind33(IGraphicsContext graphics, ShapeElement shape)
		{
			new DiamondShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind34(IGraphicsContext graphics, ShapeElement shape)
		{
			new PentagonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind35(IGraphicsContext graphics, ShapeElement shape)
		{
			new HexagonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind36(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter270(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind37(IGraphicsContext graphics, ShapeElement shape)
		{
			new CutCornerShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind38(IGraphicsContext graphics, ShapeElement shape)
		{
			new CornerCutShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind39(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedCornerFrame(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind40(IGraphicsContext graphics, ShapeElement shape)
		{
			new SingleCornerFrame(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind41(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedCornerShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind42(IGraphicsContext graphics, ShapeElement shape)
		{
			new CutCornerShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// The drawing comes from DrawConnectorLine, which applies the arrowhead insets and may
		/// update the shape's StartPoint and EndPoint.
		/// </summary>
		internal static void RenderConnectorShape(IGraphicsContext graphics, ShapeElement shape)
		{
			new ConnectorShape(graphics, shape.X, shape.Y, shape);
			ShapeRenderer2.DrawConnectorLine(graphics, shape);
		}

		/// <summary>
		/// The same construct-and-draw pattern, here with the painter named WedgeCalloutRenderer.
		/// </summary>
		internal static void PaintShapeKind44(IGraphicsContext graphics, ShapeElement shape)
		{
			new WedgeCalloutRenderer(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind45(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter324(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind46(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter305(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind47(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter295(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind48(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter308(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind49(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter293(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind50(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter297(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind51(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter309(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// Same pattern; Cube and Can below are separate painter classes, each given the same three
		/// inputs.
		/// </summary>
		internal static void PaintShapeKind52(IGraphicsContext graphics, ShapeElement shape)
		{
			new Cube(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind53(IGraphicsContext graphics, ShapeElement shape)
		{
			new Can(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind54(IGraphicsContext graphics, ShapeElement shape)
		{
			new RhombusOutlineShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind55(IGraphicsContext graphics, ShapeElement shape)
		{
			new Cross2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind56(IGraphicsContext graphics, ShapeElement shape)
		{
			new AdjustableQuadrilateralShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind57(IGraphicsContext graphics, ShapeElement shape)
		{
			new FrameShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind58(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedCornerShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind59(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter244(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind60(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter267(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind61(IGraphicsContext graphics, ShapeElement shape)
		{
			new CornerCutShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind62(IGraphicsContext graphics, ShapeElement shape)
		{
			new SingleAdjustShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind63(IGraphicsContext graphics, ShapeElement shape)
		{
			new NoAdjustShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind64(IGraphicsContext graphics, ShapeElement shape)
		{
			new DualAdjustShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind65(IGraphicsContext graphics, ShapeElement shape)
		{
			new TripleAdjustShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind66(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedRectangleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind67(IGraphicsContext graphics, ShapeElement shape)
		{
			new PlaqueShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind68(IGraphicsContext graphics, ShapeElement shape)
		{
			new PlusShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind69(IGraphicsContext graphics, ShapeElement shape)
		{
			new InsetRectangleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind70(IGraphicsContext graphics, ShapeElement shape)
		{
			new RotatedCrossShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind71(IGraphicsContext graphics, ShapeElement shape)
		{
			new DoubleBarShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind72(IGraphicsContext graphics, ShapeElement shape)
		{
			new StackedCapsuleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// CylinderRenderer here and CylinderShape on the next kind are different painter classes,
		/// so the two kinds do not share drawing code in this file.
		/// </summary>
		internal static void PaintShapeKind73(IGraphicsContext graphics, ShapeElement shape)
		{
			new CylinderRenderer(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind74(IGraphicsContext graphics, ShapeElement shape)
		{
			new CylinderShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind75(IGraphicsContext graphics, ShapeElement shape)
		{
			new HeptagonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind76(IGraphicsContext graphics, ShapeElement shape)
		{
			new DecagonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind77(IGraphicsContext graphics, ShapeElement shape)
		{
			new DodecagonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind78(IGraphicsContext graphics, ShapeElement shape)
		{
			new PieShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind79(IGraphicsContext graphics, ShapeElement shape)
		{
			new Arc2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind80(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter280(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind81(IGraphicsContext graphics, ShapeElement shape)
		{
			new FillAndStrokeRenderer(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind82(IGraphicsContext graphics, ShapeElement shape)
		{
			new SparkShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind83(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter245(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind84(IGraphicsContext graphics, ShapeElement shape)
		{
			new DonutShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind85(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter246(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind86(IGraphicsContext graphics, ShapeElement shape)
		{
			new FoldedCornerShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind87(IGraphicsContext graphics, ShapeElement shape)
		{
			new RectangleShape4(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind88(IGraphicsContext graphics, ShapeElement shape)
		{
			new DividedRectangleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind89(IGraphicsContext graphics, ShapeElement shape)
		{
			new FrameShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind90(IGraphicsContext graphics, ShapeElement shape)
		{
			new RolledScrollShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind91(IGraphicsContext graphics, ShapeElement shape)
		{
			new SkewedQuadShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind92(IGraphicsContext graphics, ShapeElement shape)
		{
			new FunnelShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind93(IGraphicsContext graphics, ShapeElement shape)
		{
			new PentagonShape3(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind94(IGraphicsContext graphics, ShapeElement shape)
		{
			new PentagonShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind95(IGraphicsContext graphics, ShapeElement shape)
		{
			new CylinderShape3(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind96(IGraphicsContext graphics, ShapeElement shape)
		{
			new CrosshairCircleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind97(IGraphicsContext graphics, ShapeElement shape)
		{
			new RectangleShape3(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind98(IGraphicsContext graphics, ShapeElement shape)
		{
			new DiamondShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind99(IGraphicsContext graphics, ShapeElement shape)
		{
			new TriangleShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind100(IGraphicsContext graphics, ShapeElement shape)
		{
			new ScrollShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind101(IGraphicsContext graphics, ShapeElement shape)
		{
			new BraceShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind102(IGraphicsContext graphics, ShapeElement shape)
		{
			new CircularArrowShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind103(IGraphicsContext graphics, ShapeElement shape)
		{
			new ScrollShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind104(IGraphicsContext graphics, ShapeElement shape)
		{
			new CylinderShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind105(IGraphicsContext graphics, ShapeElement shape)
		{
			new HexagonShape3(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// The polygon and star painters from here on follow the same pattern; point counts and
		/// star depth are decided inside each painter.
		/// </summary>
		internal static void PaintShapeKind106(IGraphicsContext graphics, ShapeElement shape)
		{
			new TwentyFourPointPolygonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind107(IGraphicsContext graphics, ShapeElement shape)
		{
			new TwentyEightPointPolygonShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind108(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter303(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind109(IGraphicsContext graphics, ShapeElement shape)
		{
			new Cloud(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind110(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter279(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind111(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter298(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind112(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedTabShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind113(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter310(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind114(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter299(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind115(IGraphicsContext graphics, ShapeElement shape)
		{
			new CrossShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind116(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter290(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind117(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter300(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind118(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter301(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind119(IGraphicsContext graphics, ShapeElement shape)
		{
			new HexagonShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind120(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter304(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind121(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter292(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind122(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter268(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind123(IGraphicsContext graphics, ShapeElement shape)
		{
			new ArcLoopShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind124(IGraphicsContext graphics, ShapeElement shape)
		{
			new StarPathShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind125(IGraphicsContext graphics, ShapeElement shape)
		{
			new SixPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind126(IGraphicsContext graphics, ShapeElement shape)
		{
			new SevenPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind127(IGraphicsContext graphics, ShapeElement shape)
		{
			new EightPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind128(IGraphicsContext graphics, ShapeElement shape)
		{
			new TenPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind129(IGraphicsContext graphics, ShapeElement shape)
		{
			new TwelvePointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind130(IGraphicsContext graphics, ShapeElement shape)
		{
			new SixteenPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind131(IGraphicsContext graphics, ShapeElement shape)
		{
			new TwentyFourPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind132(IGraphicsContext graphics, ShapeElement shape)
		{
			new ThirtyTwoPointStar(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind133(IGraphicsContext graphics, ShapeElement shape)
		{
			new CalloutRoundedRectangleShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind134(IGraphicsContext graphics, ShapeElement shape)
		{
			new WaveShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind135(IGraphicsContext graphics, ShapeElement shape)
		{
			new BannerShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind136(IGraphicsContext graphics, ShapeElement shape)
		{
			new TrapezoidShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind137(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter269(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind138(IGraphicsContext graphics, ShapeElement shape)
		{
			new BentArrowShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind139(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter294(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind140(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter307(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind141(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter296(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind142(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter302(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind143(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter306(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind144(IGraphicsContext graphics, ShapeElement shape)
		{
			new RectangleWithLineShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind145(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter318(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// Same pattern, with RectangleWithPolylineShape as the painter.
		/// </summary>
		internal static void PaintShapeKind146(IGraphicsContext graphics, ShapeElement shape)
		{
			new RectangleWithPolylineShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind147(IGraphicsContext graphics, ShapeElement shape)
		{
			new ChevronShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind148(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter323(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind149(IGraphicsContext graphics, ShapeElement shape)
		{
			new DoubleChevronShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind150(IGraphicsContext graphics, ShapeElement shape)
		{
			new TwoEndLineShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind151(IGraphicsContext graphics, ShapeElement shape)
		{
			new FilledTwoEndLineShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind152(IGraphicsContext graphics, ShapeElement shape)
		{
			new ThreeSegmentShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind153(IGraphicsContext graphics, ShapeElement shape)
		{
			new BracketShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind154(IGraphicsContext graphics, ShapeElement shape)
		{
			new FourSegmentShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind155(IGraphicsContext graphics, ShapeElement shape)
		{
			new BraceShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind156(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter317(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind157(IGraphicsContext graphics, ShapeElement shape)
		{
			new RoundedFrameShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind158(IGraphicsContext graphics, ShapeElement shape)
		{
			new AlternateFrameShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind159(IGraphicsContext graphics, ShapeElement shape)
		{
			new VerticalScrollShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind160(IGraphicsContext graphics, ShapeElement shape)
		{
			new FlippedVerticalScrollShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind161(IGraphicsContext graphics, ShapeElement shape)
		{
			new WaveShape2(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind162(IGraphicsContext graphics, ShapeElement shape)
		{
			new DoubleWaveShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind163(IGraphicsContext graphics, ShapeElement shape)
		{
			new GuidedDoubleFrameShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind164(IGraphicsContext graphics, ShapeElement shape)
		{
			new GuidedFrameShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind165(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter291(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind166(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter288(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind167(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter289(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// CustomGeometryShape gets the same three inputs as the fixed-shape painters; how it reads
		/// the geometry is decided in that class.
		/// </summary>
		internal static void PaintShapeKind168(IGraphicsContext graphics, ShapeElement shape)
		{
			new CustomGeometryShape(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind169(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter242(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind170(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter243(graphics, shape.X, shape.Y, shape).Draw();
		}

		internal static void PaintShapeKind171(IGraphicsContext graphics, ShapeElement shape)
		{
			new ShapePainter284(graphics, shape.X, shape.Y, shape).Draw();
		}

		/// <summary>
		/// The last kind, PresetGeometryShape, follows the same pattern as all the PaintShapeKind
		/// methods above.
		/// </summary>
		internal static void PaintShapeKind172(IGraphicsContext graphics, ShapeElement shape)
		{
			new PresetGeometryShape(graphics, shape.X, shape.Y, shape).Draw();
		}
	}
}
