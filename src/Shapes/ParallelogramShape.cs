/*
 * Builds a slanted four-sided shape whose top and bottom edges are offset from each other by an
 * inset of 0.21 of the shorter side. The text box drops that inset from both sides. FlipMode 1 and
 * 3 slant one way and 2 and 4 the other, while other values leave all four points at (0,0).
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class ParallelogramShape : ShapeBase
	{
		internal ParallelogramShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			PointF[] array = new PointF[4];
			// The shorter side sets the inset: 200x100 gives 21, so in case 1 the top edge runs
			// from x 21 to 200 and the bottom edge from 179 to 0.
			float inset = 0.21f * Math.Min(bounds.Width, bounds.Height);
			switch (this.info.FlipMode)
			{
			case 1:
			case 3:
				// These points are placed from Left and Top rather than from bounds.X and
				// bounds.Y; only the width and height of the bounds are used.
				array[0] = new PointF(inset + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(bounds.Width - inset + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			case 2:
			case 4:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width - inset + this.Left, this.Top);
				array[2] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[3] = new PointF(inset + this.Left, bounds.Height + this.Top);
				break;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(array);
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.ApplyBounds(bounds);
		}

		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float inset = 0.21f * Math.Min(bounds.Width, bounds.Height);
			float x = bounds.X + inset;
			float y = bounds.Y;
			// The same inset is taken off both sides for either slant: 200x100 at x 0 gives x 21,
			// 158 wide. Since the inset is at most 0.21 of the width, the box keeps at least 0.58
			// of a non-negative width.
			return new RectangleF(x, y, bounds.Width - 2f * inset, bounds.Height);
		}
	}
}
