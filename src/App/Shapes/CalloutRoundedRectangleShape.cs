/*
 * Builds the outline and text area of a rounded rectangle with a triangular pointer, whose tip
 * comes from the shape's first two adjust values or from a built-in default. The constructor sets
 * a mirror or rotation transform on the context from FlipMode before anything is drawn. CreatePath
 * and DrawText each work out the same tip position and angle, then pick one of eight sectors
 * bounded by the box's diagonals. The sector decides which edge carries the pointer and, when the
 * tip lies above or left of the box, how far the body is shifted so the tip can sit on the left or
 * top edge of the bounds. DrawText moves its text rectangle by the same shift so text stays in the
 * body, so the two methods' sector rules have to change together.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Shapes;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CalloutRoundedRectangleShape : ShapeRenderer
	{
		/// <summary>
		/// Maps FlipMode to a transform: 1 and any unlisted value leave the context untouched, 2
		/// mirrors vertically, 3 turns the drawing half a turn and 4 mirrors horizontally. Each
		/// matrix adds the image bounds' height or width as a translation so the mirrored drawing
		/// lands back in the same box instead of at negative coordinates.
		/// </summary>
		internal CalloutRoundedRectangleShape(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
			switch (Shape.FlipMode)
			{
			case 1:
				return;
			case 2:
			{
				float verticalM11 = 1f;
				float verticalM12 = 0f;
				float verticalM21 = 0f;
				float verticalM22 = -1f;
				float verticalDx = 0f;
				RectangleF verticalBounds = Shape.GetImageBounds();
				// Maps y to height - y with x unchanged: in a 100-high image a point at y = 10
				// ends up at y = 90.
				Matrix verticalFlip = new Matrix(verticalM11, verticalM12, verticalM21, verticalM22, verticalDx, verticalBounds.Height);
				Context.SetTransform(verticalFlip);
				return;
			}
			case 3:
			{
				float rotateM11 = -1f;
				float rotateM12 = 0f;
				float rotateM21 = 0f;
				float rotateM22 = -1f;
				float rotateDx = Shape.GetImageBounds().Width;
				RectangleF rotateBounds = Shape.GetImageBounds();
				// Negating both axes and translating by width and height is a half turn about the
				// image centre: in a 200x100 image, (20,10) goes to (180,90).
				Matrix rotation = new Matrix(rotateM11, rotateM12, rotateM21, rotateM22, rotateDx, rotateBounds.Height);
				Context.SetTransform(rotation);
				return;
			}
			case 4:
				// Leaves the switch for the horizontal mirror below, which no other case reaches.
				break;
			default:
				return;
			}
			float horizontalM11 = -1f;
			float horizontalM12 = 0f;
			float horizontalM21 = 0f;
			float horizontalM22 = 1f;
			RectangleF horizontalBounds = Shape.GetImageBounds();
			// Maps x to width - x with y unchanged.
			Matrix horizontalFlip = new Matrix(horizontalM11, horizontalM12, horizontalM21, horizontalM22, horizontalBounds.Width, 0f);
			Context.SetTransform(horizontalFlip);
		}

		/// <summary>
		/// Returns one closed figure traced clockwise from the top-left arc. The pointer's base
		/// sits on one edge at fixed fractions of it (0.17 and 0.42, or 0.58 and 0.83), and its two
		/// lines are added between the arcs on either side of that edge so the outline stays
		/// continuous.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float calloutX = 0f;
			float calloutY = 0f;
			float adjustX = 0f;
			float adjustY = 0f;
			PointF[] points = new PointF[7];
			// Arc rectangles are cornerSize square, so each corner radius is 15% of the shorter
			// side: a 200x100 box gives cornerSize 30 and a radius of 15.
			float cornerSize = 2f * Math.Min(bounds.Width, bounds.Height) * 0.15f;
			if (Shape.adjustValues != null)
			{
				if (Shape.adjustValues.Values.Count > 1)
				{
					// Adjust values are in 1/100000 of the box size, measured from its centre.
					// Their signs stay in adjustX and adjustY to pick the quadrant, while calloutX
					// and calloutY take the absolute value and are measured from the box's left
					// and top, so they are never less than half the width or height. Example:
					// Values[0] = 50000 on a 200-wide box gives calloutX = 100 + 100 = 200.
					adjustX = Convert.ToSingle(Shape.adjustValues.Values[0]);
					adjustY = Convert.ToSingle(Shape.adjustValues.Values[1]);
					calloutX = bounds.Width / 2f + bounds.Width * Math.Abs(Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f);
					calloutY = bounds.Height / 2f + bounds.Height * Math.Abs(Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f);
				}
				else
				{
					// With fewer than two values, the same default as the null case below is used.
					adjustX = -20473f;
					adjustY = 61957f;
					calloutX = bounds.Width / 2f + bounds.Width * Math.Abs(-0.20473f);
					calloutY = bounds.Height / 2f + bounds.Height * Math.Abs(0.61957f);
				}
				// A tip inside the box has nothing to point at, so only the rounded rectangle is
				// returned. This check runs only when adjustValues exists; the defaults put
				// calloutY at about 1.12 times the height, so they never give an inside tip
				// anyway.
				if (calloutX <= bounds.Width && calloutY <= bounds.Height)
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					// arcBounds is moved one coordinate at a time, so each arc reuses the position
					// of the one before it.
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
					graphicsPath.CloseFigure();
					return graphicsPath;
				}
			}
			else
			{
				adjustX = -20473f;
				adjustY = 61957f;
				calloutX = bounds.Width / 2f + bounds.Width * Math.Abs(-0.20473f);
				calloutY = bounds.Height / 2f + bounds.Height * Math.Abs(0.61957f);
			}
			// Angle between the vertical and the box's diagonal; the tip direction crosses a
			// corner at 90 - diagonalAngle, 90 + diagonalAngle and so on, giving eight sectors.
			// For 200x100 it is about 63.4, so the limits are 26.6, 90, 153.4, 180, 206.6, 270 and
			// 333.4.
			float diagonalAngle = (float)(Math.Atan((double)(bounds.Width / bounds.Height)) * 180.0 / Math.PI);
			float calloutAngle = 0f;
			// Turns the tip into a direction in degrees with y pointing down, taking the quadrant
			// from the signs of the raw adjust values and the size from atan(calloutY / calloutX).
			// Default on 200x100: calloutX 140.9, calloutY 112.0, adjustX negative and adjustY
			// positive, so the angle is 180 - 38.5 = 141.5.
			if (adjustX >= 0f && adjustY > 0f)
			{
				calloutAngle = (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else if (adjustX < 0f && adjustY > 0f)
			{
				calloutAngle = 180f - (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else if (adjustX < 0f && adjustY < 0f)
			{
				calloutAngle = 180f + (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else
			{
				// Also reached when the vertical adjustment is zero, or the horizontal one is zero
				// with a negative vertical one, which places the pointer in the fourth quadrant.
				calloutAngle = 360f - (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			// Tip to the right: the pointer leaves the right edge between 58% and 83% of the
			// height, between the top-right and bottom-right arcs.
			if (calloutAngle > 0f && calloutAngle < 90f - diagonalAngle)
			{
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				points[0] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.58f);
				points[1] = new PointF(bounds.X + calloutX, bounds.Y + calloutY);
				points[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.83f);
				graphicsPath.AddArc(arcBounds, 180f, 90f);
				arcBounds.X = bounds.Right - cornerSize;
				graphicsPath.AddArc(arcBounds, 270f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				arcBounds.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcBounds, 0f, 90f);
				arcBounds.X = bounds.Left;
				graphicsPath.AddArc(arcBounds, 90f, 90f);
			}
			else if (calloutAngle > 90f - diagonalAngle && calloutAngle < 90f)
			{
				// Tip below and right of the bottom-right diagonal: the base runs from 83% to 58%
				// of the bottom edge, added after the bottom-right arc to keep the clockwise
				// order.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				points[0] = new PointF(bounds.X + bounds.Width * 0.83f, bounds.Y + bounds.Height);
				points[1] = new PointF(bounds.X + calloutX, bounds.Y + calloutY);
				points[2] = new PointF(bounds.X + bounds.Width * 0.58f, bounds.Y + bounds.Height);
				graphicsPath.AddArc(arcBounds, 180f, 90f);
				arcBounds.X = bounds.Right - cornerSize;
				graphicsPath.AddArc(arcBounds, 270f, 90f);
				arcBounds.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcBounds, 0f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				arcBounds.X = bounds.Left;
				graphicsPath.AddArc(arcBounds, 90f, 90f);
			}
			else if (calloutAngle > 90f && calloutAngle < 90f + diagonalAngle)
			{
				// Tip below and to the left. A calloutX beyond the width means the body moves
				// right by offsetX and the tip is drawn on the bounds' left edge; otherwise the
				// tip is mirrored to x = width - calloutX. The default on 200x100 lands here
				// (angle 141.5, calloutX 140.9), giving a tip at (59.1, 112) and a base on the
				// bottom edge at x 84 and 34.
				if (calloutX > bounds.Width)
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = calloutX - bounds.Width;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[1] = new PointF(bounds.X, calloutY + bounds.Y);
					points[2] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					// Every arc in this branch carries offsetX, so the whole body moves as one.
					arcBounds.X += offsetX;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
				else
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(0.42f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					points[1] = new PointF(bounds.X + bounds.Width - calloutX, calloutY + bounds.Y);
					points[2] = new PointF(0.17f * bounds.Width + bounds.X, bounds.Height + bounds.Y);
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
			}
			else if (calloutAngle > 90f + diagonalAngle && calloutAngle < 180f)
			{
				// Tip to the left: the body moves right by offsetX so the tip can sit on the
				// bounds' left edge, and the pointer's lines follow the bottom-left arc, between
				// 83% and 58% of the height. Example: calloutX 260 on a 200-wide box moves the
				// body 60 right, so the figure spans 260 wide.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				float offsetX = calloutX - bounds.Width;
				points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.83f + bounds.Y);
				points[1] = new PointF(bounds.X, calloutY + bounds.Y);
				points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.58f + bounds.Y);
				arcBounds.X += offsetX;
				graphicsPath.AddArc(arcBounds, 180f, 90f);
				arcBounds.X = bounds.Right - cornerSize + offsetX;
				graphicsPath.AddArc(arcBounds, 270f, 90f);
				arcBounds.Y = bounds.Bottom - cornerSize;
				graphicsPath.AddArc(arcBounds, 0f, 90f);
				arcBounds.X = bounds.Left + offsetX;
				graphicsPath.AddArc(arcBounds, 90f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
			}
			else if (calloutAngle > 180f && calloutAngle < 180f + (90f - diagonalAngle))
			{
				if (calloutY > bounds.Height)
				{
					// Tip up and to the left. When calloutY exceeds the height the body moves
					// right and down and the tip sits at the bounds origin; otherwise only the
					// right shift applies and the tip is mirrored to y = height - calloutY. The
					// base lies on the body's left edge at 42% and 17% of its height.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = calloutX - bounds.Width;
					float offsetY = calloutY - bounds.Height;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + offsetY + bounds.Y);
					points[1] = new PointF(bounds.X, bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + offsetY + bounds.Y);
					arcBounds.X += offsetX;
					arcBounds.Y += offsetY;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
				else
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = calloutX - bounds.Width;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + bounds.X, bounds.Height * 0.42f + bounds.Y);
					points[1] = new PointF(bounds.X, bounds.Height - calloutY + bounds.Y);
					points[2] = new PointF(offsetX + bounds.X, bounds.Height * 0.17f + bounds.Y);
					arcBounds.X += offsetX;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
				}
			}
			else if (calloutAngle > 180f + (90f - diagonalAngle) && calloutAngle < 270f)
			{
				if (calloutX > bounds.Width)
				{
					// Tip above and left of the vertical: the base runs along the top edge at 17%
					// and 42% of the width, right after the top-left arc. The body moves down by
					// offsetY and, when calloutX exceeds the width, also right by offsetX with the
					// tip at the bounds origin; otherwise the tip is mirrored to x = width -
					// calloutX.
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetX = calloutX - bounds.Width;
					float offsetY = calloutY - bounds.Height;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(offsetX + 0.17f * bounds.Width + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X, bounds.Y);
					points[2] = new PointF(offsetX + 0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcBounds.X += offsetX;
					arcBounds.Y += offsetY;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.X = bounds.Right - cornerSize + offsetX;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left + offsetX;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
				else
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetY = calloutY - bounds.Height;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(bounds.Width * 0.17f + bounds.X, offsetY + bounds.Y);
					points[1] = new PointF(bounds.X + bounds.Width - calloutX, bounds.Y);
					points[2] = new PointF(0.42f * bounds.Width + bounds.X, offsetY + bounds.Y);
					arcBounds.Y += offsetY;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					arcBounds.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
			}
			else if (calloutAngle > 270f && calloutAngle < 270f + diagonalAngle)
			{
				// Tip above and right of the vertical: the body moves down by offsetY, the tip
				// sits on the bounds' top edge at calloutX, and the base spans 58% to 83% of the
				// top edge.
				SizeF arcSize = new SizeF(cornerSize, cornerSize);
				RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
				float offsetY = calloutY - bounds.Height;
				points[0] = new PointF(0.58f * bounds.Width + bounds.X, offsetY + bounds.Y);
				points[1] = new PointF(bounds.X + calloutX, bounds.Y);
				points[2] = new PointF(0.83f * bounds.Width + bounds.X, offsetY + bounds.Y);
				arcBounds.Y += offsetY;
				graphicsPath.AddArc(arcBounds, 180f, 90f);
				graphicsPath.AddLine(points[0], points[1]);
				graphicsPath.AddLine(points[1], points[2]);
				arcBounds.X = bounds.Right - cornerSize;
				graphicsPath.AddArc(arcBounds, 270f, 90f);
				arcBounds.Y = bounds.Bottom - cornerSize + offsetY;
				graphicsPath.AddArc(arcBounds, 0f, 90f);
				arcBounds.X = bounds.Left;
				graphicsPath.AddArc(arcBounds, 90f, 90f);
			}
			else if (calloutAngle > 270f + diagonalAngle && calloutAngle < 360f)
			{
				// Tip up and to the right: the base lies on the right edge at 17% and 42% of the
				// height, between the top-right and bottom-right arcs. When calloutY exceeds the
				// height the body moves down and the tip sits on the bounds' top edge; otherwise
				// the tip is mirrored to y = height - calloutY.
				if (calloutY > bounds.Height)
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					float offsetY = calloutY - bounds.Height;
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(bounds.Width + bounds.X, offsetY + bounds.Height * 0.17f + bounds.Y);
					points[1] = new PointF(bounds.X + calloutX, bounds.Y);
					points[2] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + offsetY + bounds.Y);
					arcBounds.Y += offsetY;
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.Y = bounds.Bottom - cornerSize + offsetY;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
				else
				{
					SizeF arcSize = new SizeF(cornerSize, cornerSize);
					RectangleF arcBounds = new RectangleF(bounds.Location, arcSize);
					points[0] = new PointF(bounds.Width + bounds.X, bounds.Height * 0.17f + bounds.Y);
					points[1] = new PointF(bounds.X + calloutX, bounds.Y + bounds.Height - calloutY);
					points[2] = new PointF(bounds.Width + bounds.X, 0.42f * bounds.Height + bounds.Y);
					graphicsPath.AddArc(arcBounds, 180f, 90f);
					arcBounds.X = bounds.Right - cornerSize;
					graphicsPath.AddArc(arcBounds, 270f, 90f);
					graphicsPath.AddLine(points[0], points[1]);
					graphicsPath.AddLine(points[1], points[2]);
					arcBounds.Y = bounds.Bottom - cornerSize;
					graphicsPath.AddArc(arcBounds, 0f, 90f);
					arcBounds.X = bounds.Left;
					graphicsPath.AddArc(arcBounds, 90f, 90f);
				}
			}
			// An angle exactly on a sector limit, such as 90 - diagonalAngle, matches no branch
			// above, so the path reaches here with no figure in it.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		/// <summary>
		/// Keeps the text in the callout's body rather than the pointer: repeats CreatePath's tip
		/// and sector working on Shape.Width and Shape.Height, then moves Shape.GetBounds() by the
		/// same offsets the path gives the body.
		/// </summary>
		internal override void DrawText()
		{
			float calloutX = 0f;
			float calloutY = 0f;
			float adjustX = 0f;
			float adjustY = 0f;
			// Unlike CreatePath, a non-null adjustValues with fewer than two entries goes straight
			// to the defaults here, which give the same numbers.
			if (Shape.adjustValues != null && Shape.adjustValues.Values.Count > 1)
			{
				adjustX = Convert.ToSingle(Shape.adjustValues.Values[0]);
				adjustY = Convert.ToSingle(Shape.adjustValues.Values[1]);
				calloutX = Shape.Width / 2f + Shape.Width * Math.Abs(Convert.ToSingle(Shape.adjustValues.Values[0]) / 100000f);
				calloutY = Shape.Height / 2f + Shape.Height * Math.Abs(Convert.ToSingle(Shape.adjustValues.Values[1]) / 100000f);
			}
			else
			{
				adjustX = -20473f;
				adjustY = 61957f;
				calloutX = Shape.Width / 2f + Shape.Width * Math.Abs(-0.20473f);
				calloutY = Shape.Height / 2f + Shape.Height * Math.Abs(0.61957f);
			}
			float diagonalAngle = (float)(Math.Atan((double)(Shape.Width / Shape.Height)) * 180.0 / Math.PI);
			float calloutAngle = 0f;
			if (adjustX >= 0f && adjustY > 0f)
			{
				calloutAngle = (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else if (adjustX < 0f && adjustY > 0f)
			{
				calloutAngle = 180f - (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else if (adjustX < 0f && adjustY < 0f)
			{
				calloutAngle = 180f + (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			else
			{
				calloutAngle = 360f - (float)(Math.Atan((double)(calloutY / calloutX)) * 180.0 / Math.PI);
			}
			// If no branch below matches, textArea stays an empty rectangle at the origin.
			RectangleF textArea = default(RectangleF);
			// A tip inside the box means the path is a plain rounded rectangle, so the full bounds
			// are used; the other branches follow CreatePath's sectors and keep only their
			// offsets.
			if (calloutX <= Shape.Width && calloutY <= Shape.Height)
			{
				textArea = Shape.GetBounds();
			}
			else if (calloutAngle > 0f && calloutAngle < 90f - diagonalAngle)
			{
				textArea = Shape.GetBounds();
			}
			else if (calloutAngle > 90f - diagonalAngle && calloutAngle < 90f)
			{
				textArea = Shape.GetBounds();
			}
			else if (calloutAngle > 90f && calloutAngle < 90f + diagonalAngle)
			{
				if (calloutX > Shape.Width)
				{
					float offsetX = calloutX - Shape.Width;
					// Same right shift as the path's body: calloutX 260 on a 200-wide shape starts
					// the text box 60 to the right of Shape.X.
					textArea = new RectangleF(Shape.X + offsetX, Shape.Y, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
				else
				{
					textArea = Shape.GetBounds();
				}
			}
			else if (calloutAngle > 90f + diagonalAngle && calloutAngle < 180f)
			{
				float offsetX = calloutX - Shape.Width;
				textArea = new RectangleF(Shape.X + offsetX, Shape.Y, Shape.GetBounds().Width, Shape.GetBounds().Height);
			}
			else if (calloutAngle > 180f && calloutAngle < 180f + (90f - diagonalAngle))
			{
				if (calloutY > Shape.Height)
				{
					float offsetX = calloutX - Shape.Width;
					float offsetY = calloutY - Shape.Height;
					textArea = new RectangleF(Shape.X + offsetX, Shape.Y + offsetY, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
				else
				{
					float offsetX = calloutX - Shape.Width;
					textArea = new RectangleF(Shape.X + offsetX, Shape.Y, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
			}
			else if (calloutAngle > 180f + (90f - diagonalAngle) && calloutAngle < 270f)
			{
				if (calloutX > Shape.Width)
				{
					float offsetX = calloutX - Shape.Width;
					float offsetY = calloutY - Shape.Height;
					textArea = new RectangleF(Shape.X + offsetX, Shape.Y + offsetY, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
				else
				{
					float offsetY = calloutY - Shape.Height;
					textArea = new RectangleF(Shape.X, Shape.Y + offsetY, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
			}
			else if (calloutAngle > 270f && calloutAngle < 270f + diagonalAngle)
			{
				float offsetY = calloutY - Shape.Height;
				textArea = new RectangleF(Shape.X, Shape.Y + offsetY, Shape.GetBounds().Width, Shape.GetBounds().Height);
			}
			else if (calloutAngle > 270f + diagonalAngle && calloutAngle < 360f)
			{
				if (calloutY > Shape.Height)
				{
					float offsetY = calloutY - Shape.Height;
					textArea = new RectangleF(Shape.X, Shape.Y + offsetY, Shape.GetBounds().Width, Shape.GetBounds().Height);
				}
				else
				{
					textArea = Shape.GetBounds();
				}
			}
			RectangleF textBounds = textArea;
			// A visible outline covers half its weight inside the body, so the text box shrinks by
			// that on every side: weight 4 takes 2 off each edge and 4 off width and height.
			if (!Shape.Line.IsHidden())
			{
				textBounds.Inflate(-(Shape.Line.Weight / 2f), -(Shape.Line.Weight / 2f));
			}
			// For const_7 and const_9 the box's left edge moves right by the font scale factor;
			// for const_6 and const_8 its right edge moves left by it; other alignments keep the
			// box.
			float fontScale = ShapeRenderer3.GetFontScaleFactor(Shape.Font);
			if (Shape.TextHorizontalAlignment == TextAlignment.const_7 || Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				textBounds.X += fontScale;
			}
			else if (Shape.TextHorizontalAlignment == TextAlignment.const_6 || Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				textBounds.Width -= fontScale;
			}
			// Text that is only a newline is not drawn, though the area above has already been
			// worked out.
			if (Shape.Text.Equals("\n"))
			{
				return;
			}
			ShapeRenderer3.DrawShapeText(Context, Shape, textBounds, Shape.Text, Shape.GetTextOrientation(), Shape.Font, Shape.FontColor, Shape.TextHorizontalAlignment, Shape.TextVerticalAlignment, Shape.TextDirection);
		}
	}
}
