/*
 * Builds a capsule outline from two half-ellipse ends, each 30% of the width wide, joined by
 * straight top and bottom edges. Text is fitted inside with the same inset on each side.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class RolledScrollShape : ShapeRenderer
	{
		internal RolledScrollShape(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath path = new GraphicsPath();
			// Right end: the half of an ellipse centred at 85% of the width, traced from the top
			// through the right to the bottom; the left end mirrors it around 15%.
			path.AddArc(x + 0.7f * width, y, 0.3f * width, height, 270f, 180f);
			path.AddLine(x + 0.85f * width, y + height, x + 0.15f * width, y + height);
			path.AddArc(x, y, 0.3f * width, height, 90f, 180f);
			path.AddLine(x + 0.15f * width, y, x + 0.85f * width, y);
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			// The left end's ellipse sets the inset. fLeft and fUp are the offsets of its inner
			// rectangle from the bounds' corner, and that inset is removed from both sides, so the
			// text area stays centred.
			RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width * 0.3f, bounds.Height);
			RectangleF innerRect = ShapeRenderer2.GetEllipseInnerRect(rect);
			float fLeft = -bounds.X + innerRect.X;
			float fUp = -bounds.Y + innerRect.Y;
			float x = innerRect.X;
			float y = innerRect.Y;
			RectangleF result = new RectangleF(x, y, bounds.Width - 2 * fLeft, bounds.Height - 2 * fUp);
			return result;
		}
	}
}
