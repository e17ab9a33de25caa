/*
 * Draws a rounded rectangle whose corner radius is 0.2 of the shorter side. It also narrows the
 * bounds it passes on to the base ApplyBounds, using an inset derived from the top-left corner
 * square and applied equally on opposite sides.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using App.DrawingSurfaces;

namespace Shapes
{
	internal class RoundedRectangleShape : ShapeBase
	{
		internal RoundedRectangleShape(IGraphicsContext graphicsContext, float x, float y, ShapeInfo info) : base(graphicsContext, x, y, info)
		{
		}

		/// <summary>
		/// For 100 by 50 bounds the radius is 10, and each arc is drawn in a 20 by 20 square. A
		/// zero or negative shorter side gives a plain rectangle instead.
		/// </summary>
		internal override GraphicsPath CreatePath(RectangleF bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			float radius = Math.Min(bounds.Width, bounds.Height) * 0.2f;
			if (radius <= 0f)
			{
				graphicsPath.AddRectangle(bounds);
				graphicsPath.CloseFigure();
				return graphicsPath;
			}
			float diameter = radius * 2f;
			SizeF size = new SizeF(diameter, diameter);
			RectangleF rect = new RectangleF(bounds.Location, size);
			graphicsPath.AddArc(rect, 180f, 90f);
			rect.X = bounds.Right - diameter;
			graphicsPath.AddArc(rect, 270f, 90f);
			rect.Y = bounds.Bottom - diameter;
			graphicsPath.AddArc(rect, 0f, 90f);
			rect.X = bounds.Left;
			graphicsPath.AddArc(rect, 90f, 90f);
			graphicsPath.CloseFigure();
			return graphicsPath;
		}

		internal override void ApplyBounds(RectangleF bounds)
		{
			bounds = GetInnerBounds(bounds);
			base.ApplyBounds(bounds);
		}

		/// <summary>
		/// The corner square goes to RectangleHelper.GetRectangleInEllipse. The offset of its
		/// result from the bounds' top-left corner becomes the inset on both left and right, and on
		/// both top and bottom.
		/// </summary>
		private RectangleF GetInnerBounds(RectangleF bounds)
		{
			float radius = Math.Min(bounds.Width, bounds.Height) * 0.2f;
			if (radius <= 0f)
			{
				return bounds;
			}
			float diameter = radius * 2f;
			RectangleF corner = new RectangleF(bounds.X, bounds.Y, diameter, diameter);
			RectangleF inner = RectangleHelper.GetRectangleInEllipse(corner);
			float insetX = inner.X - bounds.X;
			float insetY = inner.Y - bounds.Y;
			float x = inner.X;
			float y = inner.Y;
			return new RectangleF(x, y, bounds.Width - 2f * insetX, bounds.Height - 2f * insetY);
		}
	}
}
