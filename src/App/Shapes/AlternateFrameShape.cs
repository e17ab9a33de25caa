/*
 * Draws a frame shape as five separate GraphicsPath pieces built by BuildFramePart, then lays the
 * text over it. Draw asks BuildFramePart for parts 0 to 4 with the shape's own position and size.
 * Each call derives the same curl length from the shape and switches on FlipMode to choose one of
 * four corner layouts. All pieces are filled with one brush and then outlined with one pen, so the
 * outlines lie on top of every fill. Text goes through the base DrawText rather than an override
 * like the one in RoundedFrameShape.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Shapes;
using App.DrawingSurfaces;
namespace App.Shapes
{
	internal class AlternateFrameShape : ShapeRenderer
	{
		internal AlternateFrameShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			// The brush is made against this whole bounding rectangle rather than against any
			// single piece, so all five pieces share one brush.
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// Part 0 traces the large band of the frame, and parts 1 to 4 trace the pieces around
			// its rolled ends. All five get the same curl because each call recomputes it from the
			// shape with the same formula.
			GraphicsPath gp = this.BuildFramePart(x, y, width, height, 0);
			GraphicsPath gp2 = this.BuildFramePart(x, y, width, height, 1);
			GraphicsPath gp3 = this.BuildFramePart(x, y, width, height, 2);
			GraphicsPath gp4 = this.BuildFramePart(x, y, width, height, 3);
			GraphicsPath gp5 = this.BuildFramePart(x, y, width, height, 4);
			// The fill order is 0, 1, 3, 2, 4. Where pieces overlap, part 2 covers part 3 and part
			// 4 covers both. The outline pass below keeps plain 0 to 4 order.
			if (!this.Shape.Fill.IsNoFill())
			{
				this.Context.FillPath(brush, gp);
				this.Context.FillPath(brush, gp2);
				this.Context.FillPath(brush, gp4);
				this.Context.FillPath(brush, gp3);
				this.Context.FillPath(brush, gp5);
			}
			// Fills come first so the strokes drawn here stay visible on top of every filled
			// piece. A hidden line skips only this pass, and the fill above still runs.
			if (!this.Shape.Line.IsHidden())
			{
				this.Context.DrawPath(pen, gp);
				this.Context.DrawPath(pen, gp2);
				this.Context.DrawPath(pen, gp3);
				this.Context.DrawPath(pen, gp4);
				this.Context.DrawPath(pen, gp5);
			}
			// The base class version is called directly, so any DrawText override further down the
			// hierarchy is bypassed.
			base.DrawText();
		}
		/// <summary>
		/// The part and orientation rules match RoundedFrameShape: FlipMode from 1 to 4 picks a
		/// corner layout, part 4 or higher takes the last branch, and any other FlipMode gives an
		/// empty path.
		/// </summary>
		private GraphicsPath BuildFramePart(float x, float y, float width, float height, int part)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float size = 0f;
			// The curl length scales the first adjust value by the shorter side over 100000, so a
			// value of 100000 makes curl equal to the shorter side. With Values[0] = 25000 and an
			// 80 by 120 shape, curl = 25000 * 80 / 100000 = 20. With no adjust values or an empty
			// list, 13630 is used instead, giving 13.63 for a 100-unit shorter side. The shape's
			// own Width and Height are used here, not the parameters, so callers must pass
			// matching sizes for the pieces to fit.
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Convert.ToSingle throws if the first value can't be converted to a float,
					// and the exception leaves Draw before anything is painted.
					size = Convert.ToSingle(this.Shape.adjustValues.Values[0]) * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
				}
				else
				{
					size = 13630f * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
				}
			}
			else
			{
				size = 13630f * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
			}
			float curl = size;
			// GDI+ arcs take a bounding box, a start angle measured clockwise from the positive x
			// axis (y points down) and a sweep, where a negative sweep turns counterclockwise.
			// Within one figure, each AddArc or AddLine is joined to the previous end point by a
			// straight segment.
			switch (this.Shape.FlipMode)
			{
			case 1:
				if (part == 0)
				{
					// Take x = 0, y = 0, a 200 by 100 box and curl 10. This arc runs from (200,5)
					// to (195,10), and the top edge follows y = 10 to (5,10). The next arc curls
					// round the left side to (5,20), a short line rises to (5,15), and the
					// half-circle centred at (7.5,15) goes over to (10,15). The path then drops to
					// (10,90), crosses to (195,90), turns to (200,85) and climbs x = 200 to
					// (200,5), where FillPath closes it.
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 0f, 90f);
					graphicsPath.AddLine(x + width - curl / 2f, y + curl, x + curl / 2f, y + curl);
					graphicsPath.AddArc(x, y + curl, curl, curl, 270f, -180f);
					graphicsPath.AddLine(x + curl / 2f, y + 2f * curl, x + curl / 2f, y + 1.5f * curl);
					graphicsPath.AddArc(x + 0.5f * curl, y + 1.25f * curl, curl / 2f, curl / 2f, 180f, 180f);
					graphicsPath.AddLine(x + curl, y + height - curl, x + width - curl / 2f, y + height - curl);
					graphicsPath.AddArc(x + width - curl, y + height - 2f * curl, curl, curl, 90f, -90f);
					graphicsPath.AddLine(x + width, y + height - 1.5f * curl, x + width, y + curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddArc(x + width - curl, y + 0.25f * curl, curl / 2f, curl / 2f, 180f, -180f);
					// StartFigure keeps the small half-circle above from being joined to the open
					// three-sided box that follows, whose sides are each curl / 2 long.
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + curl / 2f, x + width - curl / 2f, y + curl);
					graphicsPath.AddLine(x + width - curl / 2f, y + curl, x + width - curl, y + curl);
					graphicsPath.AddLine(x + width - curl, y + curl, x + width - curl, y + curl / 2f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + width - curl, y + 0.25f * curl, curl / 2f, curl / 2f, 0f, 180f);
					// A 270-degree sweep starting at 180 wraps three quarters of the top-right
					// curl and ends at its lowest point.
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 180f, 270f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + curl, x + width - curl / 2f, y + curl / 2f);
				}
				else if (part == 3)
				{
					// Part 3 is the strip down the left edge, between x and x + curl, running from
					// y + 1.5 * curl to the bottom curl. The arc after StartFigure is a separate
					// open lower half-circle.
					graphicsPath.AddLine(x + curl, y + 1.5f * curl, x + curl, y + height - curl / 2f);
					graphicsPath.AddArc(x, y + height - curl, curl, curl, 0f, 180f);
					graphicsPath.AddLine(x, y + height - curl / 2f, x, y + 1.5f * curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x, y + curl, curl, curl, 180f, -180f);
				}
				else
				{
					graphicsPath.AddArc(x + 0.5f * curl, y + 1.25f * curl, curl / 2f, curl / 2f, 180f, 180f);
					graphicsPath.AddArc(x, y + curl, curl, curl, 0f, 90f);
					// CloseFigure joins the quarter arc's end back to the half-circle's start, so
					// the piece fills as one region.
					graphicsPath.CloseFigure();
				}
				break;
			// Modes 2 to 4 reuse the five-piece plan with mirrored coordinates. Mode 2 mirrors
			// mode 1 top to bottom, mode 3 mirrors mode 2 left to right, and mode 4 mirrors mode 1
			// left to right.
			case 2:
				if (part == 0)
				{
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 0f, -90f);
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl, x + curl / 2f, y + height - curl);
					graphicsPath.AddArc(x, y + height - 2f * curl, curl, curl, 90f, 180f);
					graphicsPath.AddLine(x + curl / 2f, y + height - 2f * curl, x + curl / 2f, y + height - 1.5f * curl);
					graphicsPath.AddArc(x + 0.5f * curl, y + height - 1.75f * curl, curl / 2f, curl / 2f, 180f, -180f);
					graphicsPath.AddLine(x + curl, y + curl, x + width - curl / 2f, y + curl);
					graphicsPath.AddArc(x + width - curl, y + curl, curl, curl, 270f, 90f);
					graphicsPath.AddLine(x + width, y + 1.5f * curl, x + width, y + height - curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddArc(x + width - curl, y + height - 0.75f * curl, curl / 2f, curl / 2f, 180f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl / 2f, x + width - curl / 2f, y + height - curl);
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl, x + width - curl, y + height - curl);
					graphicsPath.AddLine(x + width - curl, y + height - curl, x + width - curl, y + height - curl / 2f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + width - curl, y + height - 0.75f * curl, curl / 2f, curl / 2f, 0f, -180f);
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 180f, -270f);
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl, x + width - curl / 2f, y + height - curl / 2f);
				}
				else if (part == 3)
				{
					graphicsPath.AddLine(x, y + height - 1.5f * curl, x, y + curl / 2f);
					graphicsPath.AddArc(x, y, curl, curl, 180f, 180f);
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl, y + height - 1.5f * curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x, y + height - 2f * curl, curl, curl, 0f, -180f);
				}
				else
				{
					graphicsPath.AddArc(x + 0.5f * curl, y + height - 1.75f * curl, curl / 2f, curl / 2f, 180f, -180f);
					graphicsPath.AddArc(x, y + height - 2f * curl, curl, curl, 0f, -90f);
					graphicsPath.CloseFigure();
				}
				break;
			case 3:
				if (part == 0)
				{
					graphicsPath.AddArc(x, y + height - curl, curl, curl, 180f, 90f);
					graphicsPath.AddLine(x + curl / 2f, y + height - curl, x + width - curl / 2f, y + height - curl);
					graphicsPath.AddArc(x + width - curl, y + height - 2f * curl, curl, curl, 90f, -180f);
					graphicsPath.AddLine(x + width - curl / 2f, y + height - 2f * curl, x + width - curl / 2f, y + height - 1.5f * curl);
					graphicsPath.AddArc(x + width - curl, y + height - 1.75f * curl, curl / 2f, curl / 2f, 0f, 180f);
					graphicsPath.AddLine(x + width - curl, y + curl, x + curl / 2f, y + curl);
					graphicsPath.AddArc(x, y + curl, curl, curl, 270f, -90f);
					graphicsPath.AddLine(x, y + 1.5f * curl, x, y + height - curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddArc(x + 0.5f * curl, y + height - 0.75f * curl, curl / 2f, curl / 2f, 180f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl, y + height - curl / 2f, x + curl, y + height - curl);
					graphicsPath.AddLine(x + curl, y + height - curl, x + curl / 2f, y + height - curl);
					graphicsPath.AddLine(x + curl / 2f, y + height - curl, x + curl / 2f, y + height - curl / 2f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + curl / 2f, y + height - 0.75f * curl, curl / 2f, curl / 2f, 180f, 180f);
					graphicsPath.AddArc(x, y + height - curl, curl, curl, 0f, 270f);
				}
				else if (part == 3)
				{
					graphicsPath.AddLine(x + width, y + height - 1.5f * curl, x + width, y + curl / 2f);
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 0f, -180f);
					graphicsPath.AddLine(x + width - curl, y + curl / 2f, x + width - curl, y + height - 1.5f * curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x + width - curl, y + height - 2f * curl, curl, curl, 180f, 180f);
				}
				else
				{
					graphicsPath.AddArc(x + width - curl, y + height - 1.75f * curl, curl / 2f, curl / 2f, 0f, 180f);
					graphicsPath.AddArc(x + width - curl, y + height - 2f * curl, curl, curl, 180f, 90f);
					graphicsPath.CloseFigure();
				}
				break;
			case 4:
				if (part == 0)
				{
					graphicsPath.AddArc(x, y, curl, curl, 180f, -90f);
					graphicsPath.AddLine(x + curl / 2f, y + curl, x + width - curl / 2f, y + curl);
					graphicsPath.AddArc(x + width - curl, y + curl, curl, curl, 270f, 180f);
					graphicsPath.AddLine(x + width - curl / 2f, y + 2f * curl, x + width - curl / 2f, y + 1.5f * curl);
					graphicsPath.AddArc(x + width - curl, y + 1.25f * curl, curl / 2f, curl / 2f, 0f, -180f);
					graphicsPath.AddLine(x + width - curl, y + height - curl, x + curl / 2f, y + height - curl);
					graphicsPath.AddArc(x, y + height - 2f * curl, curl, curl, 90f, 90f);
					graphicsPath.AddLine(x, y + height - 1.5f * curl, x, y + curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddArc(x + 0.5f * curl, y + 0.25f * curl, curl / 2f, curl / 2f, 180f, -180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl, y + curl);
					graphicsPath.AddLine(x + curl, y + curl, x + curl / 2f, y + curl);
					graphicsPath.AddLine(x + curl / 2f, y + curl, x + curl / 2f, y + curl / 2f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + curl / 2f, y + 0.25f * curl, curl / 2f, curl / 2f, 180f, -180f);
					graphicsPath.AddArc(x, y, curl, curl, 0f, -270f);
				}
				else if (part == 3)
				{
					graphicsPath.AddLine(x + width, y + 1.5f * curl, x + width, y + height - curl / 2f);
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 0f, 180f);
					graphicsPath.AddLine(x + width - curl, y + height - curl / 2f, x + width - curl, y + 1.5f * curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x + width - curl, y + curl, curl, curl, 180f, -180f);
				}
				else
				{
					graphicsPath.AddArc(x + width - curl, y + 1.25f * curl, curl / 2f, curl / 2f, 0f, -180f);
					graphicsPath.AddArc(x + width - curl, y + curl, curl, curl, 180f, -90f);
					graphicsPath.CloseFigure();
				}
				break;
			}
			return graphicsPath;
		}
	}
}
