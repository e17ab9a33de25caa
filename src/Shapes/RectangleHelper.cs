using System;
using System.Drawing;

namespace Shapes
{
	/// <summary>
	/// Rectangle helpers of the legacy drawing shapes.
	/// </summary>
	internal class RectangleHelper
	{
		/// <summary>
		/// The largest rectangle inside the ellipse that fills bounds: the same centre, each side
		/// divided by the square root of 2.
		/// </summary>
		internal static RectangleF GetRectangleInEllipse(RectangleF bounds)
		{
			float width = (float)(bounds.Width / Math.Sqrt(2.0));
			float height = (float)(bounds.Height / Math.Sqrt(2.0));
			return new RectangleF(bounds.X + (bounds.Width - width) / 2f, bounds.Y + (bounds.Height - height) / 2f, width, height);
		}
	}
}
