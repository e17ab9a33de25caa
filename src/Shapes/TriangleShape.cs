using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class TriangleShape : ShapeBase
	{
		internal TriangleShape(IGraphicsContext graphics, float x, float y, ShapeInfo shapeInfo) : base(graphics, x, y, shapeInfo)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PointF[] array = new PointF[3];
			float halfWidth = bounds.Width / 2f;
			// Cases 1 and 4 point upward and cases 2 and 3 point downward; any other value leaves
			// all three points at the origin.
			switch (this.info.FlipMode)
			{
			case 1:
				// The vertices come from Left and Top, not from bounds.X and bounds.Y.
				array[0] = new PointF(halfWidth + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[2] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			case 2:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(halfWidth + this.Left, bounds.Height + this.Top);
				break;
			case 3:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(halfWidth + this.Left, bounds.Height + this.Top);
				break;
			case 4:
				array[0] = new PointF(halfWidth + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[2] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			}
			graphicsPath.AddLine(array[0], array[1]);
			graphicsPath.AddLine(array[1], array[2]);
			graphicsPath.AddLine(array[2], array[0]);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.ApplyBounds(bounds);
		}

		/// <summary>
		/// The vertices are rebuilt here and must match BuildPath exactly, or the text will not
		/// line up with the triangle.
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			PointF[] array = new PointF[3];
			float halfWidth = bounds.Width / 2f;
			switch (this.info.FlipMode)
			{
			case 1:
				array[0] = new PointF(halfWidth + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[2] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			case 2:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(halfWidth + this.Left, bounds.Height + this.Top);
				break;
			case 3:
				array[0] = new PointF(this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, this.Top);
				array[2] = new PointF(halfWidth + this.Left, bounds.Height + this.Top);
				break;
			case 4:
				array[0] = new PointF(halfWidth + this.Left, this.Top);
				array[1] = new PointF(bounds.Width + this.Left, bounds.Height + this.Top);
				array[2] = new PointF(this.Left, bounds.Height + this.Top);
				break;
			}
			// x is the midpoint of edge 2 to 0. Pointing upward, y is that midpoint too and the right
			// side is the midpoint of edge 0 to 1; pointing downward, y is the top edge and the right
			// side is the midpoint of edge 1 to 2.
			// For an upward 100x80 triangle at the origin the box is (25,40) and 50x40.
			bool pointsDown = this.info.FlipMode == 2 || this.info.FlipMode == 3;
			float x = (array[2].X + array[0].X) / 2f;
			float y = pointsDown ? array[0].Y : (array[2].Y + array[0].Y) / 2f;
			float width = (pointsDown ? (array[2].X + array[1].X) / 2f : (array[1].X + array[0].X) / 2f) - x;
			// The height is always half the bounds, whichever way the triangle points.
			float height = bounds.Height / 2f;
			return new RectangleF(x, y, width, height);
		}
	}
}
