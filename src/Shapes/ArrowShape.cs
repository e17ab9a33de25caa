/*
 * Builds the outline of a block arrow as a GraphicsPath, with its position taken from Left and Top
 * and its size from the bounds argument. CreatePath first derives two numbers from up to two
 * adjust values, each read as a fraction of 21600, or from fixed fractions otherwise: the shaft
 * thickness and the x of the head's base. Two collapsed cases are drawn separately. Otherwise
 * seven outline points are laid out, pointing left or right depending on FlipMode.
 */
namespace Shapes
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using App.DrawingSurfaces;

	/// <summary>
	/// Block arrow shape whose only geometry logic is the CreatePath override.
	/// </summary>
	internal class ArrowShape : ShapeBase
	{
		internal ArrowShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		/// <summary>
		/// Returns a new path in page coordinates: every point is offset by Left and Top, while
		/// only the width and height of bounds are used.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			// These starting values never reach the geometry, because every branch of the switch
			// below assigns both variables.
			float shaftHeight = 1f;
			float headBaseX = 1f;

			PointF[] points = new PointF[7];
			GraphicsPath path = new GraphicsPath();
			// Zero adjust values, or more than two, fall to default. The cast to AdjustValue
			// throws InvalidCastException if an entry is of another type.
			switch (this.info.adjustValues.Values.Count)
			{
			default:
				// Example with a 100 x 60 bounds: shaftHeight = 60 - 2 * 14.019 = 31.96 and
				// headBaseX = 74.70.
				shaftHeight = bounds.Height - (2f * (bounds.Height * 233.6574E-3f));
				headBaseX = bounds.Width * 747.03705E-3f;
				break;
			case 1:
				// A single value sets the head's base when its property id is 327, and the shaft
				// thickness for any other id. The other quantity keeps its default fraction.
				if (((AdjustValue)(this.info.adjustValues.Values[0])).GetPropertyId() == 327)
				{
					// Measured back from the right edge: with a width of 100, a value of 5400
					// gives 100 - 0.25 * 100 = 75, and a value of 0 gives the full width.
					headBaseX = bounds.Width - ((Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f) * bounds.Width);
					shaftHeight = bounds.Height - (2f * (bounds.Height * 233.6574E-3f));
				}
				else
				{
					headBaseX = bounds.Width * 747.03705E-3f;
					// A value of 10800 or more makes shaftHeight zero or negative, which leads to
					// the collapsed cases below.
					shaftHeight = bounds.Height - (2f * ((Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f) * bounds.Height));
				}
				break;
			case 2:
				// With two values the property ids are not checked: position 0 always sets the
				// head base and position 1 always sets the shaft.
				headBaseX = bounds.Width - ((Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[0])).Value) / 21600f) * bounds.Width);
				shaftHeight = bounds.Height - (2f * ((Convert.ToSingle(((AdjustValue)(this.info.adjustValues.Values[1])).Value) / 21600f) * bounds.Height));
				break;
			}

			// Shaft gone and head base at the right edge. This produces an open figure: a
			// horizontal line at mid-height, then the right edge drawn as two vertical segments.
			// No CloseFigure is called.
			if ((shaftHeight <= 0f) && (headBaseX == bounds.Width))
			{
				points[0] = new PointF(this.Left, (bounds.Height / 2f) + this.Top);
				points[1] = new PointF(bounds.Width + this.Left, this.Top);
				points[2] = new PointF(bounds.Width + this.Left, (bounds.Height / 2f) + this.Top);
				points[3] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				path.AddLine(points[0], points[2]);
				path.AddLine(points[1], points[2]);
				path.AddLine(points[2], points[3]);
				return path;
			}

			// Shaft gone and head base at or past the left edge, so only a right-pointing triangle
			// spanning the full bounds remains.
			if ((shaftHeight <= 0f) && (headBaseX <= 0f))
			{
				points[0] = new PointF(this.Left, this.Top);
				points[1] = new PointF(bounds.Width + this.Left, (bounds.Height / 2f) + this.Top);
				points[2] = new PointF(this.Left, bounds.Height + this.Top);
				path.AddLine(points[0], points[1]);
				path.AddLine(points[1], points[2]);
				path.AddLine(points[2], points[0]);
				return path;
			}

			// Only FlipMode 1 to 4 assign the points. Any other value leaves all seven at the
			// default (0,0).
			switch (this.info.FlipMode)
			{
			// Left-pointing arrow. The tip is at the left middle and the head's base sits at x =
			// width - headBaseX, mirroring the right-pointing layout. The shaft runs from there to
			// the right edge.
			case 1:
				points[0] = new PointF(this.Left, (bounds.Height / 2f) + this.Top);
				points[1] = new PointF((bounds.Width - headBaseX) + this.Left, this.Top);
				points[2] = new PointF((bounds.Width - headBaseX) + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[3] = new PointF(bounds.Width + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[4] = new PointF(bounds.Width + this.Left, (((bounds.Height - shaftHeight) / 2f) + shaftHeight) + this.Top);
				points[5] = new PointF((bounds.Width - headBaseX) + this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[6] = new PointF((bounds.Width - headBaseX) + this.Left, bounds.Height + this.Top);
				break;
			case 2:
				points[0] = new PointF(this.Left, (bounds.Height / 2f) + this.Top);
				points[1] = new PointF((bounds.Width - headBaseX) + this.Left, this.Top);
				points[2] = new PointF((bounds.Width - headBaseX) + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[3] = new PointF(bounds.Width + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[4] = new PointF(bounds.Width + this.Left, (((bounds.Height - shaftHeight) / 2f) + shaftHeight) + this.Top);
				points[5] = new PointF((bounds.Width - headBaseX) + this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[6] = new PointF((bounds.Width - headBaseX) + this.Left, bounds.Height + this.Top);
				break;
			// Right-pointing arrow. With bounds 100 x 60 at Left=10, Top=20 and the defaults, the
			// points are (10,34.02), (84.70,34.02), (84.70,20), (110,50), (84.70,80),
			// (84.70,65.98), (10,65.98).
			case 3:
				points[0] = new PointF(this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[1] = new PointF(headBaseX + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[2] = new PointF(headBaseX + this.Left, this.Top);
				points[3] = new PointF(bounds.Width + this.Left, (bounds.Height / 2f) + this.Top);
				points[4] = new PointF(headBaseX + this.Left, bounds.Height + this.Top);
				points[5] = new PointF(headBaseX + this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[6] = new PointF(this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				break;
			case 4:
				points[0] = new PointF(this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[1] = new PointF(headBaseX + this.Left, ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[2] = new PointF(headBaseX + this.Left, this.Top);
				points[3] = new PointF(bounds.Width + this.Left, (bounds.Height / 2f) + this.Top);
				points[4] = new PointF(headBaseX + this.Left, bounds.Height + this.Top);
				points[5] = new PointF(headBaseX + this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				points[6] = new PointF(this.Left, bounds.Height - ((bounds.Height - shaftHeight) / 2f) + this.Top);
				break;
			}

			// Joins the seven points in order and then closes the figure, so the outline returns
			// to points[0].
			path.AddLine(points[0], points[1]);
			path.AddLine(points[1], points[2]);
			path.AddLine(points[2], points[3]);
			path.AddLine(points[3], points[4]);
			path.AddLine(points[4], points[5]);
			path.AddLine(points[5], points[6]);
			path.AddLine(points[6], points[0]);
			path.CloseFigure();
			return path;
		}
	}

}
