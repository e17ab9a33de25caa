/*
 * Builds a rectangle with one horizontal edge replaced by a Bezier wave, and a text box covering
 * the four fifths of the height away from the wave. CreatePath sets the wavy edge and its slope
 * from info.FlipMode: 1 and 4 wave the bottom, 2 and 3 the top, and other values leave the figure
 * empty. GetTextBounds moves the box down by a fifth only for 2 and 3, the top-wave cases.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class DocumentShape : ShapeBase
	{
		internal DocumentShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[4];
			switch (this.info.FlipMode)
			{
			case 1:
				array[0] = new PointF(bounds.X, bounds.Y);
				array[1] = new PointF(bounds.X + bounds.Width, bounds.Y);
				array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + 0.8f * bounds.Height);
				array[3] = new PointF(bounds.X, bounds.Y + 0.93f * bounds.Height);
				// farControl and nearControl are declared here but stay in scope for the later
				// cases, which only assign them. The near control sits level with the 0.8 corner
				// and the far one 0.13 of the height below the bounds. For 100x100 at the origin
				// the curve runs from (100,80) to (0,93) and passes (50,94) halfway.
				PointF farControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height * 1.13f);
				PointF nearControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.8f * bounds.Height);
				graphicsPath.AddLine(array[0], array[1]);
				graphicsPath.AddLine(array[1], array[2]);
				// With the near control first, the curve leaves the right corner horizontally.
				graphicsPath.AddBezier(array[2], nearControl, farControl, array[3]);
				graphicsPath.AddLine(array[3], array[0]);
				break;
			case 2:
				array[0] = new PointF(bounds.X, bounds.Y + bounds.Height * 0.07f);
				array[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.2f);
				array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
				array[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
				farControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y - bounds.Height * 0.13f);
				nearControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.2f * bounds.Height);
				// Case 1 mirrored onto the top edge: the far control lies above the bounds, and
				// the near control, being second, makes the curve meet the 0.2 corner on the right
				// horizontally.
				graphicsPath.AddBezier(array[0], farControl, nearControl, array[1]);
				graphicsPath.AddLine(array[1], array[2]);
				graphicsPath.AddLine(array[2], array[3]);
				graphicsPath.AddLine(array[3], array[0]);
				break;
			case 3:
				array[0] = new PointF(bounds.X, bounds.Y + bounds.Height * 0.2f);
				array[1] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height * 0.07f);
				array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + bounds.Height);
				array[3] = new PointF(bounds.X, bounds.Y + bounds.Height);
				farControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y - bounds.Height * 0.13f);
				nearControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.2f * bounds.Height);
				// The near control comes first here, because the 0.2 corner is the start point on
				// the left.
				graphicsPath.AddBezier(array[0], nearControl, farControl, array[1]);
				graphicsPath.AddLine(array[1], array[2]);
				graphicsPath.AddLine(array[2], array[3]);
				graphicsPath.AddLine(array[3], array[0]);
				break;
			case 4:
				array[0] = new PointF(bounds.X, bounds.Y);
				array[1] = new PointF(bounds.X + bounds.Width, bounds.Y);
				array[2] = new PointF(bounds.X + bounds.Width, bounds.Y + 0.93f * bounds.Height);
				array[3] = new PointF(bounds.X, bounds.Y + 0.8f * bounds.Height);
				farControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + bounds.Height * 1.13f);
				nearControl = new PointF(bounds.X + bounds.Width / 2f, bounds.Y + 0.8f * bounds.Height);
				graphicsPath.AddLine(array[0], array[1]);
				graphicsPath.AddLine(array[1], array[2]);
				// The far control comes first, so the curve reaches the 0.8 corner on the left
				// horizontally.
				graphicsPath.AddBezier(array[2], farControl, nearControl, array[3]);
				graphicsPath.AddLine(array[3], array[0]);
				break;
			}
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.ApplyBounds(bounds);
		}

		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			int orientation = this.info.FlipMode;
			// Only FlipMode 2 and 3 push the box down; every other value keeps the top edge. 100
			// tall at y 0 gives y 20 or y 0, and 80 tall either way.
			if (orientation != 2)
			{
				if (orientation == 3)
				{
					y = bounds.Y + bounds.Height * 0.2f;
				}
			}
			else
			{
				y = bounds.Y + bounds.Height * 0.2f;
			}
			return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
		}
	}
}
