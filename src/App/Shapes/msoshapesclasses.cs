/*
 * Renderers that turn a ShapeElement into GDI+ outlines and drawing calls on an IGraphicsContext,
 * all deriving from ShapeRenderer. Some override CreatePath and return a GraphicsPath built from
 * fixed fractions or adjustment values of the bounds, placed at OriginX/OriginY. Others override
 * Draw to fill, then stroke, then call base.DrawText themselves. The adjustable shapes read
 * Shape.adjustValues.Values[0] on a scale where 100000 means 1.0, and use a built-in default when
 * the list is null or empty. RoundedRectangleShape and FoldedCornerShape save the context state
 * before drawing and restore it after the text.
 */
namespace App.Shapes
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using App.DrawingSurfaces;
	using global::Shapes;
	/// <summary>
	/// Ten-sided outline whose vertices are fixed fractions of width and height, starting on the
	/// top edge and running clockwise on screen; bounds.X and bounds.Y are not read, so placement
	/// comes only from OriginX and OriginY.
	/// </summary>
	internal class DecagonShape : ShapeRenderer
	{
		internal DecagonShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			float num = this.OriginX;
			float num2 = this.OriginY;
			float width = bounds.Width;
			float height = bounds.Height;
			var array = new System.Drawing.PointF[10];
			// Example with origin (10,20) and a 100 x 50 box: array[0] is (44,20), array[3] is
			// (110,45) on the right edge, and array[8] is (10,45) on the left edge.
			array[0] = new System.Drawing.PointF(num + 0.34f*width, num2);
			array[1] = new System.Drawing.PointF(num + 0.66f*width, num2);
			array[2] = new System.Drawing.PointF(num + 0.9f*width, num2 + 0.19f*height);
			array[3] = new System.Drawing.PointF(num + width, num2 + 0.5f*height);
			array[4] = new System.Drawing.PointF(num + 0.9f*width, num2 + 0.81f*height);
			array[5] = new System.Drawing.PointF(num + 0.66f*width, num2 + height);
			array[6] = new System.Drawing.PointF(num + 0.34f*width, num2 + height);
			array[7] = new System.Drawing.PointF(num + 0.1f*width, num2 + 0.81f*height);
			array[8] = new System.Drawing.PointF(num, num2 + 0.5f*height);
			array[9] = new System.Drawing.PointF(num + 0.1f*width, num2 + 0.19f*height);
			// Consecutive AddLine calls in one figure join end to start; the last segment returns
			// to array[0] before CloseFigure seals the outline.
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[5]);
			graphicsPath.AddLine(array[5], array[6]);
			graphicsPath.AddLine(array[6], array[7]);
			graphicsPath.AddLine(array[7], array[8]);
			graphicsPath.AddLine(array[8], array[9]);
			graphicsPath.AddLine(array[9], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
	internal class AdjustableQuadrilateralShape : ShapeRenderer
	{
		internal AdjustableQuadrilateralShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		/// <summary>
		/// Cuts one corner of the box, selected by FlipMode (1 to 4), by num vertically and num2
		/// horizontally. Both come from the same adjustment applied to height and width; for
		/// example, 50000 on 200 x 100 gives num2 = 100 and num = 50.
		/// </summary>
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			var array = new System.Drawing.PointF[4];
			float num;
			float num2;
			// When there is no adjustment list, or it is empty, the cut falls back to half the
			// height and half the width.
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// One ratio drives both cuts, so the corner is cut in proportion to the box
					// rather than by equal lengths.
					num = bounds.Height*System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
					num2 = bounds.Width*System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
				}
				else
				{
					num = bounds.Height*0.5f;
					num2 = bounds.Width*0.5f;
				}
			}
			else
			{
				num = bounds.Height*0.5f;
				num2 = bounds.Width*0.5f;
			}
			// A zero or negative cut returns a right triangle from the top-left, top-right and
			// bottom-left corners, without consulting FlipMode.
			if (num <= 0f)
			{
				array[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
				array[1] = new System.Drawing.PointF(bounds.Width + this.OriginX, this.OriginY);
				array[2] = new System.Drawing.PointF(this.OriginX, bounds.Height + this.OriginY);
				graphicsPath.AddLine(array[0], array[1]);
				graphicsPath.AddLine(array[1], array[2]);
				graphicsPath.AddLine(array[2], array[0]);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			// With origin (0,0), 200 x 100 and num2 = 100, num = 50, case 1 gives (0,50), (100,0),
			// (200,0), (0,100): the top-left corner is cut and the diagonal from top-right to
			// bottom-left closes the shape.
			switch (this.Shape.FlipMode)
			{
			case 1:
			{
				array[0] = new System.Drawing.PointF(this.OriginX, num + this.OriginY);
				array[1] = new System.Drawing.PointF(num2 + this.OriginX, this.OriginY);
				array[2] = new System.Drawing.PointF(bounds.Width + this.OriginX, this.OriginY);
				array[3] = new System.Drawing.PointF(this.OriginX, bounds.Height + this.OriginY);
				break;
			}
			// Points are top-left, bottom-right, then the cut bottom-left corner at num2 along the
			// bottom and num above it.
			case 2:
			{
				array[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
				array[1] = new System.Drawing.PointF(bounds.Width + this.OriginX, bounds.Height + this.OriginY);
				array[2] = new System.Drawing.PointF(num2 + this.OriginX, bounds.Height + this.OriginY);
				array[3] = new System.Drawing.PointF(this.OriginX, bounds.Height - num + this.OriginY);
				break;
			}
			// Points are top-right, the cut bottom-right corner (num up the right side, num2 back
			// along the bottom), then bottom-left.
			case 3:
			{
				array[0] = new System.Drawing.PointF(bounds.Width + this.OriginX, this.OriginY);
				array[1] = new System.Drawing.PointF(bounds.Width + this.OriginX, bounds.Height - num + this.OriginY);
				array[2] = new System.Drawing.PointF(bounds.Width - num2 + this.OriginX, bounds.Height + this.OriginY);
				array[3] = new System.Drawing.PointF(this.OriginX, bounds.Height + this.OriginY);
				break;
			}
			// Points are top-left, the cut top-right corner (num2 back along the top, num down the
			// right side), then bottom-right.
			case 4:
			{
				array[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
				array[1] = new System.Drawing.PointF(bounds.Width - num2 + this.OriginX, this.OriginY);
				array[2] = new System.Drawing.PointF(bounds.Width + this.OriginX, num + this.OriginY);
				array[3] = new System.Drawing.PointF(bounds.Width + this.OriginX, bounds.Height + this.OriginY);
				break;
			}
			}
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
	/// <summary>
	/// Rhombus with one vertex at the midpoint of each side of the box, plus a text box narrowed to
	/// the middle of the shape.
	/// </summary>
	internal class DiamondShape : ShapeRenderer
	{
		internal DiamondShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			var array = new System.Drawing.PointF[4];
			// Vertices go top, right, bottom, left; a 100 x 60 box at (0,0) gives (50,0),
			// (100,30), (50,60), (0,30).
			array[0] = new System.Drawing.PointF(bounds.Width/2f + this.OriginX, this.OriginY);
			array[1] = new System.Drawing.PointF(bounds.Width + this.OriginX, bounds.Height/2f + this.OriginY);
			array[2] = new System.Drawing.PointF(bounds.Width/2f + this.OriginX, bounds.Height + this.OriginY);
			array[3] = new System.Drawing.PointF(this.OriginX, bounds.Height/2f + this.OriginY);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		internal override void DrawText()
		{
			// Text goes in the middle 40 percent of the image bounds on each axis, starting 30
			// percent in; a 100 x 50 image at (0,0) gives (30,15,40,20).
			var rect = new System.Drawing.RectangleF(this.Shape.GetImageBounds().X + this.Shape.GetImageBounds().Width*0.3f, this.Shape.GetImageBounds().Y + this.Shape.GetImageBounds().Height*0.3f, this.Shape.GetImageBounds().Width*0.4f, this.Shape.GetImageBounds().Height*0.4f);
			// A visible outline shrinks the box by half its weight on every side, so weight 2
			// turns (30,15,40,20) into (31,16,38,18).
			if (!this.Shape.Line.IsHidden())
			{
				rect.Inflate(-(this.Shape.Line.Weight/2f), -(this.Shape.Line.Weight/2f));
			}
			// The font scale factor moves the left edge right for const_7 and const_9, keeps the
			// left edge and narrows the box for const_0 and const_8, and does nothing for other
			// alignments.
			float num = ShapeRenderer3.GetFontScaleFactor(this.Shape.Font);
			if (this.Shape.TextHorizontalAlignment == TextAlignment.const_7 || this.Shape.TextHorizontalAlignment == TextAlignment.const_9)
			{
				rect.X += num;
			}
			else if (this.Shape.TextHorizontalAlignment == TextAlignment.const_0 || this.Shape.TextHorizontalAlignment == TextAlignment.const_8)
			{
				rect.Width -= num;
			}
			// Frame margins only shift the box right and down; its width and height are not
			// reduced by them.
			rect.X += (float)this.Shape.TextFrame.LeftMargin;
			rect.Y += (float)this.Shape.TextFrame.TopMargin;
			// Text that is exactly one newline is skipped, after the box has been computed.
			if (this.Shape.Text.Equals("\n"))
			{
				return;
			}
			ShapeRenderer3.DrawShapeText(this.Context, this.Shape, rect, this.Shape.Text, this.Shape.GetTextOrientation(), this.Shape.Font, this.Shape.FontColor, this.Shape.TextHorizontalAlignment, this.Shape.TextVerticalAlignment, this.Shape.TextDirection);
		}
	}
	/// <summary>
	/// Twelve-sided outline built like DecagonShape: vertex fractions of width and height clockwise
	/// from the top edge, placed at OriginX and OriginY.
	/// </summary>
	internal class DodecagonShape : ShapeRenderer
	{
		internal DodecagonShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			float num = this.OriginX;
			float num2 = this.OriginY;
			float width = bounds.Width;
			float height = bounds.Height;
			var array = new System.Drawing.PointF[12];
			// With origin (0,0) and a 100 x 100 box, the top edge runs from (37,0) to (63,0) and
			// the diagonal from (63,0) reaches (86,14) before the right edge starting at (100,37).
			array[0] = new System.Drawing.PointF(num + 0.37f*width, num2);
			array[1] = new System.Drawing.PointF(num + 0.63f*width, num2);
			array[2] = new System.Drawing.PointF(num + 0.86f*width, num2 + 0.14f*height);
			array[3] = new System.Drawing.PointF(num + width, num2 + 0.37f*height);
			array[4] = new System.Drawing.PointF(num + width, num2 + 0.63f*height);
			array[5] = new System.Drawing.PointF(num + 0.86f*width, num2 + 0.86f*height);
			array[6] = new System.Drawing.PointF(num + 0.63f*width, num2 + height);
			array[7] = new System.Drawing.PointF(num + 0.37f*width, num2 + height);
			array[8] = new System.Drawing.PointF(num + 0.14f*width, num2 + 0.86f*height);
			array[9] = new System.Drawing.PointF(num, num2 + 0.63f*height);
			array[10] = new System.Drawing.PointF(num, num2 + 0.37f*height);
			array[11] = new System.Drawing.PointF(num + 0.14f*width, num2 + 0.14f*height);
			// Twelve segments, the last returning to array[0], make one closed figure.
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[4]);
			graphicsPath.AddLine(array[4], array[5]);
			graphicsPath.AddLine(array[5], array[6]);
			graphicsPath.AddLine(array[6], array[7]);
			graphicsPath.AddLine(array[7], array[8]);
			graphicsPath.AddLine(array[8], array[9]);
			graphicsPath.AddLine(array[9], array[10]);
			graphicsPath.AddLine(array[10], array[11]);
			graphicsPath.AddLine(array[11], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
	/// <summary>
	/// Ring made of an outer ellipse and an inset inner ellipse in one path.
	/// </summary>
	internal class DonutShape : ShapeRenderer
	{
		internal DonutShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			float num = this.OriginX;
			float num2 = this.OriginY;
			// Size comes from Shape.GetBounds(), not from the bounds argument, while position
			// comes from OriginX and OriginY.
			float width = this.Shape.GetBounds().Width;
			float height = this.Shape.GetBounds().Height;
			float num3 = 0.25f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Values[0] is a fraction of the shorter side, so 25000 becomes 0.25; the
					// default is also 0.25.
					num3 = System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
				}
				else
				{
					num3 = 0.25f;
				}
			}
			else
			{
				num3 = 0.25f;
			}
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			var rect = new System.Drawing.RectangleF(num, num2, width, height);
			// Both ellipses are separate figures of the same path; with the GraphicsPath default
			// alternate fill mode, filling leaves the inner ellipse as a hole.
			graphicsPath.AddEllipse(rect);
			float num4 = (width > height) ? height : width;
			// The inner ellipse is inset on every side by the ratio times the shorter side; for
			// 200 x 100 and 0.25 it is inset by 25, leaving 150 x 50.
			rect.Inflate(-num3*num4, -num3*num4);
			graphicsPath.AddEllipse(rect);
			return graphicsPath;
		}
	}
	/// <summary>
	/// Draws its own fill and outline from eight arcs of radius num2 and then the shared text,
	/// positioned from Shape.X and Shape.Y rather than the renderer origin.
	/// </summary>
	internal class PlaqueShape : ShapeRenderer
	{
		internal PlaqueShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			float num = 0f;
			float x = this.Shape.X;
			float y = this.Shape.Y;
			float width = this.Shape.GetBounds().Width;
			float height = this.Shape.GetBounds().Height;
			System.Drawing.Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// The raw adjustment value is kept here and divided by 100000 only after
					// multiplying by the shorter side.
					num = System.Convert.ToSingle(this.Shape.adjustValues.Values[0]);
				}
				else
				{
					num = 8333f;
				}
			}
			else
			{
				num = 8333f;
			}
			// For 200 x 100 with the default 8333, num2 is 8333 * 100 / 100000, about 8.33, so
			// each arc box is about 16.67 wide.
			float num2 = num*((width > height) ? height : width)/100000f;
			if (!this.Shape.Fill.IsNoFill())
			{
				var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				// Arcs run clockwise from the top-right, with two arcs meeting at the middle of
				// the right side and two at the middle of the left side; AddArc joins each arc to
				// the previous one with a straight segment.
				graphicsPath.AddArc(x + width - 3f*num2, y, 2f*num2, 2f*num2, 270f, 90f);
				graphicsPath.AddArc(x + width - num2, y + height/2f - 2f*num2, 2f*num2, 2f*num2, 180f, -90f);
				graphicsPath.AddArc(x + width - num2, y + height/2f, 2f*num2, 2f*num2, 270f, -90f);
				graphicsPath.AddArc(x + width - 3f*num2, y + height - 2f*num2, 2f*num2, 2f*num2, 0f, 90f);
				graphicsPath.AddArc(x + num2, y + height - 2f*num2, 2f*num2, 2f*num2, 90f, 90f);
				graphicsPath.AddArc(x - num2, y + height/2f, 2f*num2, 2f*num2, 0f, -90f);
				graphicsPath.AddArc(x - num2, y + height/2f - 2f*num2, 2f*num2, 2f*num2, 90f, -90f);
				graphicsPath.AddArc(x + num2, y, 2f*num2, 2f*num2, 180f, 90f);
				// Closing the figure adds the top straight run back to the first arc, so the
				// filled area is one solid region.
				graphicsPath.CloseFigure();
				System.Drawing.Brush brush_ = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
				this.Context.FillPath(brush_, graphicsPath);
			}
			if (!this.Shape.Line.IsHidden())
			{
				var graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
				// The outline splits the arcs into a right-hand figure and a left-hand figure left
				// open, so the straight top and bottom runs between them belong to the fill path
				// but not to the stroked path.
				graphicsPath2.StartFigure();
				graphicsPath2.AddArc(x + width - 3f*num2, y, 2f*num2, 2f*num2, 270f, 90f);
				graphicsPath2.AddArc(x + width - num2, y + height/2f - 2f*num2, 2f*num2, 2f*num2, 180f, -90f);
				graphicsPath2.AddArc(x + width - num2, y + height/2f, 2f*num2, 2f*num2, 270f, -90f);
				graphicsPath2.AddArc(x + width - 3f*num2, y + height - 2f*num2, 2f*num2, 2f*num2, 0f, 90f);
				graphicsPath2.StartFigure();
				graphicsPath2.AddArc(x + num2, y + height - 2f*num2, 2f*num2, 2f*num2, 90f, 90f);
				graphicsPath2.AddArc(x - num2, y + height/2f, 2f*num2, 2f*num2, 0f, -90f);
				graphicsPath2.AddArc(x - num2, y + height/2f - 2f*num2, 2f*num2, 2f*num2, 90f, -90f);
				graphicsPath2.AddArc(x + num2, y, 2f*num2, 2f*num2, 180f, 90f);
				graphicsPath2.StartFigure();
				this.Context.DrawPath(pen, graphicsPath2);
			}
			// Text is drawn last so it sits above both the fill and the outline.
			base.DrawText();
		}
	}
	/// <summary>
	/// Rounded outline whose arc radius comes from the shape height, drawn by its own Draw with
	/// separately built fill and stroke paths.
	/// </summary>
	internal class RoundedRectangleShape : ShapeRenderer
	{
		internal RoundedRectangleShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			// The saved state is restored only at the end, after the text, so the antialias
			// setting covers fill, outline and text.
			var graphicsState = this.Context.Save();
			this.Context.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			System.Drawing.Pen pen = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			if (!this.Shape.Fill.IsNoFill())
			{
				var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				var array = new System.Drawing.PointF[4];
				float num = 0f;
				if (this.Shape.adjustValues != null)
				{
					if (this.Shape.adjustValues.Values.Count > 0)
					{
						// Radius is a fraction of the height only; height 100 with 16667 gives
						// about 16.67, an arc box of about 33.33. The default is 0.24 of the
						// height.
						num = this.Shape.GetBounds().Height*System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
					}
					else
					{
						num = this.Shape.GetBounds().Height*0.24f;
					}
				}
				else
				{
					num = this.Shape.GetBounds().Height*0.24f;
				}
				// A zero or negative radius fills a path made of only the left and right edges, in
				// two separate figures.
				if (num <= 0f)
				{
					array[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
					array[1] = new System.Drawing.PointF(this.OriginX, this.Shape.GetBounds().Height + this.OriginY);
					array[2] = new System.Drawing.PointF(this.Shape.GetBounds().Width + this.OriginX, this.OriginY);
					array[3] = new System.Drawing.PointF(this.Shape.GetBounds().Width + this.OriginX, this.Shape.GetBounds().Height + this.OriginY);
					graphicsPath.AddLine(array[0], array[1]);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(array[2], array[3]);
				}
				else
				{
					float num2 = num*2f;
					var size = new System.Drawing.SizeF(num2, num2);
					var location = new System.Drawing.PointF(this.OriginX, this.OriginY);
					var rect = new System.Drawing.RectangleF(location, size);
					// Arc boxes start at the origin and are moved to GetBounds() edges; one box is
					// moved corner by corner (top-right, bottom-right, bottom-left, top-left) so
					// each X or Y change carries over to the next arc.
					rect.X = this.Shape.GetBounds().Right - num2;
					graphicsPath.AddArc(rect, 270f, 90f);
					rect.Y = this.Shape.GetBounds().Bottom - num2;
					graphicsPath.AddArc(rect, 0f, 90f);
					rect.X = this.Shape.GetBounds().Left;
					graphicsPath.AddArc(rect, 90f, 90f);
					rect.Y = this.Shape.GetBounds().Top;
					graphicsPath.AddArc(rect, 180f, 90f);
					// The arcs are joined by straight segments into one closed figure, and the
					// path is filled with a brush built from that same path.
					graphicsPath.CloseFigure();
				}
				System.Drawing.Brush brush_ = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
				this.Context.FillPath(brush_, graphicsPath);
			}
			if (!this.Shape.Line.IsHidden())
			{
				var graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
				var array2 = new System.Drawing.PointF[4];
				float num3 = 0f;
				// The stroke repeats the radius calculation in one combined condition; the result
				// matches the fill branch.
				if (this.Shape.adjustValues != null && this.Shape.adjustValues.Values.Count > 0)
				{
					num3 = this.Shape.GetBounds().Height*System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
				}
				else
				{
					num3 = this.Shape.GetBounds().Height*0.24f;
				}
				// As with the fill, a zero or negative radius strokes only the left and right
				// edges.
				if (num3 <= 0f)
				{
					array2[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
					array2[1] = new System.Drawing.PointF(this.OriginX, this.Shape.GetBounds().Height + this.OriginY);
					array2[2] = new System.Drawing.PointF(this.Shape.GetBounds().Width + this.OriginX, this.OriginY);
					array2[3] = new System.Drawing.PointF(this.Shape.GetBounds().Width + this.OriginX, this.Shape.GetBounds().Height + this.OriginY);
					graphicsPath2.AddLine(array2[0], array2[1]);
					graphicsPath2.StartFigure();
					graphicsPath2.AddLine(array2[2], array2[3]);
				}
				else
				{
					float num4 = num3*2f;
					var size2 = new System.Drawing.SizeF(num4, num4);
					var location2 = new System.Drawing.PointF(this.OriginX, this.OriginY);
					var rect2 = new System.Drawing.RectangleF(location2, size2);
					// Unlike the fill path, the stroke positions its arcs from OriginX and OriginY
					// plus width and height rather than from GetBounds() edges.
					rect2.X = this.Shape.GetBounds().Width - num4 + this.OriginX;
					graphicsPath2.AddArc(rect2, 270f, 90f);
					rect2.Y = this.Shape.GetBounds().Height - num4 + this.OriginY;
					graphicsPath2.AddArc(rect2, 0f, 90f);
					// StartFigure here and after the last arc leaves the right pair and the left
					// pair as two open figures, so only the sides joining arcs within a pair are
					// stroked, not the top and bottom runs.
					graphicsPath2.StartFigure();
					rect2.X = this.OriginX;
					graphicsPath2.AddArc(rect2, 90f, 90f);
					rect2.Y = this.OriginY;
					graphicsPath2.AddArc(rect2, 180f, 90f);
					graphicsPath2.StartFigure();
				}
				this.Context.DrawPath(pen, graphicsPath2);
			}
			base.DrawText();
			this.Context.Restore(graphicsState);
		}
	}
	/// <summary>
	/// Draws the page body as a five-point polygon with one corner cut by num2, then a fold
	/// triangle over that corner. The corner is chosen by FlipMode (1 to 4).
	/// </summary>
	internal class FoldedCornerShape : ShapeRenderer
	{
		internal FoldedCornerShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override void Draw()
		{
			// Position comes from OriginX and OriginY and size from Shape.GetBounds().
			float x = this.OriginX;
			float y = this.OriginY;
			float width = this.Shape.GetBounds().Width;
			float height = this.Shape.GetBounds().Height;
			float num = 0.17f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Values[0] is a fraction of the shorter side; the default is 0.17.
					num = System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
				}
				else
				{
					num = 0.17f;
				}
			}
			else
			{
				num = 0.17f;
			}
			var rect = new System.Drawing.RectangleF(x, y, width, height);
			System.Drawing.Pen pen_ = ShapeRenderer3.CreateLinePen(this.Shape.Line);
			// For 200 x 100 at the default, num2 is 17; case 1 then puts the cut at (x+200, y+83)
			// and (x+183, y+100), with the fold tip at (x+186.4, y+86.4), 0.8 of the cut in from
			// the corner.
			float num2 = num*((width > height) ? height : width);
			var graphicsState = this.Context.Save();
			this.Context.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			var array = new System.Drawing.PointF[5];
			var array2 = new System.Drawing.PointF[3];
			System.Drawing.PointF pointF;
			System.Drawing.PointF pointF2;
			System.Drawing.PointF pointF3;
			System.Drawing.PointF pointF4;
			System.Drawing.PointF pointF5;
			System.Drawing.PointF pointF6;
			switch (this.Shape.FlipMode)
			{
			// Case 1 cuts the bottom-right corner; the fold triangle reuses the two cut points
			// pointF3 and pointF4.
			case 1:
			{
				pointF = new System.Drawing.PointF(x, y);
				pointF2 = new System.Drawing.PointF(x + width, y);
				pointF3 = new System.Drawing.PointF(x + width, y + height - num2);
				pointF4 = new System.Drawing.PointF(x + width - num2, y + height);
				pointF5 = new System.Drawing.PointF(x, y + height);
				pointF6 = new System.Drawing.PointF(x + width - 0.8f*num2, y + height - 0.8f*num2);
				array[0] = pointF;
				array[1] = pointF2;
				array[2] = pointF3;
				array[3] = pointF4;
				array[4] = pointF5;
				array2[0] = pointF3;
				array2[1] = pointF4;
				array2[2] = pointF6;
				break;
			}
			// Case 2 cuts the top-right corner; the fold uses pointF2 and pointF3.
			case 2:
			{
				pointF = new System.Drawing.PointF(x, y);
				pointF2 = new System.Drawing.PointF(x + width - num2, y);
				pointF3 = new System.Drawing.PointF(x + width, y + num2);
				pointF4 = new System.Drawing.PointF(x + width, y + height);
				pointF5 = new System.Drawing.PointF(x, y + height);
				pointF6 = new System.Drawing.PointF(x + width - 0.8f*num2, y + 0.8f*num2);
				array[0] = pointF;
				array[1] = pointF2;
				array[2] = pointF3;
				array[3] = pointF4;
				array[4] = pointF5;
				array2[0] = pointF2;
				array2[1] = pointF3;
				array2[2] = pointF6;
				break;
			}
			// Case 3 cuts the top-left corner; the body starts at the cut point on the top edge
			// and the fold uses pointF and pointF5.
			case 3:
			{
				pointF = new System.Drawing.PointF(x + num2, y);
				pointF2 = new System.Drawing.PointF(x + width, y);
				pointF3 = new System.Drawing.PointF(x + width, y + height);
				pointF4 = new System.Drawing.PointF(x, y + height);
				pointF5 = new System.Drawing.PointF(x, y + num2);
				pointF6 = new System.Drawing.PointF(x + 0.8f*num2, y + 0.8f*num2);
				array[0] = pointF;
				array[1] = pointF2;
				array[2] = pointF3;
				array[3] = pointF4;
				array[4] = pointF5;
				array2[0] = pointF;
				array2[1] = pointF5;
				array2[2] = pointF6;
				break;
			}
			// Case 4 cuts the bottom-left corner; the fold uses pointF4 and pointF5.
			case 4:
			{
				pointF = new System.Drawing.PointF(x, y);
				pointF2 = new System.Drawing.PointF(x + width, y);
				pointF3 = new System.Drawing.PointF(x + width, y + height);
				pointF4 = new System.Drawing.PointF(x + num2, y + height);
				pointF5 = new System.Drawing.PointF(x, y + height - num2);
				pointF6 = new System.Drawing.PointF(x + 0.8f*num2, y + height - 0.8f*num2);
				array[0] = pointF;
				array[1] = pointF2;
				array[2] = pointF3;
				array[3] = pointF4;
				array[4] = pointF5;
				array2[0] = pointF4;
				array2[1] = pointF5;
				array2[2] = pointF6;
				break;
			}
			}
			if (!this.Shape.Fill.IsNoFill())
			{
				var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				// The brush is built from a rectangle over the whole shape, not from either
				// polygon, so both polygons share one fill laid out across the full box.
				graphicsPath.AddRectangle(rect);
				System.Drawing.Brush brush = ShapeRenderer3.CreatePathFillBrush(this.Shape.Fill, graphicsPath);
				// The fold triangle is filled after the body, so it is painted over the cut area
				// it borders.
				this.Context.FillPolygon(brush, array);
				this.Context.FillPolygon(brush, array2);
			}
			if (!this.Shape.Line.IsHidden())
			{
				// Outlines follow the fills so they stay visible on top, body first and fold
				// second.
				this.Context.DrawPolygon(pen_, array);
				this.Context.DrawPolygon(pen_, array2);
			}
			base.DrawText();
			this.Context.Restore(graphicsState);
		}
	}
	/// <summary>
	/// Picture-frame outline: an outer rectangle and an inner rectangle inset by the border
	/// thickness on every side, as two closed figures in one path.
	/// </summary>
	internal class FrameShape : ShapeRenderer
	{
		internal FrameShape(IGraphicsContext graphics, float originX, float originY, ShapeElement shape) : base(graphics, originX, originY, shape)
		{
		}
		internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds)
		{
			var graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
			var array = new System.Drawing.PointF[8];
			float num = 0f;
			if (this.Shape.adjustValues != null)
			{
				if (this.Shape.adjustValues.Values.Count > 0)
				{
					// Thickness is a fraction of the shorter side; 200 x 100 with 12500 gives
					// 12.5. When the value is absent, 0.13 of the height is used instead.
					num = System.Math.Min(bounds.Width, bounds.Height)*System.Convert.ToSingle(this.Shape.adjustValues.Values[0])/100000f;
				}
				else
				{
					num = bounds.Height*0.13f;
				}
			}
			else
			{
				num = bounds.Height*0.13f;
			}
			// A zero or negative thickness returns just the bounds rectangle, placed at bounds.X
			// and bounds.Y rather than at the origin.
			if (num <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			array[0] = new System.Drawing.PointF(this.OriginX, this.OriginY);
			array[1] = new System.Drawing.PointF(bounds.Width + this.OriginX, this.OriginY);
			array[2] = new System.Drawing.PointF(bounds.Width + this.OriginX, bounds.Height + this.OriginY);
			array[3] = new System.Drawing.PointF(this.OriginX, bounds.Height + this.OriginY);
			// Inner corners for the 200 x 100, 12.5 example at origin (0,0) are (12.5,12.5),
			// (187.5,12.5), (187.5,87.5) and (12.5,87.5).
			array[4] = new System.Drawing.PointF(num + this.OriginX, num + this.OriginY);
			array[5] = new System.Drawing.PointF(bounds.Width - num + this.OriginX, num + this.OriginY);
			array[6] = new System.Drawing.PointF(bounds.Width - num + this.OriginX, bounds.Height - num + this.OriginY);
			array[7] = new System.Drawing.PointF(num + this.OriginX, bounds.Height - num + this.OriginY);
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[3]);
			graphicsPath.AddLine(array[3], array[0]);
			graphicsPath.CloseFigure();
			// The inner rectangle is its own figure; with the GraphicsPath default alternate fill
			// mode, filling this path leaves the inner area empty.
			graphicsPath.AddLine(array[4], array[5]);
			graphicsPath.AddLine(array[5], array[6]);
			graphicsPath.AddLine(array[6], array[7]);
			graphicsPath.AddLine(array[7], array[4]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
