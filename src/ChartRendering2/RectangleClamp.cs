/*
 * Grows a RectangleF just enough to contain a point or a single coordinate, moving only the edge
 * nearest to it and keeping the opposite edge fixed.
 */
using System.Drawing;



namespace ChartRendering2
{
	internal struct RectangleClamp
	{
		public static void ExpandToInclude(ref RectangleF rectangle, PointF point)
		{
			ExpandHorizontally(ref rectangle, point.X);
			ExpandVertically(ref rectangle, point.Y);
		}

		public static void ExpandHorizontally(ref RectangleF rectangle, float x)
		{
			if (x < rectangle.X)
			{
				// Width is taken from the old Right before X moves, so the right edge stays in
				// place; X=10, W=20 with x=4 gives X=4, W=26.
				rectangle.Width = rectangle.Right - x;
				rectangle.X = x;
			}
			else if (x > rectangle.Right)
			{
				rectangle.Width = x - rectangle.X;
			}
		}

		public static void ExpandVertically(ref RectangleF rectangle, float y)
		{
			if (y < rectangle.Y)
			{
				rectangle.Height = rectangle.Bottom - y;
				rectangle.Y = y;
			}
			else if (y > rectangle.Bottom)
			{
				rectangle.Height = y - rectangle.Y;
			}
		}
	}
}
