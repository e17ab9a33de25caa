/*
 * Defines a set of ShapeBase subclasses, each giving one outline shape within a bounding
 * rectangle. A shape supplies its geometry in one of two ways: it overrides CreatePath to return a
 * GraphicsPath for given bounds, or it overrides Draw to paint fill, outline and text itself. Draw
 * paints fill only when Fill.IsNoFill() is false and strokes only when Line.IsHidden() is false.
 * Most shapes also override ApplyBounds, pass the rectangle through a private GetTextArea to get a
 * smaller inner rectangle, and hand that to the base. For several shapes, info.FlipMode (1 to 4)
 * picks the orientation. ScrollShape and HexagonShape2 store sizes in fields that their
 * GetTextArea reads later, so the order of calls changes the result.
 */
using App.DrawingSurfaces;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Shapes
{
	internal class CylinderShape : ShapeBase
	{
		internal CylinderShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Draws the cylinder from three stacked thirds of the height: a full top ellipse, a body,
		/// and a bottom cap. For height 60, the top ellipse is 20 high, the side lines run from
		/// y+10 to y+50, and the bottom ellipse starts at y+40.
		/// </summary>
		internal override void Draw()
		{
			float x = this.Left;
			float y = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			// The graphics state is saved before antialiasing is switched on and restored at the
			// end, after the text, so the smoothing change stays within this shape.
			GraphicsState gstate = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			// The brush is built against the whole bounding rectangle, not against the cylinder
			// outline.
			Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, boundsPath);
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			if (!this.info.Fill.IsNoFill())
			{
				// The top ellipse is filled first. The path below then fills from the lower half
				// of the top ellipse down to the lower half of the bottom ellipse, so together
				// they cover the whole body.
				this.graphics.FillEllipse(brush, x, y, width, height / 3f);
				GraphicsPath path = new GraphicsPath();
				path.AddArc(x, y, width, height / 3f, 0f, 180f);
				path.AddLine(x, y + height / 6f, x, y + 5f * height / 6f);
				// Start 180 with sweep -180 runs through the bottom point at 90 degrees, so only
				// the near (lower) half of the bottom ellipse is used. The same arc is stroked
				// below, which gives the base its rounded front edge.
				path.AddArc(x, y + 2f * height / 3f, width, height / 3f, 180f, -180f);
				path.AddLine(x + width, y + 5f * height / 6f, x + width, y + height / 6f);
				path.CloseFigure();
				this.graphics.FillPath(brush, path);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawEllipse(pen, x, y, width, height / 3f);
				this.graphics.DrawArc(pen, x, y, width, height / 3f, 0f, 180f);
				this.graphics.DrawLine(pen, x, y + height / 6f, x, y + 5f * height / 6f);
				this.graphics.DrawArc(pen, x, y + 2f * height / 3f, width, height / 3f, 180f, -180f);
				this.graphics.DrawLine(pen, x + width, y + 5f * height / 6f, x + width, y + height / 6f);
			}
			this.DrawText();
			this.graphics.Restore(gstate);
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			// The rectangle handed to the base is the middle band of the cylinder, below the top
			// cap and above the bottom curve.
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			float x = bounds.X;
			// Starts one third down and covers half the height. For bounds Y=0 and Height=60, this
			// gives y=20 and height 30.
			float y = bounds.Y + 2f * bounds.Height / 6f;
			return new RectangleF(x, y, bounds.Width, bounds.Height * 3f / 6f);
		}
	}
	internal class QuadrilateralShape : ShapeBase
	{
		internal QuadrilateralShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Builds a four-point polygon in which one corner is moved 20% of the height toward the
		/// opposite edge. Mode 1 lowers the top-left corner, 2 raises the bottom-left, 3 raises the
		/// bottom-right and 4 lowers the top-right.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[4];
			// FlipMode picks which corner is pulled in by 20% of the height. A value outside 1..4
			// leaves all four points at (0,0).
			switch (this.info.FlipMode)
			{
			case 1:
				array[0] = new PointF(x, y + 0.2f * height);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x, y + height);
				break;
			case 2:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x, y + 0.8f * height);
				break;
			case 3:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + 0.8f * height);
				array[3] = new PointF(x, y + height);
				break;
			case 4:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y + 0.2f * bounds.Height);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x, y + height);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		/// <summary>
		/// The text band is always 80% of the height. It moves down by 20% only for modes 1 and 4,
		/// where a top corner is lowered; for Height 50 that is an offset of 10 and a height of 40.
		/// Modes 2 and 3 keep the band at the top.
		/// </summary>
		private RectangleF GetTextArea(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			switch (this.info.FlipMode)
			{
			case 1:
				x = bounds.X;
				y = bounds.Y + 0.2f * bounds.Height;
				break;
			case 4:
				x = bounds.X;
				y = bounds.Y + 0.2f * bounds.Height;
				break;
			}
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
		}
	}
	internal class TrapezoidShape : ShapeBase
	{
		internal TrapezoidShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Modes 1 and 4 give a wide top that narrows to the 20%–80% span at the bottom. Modes 2
		/// and 3 give the reverse, with the narrow side on top. Any other FlipMode leaves all four
		/// points at (0,0).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[4];
			switch (this.info.FlipMode)
			{
			case 1:
			case 4:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + 0.8f * width, y + height);
				array[3] = new PointF(x + 0.2f * width, y + height);
				break;
			case 2:
			case 3:
				array[0] = new PointF(x + bounds.Width * 0.2f, y);
				array[1] = new PointF(x + width * 0.8f, y);
				array[2] = new PointF(x + width, y + height);
				array[3] = new PointF(x, y + height);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			// The text area takes the middle 60% of the width, which stays inside both the narrow
			// and the wide edge in every mode. For bounds X=0 and Width=100, it runs from 20 to
			// 80.
			float x = bounds.X + bounds.Width / 5f;
			float y = bounds.Y;
			return new RectangleF(x, y, 0.6f * bounds.Width, bounds.Height);
		}
	}
	internal class TriangleShape2 : ShapeBase
	{
		internal TriangleShape2(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// A triangle with its base along the top edge and its apex at the bottom centre. No
		/// FlipMode is read, so it always points down.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] points = new PointF[]
			{
				new PointF(x, y),
				new PointF(x + width, y),
				new PointF(x + width / 2f, y + height)
			};
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			// Uses the top half of the height and the middle half of the width, where the triangle
			// is widest. For 80 by 40, this gives x+20 with a size of 40 by 20.
			float x = bounds.X + bounds.Width / 4f;
			float y = bounds.Y;
			return new RectangleF(x, y, bounds.Width / 2f, bounds.Height / 2f);
		}
	}
	/// <summary>
	/// These hold the size of the curled edges. Draw sets them from the current bounds, and
	/// GetTextArea reads them. Until the first Draw they are zero, so the text area is then just
	/// the top 90% of the bounds.
	/// </summary>
	internal class ScrollShape : ShapeBase
	{
		private float curlWidth;
		private float curlHeight;
		internal ScrollShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		internal override void Draw()
		{
			// The curl size is 7.4% of the width and 9.2% of the height. For a 200 by 100 shape
			// this gives 14.8 and 9.2, so the body starts 18.4 below Top and is 170.4 wide and
			// 81.6 high.
			this.curlWidth = 0.074f * this.info.GetBounds().Width;
			this.curlHeight = 0.092f * this.info.GetBounds().Height;
			GraphicsState gstate = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF body = new RectangleF(this.Left, this.Top + 2f * this.curlHeight, this.info.GetBounds().Width - 2f * this.curlWidth, this.info.GetBounds().Height - 2f * this.curlHeight);
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(this.info.GetBounds());
			Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, boundsPath);
			if (!this.info.Fill.IsNoFill())
			{
				GraphicsPath path = new GraphicsPath();
				// The body's bottom edge meets the right side at 80% of the body height and the
				// left side at 93%. The Bezier between them uses control points at mid-width, one
				// at 80% and one at 113%, which curves the edge into a wave.
				PointF[] pts = new PointF[]
				{
					new PointF(body.X, body.Y),
					new PointF(body.X + body.Width, body.Y),
					new PointF(body.X + body.Width, body.Y + 0.8f * body.Height),
					new PointF(body.X, body.Y + 0.93f * body.Height)
				};
				PointF p = new PointF(body.X + body.Width / 2f, body.Y + body.Height * 1.13f);
				PointF p2 = new PointF(body.X + body.Width / 2f, body.Y + 0.8f * body.Height);
				path.AddLine(pts[0], pts[1]);
				path.AddLine(pts[1], pts[2]);
				path.AddBezier(pts[2], p2, p, pts[3]);
				path.AddLine(pts[3], pts[0]);
				path.CloseFigure();
				this.graphics.FillPath(brush, path);
				// These two six-point polygons are the rolled bands behind the body. The first is
				// offset by one curl height and width, the second sits at the top right. Each is
				// filled after the body with the same brush, so it paints over the body where they
				// overlap.
				GraphicsPath path2 = new GraphicsPath();
				PointF[] points = new PointF[]
				{
					new PointF(this.Left + this.curlWidth, this.Top + 2f * this.curlHeight),
					new PointF(this.Left + this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - 2f * this.curlWidth, this.Top + this.curlHeight + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - 2f * this.curlWidth, this.Top + 2f * this.curlHeight)
				};
				path2.AddPolygon(points);
				this.graphics.FillPath(brush, path2);
				GraphicsPath path3 = new GraphicsPath();
				PointF[] points2 = new PointF[]
				{
					new PointF(this.Left + 2f * this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + 2f * this.curlWidth, this.Top),
					new PointF(this.Left + this.info.Width, this.Top),
					new PointF(this.Left + this.info.Width, this.Top + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight)
				};
				path3.AddPolygon(points2);
				this.graphics.FillPath(brush, path3);
			}
			// The outline repeats the fill geometry point for point. If one of these point sets is
			// changed, the matching fill set above must change too, or lines and fill will no
			// longer line up.
			if (!this.info.Line.IsHidden())
			{
				GraphicsPath path4 = new GraphicsPath();
				PointF[] pts2 = new PointF[]
				{
					new PointF(body.X, body.Y),
					new PointF(body.X + body.Width, body.Y),
					new PointF(body.X + body.Width, body.Y + 0.8f * body.Height),
					new PointF(body.X, body.Y + 0.93f * body.Height)
				};
				PointF point = new PointF(body.X + body.Width / 2f, body.Y + body.Height * 1.13f);
				PointF p3 = new PointF(body.X + body.Width / 2f, body.Y + 0.8f * body.Height);
				path4.AddLine(pts2[0], pts2[1]);
				path4.AddLine(pts2[1], pts2[2]);
				path4.AddBezier(pts2[2], p3, point, pts2[3]);
				path4.AddLine(pts2[3], pts2[0]);
				path4.CloseFigure();
				this.graphics.DrawPath(pen, path4);
				GraphicsPath path5 = new GraphicsPath();
				PointF[] points3 = new PointF[]
				{
					new PointF(this.Left + this.curlWidth, this.Top + 2f * this.curlHeight),
					new PointF(this.Left + this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - 2f * this.curlWidth, this.Top + this.curlHeight + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - 2f * this.curlWidth, this.Top + 2f * this.curlHeight)
				};
				path5.AddPolygon(points3);
				this.graphics.DrawPath(pen, path5);
				GraphicsPath path6 = new GraphicsPath();
				PointF[] points4 = new PointF[]
				{
					new PointF(this.Left + 2f * this.curlWidth, this.Top + this.curlHeight),
					new PointF(this.Left + 2f * this.curlWidth, this.Top),
					new PointF(this.Left + this.info.Width, this.Top),
					new PointF(this.Left + this.info.Width, this.Top + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + 0.66f * this.info.Height),
					new PointF(this.Left + this.info.Width - this.curlWidth, this.Top + this.curlHeight)
				};
				path6.AddPolygon(points4);
				this.graphics.DrawPath(pen, path6);
			}
			this.DrawText();
			this.graphics.Restore(gstate);
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y + 2f * this.curlHeight;
			// Leaves out the top two curl heights and the right two curl widths. It takes 90% of
			// the height before subtracting, which keeps text off the wavy bottom edge.
			return new RectangleF(x, y, bounds.Width - 2f * this.curlWidth, bounds.Height * 0.9f - 2f * this.curlHeight);
		}
	}
	internal class PentagonShape : ShapeBase
	{
		internal PentagonShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Modes 1 and 4 both give a point at the bottom centre, with the sides ending at 80% of
		/// the height. Modes 2 and 3 both give a point at the top centre, with the sides starting
		/// at 20%. Any other FlipMode leaves all five points at (0,0).
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[5];
			switch (this.info.FlipMode)
			{
			case 1:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + 0.8f * height);
				array[3] = new PointF(x + 0.5f * width, y + height);
				array[4] = new PointF(x, y + 0.8f * height);
				break;
			case 2:
				array[0] = new PointF(x, y + bounds.Height * 0.2f);
				array[1] = new PointF(x + width * 0.5f, y);
				array[2] = new PointF(x + width, y + 0.2f * height);
				array[3] = new PointF(x + width, y + height);
				array[4] = new PointF(x, y + height);
				break;
			case 3:
				array[0] = new PointF(x, y + bounds.Height * 0.2f);
				array[1] = new PointF(x + width * 0.5f, y);
				array[2] = new PointF(x + width, y + bounds.Height * 0.2f);
				array[3] = new PointF(x + width, y + height);
				array[4] = new PointF(x, y + height);
				break;
			case 4:
				array[0] = new PointF(x, y);
				array[1] = new PointF(x + width, y);
				array[2] = new PointF(x + width, y + 0.8f * height);
				array[3] = new PointF(x + 0.5f * width, y + height);
				array[4] = new PointF(x, y + 0.8f * height);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		/// <summary>
		/// The 80% band sits in the rectangular part of the pentagon. It starts lower only in modes
		/// 2 and 3, where the point is on top.
		/// </summary>
		private RectangleF GetTextArea(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			switch (this.info.FlipMode)
			{
			case 2:
			case 3:
				y = bounds.Y + bounds.Height * 0.2f;
				break;
			}
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
		}
	}
	internal class EllipseShape2 : ShapeBase
	{
		internal EllipseShape2(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// The brush is built from an ellipse path matching the shape's rectangle. The outline adds
		/// a horizontal and a vertical diameter that cross at the centre.
		/// </summary>
		internal override void Draw()
		{
			GraphicsState gstate = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			RectangleF rectangleF = new RectangleF(this.Left, this.Top, this.info.Width, this.info.Height);
			if (!this.info.Fill.IsNoFill())
			{
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddEllipse(rectangleF);
				Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, graphicsPath);
				this.graphics.FillEllipseInRect(brush, rectangleF);
			}
			if (!this.info.Line.IsHidden())
			{
				float centerX = rectangleF.X + rectangleF.Width / 2f;
				float centerY = rectangleF.Y + rectangleF.Height / 2f;
				// Order is left, top, right, bottom. Pairing 0 with 2 draws the horizontal line,
				// and pairing 1 with 3 draws the vertical one.
				PointF[] crossPoints = new PointF[]
				{
					new PointF(rectangleF.X, centerY),
					new PointF(centerX, rectangleF.Y),
					new PointF(rectangleF.Right, centerY),
					new PointF(centerX, rectangleF.Bottom)
				};
				this.graphics.DrawEllipseInRect(pen, rectangleF);
				this.graphics.DrawLineBetween(pen, crossPoints[0], crossPoints[2]);
				this.graphics.DrawLineBetween(pen, crossPoints[1], crossPoints[3]);
			}
			this.DrawText();
			this.graphics.Restore(gstate);
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = RectangleHelper.GetRectangleInEllipse(bounds);
			base.ApplyBounds(bounds);
		}
	}
	internal class StripedRectangleShape : ShapeBase
	{
		internal StripedRectangleShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Paints a plain rectangle fill. The two inner vertical lines at one eighth and seven
		/// eighths of the width are part of the outline, so they appear only when the line is
		/// visible.
		/// </summary>
		internal override void Draw()
		{
			float x = this.Left;
			float y = this.Top;
			float width = this.info.GetBounds().Width;
			float height = this.info.GetBounds().Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsState gstate = this.graphics.Save();
			this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath boundsPath = new GraphicsPath();
			boundsPath.AddRectangle(rect);
			Brush brush = GeometryHelper.CreateFillBrush(this.info.Fill, boundsPath);
			Pen pen = GeometryHelper.CreateLinePen(this.info.Line);
			if (!this.info.Fill.IsNoFill())
			{
				this.graphics.FillRect(brush, rect);
			}
			if (!this.info.Line.IsHidden())
			{
				this.graphics.DrawRectangle(pen, x, y, width, height);
				this.graphics.DrawLine(pen, x + width / 8f, y, x + width / 8f, y + height);
				this.graphics.DrawLine(pen, x + 7f * width / 8f, y, x + 7f * width / 8f, y + height);
			}
			this.DrawText();
			this.graphics.Restore(gstate);
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			// The text fits between the two stripes. For Width 80, the stripes are at x+10 and
			// x+70, and the text area starts at x+10 and is 60 wide.
			float x = bounds.X + bounds.Width / 8f;
			float y = bounds.Y;
			return new RectangleF(x, y, 3f * bounds.Width / 4f, bounds.Height);
		}
	}
	internal class HexagonShape2 : ShapeBase
	{
		/// <summary>
		/// Set by CreatePath and read by GetTextArea. Until CreatePath has run, it is zero and the
		/// text area is the full bounds.
		/// </summary>
		private float cornerInset;
		internal HexagonShape2(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// The inset is 24% of the shorter side. For 100 by 50 it is 12, so the top edge runs
			// from Left+12 to Left+88 and the side points are at mid-height. If either side is
			// zero or negative, the inset is not positive and a plain rectangle is returned
			// instead.
			this.cornerInset = Math.Min(bounds.Width, bounds.Height) * 0.24f;
			if (this.cornerInset <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// Points are placed from Left and Top, not from bounds.X and bounds.Y. Only the
			// bounds size is used here.
			PointF[] pts = new PointF[]
			{
				new PointF(this.cornerInset + this.Left, this.Top),
				new PointF(bounds.Width - this.cornerInset + this.Left, this.Top),
				new PointF(bounds.Width + this.Left, bounds.Height / 2f + this.Top),
				new PointF(bounds.Width - this.cornerInset + this.Left, bounds.Height + this.Top),
				new PointF(this.cornerInset + this.Left, bounds.Height + this.Top),
				new PointF(this.Left, bounds.Height / 2f + this.Top)
			};
			graphicsPath.AddLine(pts[0], pts[1]);
			graphicsPath.AddLine(pts[1], pts[2]);
			graphicsPath.AddLine(pts[2], pts[3]);
			graphicsPath.AddLine(pts[3], pts[4]);
			graphicsPath.AddLine(pts[4], pts[5]);
			graphicsPath.AddLine(pts[5], pts[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			// Trims the inset from both left and right, where the slanted edges are. For width 100
			// and inset 12, this gives x+12 with width 76.
			float x = bounds.X + this.cornerInset;
			float y = bounds.Y;
			return new RectangleF(x, y, bounds.Width - 2f * this.cornerInset, bounds.Height);
		}
	}
	internal class RectangleShape2 : ShapeBase
	{
		internal RectangleShape2(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// No ApplyBounds override exists here, so the base receives the bounds unchanged.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(bounds);
			return graphicsPath;
		}
	}
	internal class TubeShape : ShapeBase
	{
		internal TubeShape(IGraphicsContext graphics, float x, float y, ShapeInfo info) : base(graphics, x, y, info)
		{
		}
		/// <summary>
		/// Each end is built from two half-width arcs that are 20% of the height tall and bend in
		/// opposite directions, which makes the edge a wave. The side lines join the arc midlines
		/// at 10% and 90% of the height. Modes 1 and 3 share one set of bend directions, and 2 and
		/// 4 reverse them. Any other FlipMode returns an empty path.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath graphicsPath = new GraphicsPath();
			switch (this.info.FlipMode)
			{
			case 1:
			case 3:
				graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, -180f);
				graphicsPath.AddArc(x + 0.5f * width, y, 0.5f * width, 0.2f * height, 180f, 180f);
				graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
				// The bottom edge is traced right to left, so its arcs use start angle 0 and
				// mirror the top edge's sweeps. That keeps the path one continuous outline.
				graphicsPath.AddArc(x + 0.5f * width, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
				graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
				graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
				break;
			case 2:
			case 4:
				graphicsPath.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, 180f);
				graphicsPath.AddArc(x + bounds.Width * 0.5f, y, 0.5f * width, 0.2f * height, 180f, -180f);
				graphicsPath.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
				graphicsPath.AddArc(x + bounds.Width * 0.5f, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
				graphicsPath.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
				graphicsPath.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
				break;
			}
			return graphicsPath;
		}
		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextArea(bounds);
			base.ApplyBounds(bounds);
		}
		private RectangleF GetTextArea(RectangleF bounds)
		{
			float x = bounds.X;
			// Skips the top 20% and the bottom 20% of the height, where the wavy ends are, and
			// keeps the full width.
			float y = bounds.Y + bounds.Height * 0.2f;
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.6f);
		}
	}
}
