/*
 * Builds a cylinder outline with straight sides and top and bottom caps, each cap 20% of the
 * height tall; FlipMode decides which way each half of the caps bows. Text is kept to the band
 * between the caps.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class CylinderShape3 : ShapeRenderer
	{
		internal CylinderShape3(IGraphicsContext graphics, float left, float top, ShapeElement shape) : base(graphics, left, top, shape)
		{
		}

		/// <summary>
		/// The top and bottom ellipses are each split into two half-width arcs; FlipMode values 1 and
		/// 3 and values 2 and 4 differ only in sweep direction, and other values return an empty
		/// path.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			GraphicsPath path = new GraphicsPath();
			switch (Shape.FlipMode)
			{
				case 1:
				case 3:
					// The caps are centred on 10% and 90% of the height, so for a height of 100
					// the sides run from y + 10 to y + 90. Here the left half of the top cap bows
					// down and the right half up; cases 2 and 4 reverse that.
					path.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, -180);
					path.AddArc(x + 0.5f * width, y, 0.5f * width, 0.2f * height, 180f, 180f);
					path.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
					// The bottom cap is traced right to left so the outline continues from the
					// right side back to the left.
					path.AddArc(x + 0.5f * width, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
					path.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
					path.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
					break;
				case 2:
				case 4:
					path.AddArc(x, y, 0.5f * width, 0.2f * height, 180f, 180f);
					path.AddArc(x + bounds.Width * 0.5f, y, 0.5f * width, 0.2f * height, 180f, -180f);
					path.AddLine(x + width, y + 0.1f * height, x + width, y + 0.9f * height);
					path.AddArc(x + bounds.Width * 0.5f, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, 180f);
					path.AddArc(x, y + 0.8f * height, 0.5f * width, 0.2f * height, 0f, -180f);
					path.AddLine(x, y + 0.9f * height, x, y + 0.1f * height);
					break;
			}
			return path;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = this.GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			// Leaves out both caps: for a height of 100 the text band runs from y + 20 to y + 80.
			float x = bounds.X;
			float y = bounds.Y + bounds.Height * 0.2f;
			RectangleF rect = new RectangleF(x, y, bounds.Width, bounds.Height * 0.6f);
			return rect;
		}
	}
}
