/*
 * Draws a rolled frame from five paths and then writes the shape's text inside it. Draw calls
 * BuildFramePart for parts 0 to 4 with the shape's position and size. Each call computes a curl
 * length from the first adjust value and the shorter side, then uses FlipMode to place the roll.
 * Every piece is filled with one shared brush and then outlined with one pen. The DrawText
 * override derives the same curl with its own copy of that formula, so both copies must change
 * together or the text box stops matching the drawn curls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Shapes;
using App.DrawingSurfaces;
namespace App.Shapes
{
	/// <summary>
	/// Renders a scroll-style frame as five separate path pieces whose layout depends on the
	/// shape's FlipMode orientation value, then places the text inside margins that leave room for
	/// the curls.
	/// </summary>
	internal class RoundedFrameShape : ShapeRenderer
	{
		internal RoundedFrameShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.Width;
			float height = this.Shape.Height;
			RectangleF rect = new RectangleF(x, y, width, height);
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(rect);
			// One brush, made against the whole bounding rectangle, serves all five pieces.
			Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
			Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// Part 0 carries the long roll and the main outline. The others add the small curl
			// pieces, and the curl is recomputed identically in each call.
			GraphicsPath gp = this.BuildFramePart(x, y, width, height, 0);
			GraphicsPath gp2 = this.BuildFramePart(x, y, width, height, 1);
			GraphicsPath gp3 = this.BuildFramePart(x, y, width, height, 2);
			GraphicsPath gp4 = this.BuildFramePart(x, y, width, height, 3);
			GraphicsPath gp5 = this.BuildFramePart(x, y, width, height, 4);
			// Fill order is 0, 1, 3, 2, 4, so where pieces overlap, later fills cover earlier
			// ones. Fills precede strokes so every outline stays on top.
			if (!this.Shape.Fill.IsNoFill())
			{
				this.Context.FillPath(brush, gp);
				this.Context.FillPath(brush, gp2);
				this.Context.FillPath(brush, gp4);
				this.Context.FillPath(brush, gp3);
				this.Context.FillPath(brush, gp5);
			}
			// A hidden line skips only the stroke pass. The fill above still runs.
			if (!this.Shape.Line.IsHidden())
			{
				this.Context.DrawPath(pen, gp);
				this.Context.DrawPath(pen, gp2);
				this.Context.DrawPath(pen, gp3);
				this.Context.DrawPath(pen, gp4);
				this.Context.DrawPath(pen, gp5);
			}
			// This is a virtual call, so it reaches the override below, which adds the curl
			// margins.
			this.DrawText();
		}
		internal override void DrawText()
		{
			RectangleF rectangleF = this.Shape.GetBounds();
			if (!this.Shape.Line.IsHidden())
			{
				// Only when the outline is drawn does each side move in by half the line weight. A
				// weight of 2 turns a 100-wide box into a 98-wide one.
				rectangleF.Inflate(-(this.Shape.Line.Weight / 2f), -(this.Shape.Line.Weight / 2f));
			}
			// GetFontScaleFactor's result is used as an indent. For const_7 or const_9, the left
			// edge moves right with the width unchanged, so the whole box shifts right. For the
			// default value or const_8, only the width shrinks. Any other alignment keeps the box
			// as it is.
			float indent = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			if (this.Shape.TextHorizontalAlignment == TextAlignment.const_7 || this.Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				rectangleF.X += indent;
			}
			else if (this.Shape.TextHorizontalAlignment == default(TextAlignment) || this.Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				rectangleF.Width -= indent;
			}
			// A box shorter than one line is grown to the font height around its centre. For
			// example, a height of 10 with a font height of 16 gives an offset of 3, so Y moves up
			// 3 and the height becomes 16.
			if (rectangleF.Height < this.Shape.Font.Height)
			{
				float offset = ((float)this.Shape.Font.Height - rectangleF.Height) / 2f;
				rectangleF = new RectangleF(rectangleF.X, rectangleF.Y - offset, rectangleF.Width, (float)this.Shape.Font.Height);
			}
			// Text must be non-null because Equals is called on it. A text that is a single
			// newline draws nothing, although the box adjustments above have already run.
			if (this.Shape.Text.Equals("\n"))
			{
				return;
			}
			// This is the same formula as in BuildFramePart: the first adjust value times the
			// shorter side over 100000, or 13630 in its place when no values exist.
			float curl = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					curl = Convert.ToSingle(this.Shape.adjustValues.Values[0]) * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
				}
				else
				{
					curl = 13630f * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
				}
			}
			else
			{
				curl = 13630f * ((this.Shape.Width <= this.Shape.Height) ? this.Shape.Width : this.Shape.Height) / 100000f;
			}
			// The left and right edges move in by curl plus 5, and the top and bottom by curl
			// alone. With curl 10 on a box at (0,0) sized 200 by 100, the text box becomes (15,10)
			// sized 170 by 80.
			rectangleF.X += curl + 5f;
			rectangleF.Width -= 2f * (curl + 5f);
			rectangleF.Y += curl;
			rectangleF.Height -= 2f * curl;
			ShapeRenderer3.DrawShapeText(this.Context, this.Shape, rectangleF, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
		}
		/// <summary>
		/// Builds one of five pieces (part 0 to 4) for the orientation in FlipMode, which can be 1 to
		/// 4. Any part above 3 falls to the last branch. For any other FlipMode value, the returned
		/// path is empty and nothing is drawn.
		/// </summary>
		private GraphicsPath BuildFramePart(float x, float y, float width, float height, int part)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float size = 0f;
			// This gives curl = first adjust value * shorter side / 100000. An adjust value of
			// 50000 on a 60 by 90 shape gives 30. Convert.ToSingle throws if that value can't be
			// converted. The shape's own size is used, not the width and height parameters.
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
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
			// Arcs take a bounding box, a start angle clockwise from the positive x axis (y down)
			// and a sweep, where a negative sweep turns counterclockwise. Each segment in a figure
			// is joined to the previous end point.
			switch (this.Shape.FlipMode)
			{
			case 1:
				if (part == 0)
				{
					// Take x = 0, y = 0, a 200 by 100 box and curl 10. The first figure arcs from
					// (20,5) over (15,0) to (10,5), runs down x = 10 to (10,95) and turns to
					// (5,100). The second figure follows the bottom to (185,100), turns up to
					// (190,95) and climbs to (190,10). It is then joined across to (15,10), curls
					// round the small circle centred at (15,7.5) to (15,5), and ends at (20,5).
					graphicsPath.AddArc(x + curl, y, curl, curl, 0f, -180f);
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl, y + height - curl / 2f);
					graphicsPath.AddArc(x, y + height - curl, curl, curl, 0f, 90f);
					// StartFigure stops the bottom edge from being joined by a straight segment to
					// the end of the left roll.
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl / 2f, y + height, x + width - 1.5f * curl, y + height);
					graphicsPath.AddArc(x + width - 2f * curl, y + height - curl, curl, curl, 90f, -90f);
					graphicsPath.AddLine(x + width - curl, y + height - curl / 2f, x + width - curl, y + curl);
					graphicsPath.AddArc(x + 1.25f * curl, y + curl / 2f, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.AddLine(x + 1.5f * curl, y + curl / 2f, x + 2f * curl, y + curl / 2f);
				}
				else if (part == 1)
				{
					// Part 1 is the top band from y to y + curl, ending in a half-round on the
					// right. The lone right half-circle before StartFigure sits at its left end.
					graphicsPath.AddArc(x + curl, y, curl, curl, -90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + 1.5f * curl, y + curl, x + width - curl / 2f, y + curl);
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 90f, -180f);
					graphicsPath.AddLine(x + width - curl / 2f, y, x + 1.5f * curl, y);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + curl, y, curl, curl, 0f, 90f);
					graphicsPath.AddArc(x + 1.25f * curl, y + curl / 2f, curl / 2f, curl / 2f, 90f, 180f);
					// CloseFigure joins the small arc's end back to the quarter arc's start, so
					// the corner piece fills as one region.
					graphicsPath.CloseFigure();
				}
				else if (part == 3)
				{
					// A small right half-circle plus, after StartFigure, three sides of a curl / 2
					// square at the bottom-left corner.
					graphicsPath.AddArc(x + 0.25f * curl, y + height - curl, curl / 2f, curl / 2f, -90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl / 2f, y + height - curl / 2f, x + curl, y + height - curl / 2f);
					graphicsPath.AddLine(x + curl, y + height - curl / 2f, x + curl, y + height - curl);
					graphicsPath.AddLine(x + curl, y + height - curl, x + curl / 2f, y + height - curl);
				}
				else
				{
					graphicsPath.AddArc(x + 0.25f * curl, y + height - curl, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.StartFigure();
					// Sweeping -270 from -90 runs counterclockwise from the circle's top round to
					// its right side, and the line then ends at the circle's centre.
					graphicsPath.AddArc(x, y + height - curl, curl, curl, -90f, -270f);
					graphicsPath.AddLine(x + curl, y + height - curl / 2f, x + curl / 2f, y + height - curl / 2f);
				}
				break;
			// Modes 2 to 4 place the roll at other corners. Mode 2 keeps it on the left with the
			// curl at the bottom, mode 3 moves it to the right at the bottom, and mode 4 moves it
			// to the right at the top. The way pieces are split among part numbers differs between
			// modes.
			case 2:
				if (part == 0)
				{
					graphicsPath.AddArc(x + curl, y + height - curl, curl, curl, 0f, 180f);
					graphicsPath.AddLine(x + curl, y + height - curl / 2f, x + curl, y + curl / 2f);
					graphicsPath.AddArc(x, y, curl, curl, 0f, -90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl / 2f, y, x + width - 1.5f * curl, y);
					graphicsPath.AddArc(x + width - 2f * curl, y, curl, curl, 270f, 90f);
					graphicsPath.AddLine(x + width - curl, y + curl / 2f, x + width - curl, y + height - curl);
					graphicsPath.AddArc(x + 1.25f * curl, y + height - curl, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.AddLine(x + 1.5f * curl, y + height - curl / 2f, x + 2f * curl, y + height - curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddArc(x + curl, y + height - curl, curl, curl, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + 1.5f * curl, y + height, x + width - curl / 2f, y + height);
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 90f, -180f);
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl, x + 1.5f * curl, y + height - curl);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + curl, y + height - curl, curl, curl, 0f, -90f);
					graphicsPath.AddArc(x + 1.25f * curl, y + height - curl, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.CloseFigure();
				}
				else if (part == 3)
				{
					graphicsPath.AddArc(x + 0.25f * curl, y + curl / 2f, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + curl / 2f, y + curl, x + curl, y + curl);
					graphicsPath.AddLine(x + curl, y + curl, x + curl, y + curl / 2f);
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl / 2f, y + curl / 2f);
				}
				else
				{
					graphicsPath.AddArc(x + 0.25f * curl, y + curl / 2f, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x, y, curl, curl, 90f, 270f);
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl / 2f, y + curl / 2f);
				}
				break;
			case 3:
				if (part == 0)
				{
					graphicsPath.AddArc(x + width - 2f * curl, y + height - curl, curl, curl, 180f, -180f);
					graphicsPath.AddLine(x + width - curl, y + height - curl / 2f, x + width - curl, y + curl / 2f);
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 180f, 90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y, x + 1.5f * curl, y);
					graphicsPath.AddArc(x + curl, y, curl, curl, 270f, -90f);
					graphicsPath.AddLine(x + curl, y + curl / 2f, x + curl, y + height - curl);
					graphicsPath.AddLine(x + curl, y + height - curl, x + width - 1.5f * curl, y + height - curl);
					graphicsPath.AddArc(x + width - 1.75f * curl, y + height - curl, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.AddLine(x + width - 1.5f * curl, y + height - curl / 2f, x + width - 2f * curl, y + height - curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddLine(x + width - 1.5f * curl, y + height - curl, x + curl / 2f, y + height - curl);
					graphicsPath.AddArc(x, y + height - curl, curl, curl, 270f, -180f);
					graphicsPath.AddLine(x + curl / 2f, y + height, x + width - 1.5f * curl, y + height);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x + width - 2f * curl, y + height - curl, curl, curl, 90f, 180f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + width - 2f * curl, y + height - curl, curl, curl, 270f, -90f);
					graphicsPath.AddArc(x + width - 1.75f * curl, y + height - curl, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.CloseFigure();
				}
				else if (part == 3)
				{
					graphicsPath.AddArc(x + width - 0.75f * curl, y + curl / 2f, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + curl, x + width - curl, y + curl);
					graphicsPath.AddLine(x + width - curl, y + curl, x + width - curl, y + curl / 2f);
					graphicsPath.AddLine(x + width - curl, y + curl / 2f, x + width - curl / 2f, y + curl / 2f);
				}
				else
				{
					graphicsPath.AddArc(x + width - 0.75f * curl, y + curl / 2f, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.AddArc(x + width - curl, y, curl, curl, 90f, -270f);
					graphicsPath.AddLine(x + width - curl, y + curl / 2f, x + width - curl / 2f, y + curl / 2f);
					graphicsPath.StartFigure();
				}
				break;
			case 4:
				if (part == 0)
				{
					graphicsPath.AddArc(x + width - 2f * curl, y, curl, curl, 180f, 180f);
					graphicsPath.AddLine(x + width - curl, y + curl / 2f, x + width - curl, y + height - curl / 2f);
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 180f, -90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + height, x + 1.5f * curl, y + height);
					graphicsPath.AddArc(x + curl, y + height - curl, curl, curl, 90f, 90f);
					graphicsPath.AddLine(x + curl, y + height - curl / 2f, x + curl, y + curl);
					graphicsPath.AddArc(x + width - 1.75f * curl, y + curl / 2f, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.AddLine(x + width - 1.5f * curl, y + curl / 2f, x + width - 2f * curl, y + curl / 2f);
				}
				else if (part == 1)
				{
					graphicsPath.AddLine(x + width - 1.5f * curl, y, x + curl / 2f, y);
					graphicsPath.AddArc(x, y, curl, curl, 270f, -180f);
					graphicsPath.AddLine(x + curl / 2f, y + curl, x + width - 1.5f * curl, y + curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(x + width - 2f * curl, y, curl, curl, 90f, 180f);
				}
				else if (part == 2)
				{
					graphicsPath.AddArc(x + width - 2f * curl, y, curl, curl, 180f, -90f);
					graphicsPath.AddArc(x + width - 1.75f * curl, y + curl / 2f, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.CloseFigure();
				}
				else if (part == 3)
				{
					graphicsPath.AddArc(x + width - 0.75f * curl, y + height - curl, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl / 2f, y + height - curl, x + width - curl, y + height - curl);
					graphicsPath.AddLine(x + width - curl, y + height - curl / 2f, x + width - curl / 2f, y + height - curl / 2f);
				}
				else
				{
					graphicsPath.AddArc(x + width - 0.75f * curl, y + height - curl, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.AddArc(x + width - curl, y + height - curl, curl, curl, 270f, 270f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(x + width - curl, y + height - curl / 2f, x + width - curl / 2f, y + height - curl / 2f);
				}
				break;
			}
			return graphicsPath;
		}
	}
}
