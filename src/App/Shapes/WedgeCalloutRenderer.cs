/*
 * Draws a rectangular callout whose triangular pointer reaches out to a tip set by two adjust
 * values, and places the shape's text inside its body. The constructor may first install a
 * mirroring transform on the drawing context, so the later methods draw in unflipped coordinates.
 * CreatePath and DrawText each derive the tip from the same adjust values, turn it into an angle,
 * and pick one of eight sectors around the body. In some sectors the body is shifted by the tip's
 * overshoot, which puts the tip on an edge of the drawing area. DrawText moves its text rectangle
 * by the same shift that CreatePath gives the body, so the sector logic in both methods has to
 * change together.
 */
using App.DrawingSurfaces;
using Shapes;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace App.Shapes
{
	internal class WedgeCalloutRenderer : ShapeRenderer
	{
		/// <summary>
		/// The base constructor runs first, so Context and Shape are already set when FlipMode is
		/// read. Each matrix negates one or both axes and adds the image width or height back,
		/// which keeps the mirrored drawing inside the same box. For example, with an image height
		/// of 80, mode 2 maps y = 10 to 70.
		/// </summary>
		internal WedgeCalloutRenderer(IGraphicsContext context, float x, float y, ShapeElement shape) : base(context, x, y, shape)
		{
			// Mode 2 flips vertically, mode 3 flips both axes and mode 4 flips horizontally. Mode
			// 1 and any other value set no transform here.
			switch (this.Shape.FlipMode)
			{
			case 2:
				this.Context.SetTransform(new Matrix(1f, 0f, 0f, -1f, 0f, this.Shape.GetImageBounds().Height));
				return;
			case 3:
				this.Context.SetTransform(new Matrix(-1f, 0f, 0f, -1f, this.Shape.GetImageBounds().Width, this.Shape.GetImageBounds().Height));
				break;
			case 4:
				this.Context.SetTransform(new Matrix(-1f, 0f, 0f, 1f, this.Shape.GetImageBounds().Width, 0f));
				return;
			case 1:
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Returns either the bare rectangle or a seven-point polygon. The polygon starts at the
		/// tip, goes to one base point on a body edge, runs round the body's corners, and comes
		/// back to the tip through the second base point.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath path = new GraphicsPath();
			float tipX = 0f;
			float tipY = 0f;
			float adjustX = 0f;
			float adjustY = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 1)
				{
					// Adjust values are in 1/100000 of the shape size, and their signs pick the
					// quadrant. Index 1 is read whenever the list holds at least two values.
					adjustX = Convert.ToSingle(this.Shape.adjustValues.Values[0]);
					adjustY = Convert.ToSingle(this.Shape.adjustValues.Values[1]);
					// Math.Abs drops the signs, so with a non-negative size the tip is at least
					// half the width right of the origin and half the height below it. For
					// example, an adjust value of 25000 on width 200 gives tipX = 100 + 50 = 150.
					// The signs survive only in adjustX and adjustY, where they choose the angle's
					// quadrant.
					tipX = bounds.Width / 2f + bounds.Width * Math.Abs(Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f);
					tipY = bounds.Height / 2f + bounds.Height * Math.Abs(Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f);
					// If both tip coordinates fall within the body, the pointer would sit inside
					// the rectangle, so only the rectangle is returned. For example, adjust values
					// 30000 and 40000 put the tip at 0.8 of the width and 0.9 of the height.
					if (tipX <= bounds.Width && tipY <= bounds.Height)
					{
						path.AddRectangle(bounds);
						return path;
					}
				}
				else
				{
					// Default adjust values are used when the list has fewer than two values. Their tipY
					// = 1.11957 * Height always lies below the body, so the rectangle shortcut
					// never applies.
					adjustX = -20473f;
					adjustY = 61957f;
					tipX = bounds.Width / 2f + bounds.Width * Math.Abs(-0.20473f);
					tipY = bounds.Height / 2f + bounds.Height * Math.Abs(0.61957f);
				}
			}
			else
			{
				// Uses the same defaults as the short-list branch, here for a shape with no
				// adjust-value list at all.
				adjustX = -20473f;
				adjustY = 61957f;
				tipX = bounds.Width / 2f + bounds.Width * Math.Abs(-0.20473f);
				tipY = bounds.Height / 2f + bounds.Height * Math.Abs(0.61957f);
			}
			// diagonalAngle is the angle between the body's diagonal and the vertical, in degrees.
			// It is 45 for a square and about 63.4 for width 200 and height 100. It sets the
			// sector limits below.
			float diagonalAngle = (float)(Math.Atan((double)(bounds.Width / bounds.Height)) * 180.0 / Math.PI);
			float tipAngle;
			// Both tip coordinates are positive, so atan(tipY / tipX) is in 0..90. The adjust
			// signs map it into one of four quadrants. A zero horizontal adjust with a positive
			// vertical one takes the first; any other zero adjust falls through to the last one,
			// 360 - angle.
			if ((double)adjustX >= 0.0 && (double)adjustY > 0.0)
			{
				tipAngle = (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else if ((double)adjustX < 0.0 && (double)adjustY > 0.0)
			{
				tipAngle = 180f - (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else if ((double)adjustX < 0.0 && (double)adjustY < 0.0)
			{
				tipAngle = 180f + (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else
			{
				tipAngle = 360f - (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			// With d = diagonalAngle, the branches split the circle at 90 - d, 90, 90 + d, 180,
			// 270 - d, 270, 270 + d and 360. In that order, the pointer's base lies on the right,
			// bottom, bottom, left, left, top, top and right edge of the body.
			PointF[] points = new PointF[7];
			if ((double)tipAngle > 0.0 && (double)tipAngle < (double)(90f - diagonalAngle))
			{
				// The pointer's base lies on the right edge, between 0.58 and 0.83 of the height,
				// and the body sits at the bounds' origin.
				points[0] = new PointF(bounds.X + tipX, bounds.Y + tipY);
				points[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.83f);
				points[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
				points[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
				points[4] = new PointF(bounds.X, bounds.Y);
				points[5] = new PointF(bounds.X + bounds.Width, bounds.Y);
				points[6] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.58f);
			}
			else if ((double)tipAngle > (double)(90f - diagonalAngle) && (double)tipAngle < 90.0)
			{
				// The pointer's base lies on the bottom edge, between 0.58 and 0.83 of the width.
				points[0] = new PointF(bounds.X + tipX, bounds.Y + tipY);
				points[1] = new PointF(bounds.X + bounds.Width * 0.58f, bounds.Y + bounds.Height);
				points[2] = new PointF(bounds.X, bounds.Y + bounds.Height);
				points[3] = new PointF(bounds.X, bounds.Y);
				points[4] = new PointF(bounds.X + bounds.Width, bounds.Y);
				points[5] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
				points[6] = new PointF(bounds.X + bounds.Width * 0.83f, bounds.Y + bounds.Height);
			}
			else if ((double)tipAngle > 90.0 && (double)tipAngle < (double)(90f + diagonalAngle))
			{
				// When tipX overshoots the width by offsetX, the body is drawn from offsetX to
				// tipX and the tip is placed on the bounds' left edge, to the left of the body.
				// The base sits on the bottom edge at 0.17 and 0.42 of the width from the body's
				// left.
				if ((double)tipX > (double)bounds.Width)
				{
					float offsetX = tipX - bounds.Width;
					points[0] = new PointF(bounds.X, tipY + bounds.Y);
					points[1] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Height + bounds.Y);
					points[3] = new PointF(offsetX + bounds.X, bounds.Y);
					points[4] = new PointF(tipX + bounds.X, bounds.Y);
					points[5] = new PointF(tipX + bounds.X, bounds.Height + bounds.Y);
					points[6] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
				}
				else
				{
					// Worked example with the default values on a 100 by 100 body: tipX = 70.473,
					// tipY = 111.957 and the angle is 180 - 57.8 = 122.2, which lies inside
					// 90..135. Since tipX ≤ 100, the tip's x is mirrored to 100 - 70.473 = 29.527,
					// below the body's lower left part.
					points[0] = new PointF(bounds.X + bounds.Width - tipX, tipY + bounds.Y);
					points[1] = new PointF(0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[2] = new PointF(bounds.X, bounds.Height + bounds.Y);
					points[3] = new PointF(bounds.X, bounds.Y);
					points[4] = new PointF(bounds.Width + bounds.X, bounds.Y);
					points[5] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[6] = new PointF(0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
				}
			}
			else if ((double)tipAngle > (double)(90f + diagonalAngle) && (double)tipAngle < 180.0)
			{
				// The body spans offsetX to tipX horizontally and the tip sits on the bounds' left
				// edge. The base is on the body's left edge, between 0.58 and 0.83 of the height.
				float offsetX = tipX - bounds.Width;
				points[0] = new PointF(bounds.X, tipY + bounds.Y);
				points[1] = new PointF(offsetX + bounds.X, bounds.Height * 0.58f + bounds.Y);
				points[2] = new PointF(offsetX + bounds.X, bounds.Y);
				points[3] = new PointF(tipX + bounds.X, bounds.Y);
				points[4] = new PointF(tipX + bounds.X, bounds.Y + bounds.Height);
				points[5] = new PointF(offsetX + bounds.X, bounds.Height + bounds.Y);
				points[6] = new PointF(offsetX + bounds.X, bounds.Height * 0.83f + bounds.Y);
			}
			else if ((double)tipAngle > 180.0 && (double)tipAngle < (double)(180f + (90f - diagonalAngle)))
			{
				// When the tip also overshoots downward, the body moves by both offsets and the
				// tip sits at the bounds' origin, above and to the left of the body. The base is
				// on the left edge at 0.17 and 0.42 of the height below the body's top.
				if ((double)tipY > (double)bounds.Height)
				{
					float offsetX = tipX - bounds.Width;
					float offsetY = tipY - bounds.Height;
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + offsetY + bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, offsetY + bounds.Y);
					points[3] = new PointF(tipX + bounds.X, offsetY + bounds.Y);
					points[4] = new PointF(tipX + bounds.X, bounds.Y + tipY);
					points[5] = new PointF(offsetX + bounds.X, tipY + bounds.Y);
					points[6] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + offsetY + bounds.Y);
				}
				else
				{
					float offsetX = tipX - bounds.Width;
					// Without a vertical overshoot, the tip's y is mirrored to Height - tipY and
					// the body shifts right only.
					points[0] = new PointF(bounds.X, bounds.Height - tipY + bounds.Y);
					points[1] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Y);
					points[3] = new PointF(tipX + bounds.X, bounds.Y);
					points[4] = new PointF(tipX + bounds.X, bounds.Y + bounds.Height);
					points[5] = new PointF(offsetX + bounds.X, bounds.Height + bounds.Y);
					points[6] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + bounds.Y);
				}
			}
			else if ((double)tipAngle > (double)(180f + (90f - diagonalAngle)) && (double)tipAngle < 270.0)
			{
				// With a horizontal overshoot, the body moves by both offsets and the tip sits at
				// the origin. The base lies on the body's top edge, at 0.17 and 0.42 of the width
				// from the body's left.
				if ((double)tipX > (double)bounds.Width)
				{
					float offsetX = tipX - bounds.Width;
					float offsetY = tipY - bounds.Height;
					points[0] = new PointF(bounds.X, bounds.Y);
					points[1] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[2] = new PointF(tipX + bounds.X, offsetY + bounds.Y);
					points[3] = new PointF(tipX + bounds.X, tipY + bounds.Y);
					points[4] = new PointF(offsetX + bounds.X, bounds.Y + tipY);
					points[5] = new PointF(offsetX + bounds.X, offsetY + bounds.Y);
					points[6] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, offsetY + bounds.Y);
				}
				else
				{
					float offsetY = tipY - bounds.Height;
					// Without a horizontal overshoot, the tip's x is mirrored to Width - tipX on
					// the top edge of the bounds, and the body shifts down by offsetY only.
					points[0] = new PointF(bounds.X + bounds.Width - tipX, bounds.Y);
					points[1] = new PointF(0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[2] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Y);
					points[3] = new PointF(bounds.Width + bounds.X, tipY + bounds.Y);
					points[4] = new PointF(bounds.X, bounds.Y + tipY);
					points[5] = new PointF(bounds.X, offsetY + bounds.Y);
					points[6] = new PointF(bounds.Width * 0.17f + bounds.X, offsetY + bounds.Y);
				}
			}
			else if ((double)tipAngle > 270.0 && (double)tipAngle < (double)(270f + diagonalAngle))
			{
				// The body shifts down by offsetY and the tip stays at x = tipX on the top edge of
				// the bounds. The base lies on the body's top edge, between 0.58 and 0.83 of the
				// width.
				float offsetY = tipY - bounds.Height;
				points[0] = new PointF(bounds.X + tipX, bounds.Y);
				points[1] = new PointF(0.83f * bounds.Width + bounds.X, offsetY + bounds.Y);
				points[2] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Y);
				points[3] = new PointF(bounds.Width + bounds.X, tipY + bounds.Y);
				points[4] = new PointF(bounds.X, bounds.Y + tipY);
				points[5] = new PointF(bounds.X, offsetY + bounds.Y);
				points[6] = new PointF(0.58f * bounds.Width + bounds.X, offsetY + bounds.Y);
			}
			else if ((double)tipAngle > (double)(270f + diagonalAngle) && (double)tipAngle < 360.0)
			{
				// The base lies on the right edge, at 0.17 and 0.42 of the body height from its
				// top. With a vertical overshoot the body shifts down and the tip sits on the top
				// edge; otherwise the tip's y is mirrored to Height - tipY.
				if ((double)tipY > (double)bounds.Height)
				{
					float offsetY = tipY - bounds.Height;
					points[0] = new PointF(bounds.X + tipX, bounds.Y);
					points[1] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + offsetY + bounds.Y);
					points[2] = new PointF(bounds.Width + bounds.X, tipY + bounds.Y);
					points[3] = new PointF(bounds.X, tipY + bounds.Y);
					points[4] = new PointF(bounds.X, bounds.Y + offsetY);
					points[5] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Y);
					points[6] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Height * 0.17f + bounds.Y);
				}
				else
				{
					points[0] = new PointF(bounds.X + tipX, bounds.Y + bounds.Height - tipY);
					points[1] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + bounds.Y);
					points[2] = new PointF(bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[3] = new PointF(bounds.X, bounds.Height + bounds.Y);
					points[4] = new PointF(bounds.X, bounds.Y);
					points[5] = new PointF(bounds.Width + bounds.X, bounds.Y);
					points[6] = new PointF(bounds.Width + bounds.X, bounds.Height * 0.17f + bounds.Y);
				}
			}
			path.AddPolygon(points);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Repeats CreatePath's tip and sector logic, but uses Shape.Width, Shape.Height and the
		/// shape's own position instead of the bounds argument. It then draws Shape.Text in the
		/// rectangle that matches the body.
		/// </summary>
		internal override void DrawText()
		{
			float tipX = 0f;
			float tipY = 0f;
			float adjustX = 0f;
			float adjustY = 0f;
			// As in CreatePath, a tip inside the body on both axes leaves the text rectangle
			// unmoved; otherwise the sector logic places it.
			if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 1)
			{
				// A null list and a list with fewer than two values both fall to the defaults in
				// the else branch below.
				adjustX = Convert.ToSingle(this.Shape.adjustValues.Values[0]);
				adjustY = Convert.ToSingle(this.Shape.adjustValues.Values[1]);
				tipX = this.Shape.Width / 2f + this.Shape.Width * Math.Abs(Convert.ToSingle(this.Shape.adjustValues.Values[0]) / 100000f);
				tipY = this.Shape.Height / 2f + this.Shape.Height * Math.Abs(Convert.ToSingle(this.Shape.adjustValues.Values[1]) / 100000f);
			}
			else
			{
				adjustX = -20473f;
				adjustY = 61957f;
				tipX = this.Shape.Width / 2f + this.Shape.Width * Math.Abs(-0.20473f);
				tipY = this.Shape.Height / 2f + this.Shape.Height * Math.Abs(0.61957f);
			}
			float diagonalAngle = (float)(Math.Atan((double)(this.Shape.Width / this.Shape.Height)) * 180.0 / Math.PI);
			float tipAngle;
			if ((double)adjustX >= 0.0 && (double)adjustY > 0.0)
			{
				tipAngle = (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else if ((double)adjustX < 0.0 && (double)adjustY > 0.0)
			{
				tipAngle = 180f - (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else if ((double)adjustX < 0.0 && (double)adjustY < 0.0)
			{
				tipAngle = 180f + (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			else
			{
				tipAngle = 360f - (float)(Math.Atan((double)(tipY / tipX)) * 180.0 / Math.PI);
			}
			// Every branch keeps the shape's own size. Only the position changes, by the same
			// offsetX and offsetY that shift the body in the matching CreatePath branch.
			RectangleF textBounds = default(RectangleF);
			if (tipX <= this.Shape.Width && tipY <= this.Shape.Height)
			{
				textBounds = this.Shape.GetBounds();
			}
			else if ((double)tipAngle > 0.0 && (double)tipAngle < (double)(90f - diagonalAngle))
			{
				textBounds = this.Shape.GetBounds();
			}
			else if ((double)tipAngle > (double)(90f - diagonalAngle) && (double)tipAngle < 90.0)
			{
				textBounds = this.Shape.GetBounds();
			}
			else if ((double)tipAngle > 90.0 && (double)tipAngle < (double)(90f + diagonalAngle))
			{
				// As in CreatePath, a tipX beyond the width moves the body right by offsetX, and
				// the text follows it.
				if ((double)tipX > (double)this.Shape.Width)
				{
					float offsetX = tipX - this.Shape.Width;
					textBounds = new RectangleF(this.Shape.X + offsetX, this.Shape.Y, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
				else
				{
					textBounds = this.Shape.GetBounds();
				}
			}
			else if ((double)tipAngle > (double)(90f + diagonalAngle) && (double)tipAngle < 180.0)
			{
				float offsetX = tipX - this.Shape.Width;
				textBounds = new RectangleF(this.Shape.X + offsetX, this.Shape.Y, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
			}
			else if ((double)tipAngle > 180.0 && (double)tipAngle < (double)(180f + (90f - diagonalAngle)))
			{
				if ((double)tipY > (double)this.Shape.Height)
				{
					float offsetX = tipX - this.Shape.Width;
					float offsetY = tipY - this.Shape.Height;
					textBounds = new RectangleF(this.Shape.X + offsetX, this.Shape.Y + offsetY, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
				else
				{
					// This mirrors CreatePath: with no downward overshoot only the horizontal
					// shift applies.
					float offsetX = tipX - this.Shape.Width;
					textBounds = new RectangleF(this.Shape.X + offsetX, this.Shape.Y, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
			}
			else if ((double)tipAngle > (double)(180f + (90f - diagonalAngle)) && (double)tipAngle < 270.0)
			{
				if ((double)tipX > (double)this.Shape.Width)
				{
					float offsetX = tipX - this.Shape.Width;
					float offsetY = tipY - this.Shape.Height;
					textBounds = new RectangleF(this.Shape.X + offsetX, this.Shape.Y + offsetY, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
				else
				{
					// Here the body shifts down only, so only the y is offset.
					float offsetY = tipY - this.Shape.Height;
					textBounds = new RectangleF(this.Shape.X, this.Shape.Y + offsetY, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
			}
			else if ((double)tipAngle > 270.0 && (double)tipAngle < (double)(270f + diagonalAngle))
			{
				float offsetY = tipY - this.Shape.Height;
				textBounds = new RectangleF(this.Shape.X, this.Shape.Y + offsetY, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
			}
			else if ((double)tipAngle > (double)(270f + diagonalAngle) && (double)tipAngle < 360.0)
			{
				if ((double)tipY > (double)this.Shape.Height)
				{
					float offsetY = tipY - this.Shape.Height;
					textBounds = new RectangleF(this.Shape.X, this.Shape.Y + offsetY, this.Shape.GetBounds().Width, this.Shape.GetBounds().Height);
				}
				else
				{
					textBounds = this.Shape.GetBounds();
				}
			}
			// When IsHidden is false, the rectangle shrinks by half the line weight on each side,
			// so the text does not overlap the stroke. Example: weight 2 removes 1 from each edge.
			if (!this.Shape.Line.IsHidden())
			{
				textBounds.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
			}
			// The font scale factor becomes a margin on one side, chosen by the horizontal
			// alignment. With const_7 or const_9 the rectangle moves right by the factor with its
			// width unchanged. With const_8 or const_0 it narrows from the right. Any other
			// alignment leaves it as it is.
			float scale = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			if (this.Shape.TextHorizontalAlignment != TextAlignment.const_7 && this.Shape.TextHorizontalAlignment != TextAlignment.const_9)
			{
				if (this.Shape.TextHorizontalAlignment == TextAlignment.const_8 || this.Shape.TextHorizontalAlignment == TextAlignment.const_0)
				{
					textBounds.Width -= scale;
				}
			}
			else
			{
				textBounds.X += scale;
			}
			// A text made of exactly one newline character is not drawn. Any other text is passed
			// on with the shape's font, colour, alignments, orientation and direction.
			if (!this.Shape.Text.Equals("\n"))
			{
				ShapeRenderer3.DrawShapeText(this.Context, this.Shape, textBounds, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
			}
		}
	}
}
