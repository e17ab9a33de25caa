/*
 * Draws a scroll whose layout is picked by FlipMode. Mode 1 puts the long rolled band along the
 * top and the side roll on the left, 2 moves the band to the bottom, 3 keeps it at the bottom with
 * the roll on the right, and 4 puts it at the top with the roll on the right. Draw builds every
 * part path and its brush, fills them when a fill is set and strokes them when the line is
 * visible. It then draws the text through the base class.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	/// <summary>
	/// Scroll shape with rolled ends. The orientation comes from FlipMode (1 to 4), and each
	/// orientation is built from five part paths that are filled and stroked separately.
	/// </summary>
	internal class RoundedCornerShape : ShapeBase
	{
		internal RoundedCornerShape(IGraphicsContext graphics, float offsetX, float offsetY, ShapeInfo shapeInfo) : base(graphics, offsetX, offsetY, shapeInfo)
		{
		}

		internal override void Draw()
		{
			float x = info.X;
			float y = info.Y;
			float width = info.Width;
			float height = info.Height;
			Pen pen = GeometryHelper.CreateLinePen(info.Line);
			GraphicsPath path0 = CreatePartPath(x, y, width, height, 0);
			Brush brush0 = GeometryHelper.CreateFillBrush(info.Fill, path0);
			GraphicsPath path1 = CreatePartPath(x, y, width, height, 1);
			Brush brush1 = GeometryHelper.CreateFillBrush(info.Fill, path1);
			GraphicsPath path2 = CreatePartPath(x, y, width, height, 2);
			// Parts 2 and 4 get a shaded brush made from the fill, while parts 0, 1 and 3 use the
			// plain fill brush; each brush is built against its own path.
			Brush brush2 = GeometryHelper.CreateShadedBrush(info.Fill, path2, 0.8f, 0f);
			GraphicsPath path3 = CreatePartPath(x, y, width, height, 3);
			Brush brush3 = GeometryHelper.CreateFillBrush(info.Fill, path3);
			GraphicsPath path4 = CreatePartPath(x, y, width, height, 4);
			Brush brush4 = GeometryHelper.CreateShadedBrush(info.Fill, path4, 0.8f, 0f);
			if (!info.Fill.IsNoFill())
			{
				// Parts 2 and 4 are filled after parts 0, 1 and 3, so wherever they overlap a
				// plain part, the shaded fill ends up on top.
				graphics.FillPath(brush0, path0);
				graphics.FillPath(brush1, path1);
				graphics.FillPath(brush3, path3);
				graphics.FillPath(brush2, path2);
				graphics.FillPath(brush4, path4);
			}
			if (!info.Line.IsHidden())
			{
				// All outlines are drawn after all fills, so no fill can cover another part's
				// stroke.
				graphics.DrawPath(pen, path0);
				graphics.DrawPath(pen, path1);
				graphics.DrawPath(pen, path2);
				graphics.DrawPath(pen, path3);
				graphics.DrawPath(pen, path4);
			}
			base.DrawText();
		}

		/// <summary>
		/// Builds one of the five pieces of the scroll for the current orientation. Part 0 is the
		/// main body, 1 is the opposite rolled edge, 2 is the shaded curl, and 3 and any higher
		/// value fall to the default branch as end-cap pieces. When FlipMode is outside 1 to 4, an
		/// empty path is returned.
		/// </summary>
		private GraphicsPath CreatePartPath(float left, float top, float width, float height, int part)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float curlSize = 0f;
			// The curl size is the first adjust value (2761 when there is none) times the shorter
			// of the shape's width and height, divided by 21600. It reads info.Width and
			// info.Height rather than the arguments. For a 200x100 shape with adjust value 4320,
			// curl = 4320 * 100 / 21600 = 20.
			curlSize = ((info.adjustValues.Values.Count <= 0) ? (2761f * (float)(info.Width > info.Height ? info.Height : info.Width) / 21600f) : (Convert.ToSingle(((AdjustValue)info.adjustValues.Values[0]).Value) * (float)(info.Width > info.Height ? info.Height : info.Width) / 21600f));
			float curl = curlSize;
			switch (info.FlipMode)
			{
			case 1:
				switch (part)
				{
				case 0:
					// Take left 0, top 0, a 200x100 shape and curl 20. The first figure runs over
					// the roll circle from (40, 10) to (20, 10), down x = 20 to (20, 90), and
					// curls to (10, 100). The second runs along the bottom to (170, 100) and up x
					// = 180 to y = 20. The automatic connecting line to the small arc's start at
					// (30, 20) then draws the inner top edge, and the arc turns back through (25,
					// 15) to (30, 10) before the final line to (40, 10).
					graphicsPath.AddArc(left + curl, top, curl, curl, 0f, -180f);
					graphicsPath.AddLine(left + curl, top + curl / 2f, left + curl, top + height - curl / 2f);
					graphicsPath.AddArc(left, top + height - curl, curl, curl, 0f, 90f);
					// A new figure begins here, so when the path is filled each figure is closed
					// on its own; in the example, the first is closed by a straight line from (10,
					// 100) back to (40, 10).
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + curl / 2f, top + height, left + width - 1.5f * curl, top + height);
					graphicsPath.AddArc(left + width - 2f * curl, top + height - curl, curl, curl, 90f, -90f);
					graphicsPath.AddLine(left + width - curl, top + height - curl / 2f, left + width - curl, top + curl);
					graphicsPath.AddArc(left + 1.25f * curl, top + curl / 2f, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.AddLine(left + 1.5f * curl, top + curl / 2f, left + 2f * curl, top + curl / 2f);
					break;
				case 1:
					// Part 1 is the band along the top. In the example it is the right half of the
					// roll circle, from (30, 0) to (30, 20), followed by a separate figure. That
					// figure runs along y = 20 to (190, 20), turns round the right end through
					// (200, 10) to (190, 0), and returns along the top edge to (30, 0).
					graphicsPath.AddArc(left + curl, top, curl, curl, -90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + 1.5f * curl, top + curl, left + width - curl / 2f, top + curl);
					graphicsPath.AddArc(left + width - curl, top, curl, curl, 90f, -180f);
					graphicsPath.AddLine(left + width - curl / 2f, top, left + 1.5f * curl, top);
					break;
				case 2:
					// Part 2 is a closed sliver. It runs along a quarter of the roll circle from
					// (40, 10) to (30, 20), then along the small half circle up through (25, 15)
					// to (30, 10), and CloseFigure adds the edge back to (40, 10).
					graphicsPath.AddArc(left + curl, top, curl, curl, 0f, 90f);
					graphicsPath.AddArc(left + 1.25f * curl, top + curl / 2f, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.CloseFigure();
					break;
				case 3:
					// Parts 3 and 4 sit in the bottom-left corner. Part 3 is the right half of a
					// small circle plus three sides of the square spanning left + curl/2 to left +
					// curl. Part 4 traces that same small half circle in reverse, then turns three
					// quarters round the corner circle, from its top through its left and bottom
					// to its right side.
					graphicsPath.AddArc(left + 0.25f * curl, top + height - curl, curl / 2f, curl / 2f, -90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + curl / 2f, top + height - curl / 2f, left + curl, top + height - curl / 2f);
					graphicsPath.AddLine(left + curl, top + height - curl / 2f, left + curl, top + height - curl);
					graphicsPath.AddLine(left + curl, top + height - curl, left + curl / 2f, top + height - curl);
					break;
				default:
					graphicsPath.AddArc(left + 0.25f * curl, top + height - curl, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(left, top + height - curl, curl, curl, -90f, -270f);
					graphicsPath.AddLine(left + curl, top + height - curl / 2f, left + curl / 2f, top + height - curl / 2f);
					break;
				}
				break;
			// Mode 2 builds the parts with the band along the bottom edge and the side roll still
			// on the left, so vertical offsets are measured from top + height.
			case 2:
				switch (part)
				{
				case 0:
					graphicsPath.AddArc(left + curl, top + height - curl, curl, curl, 0f, 180f);
					graphicsPath.AddLine(left + curl, top + height - curl / 2f, left + curl, top + curl / 2f);
					graphicsPath.AddArc(left, top, curl, curl, 0f, -90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + curl / 2f, top, left + width - 1.5f * curl, top);
					graphicsPath.AddArc(left + width - 2f * curl, top, curl, curl, 270f, 90f);
					graphicsPath.AddLine(left + width - curl, top + curl / 2f, left + width - curl, top + height - curl);
					graphicsPath.AddArc(left + 1.25f * curl, top + height - curl, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.AddLine(left + 1.5f * curl, top + height - curl / 2f, left + 2f * curl, top + height - curl / 2f);
					break;
				case 1:
					graphicsPath.AddArc(left + curl, top + height - curl, curl, curl, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + 1.5f * curl, top + height, left + width - curl / 2f, top + height);
					graphicsPath.AddArc(left + width - curl, top + height - curl, curl, curl, 90f, -180f);
					graphicsPath.AddLine(left + width - curl / 2f, top + height - curl, left + 1.5f * curl, top + height - curl);
					break;
				case 2:
					graphicsPath.AddArc(left + curl, top + height - curl, curl, curl, 0f, -90f);
					graphicsPath.AddArc(left + 1.25f * curl, top + height - curl, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.CloseFigure();
					break;
				case 3:
					graphicsPath.AddArc(left + 0.25f * curl, top + curl / 2f, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + curl / 2f, top + curl, left + curl, top + curl);
					graphicsPath.AddLine(left + curl, top + curl, left + curl, top + curl / 2f);
					graphicsPath.AddLine(left + curl, top + curl / 2f, left + curl / 2f, top + curl / 2f);
					break;
				default:
					graphicsPath.AddArc(left + 0.25f * curl, top + curl / 2f, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(left, top, curl, curl, 90f, 270f);
					graphicsPath.AddLine(left + curl, top + curl / 2f, left + curl / 2f, top + curl / 2f);
					break;
				}
				break;
			// Mode 3 keeps the band at the bottom but moves the side roll to the right edge, so
			// horizontal offsets are measured back from left + width.
			case 3:
				switch (part)
				{
				case 0:
					graphicsPath.AddArc(left + width - 2f * curl, top + height - curl, curl, curl, 180f, -180f);
					graphicsPath.AddLine(left + width - curl, top + height - curl / 2f, left + width - curl, top + curl / 2f);
					graphicsPath.AddArc(left + width - curl, top, curl, curl, 180f, 90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + width - curl / 2f, top, left + 1.5f * curl, top);
					graphicsPath.AddArc(left + curl, top, curl, curl, 270f, -90f);
					graphicsPath.AddLine(left + curl, top + curl / 2f, left + curl, top + height - curl);
					graphicsPath.AddLine(left + curl, top + height - curl, left + width - 1.5f * curl, top + height - curl);
					graphicsPath.AddArc(left + width - 1.75f * curl, top + height - curl, curl / 2f, curl / 2f, 270f, 180f);
					graphicsPath.AddLine(left + width - 1.5f * curl, top + height - curl / 2f, left + width - 2f * curl, top + height - curl / 2f);
					break;
				case 1:
					graphicsPath.AddLine(left + width - 1.5f * curl, top + height - curl, left + curl / 2f, top + height - curl);
					graphicsPath.AddArc(left, top + height - curl, curl, curl, 270f, -180f);
					graphicsPath.AddLine(left + curl / 2f, top + height, left + width - 1.5f * curl, top + height);
					graphicsPath.StartFigure();
					// After StartFigure, the left half of the roll circle at the band's right end
					// becomes a figure of its own.
					graphicsPath.AddArc(left + width - 2f * curl, top + height - curl, curl, curl, 90f, 180f);
					break;
				case 2:
					graphicsPath.AddArc(left + width - 2f * curl, top + height - curl, curl, curl, 270f, -90f);
					graphicsPath.AddArc(left + width - 1.75f * curl, top + height - curl, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.CloseFigure();
					break;
				case 3:
					graphicsPath.AddArc(left + width - 0.75f * curl, top + curl / 2f, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + width - curl / 2f, top + curl, left + width - curl, top + curl);
					graphicsPath.AddLine(left + width - curl, top + curl, left + width - curl, top + curl / 2f);
					graphicsPath.AddLine(left + width - curl, top + curl / 2f, left + width - curl / 2f, top + curl / 2f);
					break;
				default:
					graphicsPath.AddArc(left + width - 0.75f * curl, top + curl / 2f, curl / 2f, curl / 2f, 270f, -180f);
					graphicsPath.AddArc(left + width - curl, top, curl, curl, 90f, -270f);
					graphicsPath.AddLine(left + width - curl, top + curl / 2f, left + width - curl / 2f, top + curl / 2f);
					graphicsPath.StartFigure();
					break;
				}
				break;
			// Mode 4 puts the band along the top and the side roll on the right edge, with the
			// band's rounded end at the left.
			case 4:
				switch (part)
				{
				case 0:
					graphicsPath.AddArc(left + width - 2f * curl, top, curl, curl, 180f, 180f);
					graphicsPath.AddLine(left + width - curl, top + curl / 2f, left + width - curl, top + height - curl / 2f);
					graphicsPath.AddArc(left + width - curl, top + height - curl, curl, curl, 180f, -90f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + width - curl / 2f, top + height, left + 1.5f * curl, top + height);
					graphicsPath.AddArc(left + curl, top + height - curl, curl, curl, 90f, 90f);
					graphicsPath.AddLine(left + curl, top + height - curl / 2f, left + curl, top + curl);
					graphicsPath.AddArc(left + width - 1.75f * curl, top + curl / 2f, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.AddLine(left + width - 1.5f * curl, top + curl / 2f, left + width - 2f * curl, top + curl / 2f);
					break;
				case 1:
					graphicsPath.AddLine(left + width - 1.5f * curl, top, left + curl / 2f, top);
					graphicsPath.AddArc(left, top, curl, curl, 270f, -180f);
					graphicsPath.AddLine(left + curl / 2f, top + curl, left + width - 1.5f * curl, top + curl);
					graphicsPath.StartFigure();
					graphicsPath.AddArc(left + width - 2f * curl, top, curl, curl, 90f, 180f);
					break;
				case 2:
					graphicsPath.AddArc(left + width - 2f * curl, top, curl, curl, 180f, -90f);
					graphicsPath.AddArc(left + width - 1.75f * curl, top + curl / 2f, curl / 2f, curl / 2f, 90f, -180f);
					graphicsPath.CloseFigure();
					break;
				case 3:
					graphicsPath.AddArc(left + width - 0.75f * curl, top + height - curl, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + width - curl / 2f, top + height - curl, left + width - curl, top + height - curl);
					graphicsPath.AddLine(left + width - curl, top + height - curl / 2f, left + width - curl / 2f, top + height - curl / 2f);
					break;
				default:
					graphicsPath.AddArc(left + width - 0.75f * curl, top + height - curl, curl / 2f, curl / 2f, 90f, 180f);
					graphicsPath.AddArc(left + width - curl, top + height - curl, curl, curl, 270f, 270f);
					graphicsPath.StartFigure();
					graphicsPath.AddLine(left + width - curl, top + height - curl / 2f, left + width - curl / 2f, top + height - curl / 2f);
					break;
				}
				break;
			}
			return graphicsPath;
		}
	}
}
