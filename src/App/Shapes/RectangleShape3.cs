/*
 * Outlines the shape as two triangles meeting at the centre of its box, one on the top edge and
 * one on the bottom, and draws its text in the box's middle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Shapes;
using App.DrawingSurfaces;

namespace App.Shapes
{
	internal class RectangleShape3 : ShapeRenderer
	{
		internal RectangleShape3(IGraphicsContext graphicsContext, float x, float y, ShapeElement shape) : base(graphicsContext, x, y, shape)
		{
		}

		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			float x = bounds.X;
			float y = bounds.Y;
			float width = bounds.Width;
			float height = bounds.Height;
			// Corners are listed top-left, top-right, bottom-left, bottom-right, so the closed
			// polygon crosses itself at the centre and forms an hourglass.
			PointF[] points = new PointF[]
			{
				new PointF(x, y),
				new PointF(x + width, y),
				new PointF(x, y + height),
				new PointF(x + width, y + height)
			};
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddPolygon(points);
			return graphicsPath;
		}

		internal override void DrawTextInBounds(RectangleF bounds)
		{
			bounds = GetTextBounds(bounds);
			base.DrawTextInBounds(bounds);
		}

		/// <summary>
		/// Keeps the middle half of each side: a 100x60 box at (0,0) gives (25,15,50,30).
		/// </summary>
		private RectangleF GetTextBounds(RectangleF bounds)
		{
			float x = bounds.X + bounds.Width / 4f;
			float y = bounds.Y + bounds.Height / 4f;
			return new RectangleF(x, y, bounds.Width / 2f, bounds.Height / 2f);
		}
	}
}
