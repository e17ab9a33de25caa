/*
 * Grows a rectangle in place to contain a point, moving only the edge the point lies beyond.
 */
using System.Drawing;

namespace ChartRendering
{
	internal struct RectangleExpander
	{
		public static void ExpandToPoint(ref RectangleF rect, PointF point)
		{
			RectangleExpander.ExpandHorizontally(ref rect, point.X);
			RectangleExpander.ExpandVertically(ref rect, point.Y);
		}

		public static void ExpandHorizontally(ref RectangleF rect, float x)
		{
			if (x < rect.X)
			{
				// The right edge is read before X moves, so it stays fixed: X 10, width 20 and x 4
				// give width 26.
				rect.Width = rect.Right - x;
				rect.X = x;
				return;
			}
			if (x > rect.Right)
			{
				rect.Width = x - rect.X;
				return;
			}
		}

		public static void ExpandVertically(ref RectangleF rect, float y)
		{
			if (y < rect.Y)
			{
				rect.Height = rect.Bottom - y;
				rect.Y = y;
				return;
			}
			if (y > rect.Bottom)
			{
				rect.Height = y - rect.Y;
				return;
			}
		}
	}
}
